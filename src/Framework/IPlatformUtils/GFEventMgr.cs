/*
 * One-shot event dispatch over two alternating handler lists. Handlers registered since the last
 * Run are called once on the next Run and then dropped, and a handler registered twice is called
 * twice. Run switches registration to the other list before calling handlers. Handlers registered
 * during dispatch therefore wait for the following Run instead of changing the list being walked.
 */
using System.Collections.Generic;

namespace GFAsyncLib
{
    public class GFEventMgr
    {
        /// Public interacfes /////////////////////////////////////////////////
        
        public interface IEventHandler
        {
            void OnProcessEvent();
        }

        /// Fields ////////////////////////////////////////////////////////////

        private List<IEventHandler> mRegistrationList;
        private List<IEventHandler> mEventHandlerListA = new List<IEventHandler>();
        private List<IEventHandler> mEventHandlerListB = new List<IEventHandler>();

        /// Public methods ////////////////////////////////////////////////////

        public GFEventMgr()
        {
            mRegistrationList = mEventHandlerListA;
        }

        public void RegisterEvent(IEventHandler aEventHandler)
        {
            mRegistrationList.Add(aEventHandler);
        }

        public void Run()
        {
            List<IEventHandler> eventHandlerList = mRegistrationList;

            if (ReferenceEquals(mRegistrationList, mEventHandlerListA))
            {
                mRegistrationList = mEventHandlerListB;
            }
            else
            {
                mRegistrationList = mEventHandlerListA;
            }

            foreach (IEventHandler eventHandler in eventHandlerList)
            {
                eventHandler.OnProcessEvent();
            }

            // Clearing leaves this list empty, ready to become the registration list at the next
            // Run.
            eventHandlerList.Clear();
        }

        /// <summary>
        /// Counts both lists, so during Run it includes the handlers being dispatched as well as
        /// newly registered ones.
        /// </summary>
        public long EventCount
        {
            get { return mEventHandlerListA.Count + mEventHandlerListB.Count; }
        }
    }
}
