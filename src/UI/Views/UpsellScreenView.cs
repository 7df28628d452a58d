/*
 * Shows the upsell screen and turns pad input into UI events: select dispatches eNavContinue, back
 * dispatches eNavBack, and the Action1 generic input dispatches eShowMarketPlace, each only on the
 * press. ResolveAssets fills the five text labels with localized strings and adds a prompt bar
 * with three button prompts. Show activates the focus controller and registers the three
 * listeners, and Hide undoes both before calling OnLeft.
 */
using UnityEngine;
using System;


namespace Game
{
    /// <summary>
    /// The view for the upsell screen.
    /// </summary>
    public class UpsellScreenView : UIScreenView
    {

        // ------------------------------------------------------------------------
        // PROTECTED

        /// <summary>
        /// Our variables
        /// </summary>
        protected UpsellScreenVariables _menuVariables = null;
        /// <summary>
        /// Built in ResolveAssets from the variables' prompt prefab, which is instantiated under
        /// the Panel child.
        /// </summary>
        protected UIButtonPrompts _promptsBar = null;
        // ------------------------------------------------------------------------
        // PUBLIC

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public UpsellScreenView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }


        /// <summary>
        /// reset the component
        /// </summary>
        protected override void Reset () 
        {
            base.Reset();
        }


        public override void Show()
        {
            base.Show();
            // Focus is activated before the listeners are added and before OnEntered, so the
            // screen can respond as soon as it is entered.
            UIScreenViewMgr.Instance.FocusController.Activate();
            AddInputSelectListener(OnSelectInput);       
            AddInputGenericListener(OnGenericInput);     
            AddInputBackListener(OnBackInput);
            OnEntered();
        }

        public override void Hide()
        {
            base.Hide();
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            // Removes the same three listeners that Show added, in reverse order.
            RemoveInputBackListener();         
            RemoveInputGenericListener();
            RemoveInputSelectListener();

            OnLeft();
        }

        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            // Acts only on the press. The release call, with isDown false, is ignored.
            if (isDown) 
            {
                DispatchEvent(UIEventID.eNavBack, device);
            }

        }


        private void OnSelectInput(bool isDown, GameFramework.Device device)
        {
            if (isDown) 
            {
                // Passes the pressing device along, so whoever handles the event knows which
                // device continued.
                DispatchEvent(UIEventID.eNavContinue, device);
            
            }
        }

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (isDown) 
            {

                // Only Action1 is mapped. Every other generic input falls through and does
                // nothing.
                switch (input)
                {
                    case UIFocusController.GenericInputs.Action1:
                    {
                        DispatchEvent(UIEventID.eShowMarketPlace, device);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Set our variables
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<UpsellScreenVariables>();
            // Requires a child named Panel. The prompt prefab is instantiated under it and then
            // found again as the first UIButtonPrompts in the screen hierarchy.
            var promptBarHolder = uiObject.transform.FindChild("Panel");
            NGUITools.AddChild(promptBarHolder.gameObject, _menuVariables.PromptsPrefab);
            _promptsBar = uiObject.GetComponentInChildren<UIButtonPrompts>();
     
            // These only add on-screen prompts. The matching actions come from the input listeners
            // registered in Show.
            _promptsBar.Add(UIButtonPrompts.PromptType.eA_Button, UILocalization.kUpsellQuit, UIButtonPrompts.PromptSide.eRight);
            _promptsBar.Add(UIButtonPrompts.PromptType.eB_Button, UILocalization.kUpsellBackToGame, UIButtonPrompts.PromptSide.eLeft);
            _promptsBar.Add(UIButtonPrompts.PromptType.eX_Button, UILocalization.kUpsellBuy, UIButtonPrompts.PromptSide.eRight);
            // All five labels must be assigned on the prefab's UpsellScreenVariables, because each
            // one is written here without a check.
            _menuVariables.Label1.text = UILocalization.kUpsellText1;
            _menuVariables.Label2.text = UILocalization.kUpsellText2;    
            _menuVariables.Label3.text = UILocalization.kUpsellText3;  
            _menuVariables.Label4.text = UILocalization.kUpsellText4;  
            _menuVariables.Label5.text = UILocalization.kUpsellText5; 
        }

        /// <summary>
        /// Reset our variables
        /// </summary>
        public override void Destroy()
        {
            _menuVariables = null;
            base.Destroy();
        }
       
    }
}
