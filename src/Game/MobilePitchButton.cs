/*
 * Swaps a pitch button's sprite and size between fast, normal and slow looks, following the
 * vertical analog axis. Activating the input locks the current look. The lock is released when the
 * pitch is caught or the play resets, through the BallGameModel event subscribed in Awake.
 */
using Game;
using UnityEngine;

namespace Game
{
	public class MobilePitchButton : InGameFakeInput
	{
		private const float _changeThreshold = 0.2f;
		
		public string FastSpriteName;
		public string NormalSpriteName;
		public string SlowSpriteName;

		public Vector2 FastSpriteDimension;
		public Vector2 NormalSpriteDimension;
		public Vector2 SlowSpriteDimension;

		public UISprite ShootSprite;
		
		private bool _canChange = true;

		private InputUtils.eInput _inputToReadAxis = InputUtils.eInput.AnalogVertical;

		public void Awake()
		{
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
		}
		
		public void OnDestroy()
		{
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
		}

		public override void Update()
		{
			base.Update();
			
			float movementScrollValue = InputManagerAbstractionLayer.Instance.GetAxis(Game.InputUtils.GetInputName(_inputToReadAxis, 0), false);

			// Axis values below -0.2 pick fast, values above 0.2 pick slow, and values in between
			// pick normal. Example: -0.5 gives fast and 0.1 gives normal.
			string newSprite = (movementScrollValue < -0.2f) ? FastSpriteName : ((movementScrollValue > _changeThreshold) ? SlowSpriteName : NormalSpriteName);
			Vector2 dimension = (movementScrollValue < -0.2f) ? FastSpriteDimension : ((movementScrollValue > _changeThreshold) ? SlowSpriteDimension : NormalSpriteDimension);

			if(ManagerSingleton<BallGameModel>.Instance.WasPitchCaught)
			{
				_canChange = true;
			}
			
			// The size is applied only together with a sprite name change, and never while the
			// look is locked.
			if(ShootSprite.spriteName != newSprite && _canChange)
			{
				ShootSprite.spriteName = newSprite;
				ShootSprite.width = (int)dimension.x;
				ShootSprite.height = (int)dimension.y;
			}
		}

		protected override void ActivateInput()
		{
			base.ActivateInput();
			
			// Locks the look from the moment of activation until a caught pitch or a play reset.
			_canChange = false;
		}

		public void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			_canChange = true;
		}
	}
}
