/*
 * Umpire character that plays calls, keeps clear of nearby fielders and syncs its next call over
 * the network. Execute drives the UmpireStateMachine and then picks a fielder to avoid. MakeCall
 * stores a call for the state machine to consume, and network observers skip both steps, taking
 * NextCall only from the stream.
 */
using UnityEngine;

namespace Game
{
	public class Umpire : Character
	{
		public enum eUmpireState
		{
			Idle,
			MakeCall,
			Avoid
		}

		protected override void Awake()
		{
			base.Awake();

			// The Animator lives on a child object and is handed to the Mecanim component on this
			// object.
			Animator animator = GetComponentInChildren<Animator>();
            Mecanim = GetComponent<Mecanim>();
            Mecanim.Animator  = animator;
            

			_stateMachine = GetComponent<UmpireStateMachine>();
        }

		public void Init( IExecute executer, eUmpirePosition umpirePosition )
		{
			base.Init( executer );
            
			UmpirePosition = umpirePosition;
			// First-base-line umpires signal fair to the right and third-base-line ones to the
			// left; other positions leave the animator value as it is.
			if( UmpirePosition.OnFirstBaseLine() )
			{
				SetFairCallSide( true );
			}
			else if( UmpirePosition.OnThirdBaseLine() )
			{
				SetFairCallSide( false );
			}

			Reset();
		}

		public override void Dispose()
		{
			// The state machine is stopped before the base class disposes the character.
			_stateMachine.StopStateMachine();

			base.Dispose();
		}

		public override void Execute( float deltaTime )
		{
			base.Execute( deltaTime );

			// Observers only run the base update; their NextCall comes from
			// OnSerializeNetworkView.
			if ( IsNetworkObserver )
			{
				return;
			}

			_stateMachine.Execute( deltaTime );

			if ( !ManagerSingleton<BallGameModel>.Instance.IsBallDead )
			{
				IsLookingAtBall = true;
			}
			else
			{
				IsLookingAtBall = false;
			}
            
			UpdateAvoid();
		}

		public void Reset()
		{
			if( IsNetworkObserver )
			{
				return;
			}

			ClearCall();
			ClearFielderToAvoid();
			_stateMachine.Reset();
			UpdateVisibility(CameraMode.Bat);
		}
        
		public void MakeCall( eUmpireCall call )
		{
			NextCall = call;
		}
		public void ClearCall()
		{
			NextCall = eUmpireCall.None;
		}
        
		private void SetFairCallSide( bool rightSide )
		{
            Mecanim.SetFloat(_kFairCallSideAnimHash, rightSide ? 1 : 0);
            
		}

		/// <summary>
		/// Only in the batting camera, and only while no fielder is being avoided, this picks the
		/// nearest fielder within AvoidStartDistance. The choice then holds until
		/// ClearFielderToAvoid is called. On ties, the earlier fielder in the collection is kept.
		/// </summary>
		private void UpdateAvoid()
		{
			if ( ManagerSingleton<CameraManager>.Instance.CurrentMode != CameraMode.Bat )
			{
				return;
			}

			UmpireConstants umpireConstants = ManagerSingleton<BallGameModel>.Instance.UmpireDispatcher.UmpireConstants;
            
			if ( FielderToAvoid == null )
			{
				Fielder bestFielderToAvoid = null;
				float bestDistanceSqr = float.PositiveInfinity;
				for ( int i = 0; i < ManagerSingleton<BallGameModel>.Instance.FielderCollection.Count; ++i )
				{
					Fielder f = ManagerSingleton<BallGameModel>.Instance.FielderCollection[i];
					float fielderDistanceSqr = ( f.GetXZPosition() - GetXZPosition() ).sqrMagnitude;
					if ( fielderDistanceSqr <= umpireConstants.AvoidStartDistance * umpireConstants.AvoidStartDistance )
					{
						if ( fielderDistanceSqr < bestDistanceSqr )
						{
							bestFielderToAvoid = f;
							bestDistanceSqr = fielderDistanceSqr;
						}
					}
				}

				FielderToAvoid = bestFielderToAvoid;
			}
		}
		public void ClearFielderToAvoid()
		{
			FielderToAvoid = null;
		}
        
		protected override void OnCameraModeChanged( CameraMode cameraMode )
		{
			base.OnCameraModeChanged( cameraMode );
			UpdateVisibility( cameraMode );
		}

		private void UpdateVisibility( CameraMode cameraMode )
		{
			// Only the home-plate umpire is hidden, and only in the batting camera.
			if( UmpirePosition == eUmpirePosition.HomePlate )
			{
				Utilities.EnableRender( transform, cameraMode != CameraMode.Bat );
			}
		}

		void OnNetworkInstantiate( NetworkMessageInfo info )
		{
			ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated<Umpire>( this );
		}

		protected override void OnSerializeNetworkView( BitStream stream, NetworkMessageInfo info )
		{
			base.OnSerializeNetworkView( stream, info );

			int call = 0;

			// Writer and reader must serialize the same int in the same order, after the base
			// fields.
			if( stream.isWriting )
			{
				call = (int)NextCall;
				stream.Serialize( ref call );
			}
			else
			{
				stream.Serialize( ref call );
				NextCall = (eUmpireCall)call;
			}
		}

		public eUmpirePosition UmpirePosition{ get; private set; }
		public eUmpireCall NextCall { get; private set; }

		public eUmpireState State{ get; set; }
		public Fielder FielderToAvoid{ get; private set; }

		public Vector2 DefaultPosition { get; set; }
		public Vector2 DefaultDirection { get; set; }

		private UmpireStateMachine _stateMachine;
        
        private static readonly int _kFairCallSideAnimHash = Game.Mecanim.StringToHash("umpire_fair_right");
	}
}
