/*
 * Carries one typed value through a double buffer: Send fills a pending slot, and the owner's
 * Update moves it to the readable slot, so Get and Has change only at that step. Has stays true
 * until the next unpaused Update or a ClearMessage.
 */
using UnityEngine;

public abstract class CustomMessage
{
	protected CustomMessageManager mo_Owner;

	public CustomMessage ()
	{

	}

	public CustomMessage (CustomMessageManager ao_Owner)
	{
		mo_Owner = ao_Owner;
	}

	public abstract void Update();
	public abstract void ClearMessage();
}

public class CustomMessage<T> : CustomMessage
{
	T mo_MessageContent;
	bool mb_HasMessage = false;

	T mo_MessageContentBuffer;
	bool mb_Has = false;

	//Constructor
	public CustomMessage () 
	{
	}
	
	public CustomMessage (CustomMessageManager ao_Owner) : base(ao_Owner)
	{
		mo_Owner.RegisterMessageReceiver<T>(this);
	}

	public T Get()
	{
		return mo_MessageContent;
	}

	public void Send(T ao_Message)
	{
		mo_MessageContentBuffer = ao_Message;
		mb_Has = true;
	}

	public bool Has()
	{
		return mb_HasMessage;
	}

	public override void ClearMessage()
	{
		mb_HasMessage = false;
	}

	public override void Update()
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}

		// This resets before the value is promoted, so a message is reported for one update only.
		mb_HasMessage = false;

		if (mb_Has)
		{
			mo_MessageContent = mo_MessageContentBuffer;
			mb_Has = false;
			mb_HasMessage = true;
		}
	}
}
