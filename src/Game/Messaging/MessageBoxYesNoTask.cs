/*
 * Yes/no message-box task holding the message text and a numeric result, marked succeeded from
 * construction.
 */
namespace Game.Messaging
{
    public class MessageBoxYesNoTask : MessageTask
    {
        public MessageBoxYesNoTask(string title, string message)
        {
            this.Message =message;
            this.Status = GameFramework.Task.Status.Succeeded;
        }
        
        public string Message { get; set; }
        public int MessageResult { get; set; }
      
    }
}
