using UnityEngine;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Sits beside the Animator of one animated part of a screen: the animation events of that part reach the
	// part's object, and the relay hands them to the screen's variables, which tell the view an animation ended.
	// </summary>
	// -----------------------------------------------------------------------
	public class UIAnimationCallbackRelay : MonoBehaviour
	{
		[SerializeField]
		private GameObject _receiver;

		public void OnAnimationCallback(int animationId)
		{
			// A receiver with no OnAnimationCallback method is ignored; an unassigned receiver
			// fails on this call.
			_receiver.SendMessage("OnAnimationCallback", animationId, SendMessageOptions.DontRequireReceiver);
		}
	}
}
