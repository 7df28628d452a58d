using UnityEngine;
using System;


namespace Game
{
    /// <summary>
    /// The view for the start menu: the title screen that asks to press a key to start.
    /// </summary>
    public class StartMenuView : UIScreenView
    {
        /// <summary>
        /// The label asking to press start
        /// </summary>
        protected UILabel _startLabel = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public StartMenuView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public override void Show()
        {
            base.Show();
            _startLabel.text = UILocalization.kStartButton;
            OnEntered();
        }

        public override void Hide()
        {
            base.Hide();
            OnLeft();
        }

        /// <summary>
        /// Set our variables
        /// </summary>
        protected override void ResolveAssets()
        {
            _startLabel = uiObject.GetComponentInChildren<UILabel>();
        }

        /// <summary>
        /// Reset our variables
        /// </summary>
        public override void Destroy()
        {
            _startLabel = null;
            base.Destroy();
        }
    }
}
