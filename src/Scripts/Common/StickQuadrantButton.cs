/*
 * Turns one stick or D-pad quadrant into button-style states for a device. Each Execute moves the
 * current quadrant to previous and samples a new one. Execute should be called once per frame
 * before the properties are read.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
		public class StickQuadrantButton
		{
		    GameFramework.Device _device;
		    
				InputUtils.eInputQuadrant _prevQuadrant;
				InputUtils.eInputQuadrant _currentQuadrant;
				InputUtils.eInputQuadrant _quadrant;

				public StickQuadrantButton(Device device, InputUtils.eInputQuadrant quadrant)
				{
				    _device = device;
				    _quadrant = quadrant;

                    // Sampling here means the first Execute compares against the state at
                    // construction.
                    _currentQuadrant = InputUtils.GetInputQuadrant((int)_device, ignoreDpad: false, ignoreAnalog: false, bypassForDebugMenu: false);
				}

				public void Execute(bool bypassForDebugMenu = false)
				{
				    _prevQuadrant = _currentQuadrant;
                    // The cast device value is used as the index into InputUtils' per-device
                    // table.
                    _currentQuadrant = InputUtils.GetInputQuadrant((int)_device, ignoreDpad: false, ignoreAnalog: false, bypassForDebugMenu: true);
				}
				
				public bool Pressed
				{
					get { return _currentQuadrant == _quadrant; }  
				}

				public bool JustPressed
				{
					// True only on the first sample in the quadrant after a sample outside it.
					get { return Pressed && _prevQuadrant != _quadrant; }
				}

				public bool JustReleased
				{
					get { return !Pressed && _prevQuadrant == _quadrant; }
				}
		}
}
