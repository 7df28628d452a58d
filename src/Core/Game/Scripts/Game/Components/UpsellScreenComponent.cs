/*
 * Shows an upsell screen that quits the application on its own once a timer elapses. Enter hides
 * the logo camera, subscribes to view and session events, and builds a timer-then-quit
 * TaskSequence, which Run ticks each frame. A session end, flagged by its event, is handled in
 * Run: the timer is dropped and, when arriving from the newspaper context, the context ends. Back
 * navigation cancels the timer and transitions away, while continue or marketplace quits. Leave
 * re-enables the logo camera when flagged.
 */
using System;
using GameFramework;
using GFAsyncLib;
using GFContextLib;

using Device = GameFramework.Device;

namespace Game
{
	public class UpsellScreenComponent : GFContextComponent
	{
		/// <summary>
		/// Delay handed to the TimerTask; when the sequence reaches its DelegateTask the
		/// application quits.
		/// </summary>
		private const float kUpsellScreenDelay = 20.0f;
		
		private GameFlowContextMgr.ContextUid _prevContext;
		private TaskSequence _task;
		/// <summary>
		/// Set by back navigation from the main menu and by session end; Leave re-enables the logo
		/// camera only when it is set.
		/// </summary>
		private bool _shouldReactivateLogoCamera;
		/// <summary>
		/// Written by the session events and consumed on the next Run tick.
		/// </summary>
		private bool _sessionEnded;
		
		public UpsellScreenComponent( GameFlowContextMgr.ContextUid prevContext ) : base( new GFContextComponent.ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenActive )
		{
			_prevContext = prevContext;
		}

		protected override GFAsyncTask Enter( uint aActionTask )
		{
			_shouldReactivateLogoCamera = false;
			EnableLogoCamera( false );
			
			UIScreenFactory.UpsellScreenViewInstance.OnUIScreenViewEvent += OnUICallback;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded += OnSessionEnded;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionReset += OnSessionReset;
			
			_task = new TaskSequence
			(
				new TimerTask( kUpsellScreenDelay, true ),
				new DelegateTask( () => { OnUpsellScreenFinished(); } )
			);
			
			return( base.Enter( aActionTask ) );
		}
		
		protected override void Run( float aDeltaTime )
		{
			base.Run( aDeltaTime );
			
			// Checked before the timer tick, so a cancelled timer is not executed again in the
			// same frame.
			if( _sessionEnded )
			{
				_sessionEnded = false;
				
				if( _task != null )
				{
					_task = null;
					// The context ends itself only when a timer was still pending and the screen
					// came from the newspaper context.
					if( _prevContext == GameFlowContextMgr.ContextUid.eNewsPaperContext )
					{
						ContextMgr.RequestContextEnd();
					}
				}
			}
			
			if( _task != null )
			{
				Task.Status lStatus = _task.Execute( aDeltaTime );
				if( lStatus == Task.Status.Succeeded )
				{
					// Dropping the finished sequence stops Execute from being called on it again.
					_task = null;
				}
			}
		}
		
		protected override GFAsyncTask Leave( uint aActionTask )
		{
			if( _shouldReactivateLogoCamera )
			{	
				EnableLogoCamera( true );
			}
			
			base.Leave( aActionTask );
			
			UIScreenFactory.UpsellScreenViewInstance.OnUIScreenViewEvent -= OnUICallback;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded -= OnSessionEnded;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionReset -= OnSessionReset;
			
			return( AsyncTaskMgr.DoneInstance );
		}
		
		private void OnUICallback( UIEventID eventId, object obj )
		{
			// Every event delivered here must carry the device as a boxed int, since the cast
			// happens before the switch.
			Device activeDevice = (Device)(int)obj;

			switch( eventId )
			{
			case UIEventID.eNavBack:
				// Detaching at once means further back presses before Leave cannot request another
				// transition.
				UIScreenFactory.UpsellScreenViewInstance.OnUIScreenViewEvent -= OnUICallback;
				
				// From the main menu the logo camera is flagged for re-enabling and transition 4u
				// is requested; from anywhere else it is 17u.
				if( _prevContext == GameFlowContextMgr.ContextUid.eXblaMainMenuContext )
				{
					_shouldReactivateLogoCamera = true;
					ContextMgr.RequestContextTransition( 4u, aUserData: activeDevice );
				}
				else
				{
					ContextMgr.RequestContextTransition( 17u, aUserData: activeDevice );
				}
				
				// Clearing the task stops the timer, so the application does not quit after
				// leaving.
				_task = null;
				break;
			case UIEventID.eNavContinue:	
			case UIEventID.eShowMarketPlace:
				_task = null;
				UnityEngine.Application.Quit();
				break;
			}
		}
		
		private void OnUpsellScreenFinished()
		{
			UnityEngine.Application.Quit();
		}
		
		private bool IsDeviceSignedIn( Device device, bool online )
		{
			bool result = false;
			
			User user = ManagerSingleton<GlobalData>.Instance.Session.FindUser( device );
			// Only a main user without a guest profile is checked with Core; any other user yields
			// false.
			if( user.IsMainUser && !user.Profile.IsGuest )
			{
				result = Core.IsUserSignedIn( (uint)device, online );
			}
			
			return result;
		}
		
		private void DisplaySignInMessage( String title, String message )
		{
		}
		
		private void EnableLogoCamera( bool aEnable )
		{
			// The camera is found by tag; a missing object or camera component is skipped.
			UnityEngine.GameObject lCameraLogo = UnityEngine.GameObject.FindGameObjectWithTag( "RBILogoCamera" );
			
			if( lCameraLogo != null )
			{
				UnityEngine.Camera lCamera = lCameraLogo.camera;
				
				if( lCamera != null )
				{
					lCamera.enabled = aEnable;
				}
			}
		}
		
		private void OnSessionEnded()
		{
			_sessionEnded = true;
			_shouldReactivateLogoCamera = true;
		}
		private void OnSessionReset()
		{
			// A reset arriving before Run sees the end flag clears it, so the timer keeps running.
			_sessionEnded = false;
		}
	}
}
