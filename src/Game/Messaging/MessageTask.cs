/*
 * Base for message-box tasks: a framework task exposing an error code and status that subclasses
 * set, disposable with finalization suppressed.
 */
using System ;
using GameFramework.debug;

namespace Game.Messaging
{
    // Base class to MessageBox
    public class MessageTask : GameFramework.Task, IDisposable
    {
        public MessageTask()
        {
        }

        public virtual void Dispose()
        {
            System.GC.SuppressFinalize(this); 
        }

        public int ErrorCode { get; protected set; }
        public GameFramework.Task.Status Status { get; protected set; }
    }
}
