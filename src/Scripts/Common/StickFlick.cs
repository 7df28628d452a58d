using GameFramework;
using UnityEngine;

namespace Game
{
		/// <summary>
		/// Records when the stick entered its current quadrant, so a short push can be told apart
		/// from a hold.
		/// </summary>
		public class StickFlick
		{
			private int _device;
			private InputUtils.eInputQuadrant _quadrant;

			private const float kInvalidTime = -1.0f;

			public StickFlick(int device)
			{
				_device = device;
			}

			public float StartTime { get; private set; }
			public InputUtils.eInputQuadrant Quadrant 
			{
				get
				{
					return _quadrant;
				}
				
				private set
				{
					// The timer restarts only on a change. Holding one quadrant keeps the original
					// start time, so the flick expires.
					if (_quadrant != value)
					{
						_quadrant = value;
						
						// When we set a quadrant we start "the flick timer".
						// Set StartTime to kInvalidTime if we're not valid so the
						// flick will automatically expire.
						//
						if (value != InputUtils.eInputQuadrant.None)
						{
							StartTime = Time.time;
						}
						else
						{
							StartTime = kInvalidTime;
						}
					}
				}
			}

			/// <summary>
			/// True while the given quadrant has been held for less than duration. E.g. entered at
			/// 10.0 with duration 0.2, it stays true until Time.time reaches 10.2.
			/// </summary>
			public bool HasFlicked(float duration, InputUtils.eInputQuadrant quadrant)
			{
				return (StartTime != kInvalidTime && (Time.time - duration < StartTime) && _quadrant == quadrant);
			}

			/// <summary>
			/// Call once per frame. Briefly passing through another quadrant restarts the timer.
			/// </summary>
			public void Update()
			{
                Quadrant = InputUtils.GetInputQuadrant(_device, ignoreDpad:false, ignoreAnalog: false, bypassForDebugMenu: false);
    		}
		}
}
