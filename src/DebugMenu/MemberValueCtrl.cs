/*
 * A horizontal row for one reflected member, holding a collapse button, a name label, the member's
 * MemberValueInfo and a value control. As written, the constructor and Update do no work,
 * CreateControl returns null and IsScalar is false.
 */
using GameFramework.UI;
using GameFramework.reflection;


namespace GameFramework.debug.control
{
    public class MemberValueCtrl : HLayout
    {
        Button              _collapseButton;
        Label               _nameLabel;
        MemberValueInfo     _memberValueInfo;
        IValueCtrl          _control;

        public MemberValueCtrl(MemberValueInfo memberValueInfo, string displayName="")
            : base(0, 0)
        {
        }

        public void Update(object instance)
        {
        }

        IValueCtrl CreateControl()
        {
            return null;
        }

        bool IsScalar { get{ return false; } }
    }
}
