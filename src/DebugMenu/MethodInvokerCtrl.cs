/*
 * A button tied to a reflected method, labelled with the given display name, or with the method's
 * own name when that is null or empty.
 */
using System.Reflection;

namespace GameFramework.debug.control
{
    public class MethodInvokerCtrl : UI.Button
    {
        MethodInfo _methodInfo;

        public MethodInvokerCtrl(MethodInfo methodInfo, string displayName)
            : base(0, 0, 0, 0, string.IsNullOrEmpty(displayName) ? methodInfo.Name : displayName)
        {
        }

        public void Invoke(object obj)
        {
        }
    }
}
