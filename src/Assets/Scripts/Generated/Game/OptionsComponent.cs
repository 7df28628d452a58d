/*
 * Runs the options screen. On Enter it fills the shared options view with buttons, steppers and
 * sliders built from the session users' saved options. It then reacts to UI events, live volume
 * changes and the reset-confirmation popups. Stepper and slider edits only mark
 * _aSettingHasChanged, and volumes are also applied to audio at once. Their values reach the
 * stored options only in SaveOptions, which copies the view's current values into the user options
 * and persists them. When a save is pending, leaving is deferred: Run polls the independent menu's
 * saving icon and requests the back transition only after it disappears, chaining a game-progress
 * save and an options save one after the other.
 */
using UnityEngine;
using Game.EventData;

using ePopupButtonType = Game.EventData.PopupButtonData.eButtonType;

namespace Game
{
    /// <summary>
    /// Runs as a component of OptionsContext, since Context is cast to that type, and is built for
    /// one menu variant, main-menu or pause-menu options.
    /// </summary>
    public class OptionsComponent : GFContextLib.GFContextComponent
    {
        /// <summary>
        /// CountStart aliases the first value 0 and CountEnd falls one past the last, 4 here, so
        /// the loops below visit every button by index. The switches use CountStart as the label
        /// for the value-0 member because the two share a value.
        /// </summary>
        public enum eOptionButton
        {
            CountStart = 0,

            Controls            = 0,
            ResetSeason         = 1,
            ResetPostSeason     = 2,
            Credits             = 3,

            CountEnd
        }

        /// <summary>
        /// Same counting scheme with CountEnd 3; the index doubles as the slider id passed to the
        /// view.
        /// </summary>
        public enum eOptionSlider
        {
            CountStart = 0,

            MusicVolume         = 0,
            SfxVolume           = 1,
            VoiceVolume         = 2,

            CountEnd
        }

        /// <summary>
        /// Same counting scheme with CountEnd 2; the index doubles as the stepper id passed to the
        /// view.
        /// </summary>
        public enum eOptionStepper
        {
            CountStart = 0,

            FieldingType        = 0,
            FlyBallIndicator    = 1,

            CountEnd
        }

        private const string _videoPath = "Videos/Mobile/Rbi_Promo_90_Sec-1.mp4";

        /// <summary>
        /// No Uid is set, so Uid keeps its default. OnUICallback treats a selected Uid equal to
        /// CountStart (0) as the Controls button. The label is looked up when the component is
        /// constructed.
        /// </summary>
        private CommonButtonData _controlsButtonData = new CommonButtonData
        {
            Label = Localization.instance.Get("MobileTutorial"),
        };

        private CommonButtonData _resetSeasonButtonData = new CommonButtonData
        {
            Uid = (uint)eOptionButton.ResetSeason,
            Label = UILocalization.kResetSeason,
        };

        private CommonButtonData _resetPostSeasonButtonData = new CommonButtonData
        {
            Uid = (uint)eOptionButton.ResetPostSeason,
            Label = UILocalization.kResetPostSeason,
        };

        private CommonButtonData _creditsButtonData = new CommonButtonData
        {
            Uid = (uint)eOptionButton.Credits,
            Label = UILocalization.kCredits,
        };

        /// <summary>
        /// Stepper entries in index order. The view's stepper value is an index into this array,
        /// and SaveOptionSteppers casts that index straight to eFielderControlType, so the order
        /// matters. Index 2, the Automatic entry, is what eControlNatural forces.
        /// </summary>
        private CommonButtonData[] _fieldingTypeStepperData = new CommonButtonData[]
        {
            new CommonButtonData
            {
                Label = UILocalization.kFieldingControlTypeManual,
            },
            new CommonButtonData
            {
                Uid = (uint)eFielderControlType.Assisted,
                Label = UILocalization.kFieldingControlTypeAssisted,
            },
            new CommonButtonData
            {
                Uid = (uint)eFielderControlType.Automatic,
                Label = UILocalization.kFieldingControlTypeAutomatic,
            },
        };

