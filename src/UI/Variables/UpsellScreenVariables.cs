/*
 * Exposes the upsell screen's prompt-bar prefab and five text labels, all assigned in the Unity
 * inspector, for UpsellScreenView to fill in.
 */
using UnityEngine;

namespace Game
{
    public class UpsellScreenVariables : MonoBehaviour
    {
        /// <summary>
        /// UpsellScreenView instantiates this under the screen's Panel child to build its button
        /// prompts bar.
        /// </summary>
        [SerializeField]
        private GameObject _promptsPrefab;
        public GameObject PromptsPrefab { get { return _promptsPrefab; } }

        [SerializeField]
        private UILabel _label1;
        public UILabel Label1 { get { return _label1; } }

        [SerializeField]
        private UILabel _label2;
        public UILabel Label2 { get { return _label2; } }

        [SerializeField]
        private UILabel _label3;
        public UILabel Label3 { get { return _label3; } }

        [SerializeField]
        private UILabel _label4;
        public UILabel Label4 { get { return _label4; } }


        [SerializeField]
        private UILabel _label5;
        public UILabel Label5 { get { return _label5; } }
    }
}
