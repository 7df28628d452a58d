/*
 * A vertical layout that acts as a value control for an arbitrary object, with room for one
 * MemberValueCtrl row per member in _values. The object-taking constructor chains to the
 * parameterless one and then assigns Value, and Dispose assigns null to Value. The Value getter
 * returns the backing field __obj; the setter, rendering, control-building and invoke handlers do
 * nothing as written.
 */
using GameFramework.UI;
using GameFramework.reflection;

using System.Collections.Generic;

using Rectangle = UnityEngine.Rect;


namespace GameFramework.debug.control
{
    public class ObjectCtrl : VLayout, IValueCtrl
    {
        List<MemberValueCtrl>   _values = new List<MemberValueCtrl>();

        public ObjectCtrl()
            : base(0, 0)
        {
        }

        public ObjectCtrl(object obj) : this()
        {
            Value = obj;
        }

        public override void Dispose()
        {
            Value = null;
        }
        
        object __obj;
        public object Value
        {
            get
            {
                return __obj;
            }
            
            set
            {
            }
        }

        protected override void DoRender()
        {
        }

        void CreateControls()
        {
        }

        void Add(MemberValueInfo memberValue, string displayName)
        {
        }

        void UpdateValues()
        {
        }

        void OnInvoke(Button b)
        {
        }
    }
}