        /// <summary>
        /// Index 0 means on and index 1 means off. InitOptionSteppers maps IsFlyBallIndicatorOn
        /// true to 0, and SaveOptionSteppers maps 0 back to true.
        /// </summary>
        private CommonButtonData[] _flyBallIndicatorStepperData = new CommonButtonData[]
        {
            new CommonButtonData
            {
                Label = UILocalization.kIndicatorOn,
            },
            new CommonButtonData
            {
                Uid = (uint)eFlyBallIndicator.Off,
                Label = UILocalization.kIndicatorOff,
            },
        };

        /// <summary>
        /// Set by any stepper, slider or control-type change. It decides whether SaveOptions writes
        /// anything and whether leaving must wait for a save.
        /// </summary>
        private bool                            _aSettingHasChanged;
        /// <summary>
        /// Latch so the voice preview plays once per arrival at 0 or 1, not on every callback while
        /// the slider stays there.
        /// </summary>
        private bool                            _heldAtZeroOrOneHundred;
        /// <summary>
        /// Set once SaveOptions has persisted options; Run waits for the saving icon before
        /// clearing it and leaving.
        /// </summary>
        private bool                            _currentlySaving;
        /// <summary>
        /// Set after a confirmed season or postseason reset saves game progress. Run handles this
        /// save before the options save.
        /// </summary>
        private bool                            _currentlySavingGameProgress;
        /// <summary>
        /// When true, Run requests the back transition once pending saves finish. Controls and
        /// Credits clear it after saving because they transition elsewhere.
        /// </summary>
        private bool                            _quitOnLoadFinish;
        /// <summary>
        /// Looked up by tag when leaving or resetting. Run polls its saving/loading icon to know
        /// when a save has finished.
        /// </summary>
        private IndependantMenuView             _independantMenuView;
        private OptionsType                     _optionsType;
        /// <summary>
        /// The device that opened the screen, read from Context.UserData. Fielding-type reads and
        /// writes and the options save go to the user found for this device.
        /// </summary>
        private GameFramework.Device            _currentDevice;
        /// <summary>
        /// Whether _currentDevice is the main user's device. It gates the sliders, the fly ball
        /// stepper and the reset buttons.
        /// </summary>
        private bool                            _isMainUser;
        /// <summary>
        /// Device passed to the back transition that Run requests.
        /// </summary>
        private GameFramework.Device            _comingBackDevice;
        /// <summary>
        /// Created on each Enter. Its completion event restores the menu after the youth-program
        /// video.
        /// </summary>
        private GameFramework.VideoPlayer.IVideoPlayer _videoPlayer;

        /// <summary>
        /// Shortcut to the GlobalData singleton used by most of the reads below.
        /// </summary>
        private GlobalData GlobalData
        {
            get
            {
                return ManagerSingleton<GlobalData>.Instance;
            }
        }

        /// <summary>
        /// optionsType picks the menu variant for the component's lifetime. It controls which
        /// buttons are active, whether fielding type is editable, and which controls context opens.
        /// </summary>
        public OptionsComponent( OptionsType optionsType )
            : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextLib.GFContextRunScope.eRunWhenActive )
        {
            _optionsType = optionsType;
        }

