using UnityEngine;

namespace Game
{
	// UmpireStateMachine sits on the prefab root object along with the Umpire script to handle animation transitions without having to expose the
	// commands to the scene level. Put common umpire behavior on this level.

	// This is a required component for an Umpire, so the two are guaranteed to be together.
	[RequireComponent(typeof(Umpire))]
	public class UmpireStateMachine : StateMachine
	{
		// Transition identifiers.
		public enum eTransitions
		{
			MakeCall = 1,
			Avoid = 2,
			Idle = 4,
		}

		/// <summary>
		/// The hash is computed once and shared by all instances.
		/// </summary>
		private static readonly int _umpireCallTagHash = Mecanim.StringToHash("UmpireCall");

		public Umpire Umpire { get; private set; }

		protected override void Awake() 
		{
			base.Awake();

			Umpire = GetComponent<Umpire>();
		}

		protected override void CreateTransitions()
		{
			// Each state is registered with the transition IDs it may take. MakeCall can repeat
			// from any state, and Avoid is only registered for Idle.
			SetTransitions<UmpireStateIdle>((int)eTransitions.MakeCall, (int)eTransitions.Avoid);
			SetTransitions<UmpireStateAvoid>((int)eTransitions.MakeCall, (int)eTransitions.Idle);
			SetTransitions<UmpireStateMakeCall>((int)eTransitions.MakeCall, (int)eTransitions.Idle);
		}

		public override bool CheckAndExecuteTransition(int au16_TransitionID)
		{
			switch (au16_TransitionID)
			{
				case (int)eTransitions.Idle:
					return CheckAndExecuteTransition_Idle();
				case (int)eTransitions.MakeCall:
					return CheckAndExecuteTransition_MakeCall();
				case (int)eTransitions.Avoid:
					return CheckAndExecuteTransition_Avoid();
			}

			// An unrecognised ID never changes state.
			return false;
		}

		#region Idle
		public bool CheckIdle()
		{
			// && binds tighter than ||. So this reads as: a call whose animation has ended, or an
			// avoid with no fielder left.
			return Umpire.State == Umpire.eUmpireState.MakeCall && !Umpire.IsAnimPlaying(_umpireCallTagHash) ||  //  Call ended without check state? go idle
				   Umpire.State == Umpire.eUmpireState.Avoid && Umpire.FielderToAvoid == null;					//  Fielder left the zone? go idle
		}
		
		public bool CheckAndExecuteTransition_Idle()
		{
			if (CheckIdle())
				return Transition<UmpireStateIdle>((int)eTransitions.Idle);
			
			return false;
		}
		#endregion

		#region MakeCall
		public bool CheckMakeCall()
		{
			// Any pending call wins, whatever the current state.
			return Umpire.NextCall != eUmpireCall.None;
		}
		
		public bool CheckAndExecuteTransition_MakeCall()
		{
			if (CheckMakeCall())
				return Transition<UmpireStateMakeCall>((int)eTransitions.MakeCall);
			
			return false;
		}
		#endregion

		#region Avoid
		public bool CheckAvoid()
		{
			return Umpire.FielderToAvoid != null;
		}
		
		public bool CheckAndExecuteTransition_Avoid()
		{
			if (CheckAvoid())
				return Transition<UmpireStateAvoid>((int)eTransitions.Avoid);
			
			return false;
		}
		#endregion

		public override void Execute(float deltaTime)
		{
			// Don't run the state machine for remote install (network observer) since the input is received from the network anyway.
			if (Umpire.IsNetworkObserver)
				return;

			base.Execute(deltaTime);
		}
	}
}
