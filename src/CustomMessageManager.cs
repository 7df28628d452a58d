/*
 * Keeps every CustomMessage built with this manager as owner and steps them together. Update
 * promotes their pending values unless the game is paused, and ClearAll drops their readable
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomMessageManager
{
	List<CustomMessage> mto_CustomMessageReceivers = new List<CustomMessage> ();
	

	//Constructor
	public CustomMessageManager () { }

	public void RegisterMessageReceiver<T>(CustomMessage<T> ao_Message)
	{
		mto_CustomMessageReceivers.Add( (CustomMessage)ao_Message );
	}
		
	public void Update()
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}


		foreach (CustomMessage lo_Message in mto_CustomMessageReceivers)
		{
			lo_Message.Update();
		}
	}
	
	public void ClearAll()
	{
		foreach (CustomMessage lo_Message in mto_CustomMessageReceivers)
		{
			lo_Message.ClearMessage();
		}
	}
}
