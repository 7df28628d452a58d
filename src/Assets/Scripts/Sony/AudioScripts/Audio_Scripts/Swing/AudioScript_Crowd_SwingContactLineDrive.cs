/*
 * On Awake, stores the runtime type's full name in the inherited _scriptName.
 */
namespace Game
{
    public class AudioScript_Crowd_SwingContactLineDrive : AudioScript_Crowd_GenericContact
    {
        public void Awake()
        {
            _scriptName = GetType().ToString();
        }
    }
}
