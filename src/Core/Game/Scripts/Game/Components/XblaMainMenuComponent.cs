/*
 * Drives the main menu: it builds a four-button list, focuses it and turns selections into context
 * transitions, sign-in checks or a video. GlobalData.IsVideoPlaying links the parts. While it is
 * set, OnUICallback ignores input, Run polls the main user's back button to stop playback, and
 * Leave and OnSessionEnded stop the player. OnPlayVideoCompleted clears it, refocuses the menu and
 * restarts the theme. Run ticks the video player every frame and, with no video, restarts the
 * theme whenever neither the theme nor the menus track is playing.
 */
using System;

using GameFramework;
using GameFramework.VideoPlayer;
using GFAsyncLib;
using GFContextLib;

using Device = GameFramework.Device;
using eSettingsOptionItemId = SettingsMenuConfig.eOptionItemId;

using Game.EventData;
using UILocalization = Game.UILocalization;

namespace Game
{
	public class XblaMainMenuComponent : GFContextComponent
	{
		/// <summary>
		/// Values double as CommonButtonData.Uid and are cast back from Uid in OnUICallback.
		/// </summary>
		public enum eSection
		{
			Play = 0,
			Achievements,
			Leaderboard,
			Download,
			Exit,
			AboutRBI,
			Help,
			
			Count
		}
		
		const string video = "";
		
		private static string achievementLabel = UILocalization.kTrophies;
		
		IVideoPlayer _videoPlayer;
		
		/// <summary>
		/// No Uid is set, so it keeps the int default 0, which casts to eSection.Play.
		/// </summary>
		CommonButtonData _playButtonData = new CommonButtonData{ Label = UILocalization.kPlayLabel };
		CommonButtonData _achievementsButtonData = new CommonButtonData{ Uid = (int)eSection.Achievements, Label = achievementLabel };
		CommonButtonData _leaderboardButtonData = new CommonButtonData{ Uid = (int)eSection.Leaderboard, Label = UILocalization.kLeaderboardsLabel };
		CommonButtonData _downloadButtonData = new CommonButtonData{ Uid = (int)eSection.Download, Label = UILocalization.kDownloadContentLabel, IsLocked = true};
		CommonButtonData _exitButtonData = new CommonButtonData{ Uid = (int)eSection.Exit, Label = UILocalization.kExitLabel};
		CommonButtonData _aboutButtonData = new CommonButtonData{ Uid = (int)eSection.AboutRBI, Label = UILocalization.kAboutRBI };
		CommonButtonData _helpButtonData = new CommonButtonData{ Uid = (int)eSection.Help, Label = UILocalization.kMainHelpLabel};
		
		public XblaMainMenuComponent() : base( new GFContextComponent.ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenActive )
		{
			// One player per component instance, reused across visits; its completion handler is
			// attached on every Enter and removed on every Leave.
			_videoPlayer = VideoPlayerFactory.CreateVideoPlayer();
		}
		
		protected override GFAsyncTask Enter( uint aActionTask )
		{
			UIScreenFactory.XblaMainMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded += OnSessionEnded;
			_videoPlayer.OnPlayCompleted += OnPlayVideoCompleted;
			
			InitScreen();
			
			return( AsyncTaskMgr.DoneInstance );
		}
		
		protected override GFAsyncTask Leave( uint aActionTask )
		{
			UIScreenFactory.XblaMainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded -= OnSessionEnded;
			
			if(ManagerSingleton<GlobalData>.Instance.IsVideoPlaying)
			{
				// The player is stopped and ticked once while OnPlayCompleted is still attached,
				// before it is detached below.
				_videoPlayer.Stop();
				_videoPlayer.Execute(1.0f);
			}
			_videoPlayer.OnPlayCompleted -= OnPlayVideoCompleted;
			ManagerSingleton<AudioScripts>.Instance.MusicTheme.Stop();
			return( AsyncTaskMgr.DoneInstance );
		}

		void OnPlayVideoCompleted ()
		{
			UIScreenFactory.XblaMainMenuViewInstance.Focus();
			// Clearing the flag re-enables menu input and returns Run to its music check.
			ManagerSingleton<GlobalData>.Instance.IsVideoPlaying = false;
			ManagerSingleton<AudioScripts>.Instance.MusicTheme.Play();
			
		}

