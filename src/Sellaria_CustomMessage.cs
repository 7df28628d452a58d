/*
 * Base for components that exchange messages with a matching component. TrySendCustomMessage
 * passes a message only between components of the same runtime type. Receiving happens in
 * LateUpdate of frames in which an unpaused FixedUpdate ran.
 */
using UnityEngine;

public abstract class Sellaria_CustomMessage : MonoBehaviour
{
	bool mb_DoReceive = false;

	protected virtual void Update () 
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}
	}

	protected virtual void FixedUpdate()
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}

		mb_DoReceive = true;
	}

	protected virtual void LateUpdate()
	{
		if ( GameFlowManager.IsPaused () ) 
		{
			return;
		}

		// Clear comes before ReceiveCustomMessage, and the flag resets, so a frame without a
		// physics step receives nothing.
		if ( mb_DoReceive && mb_IsReceiver == true )
		{
			Clear();
			ReceiveCustomMessage();
			mb_DoReceive = false;
		}
	}

	public void TrySendCustomMessage(Sellaria_CustomMessage ao_CustomMessage)
	{
		if ( IsEqual( ao_CustomMessage ) )
		{
			SendCustomMessage(ao_CustomMessage);
		}
	}

	virtual protected bool IsEqual(Sellaria_CustomMessage ao_CustomMessage)
	{
		return (ao_CustomMessage.GetType() == GetType() );
	}

	protected abstract void SendCustomMessage(Sellaria_CustomMessage ao_CustomMessage);

	protected abstract void ReceiveCustomMessage();
	protected abstract void Clear();
	
	public bool mb_IsReceiver = true;
}
