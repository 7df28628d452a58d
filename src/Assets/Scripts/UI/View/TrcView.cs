/*
 * Minimal screen view: ResolveAssets fetches the TrcVariables component, Show and Hide wrap the
 * base calls with OnEntered and OnLeft, and Destroy drops the reference.
 */
using UnityEngine;
using System;
using GameFramework;

namespace Game
{
    public class TrcView : UIScreenView
    {
        protected TrcVariables _menuVariables= null;

        public TrcView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }


        protected override void Reset()
        {
            base.Reset();
        }

        public override void Show()
        {
            base.Show();
            // OnEntered runs only after base.Show finishes, and OnLeft only after base.Hide, so
            // both see the base state already changed.
            OnEntered();
        }

        public override void Hide()
        {
            base.Hide();
            OnLeft();
        }

        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<TrcVariables>();
        }

        public override void Destroy()
        {
            _menuVariables = null;
            base.Destroy();
        }
    }
}