		protected override void Run( float aDeltaTime )
		{
			base.Run( aDeltaTime );
			if(ManagerSingleton<GlobalData>.Instance.IsVideoPlaying)
			{
				bool stopVideo = false;
				
				// Only the main user's back button stops playback.
				if( InputManagerAbstractionLayer.Instance.GetButtonDown( InputUtils.GetInputName(InputUtils.eInput.UI_Back, (int) ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device), false ) )
				{
					stopVideo = true;
				}
				
				if( stopVideo )
				{
					_videoPlayer.Stop();
				}
			}
			else
			{
				// The theme restarts only when neither the theme nor the menus track is playing,
				// so menu music started elsewhere keeps running.
				if(!ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying(ManagerSingleton<AudioScripts>.Instance.MusicTheme.AudioID)
					&& !ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying(ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID))
				{
					ManagerSingleton<AudioScripts>.Instance.MusicTheme.Play();
				}
			}
			// Ticked every frame, whether or not a video is playing.
			_videoPlayer.Execute(aDeltaTime);
		}
		
		private void OnUICallback( UIEventID eventId, object obj )
		{
			// Selections are dropped during a video and while the session is not ready.
			if(ManagerSingleton<GlobalData>.Instance.IsVideoPlaying || !ManagerSingleton<GlobalData>.Instance.Session.IsReady )
			{
				return;
			}
			
			switch( eventId )
			{
				case UIEventID.eItemSelection :
					ItemSelectionData eventData = ( ItemSelectionData )obj;
					CommonButtonData buttonData = eventData.Object as CommonButtonData;
					eSection section = ( eSection )buttonData.Uid;
					Device device = eventData.Device;
					
					switch( section )
					{
						case eSection.Play :
							ContextMgr.RequestContextTransition( 4u, aUserData: device );
							break;
						case eSection.Achievements :
							//do nothing, trophies landing buttons aren't clickable
							break;
						case eSection.Leaderboard :	
							// Leaderboards need an online sign-in and must pass the parental
							// control check; either failure returns without a transition.
							if( !Core.IsUserSignedIn( (uint)device, true ) )
							{
								DisplaySignInMessage( UILocalization.kXboxLiveWarningTitle, UILocalization.kXboxLiveNoLeaderboards );
								return;
							}
							if (Core.IsRestrictedByParentalControl(6))
							{
								Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kOnlineDisabledParentalControls);
								return;
							}
							// The logo camera reset is requested before transition 10u.
							UIScreenFactory.XblaMainMenuViewInstance.RequestLogoCameraReset();
							ContextMgr.RequestContextTransition( 10u, aUserData: device );
							break;
						case eSection.Download :
							break;
						case eSection.Exit :		
							// Trial mode goes to transition 35u instead of quitting.
							if(Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
							{
								ContextMgr.RequestContextTransition(35u, aUserData: device);
							}
							else
							{
								UnityEngine.Application.Quit();
							}
							break;
						case eSection.AboutRBI :
							UIScreenFactory.XblaMainMenuViewInstance.Unfocus();
							// The menu loses focus and the flag is set first, which blocks further
							// selections and switches Run to back-button polling before playback
							// starts.
							ManagerSingleton<GlobalData>.Instance.IsVideoPlaying = true;
							ManagerSingleton<AudioScripts>.Instance.StopMusicScript(2.0f);
							_videoPlayer.Play( string.Empty );
							break;
					}
					
					break;
			}
		}
		
		private void RegisterPurchaseEvent()
		{
		}
		
		private void CheckInventory()
		{
		}

		private void InitScreen()
		{
			RegisterPurchaseEvent();
			CheckInventory();
			
			var buttons = new System.Collections.Generic.List<CommonButtonData>();
			buttons.Add( _playButtonData );
			buttons.Add( _achievementsButtonData );
			buttons.Add( _leaderboardButtonData );
			buttons.Add( _aboutButtonData );
			
			UIScreenFactory.XblaMainMenuViewInstance.SetMainMenuDB( buttons );
			
			// Focus starts on Play at index 0; returning from context 10u, the leaderboards
			// transition, refocuses the Leaderboard button, index 2 in this list.
			int index = 0;
			if (ContextMgr.PreviousContextUid == 10u)
			{
				index = GetButtonId(buttons,eSection.Leaderboard);
			}
			UIScreenFactory.XblaMainMenuViewInstance.FocusMainMenu( index );
		}
		
		/// <remarks>
		/// Maintain this method if we want to create the main menu buttons according to profile progress
		/// </remarks>
		private int GetButtonId(System.Collections.Generic.List<CommonButtonData> buttons, eSection buttonType)
		{
			// Returns the first index whose Uid matches, or 0 when none does.
			int result = 0;
			for(int i = 0; i < buttons.Count; ++i)
			{
				if(buttons[i].Uid == (int)buttonType)
				{
					return i;
				}
			}
			return result;
		}
		
		private void DisplaySignInMessage( String title, String message )
		{
		}
		
		private void OnSessionEnded()
		{
			if(ManagerSingleton<GlobalData>.Instance.IsVideoPlaying)
			{
				// Same stop-and-tick as Leave, but with a zero time step.
				_videoPlayer.Stop();
				//We want to treat close immediately
				_videoPlayer.Execute(0.0f);
			}
		}
	}
}
