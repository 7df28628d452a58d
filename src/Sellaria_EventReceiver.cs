using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the events sent to a game object (by enum value, one list per enum type).
/// The owner calls ReceiveEvents once per update: the events sent since the previous call become
/// the ones CheckEvent answers for, and the older ones are dropped.
/// </summary>
public class Sellaria_EventReceiver : MonoBehaviour
{
	Dictionary<Type, object> mo_EventLists = new Dictionary<Type, object>();
	List<Action> mo_ReceiveActions = new List<Action>();

	public void SendEvent<T>(T ae_Event) where T : struct, IComparable, IFormattable, IConvertible
	{
		GetEventList<T>().SendEvent(ae_Event);
	}

	public bool CheckEvent<T>(T ae_Event) where T : struct, IComparable, IFormattable, IConvertible
	{
		return GetEventList<T>().CheckEvent(ae_Event);
	}

	public void ReceiveEvents()
	{
		for (int i = 0; i < mo_ReceiveActions.Count; ++i)
		{
			mo_ReceiveActions[i]();
		}
	}

	Sellaria_EventList<T> GetEventList<T>() where T : struct, IComparable, IFormattable, IConvertible
	{
		object lo_List;
		if (!mo_EventLists.TryGetValue(typeof(T), out lo_List))
		{
			Sellaria_EventList<T> lo_NewList = new Sellaria_EventList<T>();
			mo_EventLists.Add(typeof(T), lo_NewList);
			mo_ReceiveActions.Add(lo_NewList.ReceiveEvents);
			lo_List = lo_NewList;
		}

		return (Sellaria_EventList<T>)lo_List;
	}
}
