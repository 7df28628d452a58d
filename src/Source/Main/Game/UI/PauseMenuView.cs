/*
 * Runs the in-game pause menu. The intro's finish enables input and focus, generic inputs dispatch
 * resume, substitution, options and quit events, and Hide either plays the outro or, if the menu
 * opened less than a second ago, snaps the panel back and closes at once. The panel shows the
 * user's profile name and team logo, and SetPauseMenu dims and locks the substitution button when
 * that option is locked. Closing always ends in base Hide and OnLeft, reached either directly or
 * from the Outro finish callback.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Game
{
	public class PauseMenuView : UIScreenView
	{
		public PauseMenuView( UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj )
			: base( uiScreenId, prefab, destObj ) {}

		#region Base class overrides...
		public override void Show()
		{
			base.Show();
			PlayScreenAnimation( PauseMenuVariables.eAnimationControllerType.FrontPanel, PauseMenuVariables.eAnimationList.Intro );

			OnEntered();

			// Taken after the intro starts, this time drives the minimum-display check in Hide.
			_displayStartTime = Time.time;
		}

		public override void Hide()
		{
			// Example: Hide 1.5 seconds after Show removes the listeners and waits for the outro
			// to report back before closing, while Hide 0.4 seconds after Show skips to Initial
			// and closes immediately.
			if ( (Time.time - _displayStartTime) > kMinimumDisplayTime )
			{
				ResetPauseMenu();

				RemoveInputGenericListener();
				RemoveInputBackListener();

				PlayScreenAnimation( PauseMenuVariables.eAnimationControllerType.FrontPanel, PauseMenuVariables.eAnimationList.Outro );
			}
			else
			{
				//Fail safe, Player hit pause and back to fast. Skip the Outro animation
				PlayScreenAnimation( PauseMenuVariables.eAnimationControllerType.FrontPanel, PauseMenuVariables.eAnimationList.Initial );

				base.Hide();
				OnLeft();
			}
		}
		#endregion

		#region Private methods...
		private void PlayScreenAnimation( PauseMenuVariables.eAnimationControllerType controllerType, PauseMenuVariables.eAnimationList animationType )
		{
			int controllerInt = (int)controllerType;
			int animationInt = (int)animationType;

			// Without a usable animator the clip is reported finished at once, so Hide's outro
			// path still reaches base Hide and OnLeft.
			if ( (_menuVariables.AnimationController != null) && ( _menuVariables.AnimationController.Length > controllerInt ) && ( _menuVariables.AnimationController[controllerInt] != null ) )
			{
				PlayAnimation( _menuVariables.AnimationController[controllerInt], animationInt );
			}
			else
			{
				OnAnimationFinished( animationType );
			}
		}

		private void OnAnimationFinished( PauseMenuVariables.eAnimationList clip )
		{
			// The Intro case adds the listeners and activates focus only after the intro, so
			// presses during it are ignored; Initial has no case, which ends the Outro chain.
			switch ( clip )
			{
				case PauseMenuVariables.eAnimationList.Intro:
				{
					AddInputGenericListener( new UIFocusController.InputGenericReceived( OnGenericInput ) );
					AddInputBackListener( new UIFocusController.InputBackReceived( OnBackInput ) );

					UIScreenViewMgr.Instance.FocusController.Activate();
					break;
				}

				case PauseMenuVariables.eAnimationList.Outro:
				{
					PlayScreenAnimation( PauseMenuVariables.eAnimationControllerType.FrontPanel, PauseMenuVariables.eAnimationList.Initial );

					base.Hide();
					OnLeft();
					break;
				}
			}
		}
		#endregion

		#region Protected methods...
		protected override void Init()
		{
			base.Init();

			// Maps the back sound type to the unpause event for this screen.
			_soundMap[UISound.SoundType.eBack] = UISound.SoundEvent.eUnpause;
		}

		protected override void ResolveAssets()
		{
			// Base assets resolve first, and the title is set here rather than in Init.
			base.ResolveAssets();

			_menuVariables = uiObject.GetComponent<PauseMenuVariables>();
			_menuVariables.OnAnimationFinished += OnAnimationFinished;

			_menuVariables.ScreenTitle.text = UILocalization.kPauseLabel;
		}

		protected void OnGenericInput( UIFocusController.GenericInputs input, bool isDown, Device device )
		{
			// A Start press from the primary device closes the menu like back. Each release then
			// dispatches by button with the sending device and plays the select sound, so
			// releasing Start plays it as well.
			if( input == UIFocusController.GenericInputs.Start && isDown && device == PrimaryDevice )
			{
				OnBackSelected();
			}

			if( !isDown )
			{
				switch ( input )
				{
					case UIFocusController.GenericInputs.Action1:
						DispatchEvent( UIEventID.eMobileOptionResume, device );
						break;

					case UIFocusController.GenericInputs.Action2:
						DispatchEvent( UIEventID.eMobileOptionSubstitution, device );
						break;

					case UIFocusController.GenericInputs.LeftBumper:
						DispatchEvent( UIEventID.eMobileOptionOptions, device );
						break;

					case UIFocusController.GenericInputs.RightBumper:
						// disable further input to buttons to mitigate button mashing across multiple views that may result in softlocks
						_menuVariables.MobileSubstitutionButton.collider.enabled = false;
						_menuVariables.MobileResumeButton.collider.enabled = false;
						_menuVariables.MobileSettingsButton.collider.enabled = false;
						_menuVariables.MobileQuitButton.collider.enabled = false;

						DispatchEvent( UIEventID.eMobileOptionQuit, device );
						break;

				}
				PlaySoundEvent(UISound.SoundType.eSelect);
			}
		}

		public void ResetMobilePauseButtons()
		{
			//enable colliders
			if( ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming )
			{
				_menuVariables.MobileSubstitutionButton.collider.enabled = true;
			}

			_menuVariables.MobileResumeButton.collider.enabled = true;
			_menuVariables.MobileSettingsButton.collider.enabled = true;
			_menuVariables.MobileQuitButton.collider.enabled = true;
		}

		protected void OnBackInput( bool isDown, Device device )
		{
			if ( isDown && device == PrimaryDevice )
			{
				OnBackSelected();
			}
		}

		public override void Destroy()
		{
			// The animation handler is removed before the reference is dropped.
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;

			if ( _promptsBar != null )
			{
				_promptsBar.RemoveAllPrompts();
				_promptsBar.Destroy();
			}
			base.Destroy();
		}
		#endregion

		#region Public methods...
		public void SetPauseMenuPanel( Device device, eTeam team )
		{
			// The gamer tag is the profile name of the session user on the given device. The logo
			// sprite name is the prefix, then the team abbreviation, then the small-logo suffix,
			// and the background takes the team color.
			string fullGamertag = ManagerSingleton<GlobalData>.Instance.Session.FindUser( device ).Profile.Name;
			_menuVariables.GamerTag.text = fullGamertag;

			string teamLogoPath = UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo( team ).Abbreviation + UIConfig.TeamSmallLogoSuffixPath;
			_menuVariables.TeamLogo.spriteName = teamLogoPath;
			_menuVariables.TeamLogoBackground.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo( team ).Color;
		}

		public void SetPauseMenu( List<CommonButtonData> data )
		{
			// Becomes true if any entry whose Uid is the Substitution option is unlocked. An empty
			// list, or one with only locked entries, leaves the button at 0.2 alpha with its
			// collider off.
			bool hasSubPtr = false;
			foreach ( var v in data )
			{
				hasSubPtr |= (v.Uid == (int)PauseMenuComponent.eOptionsList.Substitution) ? !v.IsLocked : false;
			}

			_menuVariables.MobileSubstitutionButton.Alpha = hasSubPtr ? kFullAlpha : kLowAlpha;
			_menuVariables.MobileSubstitutionButton.collider.enabled = hasSubPtr;

			ManagerSingleton<SellariaUIManager>.Instance.UpdateFonts(); //only to style label text correctly in-game
		}

		public void SetPauseMenuFocus( int btnId )
		{
		}

		protected void ResetPauseMenu()
		{
			// Runs only when a scroll list is attached: focus is cleared before the group is
			// reset, then the list handler is removed and the list is reset and released.
			if ( _scrollList != null )
			{
				UIScreenViewMgr.Instance.FocusController.SetFocus( null, PrimaryDevice ); //this seems to resolve the race condition of Focus group being cleared prior to internal schenanigans (AddProfileFocus())
				UIScreenViewMgr.Instance.FocusController.ResetFocusGroup( PrimaryDevice );

				_scrollList.OnScrollListEvent -= OnScrollListEvent;
				_scrollList.Reset();
				_scrollList = null;
			}
		}

		protected void OnScrollListEvent( eScrollListEvents scrollListEvent, Device device, object obj )
		{
			CommonButtonData data;
			// For ItemSelected, obj is the index into the scroll list's data; other events are
			// ignored.
			switch (scrollListEvent)
			{
				case eScrollListEvents.ItemSelected:
					data = _scrollList.Data[(int)obj];
					OnItemSelected( data, device );
					break;

				default:
					break;
			}
		}
		#endregion

		protected readonly UnityEngine.Vector3 kButtonDelta = new Vector3( 0f, -50f, 0f );

		protected float kFullAlpha = 1f;
		protected float kLowAlpha = 0.2f;

		protected PauseMenuVariables _menuVariables;

		private UIScrollList<CommonButtonData> _scrollList;


		protected const int kNumberOfVisibleItems = 4;
		protected const int kPromptsDepth = 100;
		protected List<List<GameObject>> _nav;
		protected UIButtonPrompts _promptsBar;

		/// <summary>
		/// Seconds after Show before Hide plays the full outro instead of closing at once.
		/// </summary>
		protected const float kMinimumDisplayTime = 1f;
		protected float _displayStartTime = 0f;
	}
}
