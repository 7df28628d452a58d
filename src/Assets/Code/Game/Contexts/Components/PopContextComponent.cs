/*
 * Steps back out of the current context on entering. With no previous context it ends the context;
 * otherwise it requests a back transition for the device in UserData, given either directly or at
 * index 0 of an object array.
 */
using GFContextLib;
using Game;
using GFAsyncLib;

namespace Game
{
    public class PopContextComponent : GFContextComponent
    {
        public PopContextComponent()
            :base( new ActionTaskCount(0, 0, 1, 0, 0, 0) )
        {
		}

		protected override GFAsyncTask Enter (uint aActionTask)
        {
            base.Enter(aActionTask);

            if (ContextMgr.PreviousContextUid == 0)
            {
                ContextMgr.RequestContextEnd();
            }
            else
            {
                GameFramework.Device device = (Context.UserData is GameFramework.Device) ? (GameFramework.Device)Context.UserData : (GameFramework.Device)((object[])Context.UserData)[0];
                ContextMgr.RequestContextBackTransition(0, 0, device);
            }

            return AsyncTaskMgr.DoneInstance;
         }
    }
}
