using System;
using System.Collections.Generic;

/// <summary>
/// List of the events of one enum type sent to a Sellaria_EventReceiver.
/// Events sent are kept aside until the receiver receives them; they can then be checked until the next reception.
/// Specialized lists (BaseballEventList, FielderEventList, ...) declare the enum of the events they carry.
/// </summary>
public class Sellaria_EventList<T> where T : struct, IComparable, IFormattable, IConvertible
{
	List<T> mo_SentEvents = new List<T>();
	List<T> mo_ReceivedEvents = new List<T>();

	public void SendEvent(T ae_Event)
	{
		if (!mo_SentEvents.Contains(ae_Event))
		{
			mo_SentEvents.Add(ae_Event);
		}
	}

	public void ReceiveEvents()
	{
		List<T> lo_Received = mo_ReceivedEvents;
		lo_Received.Clear();

		mo_ReceivedEvents = mo_SentEvents;
		mo_SentEvents = lo_Received;
	}

	public bool CheckEvent(T ae_Event)
	{
		return mo_ReceivedEvents.Contains(ae_Event);
	}
}
