using UnityEngine;

namespace Game
{
    public class ControlsVariables : AnimatedScreenVariables
    {
        [SerializeField]
        private UILabel _subTitle;
        public UILabel SubTitle { get { return _subTitle; } }

        // The pages of the controls: batting, fielding, running, pitching.
        [SerializeField]
        private GameObject[] _pages;
        public GameObject[] Pages { get { return _pages; } }
    }
}
