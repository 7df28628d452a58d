using System;
using GameFramework;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Places the umpires at their default positions and makes them call the plays: fair and foul balls, outs and safe runners.
	/// </summary>
	public class UmpireDispatcher : IDisposable
	{
		public UmpireDispatcher( IExecute executer, UmpireCollection umpires, Transform[] defaultUmpireTransforms, UmpireConstants umpireConstants, Vector2 homePlatePosition, Vector2 firstBasePosition )
		{
			_executer = executer;
			_umpires = umpires;
			_defaultUmpireTransforms = defaultUmpireTransforms;
			UmpireConstants = umpireConstants;

			// The foul lines start at home plate; the third base line is square to the first base line.
			_homePlatePosition = homePlatePosition;
			_firstBaseLineDirection = ( firstBasePosition - homePlatePosition ).normalized;
			_thirdBaseLineDirection = new Vector2( -_firstBaseLineDirection.y, _firstBaseLineDirection.x );

			ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;

			if ( !IsNetworkObserver )
			{
				RegisterDelegates();
			}
		}

		public UmpireConstants UmpireConstants { get; private set; }

		public bool IsNetworkObserver
		{
			get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
		}

		public void Dispose()
		{
			if ( ManagerSingleton<BallGameModel>.IsValid() )
			{
				ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
			}

			UnregisterDelegates();
		}

		private void RegisterDelegates()
		{
			if ( _isRegistered )
				return;

			_isRegistered = true;

			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			model.OnBallFellInPlay += OnBallFellInPlay;
			model.OnBallDead += OnBallDead;
			model.OnOut += OnOut;
			model.OnSafeCall += OnSafeCall;
		}

		private void UnregisterDelegates()
		{
			if ( !_isRegistered )
				return;

			_isRegistered = false;

			if ( ManagerSingleton<BallGameModel>.IsValid() )
			{
				BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
				model.OnSafeCall -= OnSafeCall;
				model.OnOut -= OnOut;
				model.OnBallDead -= OnBallDead;
				model.OnBallFellInPlay -= OnBallFellInPlay;
			}
		}

		private void OnPlayReset( bool newHalfInning, bool newBatter )
		{
			if ( !IsNetworkObserver )
			{
				foreach ( Umpire umpire in _umpires )
				{
					Transform defaultTransform = _defaultUmpireTransforms[ (int)umpire.UmpirePosition ];
					umpire.DefaultPosition = defaultTransform.position.ToVector2XZ();
					umpire.DefaultDirection = defaultTransform.forward.ToVector2XZ();
					umpire.SetPosition( defaultTransform.position );
					umpire.FaceDirection_XZ( defaultTransform.forward );
					umpire.Reset();
				}
			}

			if ( MultiplayerManager.IsOnlineGame )
			{
				if ( IsNetworkObserver )
				{
					UnregisterDelegates();
				}
				else
				{
					RegisterDelegates();
				}
			}
		}

		/// <summary>
		/// A ball landing close to a foul line is called fair by the umpire of that line.
		/// </summary>
		private void OnBallFellInPlay()
		{
			Umpire lineUmpire = GetLineUmpire( ManagerSingleton<BallGameModel>.Instance.Baseball.GetXZPosition() );
			if ( lineUmpire != null )
			{
				lineUmpire.MakeCall( eUmpireCall.Fair );
			}
		}

		/// <summary>
		/// A foul ball is called by the umpire of the closest foul line, or by the home plate umpire away from the lines.
		/// </summary>
		private void OnBallDead( eDeadBallType deadBallType )
		{
			if ( deadBallType == eDeadBallType.Foul )
			{
				Umpire umpire = GetLineUmpire( ManagerSingleton<BallGameModel>.Instance.Baseball.GetXZPosition() );
				if ( umpire == null )
				{
					umpire = GetUmpire( eUmpirePosition.HomePlate );
				}
				umpire.MakeCall( eUmpireCall.Foul );
			}
		}

		/// <summary>
		/// The home plate umpire calls strike outs; other outs are called by the umpire closest to the ball.
		/// </summary>
		private void OnOut( Runner runner, eOutType outType, int playOutCount )
		{
			if ( outType == eOutType.StrikeOut )
			{
				GetUmpire( eUmpirePosition.HomePlate ).MakeCall( eUmpireCall.Out );
			}
			else
			{
				Umpire umpire = GetClosestUmpire( ManagerSingleton<BallGameModel>.Instance.Baseball.GetXZPosition() );
				bool flyOut = outType == eOutType.FlyOut || outType == eOutType.InfieldFlyOut;
				umpire.MakeCall( flyOut ? eUmpireCall.FlyOut : eUmpireCall.Out );
			}
		}

		/// <summary>
		/// The umpire of the base calls the runner safe.
		/// </summary>
		private void OnSafeCall( Runner runner, eBaseType baseType )
		{
			Umpire umpire = GetUmpire( (eUmpirePosition)baseType );
			if ( umpire != null )
			{
				umpire.MakeCall( eUmpireCall.Safe );
			}
		}

		private Umpire GetUmpire( eUmpirePosition umpirePosition )
		{
			foreach ( Umpire umpire in _umpires )
			{
				if ( umpire.UmpirePosition == umpirePosition )
				{
					return umpire;
				}
			}
			return null;
		}

		private Umpire GetClosestUmpire( Vector2 position )
		{
			Umpire closestUmpire = null;
			float closestDistanceSqr = float.PositiveInfinity;
			foreach ( Umpire umpire in _umpires )
			{
				float distanceSqr = ( umpire.GetXZPosition() - position ).sqrMagnitude;
				if ( distanceSqr < closestDistanceSqr )
				{
					closestUmpire = umpire;
					closestDistanceSqr = distanceSqr;
				}
			}
			return closestUmpire;
		}

		/// <summary>
		/// The umpire of the foul line the position is close to (in front of home plate), null when it is close to none.
		/// </summary>
		private Umpire GetLineUmpire( Vector2 position )
		{
			Vector2 fromHomePlate = position - _homePlatePosition;
			float firstBaseLineDistance = GetLineDistance( fromHomePlate, _firstBaseLineDirection );
			float thirdBaseLineDistance = GetLineDistance( fromHomePlate, _thirdBaseLineDirection );
			float maxDistance = UmpireConstants.FairCallMaxBaseLineDistance;

			if ( firstBaseLineDistance <= maxDistance && firstBaseLineDistance <= thirdBaseLineDistance )
			{
				return GetUmpire( eUmpirePosition.FirstBase );
			}
			if ( thirdBaseLineDistance <= maxDistance )
			{
				return GetUmpire( eUmpirePosition.ThirdBase );
			}
			return null;
		}

		private static float GetLineDistance( Vector2 fromHomePlate, Vector2 lineDirection )
		{
			if ( Vector2.Dot( fromHomePlate, lineDirection ) < 0f )
			{
				return float.PositiveInfinity;
			}
			return Mathf.Abs( fromHomePlate.x * lineDirection.y - fromHomePlate.y * lineDirection.x );
		}

		private IExecute _executer;
		private UmpireCollection _umpires;
		private Transform[] _defaultUmpireTransforms;
		private Vector2 _homePlatePosition;
		private Vector2 _firstBaseLineDirection;
		private Vector2 _thirdBaseLineDirection;
		private bool _isRegistered;
	}
}
