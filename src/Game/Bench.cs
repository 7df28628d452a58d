using UnityEngine;

namespace Game
{
	public class Bench : Sellaria_GameObject
	{
		[SerializeField]
		public TeamSide Type;

		// There bench to register themselves because the behavior tree evaluated before the "start" call of all objects who need a ball tracker target
		private bool _registered = false;

		/// <summary>
		/// Polls each frame until BallGameModel exists, then registers exactly once.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			if(!_registered && ManagerSingleton<BallGameModel>.IsValid())
			{
				_registered = true;
				ManagerSingleton<BallGameModel>.Instance.RegisterDugout(this);
			}
		}

		/// <summary>
		/// Skipped when the model is already gone, for example during teardown.
		/// </summary>
		public void OnDisable()
		{
			if(ManagerSingleton<BallGameModel>.IsValid())
			{
				ManagerSingleton<BallGameModel>.Instance.UnregisterDugout(this);
			}
		}
	}
}
