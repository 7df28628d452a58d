using System;

namespace GameFramework
{
    /// <summary>
    /// Enumeration listing the different input devices. 
    /// </summary>
    public enum Device
    {
		Invalid = -1,
		
		UnityInputDevice1 = 0,
		UnityInputDevice2,
		UnityInputDevice3,
		UnityInputDevice4,
      
		//! Count local user peripherals.
		LocalUserCount,
		
		/// <summary>
		/// Shares value 4 with LocalUserCount, so Ai is 5 and Count is 6.
		/// </summary>
		NetworkDevice = LocalUserCount,

		//! Device used to simulate IA devices.
		Ai,

        //! Stores the total numbers of devices.
        Count,
    }
}
