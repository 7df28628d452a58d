using UnityEngine;

namespace Game
{
    public class GenericPopupVariables : AnimatedScreenVariables
    {
        [SerializeField]
        private UILabel _description;
        public UILabel Description { get { return _description; } }

        // The button slots of the popup, in order; each one has a collider and a label.
        [SerializeField]
        private GameObject[] _buttons;
        public GameObject[] Buttons { get { return _buttons; } }
    }
}