        /// <summary>
        /// Subscribes before InitScreen so view and popup events reach this component, then resets
        /// the per-visit flags. InitScreen does not read those flags. Returns an already finished
        /// task, so entering completes at once.
        /// </summary>
        protected override GFAsyncLib.GFAsyncTask Enter( uint aActionTask )
        {
            UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback;
            ((OptionsContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            // A new player is created per visit; Leave only detaches the completion handler.
            _videoPlayer = GameFramework.VideoPlayer.VideoPlayerFactory.CreateVideoPlayer();
            _videoPlayer.OnPlayCompleted += OnPlayVideoCompleted;

            InitScreen();

            _comingBackDevice           = GameFramework.Device.Invalid;
            _aSettingHasChanged         = false;
            _currentlySaving            = false;
            _currentlySavingGameProgress= false;
            _quitOnLoadFinish           = false;
            _independantMenuView        = null;

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Undoes Enter's subscriptions plus the slider and stepper callbacks that InitScreen
        /// registered. CountStart here stands for MusicVolume and FieldingType, which share value
        /// 0.
        /// </summary>
        protected override GFAsyncLib.GFAsyncTask Leave( uint aActionTask )
        {
            _videoPlayer.OnPlayCompleted -= OnPlayVideoCompleted;

            UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;
            UIScreenFactory.OptionsViewInstance.UnregisterOnSliderValueChanged( eOptionSlider.CountStart, OnMusicVolumeChanged, OnMusicVolumeChangeFinish );
            UIScreenFactory.OptionsViewInstance.UnregisterOnSliderValueChanged( eOptionSlider.SfxVolume, OnSfxVolumeChanged, OnSfxVolumeChangeFinish );
            UIScreenFactory.OptionsViewInstance.UnregisterOnSliderValueChanged( eOptionSlider.VoiceVolume, OnVoiceVolumeChanged, OnVoiceVolumeChangeFinish );
            UIScreenFactory.OptionsViewInstance.UnregisterOnStepperValueChanged( eOptionStepper.CountStart, OnFieldingTypeChanged );
            UIScreenFactory.OptionsViewInstance.UnregisterOnStepperValueChanged( eOptionStepper.FlyBallIndicator, OnFlyBallIndicatorChanged );
            ((OptionsContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

            _currentDevice              = GameFramework.Device.Invalid;
            _isMainUser                 = false;
            _comingBackDevice           = GameFramework.Device.Invalid;
            _currentlySaving            = false;
            _currentlySavingGameProgress= false;
            _quitOnLoadFinish           = false;
            _independantMenuView        = null;
            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Exit state machine, polled each frame; nothing happens until _quitOnLoadFinish is set
        /// and a save is in flight. Example, a confirmed season reset with changed volumes: once
        /// the saving icon is off, Run clears the progress flag, calls SaveOptions and returns. On
        /// a later frame with the icon off again, it clears _currentlySaving and requests the back
        /// transition with _comingBackDevice.
        /// </summary>
        protected override void Run( float aDeltaTime )
        {
            if( _quitOnLoadFinish == true )
            {
                if( true == _currentlySaving
                    || true == _currentlySavingGameProgress )
                {
                    // Relies on _independantMenuView: the paths that set a saving flag while
                    // _quitOnLoadFinish stays true look it up in OnUICallback.
                    if( false == _independantMenuView.IsSavingLoadingIconActive() )
                    {
                        // The progress save has finished and no options save is running, so Run
                        // chains the options save if needed and waits for it on later frames.
                        if( true == _currentlySavingGameProgress
                            && false == _currentlySaving )
                        {
                            _currentlySavingGameProgress = false;
                            if( _aSettingHasChanged )
                            {
                                SaveOptions();
                                return;
                            }
                        }

                        // Reached when the options save has finished, or when only the progress
                        // save ran and nothing else changed.
                        _currentlySaving = false;
                        ContextMgr.RequestContextBackTransition( 0, 0, _comingBackDevice );
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of the eRBIYouthProgram case: gives focus back to the view, clears the video
        /// flag and restarts the menu music.
        /// </summary>
        private void OnPlayVideoCompleted()
        {
            UIScreenFactory.OptionsViewInstance.Focus();
            ManagerSingleton<GlobalData>.Instance.IsVideoPlaying = false;
            ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
        }

        /// <summary>
        /// Receives the result of the reset popups opened from the item-selection case. Cta1
        /// confirms: the matching progress is cleared and saved, input is removed, and the button
        /// is disabled. _currentlySavingGameProgress then lets Run leave once the save finishes.
        /// Any other button re-subscribes OnUICallback, which was detached when the popup opened.
        /// Colliders are re-enabled either way.
        /// </summary>
        protected void OnPopupFeedback( PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device )
        {
            switch( transitionId )
            {
                case PopupTransitionMap.ePopupTransition.ResetSeason:
                    if( popupData.Type == ePopupButtonType.Cta1 )
                    {
                        // Clears the main user's progress; the reset buttons are active only when
                        // the opening device belongs to the main user.
                        GlobalData.Session.MainUser.GameProgress.Season.Clear();
                        GlobalData.Session.MainUser.SaveGameProgressData();
                        UIScreenFactory.OptionsViewInstance.RemoveInput();
                        _currentlySavingGameProgress = true;
                        UIScreenFactory.OptionsViewInstance.SetButtonActive( eOptionButton.ResetSeason, false );
                    }
                    else
                    {
                        UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback;
                    }

                    UIScreenFactory.OptionsViewInstance.EnableColliders( true );
                    break;
                case PopupTransitionMap.ePopupTransition.ResetPostSeason:
                    if( popupData.Type == ePopupButtonType.Cta1 )
                    {
                        // Same confirmation handling as the season case, applied to the standalone
                        // postseason progress.
                        GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Clear();
                        GlobalData.Session.MainUser.SaveGameProgressData();
                        UIScreenFactory.OptionsViewInstance.RemoveInput();
                        _currentlySavingGameProgress = true;
                        UIScreenFactory.OptionsViewInstance.SetButtonActive( eOptionButton.ResetPostSeason, false );
                    }
                    else
                    {
                        UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback;
                    }

                    UIScreenFactory.OptionsViewInstance.EnableColliders( true );
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Context.UserData must hold the opening Device. When the screen is re-entered from the
        /// credits context, focus goes back to the credits button for the opening device.
        /// </summary>
        private void InitScreen()
        {
            _currentDevice  = (GameFramework.Device)Context.UserData;
            _isMainUser     = _currentDevice == GlobalData.Session.MainUser.Device;

            UIScreenFactory.OptionsViewInstance.SetScreenState( _optionsType );
            UIScreenFactory.OptionsViewInstance.Init3dSceneData();
            InitOptionSteppers();
            InitOptionSliders();
            InitOptionButtons();
            if( ContextMgr.PreviousContextUid == (uint)GameFlowContextMgr.ContextUid.eCreditsContext )
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus( UIScreenFactory.OptionsViewInstance.MenuVariables.CreditsButton, _currentDevice, true );
            }
        }

        /// <summary>
        /// Gives each button its data and visibility. Controls is always active and Credits only in
        /// the main menu. Each reset button is active only in the main menu, for the main user, and
        /// when the matching mode is initialized and its game has started.
        /// </summary>
        private void InitOptionButtons()
        {
            for( int i = (int)eOptionButton.CountStart; i < (int)eOptionButton.CountEnd; ++i )
            {
                var button = (eOptionButton)i;

                CommonButtonData data;
                bool isButtonActive;

                switch( button )
                {
                    case eOptionButton.CountStart:                  // Controls
                        data = _controlsButtonData;
                        isButtonActive = true;
                        break;
                    case eOptionButton.ResetSeason:
                        data = _resetSeasonButtonData;
                        isButtonActive = _optionsType == OptionsType.MainMenuOptions
                            && _isMainUser
                            && GlobalData.Session.MainUser.GameProgress.Season.Initialized
                            && GlobalData.Session.MainUser.GameProgress.Season.GameHasStarted;
                        break;
                    case eOptionButton.ResetPostSeason:
                        data = _resetPostSeasonButtonData;
                        isButtonActive = _optionsType == OptionsType.MainMenuOptions
                            && _isMainUser
                            && GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Initialized
                            && GlobalData.Session.MainUser.GameProgress.StandalonePostseason.GameHasStarted;
                        break;
                    case eOptionButton.Credits:
                        data = _creditsButtonData;
                        isButtonActive = _optionsType == OptionsType.MainMenuOptions;
                        break;
                    default:
                        data = null;
                        isButtonActive = true;
                        break;
                }

                UIScreenFactory.OptionsViewInstance.SetButtonData( button, data );
                UIScreenFactory.OptionsViewInstance.SetButtonActive( button, isButtonActive );
            }
        }

        /// <summary>
        /// Fielding type is read from the opening device's user. It is editable only when
        /// CanChangeFieldingType holds and the main user's mobile control type is Hardcore. The fly
        /// ball indicator belongs to the main user and only they can edit it. After every stepper
        /// gets its callback, labels and current index, the control-type selector is focused on the
        /// main user's current type.
        /// </summary>
        private void InitOptionSteppers()
        {
            for ( int i = (int)eOptionStepper.CountStart; i < (int)eOptionStepper.CountEnd; ++i )
            {
                var option = (eOptionStepper)i;

                string description;
                CommonButtonData[] defaultFocus;
                int defaultValue;
                bool isActive = true;

                UIStepper.ValueChanged onChangeValue = null;

                switch( option )
                {
                    case eOptionStepper.CountStart:
                        description = UILocalization.kFieldingControlType;
                        defaultFocus = _fieldingTypeStepperData;
                        // The enum value is used directly as the stepper index, matching the order
                        // of _fieldingTypeStepperData.
                        defaultValue = (int)GlobalData.Session.FindUser(_currentDevice).Options.FieldingControlType;
                        isActive = CanChangeFieldingType();
                        isActive &= ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Hardcore;
                        onChangeValue = OnFieldingTypeChanged;
                        break;
                    case eOptionStepper.FlyBallIndicator:
                        description = UILocalization.kFlyBallIndicator;
                        defaultFocus = _flyBallIndicatorStepperData;
                        // True shows index 0 (On), false shows index 1 (Off).
                        defaultValue = (GlobalData.Session.MainUser.Options.IsFlyBallIndicatorOn == true) ? 0 : 1;
                        isActive = _isMainUser;

                        onChangeValue = OnFlyBallIndicatorChanged;
                        break;
                    default:
                        description = string.Empty;
                        defaultFocus = null;
                        defaultValue = -1;
                        isActive = true;
                        break;
                }

                UIScreenFactory.OptionsViewInstance.RegisterOnStepperValueChanged( option, onChangeValue );
                UIScreenFactory.OptionsViewInstance.SetStepperData( option, description, defaultFocus );
                UIScreenFactory.OptionsViewInstance.SetStepperValue( option, defaultValue );
                UIScreenFactory.OptionsViewInstance.SetStepperActive( option, isActive );
            }

            UIScreenFactory.OptionsViewInstance.SetMobileControlFocus(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType);
        }

        /// <summary>
        /// Always true outside the pause menu. In the pause menu it holds only while BallGameModel
        /// reports a valid substitution timing.
        /// </summary>
        private bool CanChangeFieldingType()
        {
            return (OptionsType.PauseMenuOptions != _optionsType || ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming);
        }

        /// <summary>
        /// All three sliders show and edit the main user's volumes and are enabled only when the
        /// opening device is the main user's.
        /// </summary>
        private void InitOptionSliders()
        {
            for ( int i = (int)eOptionSlider.CountStart; i < (int)eOptionSlider.CountEnd; ++i )
            {
                var option = (eOptionSlider)i;

                string description;
                float defaultValue;
                bool isActive = true;

                UIVolumeSlider.ValueChanged onChangeValue = null;
                UIVolumeSlider.ValueChangeFinish onChangeValueFinish = null;

                switch( option )
                {
                    case eOptionSlider.CountStart:
                        description = UILocalization.kMusicVolume;
                        defaultValue = GlobalData.Session.MainUser.Options.MusicVolumeValue;
                        isActive = _isMainUser;
                        onChangeValue = OnMusicVolumeChanged;
                        onChangeValueFinish = OnMusicVolumeChangeFinish;
                        break;
                    case eOptionSlider.SfxVolume:
                        description = UILocalization.kSfxVolume;
                        defaultValue = GlobalData.Session.MainUser.Options.SfxVolumeValue;
                        isActive = _isMainUser;
                        onChangeValue = OnSfxVolumeChanged;
                        onChangeValueFinish = OnSfxVolumeChangeFinish;
                        break;
                    case eOptionSlider.VoiceVolume:
                        description = UILocalization.kVoiceVolume;
                        defaultValue = GlobalData.Session.MainUser.Options.VoiceVolumeValue;
                        isActive = _isMainUser;
                        onChangeValue = OnVoiceVolumeChanged;
                        onChangeValueFinish = OnVoiceVolumeChangeFinish;
                        break;
                    default:
                        description = string.Empty;
                        defaultValue = 0f;
                        isActive = true;
                        break;
                }

                UIScreenFactory.OptionsViewInstance.RegisterOnSliderValueChanged( option, onChangeValue, onChangeValueFinish );
                UIScreenFactory.OptionsViewInstance.SetSliderDescription( option, description );
                UIScreenFactory.OptionsViewInstance.SetSliderValue( option, defaultValue );
                UIScreenFactory.OptionsViewInstance.SetSliderActive( option, isActive );
            }
        }

        /// <summary>
        /// Does nothing unless a setting changed. Otherwise it arms _quitOnLoadFinish and copies
        /// the view's current stepper and slider values into the options. It then persists the
        /// opening device user's options and sets _currentlySaving so Run waits for the save.
        /// Callers that go elsewhere, Controls and Credits, clear _quitOnLoadFinish afterwards.
        /// </summary>
        private void SaveOptions()
        {
            if( _aSettingHasChanged )
            {
                _quitOnLoadFinish = true;

                SaveOptionSteppers();
                SaveOptionSliders();

                GlobalData.Session.FindUser( _currentDevice ).SaveOptionsData();

                _currentlySaving = true;
            }
        }

        /// <summary>
        /// Reads back every stepper by index. The fielding index goes to the opening device's user
        /// as eFielderControlType; the fly ball index 0 becomes true and 1 becomes false on the
        /// main user.
        /// </summary>
        private void SaveOptionSteppers()
        {
            for ( int i = (int)eOptionStepper.CountStart; i < (int)eOptionStepper.CountEnd; ++i )
            {
                var option = (eOptionStepper)i;
                var value = UIScreenFactory.OptionsViewInstance.GetStepperValue( option );

                switch( option )
                {
                    case eOptionStepper.CountStart:
                        GlobalData.Session.FindUser( _currentDevice ).Options.FieldingControlType = (eFielderControlType)value;
                        break;
                    case eOptionStepper.FlyBallIndicator:
                        GlobalData.Session.MainUser.Options.IsFlyBallIndicatorOn = ( value == 0 ) ? true : false;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies each slider's current value into the main user's matching volume field.
        /// </summary>
        private void SaveOptionSliders()
        {
            for ( int i = (int)eOptionSlider.CountStart; i < (int)eOptionSlider.CountEnd; ++i )
            {
                var option = (eOptionSlider)i;
                var curValue = UIScreenFactory.OptionsViewInstance.GetSliderValue( option );

                switch( option )
                {
                    case eOptionSlider.CountStart:
                        GlobalData.Session.MainUser.Options.MusicVolumeValue = curValue;
                        break;
                    case eOptionSlider.SfxVolume:
                        GlobalData.Session.MainUser.Options.SfxVolumeValue = curValue;
                        break;
                    case eOptionSlider.VoiceVolume:
                        GlobalData.Session.MainUser.Options.VoiceVolumeValue = curValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the volume to the audio category at once, so the change is heard while dragging.
        /// The stored value is only updated on save.
        /// </summary>
        private void OnMusicVolumeChanged( float newValue )
        {
            _aSettingHasChanged = true;
            ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume( AudioScripts.VolumeCategory.Music, newValue );
        }

        private void OnSfxVolumeChanged( float newValue )
        {
            _aSettingHasChanged = true;
            ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume( AudioScripts.VolumeCategory.SFX, newValue );
        }

        /// <summary>
        /// Besides applying the volume, it plays the umpire sample as a preview when the slider
        /// reaches exactly 0 or 1. Example: values 0.8, 1, 1, 0.9, 1 give a preview on the first 1
        /// and the last 1 only, because 0.9 clears the latch.
        /// </summary>
        private void OnVoiceVolumeChanged( float newValue )
        {
            _aSettingHasChanged = true;
            ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume( AudioScripts.VolumeCategory.VO, newValue );
            if( true == ( newValue == 1 || newValue == 0 ) )
            {
                if( false == _heldAtZeroOrOneHundred )
                {
                    _heldAtZeroOrOneHundred = true;
                    OnVoiceVolumeChangeFinish();
                }
            }
            else
            {
                _heldAtZeroOrOneHundred = false;
            }
        }

        private void OnMusicVolumeChangeFinish()
        {
        }

        private void OnSfxVolumeChangeFinish()
        {
        }

        /// <summary>
        /// Skips the sample while it is already playing, so previews do not overlap.
        /// </summary>
        private void OnVoiceVolumeChangeFinish()
        {
            if( ManagerSingleton<AudioScripts>.Instance.VoUmpirePlayBallSound.IsPlaying() == false )
            {
                ManagerSingleton<AudioScripts>.Instance.VoUmpirePlayBallSound.Play();
            }
        }

        private void OnFlyBallIndicatorChanged()
        {
            _aSettingHasChanged = true;
        }

        private void OnFieldingTypeChanged()
        {
            _aSettingHasChanged = true;
        }

        /// <summary>
        /// Single handler for the options view's events. It is detached while a reset popup is open
        /// or the screen is being left, so view events are ignored until it is attached again.
        /// </summary>
        private void OnUICallback( UIEventID eventId, object obj )
        {
            switch( eventId )
            {
                // Starts a save if something changed and records the device to return to. With no
                // changes the back transition is requested right away; otherwise Run requests it
                // after the save.
                case UIEventID.eNavBack:
                    SaveOptions();
                    // obj is cast to the UIScreenView that raised the event; its primary device is
                    // the one the flow returns to.
                    UIScreenView sourceScreenView = (UIScreenView)obj;
                    GameFramework.Device newDevice = sourceScreenView.PrimaryDevice;
                    _comingBackDevice = newDevice;     //The Options component is global to all participants, so we need to trade flow to the appropriate Card Page comp
                    _independantMenuView = GameObject.FindGameObjectWithTag( "UIIndependantMenu" ).GetComponentInChildren<IndependantMenuView>();
                    UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;
                    UIScreenFactory.OptionsViewInstance.RemoveInput();

                    if( _aSettingHasChanged == false )
                    {
                        ContextMgr.RequestContextBackTransition( 0, 0, newDevice );
                    }
                    break;
                // Stores Hardcore on the main user at once and re-enables the fielding stepper if
                // the current menu allows fielding changes.
                case UIEventID.eControlHardcore:
                    _aSettingHasChanged = true;
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType = eMobileControlType.Hardcore;
                    UIScreenFactory.OptionsViewInstance.SetMobileControlFocus(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType);
                    UIScreenFactory.OptionsViewInstance.SetStepperActive(eOptionStepper.CountStart, CanChangeFieldingType());
                    break;
                // Natural forces the fielding stepper to index 2, the Automatic entry, and locks
                // it. That index is written to the options on the next save.
                case UIEventID.eControlNatural:
                    _aSettingHasChanged = true;
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType = eMobileControlType.Natural;
                    UIScreenFactory.OptionsViewInstance.SetMobileControlFocus(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType);
                    UIScreenFactory.OptionsViewInstance.SetStepperActive(eOptionStepper.CountStart, false);
                    UIScreenFactory.OptionsViewInstance.SetStepperValue(eOptionStepper.CountStart, 2);
                    break;
                // obj is an ItemSelectionData whose Object carries the CommonButtonData of the
                // pressed button; its Uid selects the action.
                case UIEventID.eItemSelection:
                    EventData.ItemSelectionData data = (EventData.ItemSelectionData)obj;
                    CommonButtonData selectedButtonData = data.Object as CommonButtonData;
                    GameFramework.Device device = data.Device;

                    switch( (eOptionButton)selectedButtonData.Uid )
                    {
                        // Controls: saves first, then clears _quitOnLoadFinish so Run does not
                        // request a back transition while the controls context opens. The target
                        // context depends on the menu variant.
                        case eOptionButton.CountStart:
                            SaveOptions();

                            _quitOnLoadFinish = false;
                            _independantMenuView = GameObject.FindGameObjectWithTag( "UIIndependantMenu" ).GetComponentInChildren<IndependantMenuView>();
                            if( _optionsType == OptionsType.MainMenuOptions )
                            {
                                ContextMgr.RequestContextTransition( (uint)GameContextType.ControlsMainMenu, 0, device, true );
                            }
                            else
                            {
                                ContextMgr.RequestContextTransition( (uint)GameContextType.ControlsPauseMenu, 0, device, true );
                            }
                            break;
                        // ResetSeason: arms the deferred exit, blocks input to the screen and
                        // detaches this handler. It then opens the confirmation popup, whose
                        // result arrives in OnPopupFeedback.
                        case eOptionButton.ResetSeason:
                            EventData.ItemSelectionData buttonData = (EventData.ItemSelectionData)obj;
                            GameFramework.Device seasonDevice = buttonData.Device;
                            _comingBackDevice = seasonDevice;
                            _quitOnLoadFinish = true;
                            _independantMenuView = GameObject.FindGameObjectWithTag( "UIIndependantMenu" ).GetComponentInChildren<IndependantMenuView>();
                            UIScreenFactory.OptionsViewInstance.EnableColliders( false );
                            UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;

                            var transition = PopupTransitionMap.ePopupTransition.ResetSeason;
                            // The same ResetSeason value goes to the popup request and to
                            // RunTransition, and OnPopupFeedback switches on it.
                            GFContextLib.GFContextMgr.ContextTransition popupTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition( (uint)PopupContextType.BasicPopup, (uint)transition, device, true );
                            ((OptionsContext)Context).PopupUserFeedbackComponent.RunTransition( popupTransition, transition );
                            break;
                        // Same flow as ResetSeason, for the standalone postseason.
                        case eOptionButton.ResetPostSeason:
                            EventData.ItemSelectionData resetPostSeasonData = (EventData.ItemSelectionData)obj;
                            GameFramework.Device device2 = resetPostSeasonData.Device;
                            _comingBackDevice = device2;
                            _quitOnLoadFinish = true;
                            _independantMenuView = GameObject.FindGameObjectWithTag( "UIIndependantMenu" ).GetComponentInChildren<IndependantMenuView>();
                            UIScreenFactory.OptionsViewInstance.EnableColliders( false );
                            UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;

                            var transition2 = PopupTransitionMap.ePopupTransition.ResetPostSeason;
                            GFContextLib.GFContextMgr.ContextTransition popupTransition2 = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition( (uint)PopupContextType.BasicPopup, (uint)transition2, device, true );
                            ((OptionsContext)Context).PopupUserFeedbackComponent.RunTransition( popupTransition2, transition2 );
                            break;
                        // Credits: saves and opens the credits context. InitScreen refocuses the
                        // credits button when this screen is entered again from there.
                        case eOptionButton.Credits:
                            SaveOptions();
                            _quitOnLoadFinish = false;
                            ContextMgr.RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eCreditsContext, 0, device, true );
                            break;
                        default:
                            break;
                    }
                    break;
                // Unfocuses the view, flags video playback and stops the menu music before playing
                // the clip at _videoPath; OnPlayVideoCompleted reverses these steps.
                case UIEventID.eRBIYouthProgram:
                    UIScreenFactory.OptionsViewInstance.Unfocus();
                    ManagerSingleton<GlobalData>.Instance.IsVideoPlaying = true;
                    ManagerSingleton<AudioScripts>.Instance.MusicMenus.Stop();
                    _videoPlayer.Play(_videoPath);
                    break;
                default:
                    break;
            }
        }
    }
}
