/*
 * A debug menu page meant to show one object through an ObjectCtrl. The title-only constructor
 * chains with a null object, and as written the Object property returns null.
 */
using GameFramework.UI;

namespace GameFramework.debug.control
{
    public class ObjectPage : Page
    {
        ObjectCtrl control;
       
        public ObjectPage(string title, object obj) : base(title)
        {
        }

        public ObjectPage(string title) : this(title, null)
        {
        }
        
        public object Object
        {
            get 
            {
                return null;
            }
            set
            {
            }
        }

        public override void Dispose()
        {
        }
    }
}
