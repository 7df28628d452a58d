/*
 * Cutscene ball that starts hidden, registers itself with the cutscene manager on wake, and is
 * shown or hidden by toggling its whole GameObject.
 */
using UnityEngine;

namespace Game
{

    public class CutsceneBall : Sellaria_GameObject
    {
        [SerializeField]
        private Animator _animator = null;
        public Animator Animator { get { return _animator; } }


        protected override void Awake()
        {
            base.Awake();

            EnableBall(false);

            ManagerSingleton<CutsceneManager>.Instance.CutsceneBall = this;
        }

        public void EnableBall(bool aEnable)
        {
            gameObject.SetActive(aEnable);
        }
    }
}
