/*
 * Shows a bat prop only on demand. It is hidden after Awake; Drop snaps it to a given transform,
 * shows it and fires the "drop" animation trigger; Reset hides it again.
 */
using UnityEngine;

namespace Game
{
	public class BaseballBatDrop : Sellaria_GameObject
	{
		private Animator _animator;
		private Renderer _renderer;

		private static readonly int _dropHash = Mecanim.StringToHash("drop");

		protected override void Awake()
		{
			base.Awake();
			_animator = GetComponent<Animator>();
			_renderer = GetComponentInChildren<Renderer>();
			_renderer.enabled = false;
		}

		public void Drop(Transform location)
		{
			_renderer.enabled = true;
			Transform.position = location.position;
			Transform.rotation = location.rotation;
			_animator.SetTrigger(_dropHash);
		}

		public void Reset()
		{
			_renderer.enabled = false;
		}

		protected override void OnDestroy()
		{
			// The player factory is told about the destruction only while it is still valid, so
			// teardown order does not matter.
			if(ManagerSingleton<PlayerFactory>.IsValid())
			{
				ManagerSingleton<PlayerFactory>.Instance.OnInstanceDestroyed(this);
			}
			
			base.OnDestroy();
		}
	}
}
