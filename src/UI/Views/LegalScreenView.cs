using UnityEngine;
using System;


namespace Game
{
    /// <summary>
    /// The view for the legal screen: the legal notices shown at boot.
    /// </summary>
    public class LegalScreenView : UIScreenView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public LegalScreenView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public override void Show()
        {
            base.Show();
            OnEntered();
        }

        public override void Hide()
        {
            base.Hide();
            OnLeft();
        }
    }
}
