/*
 * Places the baseball camera for each game mode from a serialized table of mode entries, and in
 * panning modes hands per-tick movement to the attached PanCamera. ChangeMode snaps position,
 * rotation, field of view and the global shadow distance to the chosen entry. Execute is called
 * from outside each tick and builds the pan target the first time a panning mode is ticked. Awake
 * must run first, since it caches the components and applies the Fielding entry.
 */
using UnityEngine;
using GameFramework;
using System;
using System.Collections.Generic;

namespace Game
{
	
    [RequireComponent(typeof(SnapCamera))]
    [RequireComponent(typeof(PanCamera))]
    [RequireComponent(typeof(Camera))]
	public class MainCamera : Sellaria_GameObject, IDisposable
	{
		[Serializable]
		public class CameraModeData
		{
			[SerializeField]
			private CameraMode _mode;
			
			[SerializeField]
			private Transform _targetTransform;
			
			[SerializeField]
			private int _fieldOfView;

			[SerializeField]
			private bool _pan;

            [SerializeField]
            private float _shadowDistance = 70f;
			
			public CameraMode Mode { get { return _mode; } }

			public Transform TargetTransform { get { return _targetTransform; } }
			
			public int FieldOfView { get { return _fieldOfView; } }
			
			public bool Pan { get { return _pan; } }

            public float ShadowDistance { get { return _shadowDistance; } }

			public Vector3 TargetPosition { get { return TargetTransform.position; } }
			
			public Quaternion TargetOrientation { get { return TargetTransform.rotation; } }
		}
		
		[SerializeField]
		private CameraConstants _constants;
		
		CameraModeData _currentModeData;
		
		[SerializeField]
		private List<CameraModeData> _cameraModeData = new List<CameraModeData>();
		
		public CameraMode CurrentMode { get { return _currentModeData.Mode; } }
		
		private PanCamera _panCamera;

		private Camera _camera;

        private ColorCorrectionEffect _colorCorrectionEffect;

		protected override void Awake() {
			base.Awake();
			
			_panCamera = GetComponent<PanCamera>();
			_panCamera.enabled = false;
			
			_camera = GetComponent<Camera>();

            _colorCorrectionEffect = GetComponent<ColorCorrectionEffect>();

            _camera.nearClipPlane = 0.1f;
			
			// Needs a Fielding entry in _cameraModeData, because ChangeMode dereferences whatever
			// Find returns.
			ChangeMode(CameraMode.Fielding);
		}
		
		public void Dispose()
		{
			_panCamera.Dispose();
		}
		
		public void Execute(float deltaTime)
		{
			// Builds the target only once per panning stretch, because the pan camera then stays
			// enabled until a non-panning ChangeMode turns it off. Example: a BallPlayerRatio of
			// 0.7 weights the ball 0.7 and the active player 0.3.
			if(_currentModeData.Pan && !_panCamera.enabled)
			{
				WeightedMeanCameraTarget target = new WeightedMeanCameraTarget();
				target.Add(new BallCameraTarget(ManagerSingleton<BallGameModel>.Instance.Baseball), _constants.BallPlayerRatio);
				target.Add(new ActivePlayerCameraTarget(), 1f-_constants.BallPlayerRatio);

				_panCamera.Target = target;
				_panCamera.PanPlaneNormal = Vector3.up;
				_panCamera.enabled = true;
				_panCamera.Reset();
			}
			if(_panCamera.enabled)
			{
				_panCamera.Execute(deltaTime);
			}
		}
		
		public void ChangeMode(CameraMode mode)
		{
			_currentModeData = _cameraModeData.Find((cameraModeData) => {return cameraModeData.Mode == mode;});
			// Turns this component off only for Cutscene mode, where CameraManager shows its
			// separate cutscene camera.
			enabled = (CameraMode.Cutscene != mode);
			
			GetTransform().localPosition = _currentModeData.TargetPosition;
			GetTransform().rotation = _currentModeData.TargetOrientation;
			_camera.fieldOfView = _currentModeData.FieldOfView;

            QualitySettings.shadowDistance = _currentModeData.ShadowDistance;

            _colorCorrectionEffect.enabled = mode == CameraMode.Scoreboard;

			// Clearing the target lets the next panning mode build a fresh target in Execute.
			if(!_currentModeData.Pan)
			{
				_panCamera.enabled = false;
				_panCamera.Target = null;
			}
		}

        /// <summary>
        /// Only rewrites the Scoreboard entry's target transform and makes that entry current; the
        /// camera itself moves on the next ChangeMode(Scoreboard).
        /// </summary>
        public void SetScoreboardCamera(Scoreboard scoreboard)
        {
            _currentModeData = _cameraModeData.Find((cameraModeData) => { return cameraModeData.Mode == CameraMode.Scoreboard; });
            _currentModeData.TargetTransform.position = scoreboard.CameraTransform.position;
            _currentModeData.TargetTransform.rotation = scoreboard.CameraTransform.rotation;
        }
    }
}
