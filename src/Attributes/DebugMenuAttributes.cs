/*
 * Declares two attributes that tag members for the debug menu: one marks a field or property for
 * inspection with an optional display name and category, the other marks a method as invokable
 * with an optional display name. The constructor sets the values once, empty strings are the
 * defaults, and each target may carry at most one of each.
 */
using System;

namespace GameFramework.debug
{
    [AttributeUsage(AttributeTargets.Field|AttributeTargets.Property,AllowMultiple=false)]
    public class DebugMenuInspectAttribute : Attribute
    {
        public DebugMenuInspectAttribute(string displayName = "", string category="")
        {
            DisplayName = displayName;
            Category = category;
        }

        public string Category
        {
            get; private set;
        }

        public string DisplayName
        {
            get; private set;
        }
    }


    [AttributeUsage(AttributeTargets.Method,AllowMultiple=false)]
    public class DebugMenuInvokeAttribute : Attribute
    {
        public DebugMenuInvokeAttribute(string displayName = "")
        {
            DisplayName = displayName;
        }
        
        public string DisplayName
        {
            get; private set;
        }
    }
}
