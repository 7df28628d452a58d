/*
 * Reports the outcome of a popup back to whoever opened it. RunTransition stores a popup context
 * transition and its popup id, and Run polls until the transition's leave task is done. It then
 * takes the feedback stored for that popup id, clears it and raises onTransitionCompleted with the
 * pressed button and the device. The stored transition is cleared either way, so each
 * RunTransition raises the event at most once.
 */
using GFAsyncLib;
using GFContextLib;
using Game;
using Game.EventData;
using GameFramework;

namespace Game
{
	public class PopupFeedbackComponent : GFContextComponent
	{
		/// <summary>
		/// The empty default handler lets Run raise the event without a null check.
		/// </summary>
		public event System.Action<PopupTransitionMap.ePopupTransition, PopupButtonData, GameFramework.Device> onTransitionCompleted = (a, b, c) => { };

		private GFContextMgr.ContextTransition _popupTransition;
		private PopupTransitionMap.ePopupTransition _transitionId;

		public PopupFeedbackComponent()
			: base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
		{

		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			_popupTransition = null;

			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			_popupTransition = null;

			return AsyncTaskMgr.DoneInstance;
		}

		protected override void Run(float aDeltaTime)
		{
			if (_popupTransition != null)
			{
				if (_popupTransition.LeaveContextTask.IsDone)
				{
					ItemSelectionData feedback = PopupTransitionMap.GetPopupFeedback(_transitionId);
					if (feedback != null)
					{
						PopupTransitionMap.ResetPopupFeedback(_transitionId);
						PopupButtonData popupButton = feedback.Object as PopupButtonData;
						Device fromDevice = feedback.Device;
						onTransitionCompleted(_transitionId, popupButton, fromDevice);
					}
					_popupTransition = null;
				}
			}
		}

		public void RunTransition(GFContextMgr.ContextTransition transition, PopupTransitionMap.ePopupTransition transitionId)
		{
			_popupTransition = transition;
			_transitionId = transitionId;
		}
	}
}
