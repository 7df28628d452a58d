/*
 * Drives the options screen: it plays the front panel's intro and outro through the animators on
 * OptionsVariables, hands a vertical list of controls to the shared focus controller once the
 * intro finishes, and maps OptionsComponent ids onto the screen's steppers, volume sliders and
 * buttons. Hiding waits until every expected outro has reported back, counted in
 * _currentOutroAnimationCount against _numberOfOutroAnimations, and only then calls the base Hide
 * and OnLeft. Button presses go through _buttonsInfos to OnItemSelected with the data stored by
 * SetButtonData. ResolveAssets must run before Init and the setters, since all of them read
 * _menuVariables.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;
using System;

namespace Game
{
	public class OptionsView : UIScreenView
	{
		public OptionsView( UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj )
			: base( uiScreenId, prefab, destObj ) {}

		public OptionsVariables MenuVariables
		{
			get { return _menuVariables; }
		}

		#region Base class overrides...
		/// <summary>
		/// Resets the outro bookkeeping to one expected outro each time the screen opens, so an
		/// earlier OnSessionEnd does not carry over. With no animator, the intro completes
		/// synchronously inside PlayScreenAnimation, so focus and listeners are already set up
		/// before OnEntered runs.
		/// </summary>
		public override void Show()
		{
			base.Show();
			PlayScreenAnimation( OptionsVariables.eAnimationControllerType.FrontPanel, OptionsVariables.eAnimationList.Intro );

			_numberOfOutroAnimations = 1;
			_currentOutroAnimationCount = 0;
			OnEntered();
		}

		/// <summary>
		/// Input is removed before the outro starts so no press lands during the exit. With the
		/// default count of 1 the panel outro alone closes the screen; after OnSessionEnd the count
		/// is 2, the rings outro adds the second step, and the screen closes when both have
		/// counted, in whichever order they finish.
		/// </summary>
		public override void Hide()
		{
			RemoveInput();
			PlayScreenAnimation( OptionsVariables.eAnimationControllerType.FrontPanel, OptionsVariables.eAnimationList.Outro );
			if ( _numberOfOutroAnimations == 2 )
			{
				PlayRingsAnimation( MainMenu3dSceneVariables.eAnimationList.RingsOutro );
			}
		}

		/// <summary>
		/// Clears focus before resetting the focus group and deactivating the controller, then
		/// drops the two listeners that the intro's finish added.
		/// </summary>
		public void RemoveInput()
		{
			UIScreenViewMgr.Instance.FocusController.SetFocus( null, PrimaryDevice );
			UIScreenViewMgr.Instance.FocusController.ResetFocusGroup( PrimaryDevice );
			UIScreenViewMgr.Instance.FocusController.Deactivate();

			RemoveInputBackListener();
			RemoveInputGenericListener();
		}

		/// <summary>
		/// Reaches every collider under the OptionsVariables object, so all options become
		/// clickable or unclickable together.
		/// </summary>
		public void EnableColliders( bool isEnabled )
		{
			foreach ( Collider collider in _menuVariables.GetComponentsInChildren<Collider>() )
			{
				collider.enabled = isEnabled;
			}
		}

		/// <summary>
		/// If the controller array is missing, too short for the index, or null at it, the clip is
		/// reported as finished at once, so the intro and outro chains still advance without an
		/// animator.
		/// </summary>
		private void PlayScreenAnimation( OptionsVariables.eAnimationControllerType controllerType, OptionsVariables.eAnimationList animationType )
		{
			int controllerInt = (int)controllerType;
			int animationInt = (int)animationType;

			if ( (_menuVariables.AnimationController != null) && ( _menuVariables.AnimationController.Length > controllerInt ) && ( _menuVariables.AnimationController[controllerInt] != null ) )
			{
				PlayAnimation( _menuVariables.AnimationController[controllerInt], animationInt );
			}
			else
			{
				OnAnimationFinished( animationType );
			}
		}

		/// <summary>
		/// Receives finish callbacks from OptionsVariables and from the fallback in
		/// PlayScreenAnimation. Initial and any other clip have no case, which is what ends the
		/// Outro case's own Initial call.
		/// </summary>
		private void OnAnimationFinished( OptionsVariables.eAnimationList clip )
		{
			switch ( clip )
			{
				case OptionsVariables.eAnimationList.Intro:
				{
					// Focus starts on _optionsNav[0][0], the controls button, and the listeners
					// are added only now, so input is ignored while the intro plays.
					UIScreenViewMgr.Instance.FocusController.Activate();
					UIScreenViewMgr.Instance.FocusController.SetFocusGroup( _optionsNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric );
					UIScreenViewMgr.Instance.FocusController.SetFocus( _optionsNav[0][0], PrimaryDevice );

					AddInputBackListener( new UIFocusController.InputBackReceived( OnBackInput ) );
					AddInputGenericListener( new UIFocusController.InputGenericReceived( OnGenericInput ) );
					break;
				}

				case OptionsVariables.eAnimationList.Outro:
				{
					// The panel returns to its Initial pose, then this outro counts toward the
					// total needed to close.
					PlayScreenAnimation( OptionsVariables.eAnimationControllerType.FrontPanel, OptionsVariables.eAnimationList.Initial );
					_currentOutroAnimationCount++;
					CheckAnimationsOutCount();
					break;
				}
			}
		}
		#endregion

		#region Protected methods...
		protected override void Init()
		{
			base.Init();

			_menuVariables.ScreenTitle.text = UILocalization.kOptionsLabel;

			// Each row holds one object, giving a single column of nine entries that the focus
			// controller loops vertically; the row order is the navigation order, and row 0 is
			// where focus starts and where SetButtonActive sends it back.
			_optionsNav = new List<List<GameObject> >
			{
				new List< GameObject >{ _menuVariables.ControlsButton },
				new List< GameObject >{ _menuVariables.FieldingControlTypeStepper.gameObject },
				new List< GameObject >{ _menuVariables.FlyBallIndicatorStepper.gameObject },
				new List< GameObject >{ _menuVariables.MusicVolume.gameObject },
				new List< GameObject >{ _menuVariables.SfxVolume.gameObject },
				new List< GameObject >{ _menuVariables.VoiceVolume.gameObject },
				new List< GameObject >{ _menuVariables.ResetSeasonButton },
				new List< GameObject >{ _menuVariables.ResetPostSeasonButton },
				new List< GameObject >{ _menuVariables.CreditsButton },
			};

			// Filled by SetButtonData; every key is a button whose press handler is subscribed.
			_buttonsInfos = new Dictionary<GameObject, CommonButtonData>();
		}

		protected override void Reset()
		{
			// Unsubscribes OnButtonSelect from each recorded button before clearing the map, then
			// resets the three volume sliders; because it reads _menuVariables, it must run before
			// that reference is released.
			base.Reset();

			if ( _buttonsInfos != null )
			{
				foreach ( GameObject button in _buttonsInfos.Keys )
				{
					UIEventDeviceListener.Get( button ).onItemPressed -= OnButtonSelect;
				}
				_buttonsInfos.Clear();
			}

			_menuVariables.MusicVolume.Reset();
			_menuVariables.SfxVolume.Reset();
			_menuVariables.VoiceVolume.Reset();
		}

		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<OptionsVariables>();
			// Destroy removes this same handler.
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
		}

		public void Init3dSceneData()
		{
		}

		public override void Destroy()
		{
			// Reset runs first because it still needs _menuVariables, and the animation handler is
			// removed before the reference is dropped, so OptionsVariables no longer calls back
			// into this view.
			Reset();

			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;

			_buttonsInfos = null;

			if ( _optionsNav != null )
				_optionsNav.Clear();
			_optionsNav = null;

			if ( _promptsBar != null )
			{
				_promptsBar.RemoveAllPrompts();
				_promptsBar.Destroy();
			}

			base.Destroy();
		}

		protected void OnBackInput( bool isDown, Device device )
		{
			// Only a press from the primary device counts; releases and other devices are ignored.
			if ( isDown && device == PrimaryDevice )
			{
				OnBackSelected();
			}
		}

		protected void OnGenericInput( UIFocusController.GenericInputs input, bool isDown, Device device )
		{
			// Acts on release only. The bumpers dispatch the two control-scheme events and Start
			// dispatches the youth program event, each with the sending device; the select sound
			// plays on every release, including inputs with no case here.
			if(!isDown)
			{
				switch ( input )
				{
					case UIFocusController.GenericInputs.LeftBumper:
						DispatchEvent(UIEventID.eControlHardcore, device);
						break;

					case UIFocusController.GenericInputs.RightBumper:
						DispatchEvent(UIEventID.eControlNatural, device);
						break;

					case UIFocusController.GenericInputs.Start:
						DispatchEvent(UIEventID.eRBIYouthProgram, device);
						break;

				}
				PlaySoundEvent(UISound.SoundType.eSelect);
			}
		}
		#endregion

		public void OnSessionEnd()
		{
			// Takes effect only between Show and Hide, since Show sets the count back to 1; it
			// makes Hide wait for the rings outro as well.
			_numberOfOutroAnimations = 2;
		}

		private void On3dSceneAnimationFinished( MainMenu3dSceneVariables.eAnimationList clip )
		{
			// RingsIntro chains to RingsIdle, and RingsOutro resets to RingsInitial and counts as
			// one finished outro. RingsIdle and RingsInitial have no case, so each chain stops
			// there.
			switch ( clip )
			{
				case MainMenu3dSceneVariables.eAnimationList.RingsIntro:
				{
					PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsIdle);
					break;
				}

				case MainMenu3dSceneVariables.eAnimationList.RingsOutro:
				{
					PlayRingsAnimation( MainMenu3dSceneVariables.eAnimationList.RingsInitial );
					_currentOutroAnimationCount++;
					CheckAnimationsOutCount();
					break;
				}
			}
		}

		private void CheckAnimationsOutCount()
		{
			// Uses >= against the expected number, e.g. 1 of 1 after a normal Hide, or 2 of 2
			// after OnSessionEnd.
			if ( _currentOutroAnimationCount >= _numberOfOutroAnimations )
			{
				base.Hide();
				OnLeft();
			}
		}

		#region Public methods...
		public void PlayRingsAnimation( MainMenu3dSceneVariables.eAnimationList animationType )
		{
			// No animator is driven: the clip goes straight into On3dSceneAnimationFinished, so
			// every rings clip finishes at once.
			On3dSceneAnimationFinished( animationType );
		}

		public void SetScreenState( OptionsType state )
		{
			_optionsType = state;
			// Multiplayer options use the background layer and every other state uses the first
			// menu layer. The youth program option is enabled only for main menu options, and
			// because it is styled as a button, its labels are tinted too.
			SetCommonBackgroundVisibility( true, (_optionsType == OptionsType.MultiplayerOptions) ? "UIBackgroundLayer" : "UIMenuLayer1"  );

			//handle the visibility of the RBI option here
			SetOptionActive( _menuVariables.MobileRBIYouthProgram, _optionsType == OptionsType.MainMenuOptions, true );
		}

		public void SetStepperData( OptionsComponent.eOptionStepper stepperId, string description, CommonButtonData[] data )
		{
			UITextStepper stepper = GetStepper( stepperId );
			stepper.Description = description;
			stepper.Data = data;
			stepper.IsLooping = true;
		}

		public void SetStepperValue( OptionsComponent.eOptionStepper stepperId, int value )
		{
			UITextStepper stepper = GetStepper( stepperId );
			stepper.SetValue( value );
		}

		public void SetMobileControlFocus( eMobileControlType mobileControlType )
		{
		}

		public void SetStepperActive( OptionsComponent.eOptionStepper stepperId, bool isEnabled )
		{
			// Steppers pass isButton false, so their labels keep their color while their sprites
			// dim.
			SetOptionActive( GetStepper( stepperId ).gameObject, isEnabled, false );
		}

		public int GetStepperValue( OptionsComponent.eOptionStepper stepperId )
		{
			return GetStepper( stepperId ).GetValue();
		}

		private UITextStepper GetStepper( OptionsComponent.eOptionStepper stepperId )
		{
			UITextStepper stepper = null;
			// Only CountStart, the fielding control stepper, and FlyBallIndicator map to a
			// stepper. Any other id returns null, and the public stepper methods would throw
			// NullReferenceException when they use it.
			switch ( stepperId )
			{
				case OptionsComponent.eOptionStepper.CountStart:
					stepper = _menuVariables.FieldingControlTypeStepper;
					break;

				case OptionsComponent.eOptionStepper.FlyBallIndicator:
					stepper = _menuVariables.FlyBallIndicatorStepper;
					break;
			}
			return stepper;
		}

		public void RegisterOnSliderValueChanged( OptionsComponent.eOptionSlider sliderId, UIVolumeSlider.ValueChanged onValueChanged, UIVolumeSlider.ValueChangeFinish onValueChangeFinish )
		{
			// Each call adds the handlers again, so they must be removed with the same delegates
			// through UnregisterOnSliderValueChanged.
			GetSlider( sliderId ).OnValueChanged += onValueChanged;
			GetSlider( sliderId ).OnValueChangeFinish += onValueChangeFinish;
		}

		public void RegisterOnStepperValueChanged( OptionsComponent.eOptionStepper stepperId, UIStepper.ValueChanged onValueChanged )
		{
			GetStepper( stepperId ).OnValueChanged += onValueChanged;
		}

		public void UnregisterOnSliderValueChanged( OptionsComponent.eOptionSlider sliderId, UIVolumeSlider.ValueChanged onValueChanged, UIVolumeSlider.ValueChangeFinish onValueChangeFinish )
		{
			GetSlider( sliderId ).OnValueChanged -= onValueChanged;
			GetSlider( sliderId ).OnValueChangeFinish -= onValueChangeFinish;
		}

		public void UnregisterOnStepperValueChanged( OptionsComponent.eOptionStepper StepperId, UIStepper.ValueChanged onValueChanged )
		{
			GetStepper( StepperId ).OnValueChanged -= onValueChanged;
		}

		public void SetSliderDescription( OptionsComponent.eOptionSlider sliderId, string description )
		{
			GetSlider( sliderId ).Description = description;
		}

		public void SetSliderValue( OptionsComponent.eOptionSlider sliderId, float value )
		{
			GetSlider( sliderId ).Value = value;
		}

		public void SetSliderActive( OptionsComponent.eOptionSlider sliderId, bool isEnabled )
		{
			SetOptionActive( GetSlider( sliderId ).gameObject, isEnabled, false );
		}

		public float GetSliderValue( OptionsComponent.eOptionSlider sliderId )
		{
			return GetSlider( sliderId ).Value;
		}

		private UIVolumeSlider GetSlider( OptionsComponent.eOptionSlider sliderId )
		{
			UIVolumeSlider slider = null;
			// CountStart maps to the music slider, and SfxVolume and VoiceVolume map to their own
			// sliders; any other id returns null.
			switch ( sliderId )
			{
				case OptionsComponent.eOptionSlider.CountStart:
					slider = _menuVariables.MusicVolume;
					break;

				case OptionsComponent.eOptionSlider.SfxVolume:
					slider = _menuVariables.SfxVolume;
					break;

				case OptionsComponent.eOptionSlider.VoiceVolume:
					slider = _menuVariables.VoiceVolume;
					break;
			}
			return slider;
		}

		public void SetButtonData( OptionsComponent.eOptionButton buttonId, CommonButtonData data )
		{
			GameObject go = null;
			// The id must be one of the four cases; otherwise go stays null and the dictionary
			// store throws. Calling again for the same id replaces its stored data, and the label
			// text goes to the first UILabel found under the button, if there is one.
			switch ( buttonId )
			{
				case OptionsComponent.eOptionButton.CountStart:
					go = _menuVariables.ControlsButton;
					break;

				case OptionsComponent.eOptionButton.ResetSeason:
					go = _menuVariables.ResetSeasonButton;
					break;

				case OptionsComponent.eOptionButton.ResetPostSeason:
					go = _menuVariables.ResetPostSeasonButton;
					break;

				case OptionsComponent.eOptionButton.Credits:
					go = _menuVariables.CreditsButton;
					break;
			}

			_buttonsInfos[go] = data;
			UIEventDeviceListener.Get( go ).onItemPressed += OnButtonSelect;

			UILabel label = go.GetComponentInChildren<UILabel>();
			if ( label != null )
			{
				label.text = data.Label;
			}
		}

		public void SetButtonActive( OptionsComponent.eOptionButton buttonId, bool isEnabled )
		{
			//check if we need to update focus before setting inactive
			if ( !isEnabled &&
				 UIScreenViewMgr.Instance.FocusController.GetFocus( PrimaryDevice ) == GetButton( buttonId ) )
			{
				UIScreenViewMgr.Instance.FocusController.SetFocus( _optionsNav[0][0], PrimaryDevice );
			}

			SetOptionActive( GetButton( buttonId ), isEnabled, true );
		}

		private GameObject GetButton( OptionsComponent.eOptionButton buttonId )
		{
			GameObject go = null;
			switch ( buttonId )
			{
				case OptionsComponent.eOptionButton.CountStart:
					go = _menuVariables.ControlsButton;
					break;

				case OptionsComponent.eOptionButton.ResetSeason:
					go = _menuVariables.ResetSeasonButton;
					break;

				case OptionsComponent.eOptionButton.ResetPostSeason:
					go = _menuVariables.ResetPostSeasonButton;
					break;

				case OptionsComponent.eOptionButton.Credits:
					go = _menuVariables.CreditsButton;
					break;
			}
			return go;
		}

		protected void OnButtonSelect( GameObject source, Device device )
		{
			// Only buttons registered by SetButtonData subscribe this handler, so source is
			// expected to be a key in _buttonsInfos.
			OnItemSelected( _buttonsInfos[source], device );
		}

		//use instead of base class method for styling changes like greying out text
		private void SetOptionActive( GameObject go, bool isEnabled, bool isButton )
		{
			// Enabled gives white sprites and 0.22 gray labels; disabled gives 0.33 gray sprites
			// and black labels. Labels are touched only for buttons.
			UIImageButton imgBtn = go.GetComponentInChildren<UIImageButton>();
			if ( imgBtn != null )
				imgBtn.isEnabled = isEnabled;

			Collider[] col = go.GetComponentsInChildren<Collider>();
			foreach ( Collider c in col )
			{
				c.enabled = isEnabled;
			}

			UISprite[] spr = go.GetComponentsInChildren<UISprite>();
			foreach ( UISprite s in spr )
			{
				s.color = isEnabled ? kSpriteFullColorTint : kSpriteLowColorTint;
			}

			//this next bit prevents stepper labels from graying out
			if ( isButton )
			{
				UILabel[] lbl = go.GetComponentsInChildren<UILabel>();
				foreach ( UILabel l in lbl )
				{
					l.color = isEnabled ? kLabelFullColorTint : kLabelLowColorTint;
				}
			}
		}
		#endregion

		protected const float kFullAlpha = 1f;
		protected const float kLowAlpha = 0.2f;

		private MainMenu3dSceneVariables _stadium3dScene;

		/// <summary>
		/// Outros finished since the last Show, compared against _numberOfOutroAnimations.
		/// </summary>
		protected int _currentOutroAnimationCount = 0;

		protected OptionsVariables _menuVariables;

		/// <summary>
		/// Navigation grid built in Init, one object per row.
		/// </summary>
		protected List<List<GameObject>> _optionsNav;
		protected Dictionary<GameObject, CommonButtonData> _buttonsInfos;
		protected UIButtonPrompts _promptsBar;
		/// <summary>
		/// Outros Hide must wait for: 1 by default, and 2 after OnSessionEnd adds the rings outro.
		/// </summary>
		protected int _numberOfOutroAnimations = 1;

		protected Color kSpriteFullColorTint = Color.white;
		protected Color kSpriteLowColorTint = new Color( 0.33f, 0.33f, 0.33f, 1f);

		protected Color kLabelFullColorTint = new Color( 0.22f, 0.22f, 0.22f, 1f );
		protected Color kLabelLowColorTint = Color.black;

		//stepper
		private Vector3 kUnselectedScale = new Vector3(0.85f, 0.85f, 0.85f);
		private Vector3 kSelectedScale = new Vector3( 1f, 1f, 1f );

		protected OptionsType _optionsType;
	}
}
