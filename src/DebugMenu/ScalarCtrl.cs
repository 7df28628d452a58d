/*
 * A label that shows a single value as text and serves as an IValueCtrl. PerformToString builds
 * the text with a per-type formatter from the static ToStringOverriders table when one is
 * registered, and with the object's own ToString otherwise.
 */
using GameFramework.UI;

using System;
using System.Collections.Generic;

using Color = UnityEngine.Color;
using Matrix4x4 = UnityEngine.Matrix4x4;
using Rectangle = UnityEngine.Rect;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;

namespace GameFramework.debug.control
{
    public class ScalarCtrl : Label, IValueCtrl
    {
        public delegate string OnToString(object obj);

        /// <summary>
        /// Keyed by exact runtime type and filled once by the static constructor before first use.
        /// </summary>
        static Dictionary<Type, OnToString> ToStringOverriders;

        object _obj;

        static ScalarCtrl()
        {            
            ToStringOverriders = new Dictionary<Type, OnToString>();            
            // Vector3 values are formatted by Vector3Ext.ToString instead of their default
            // ToString.
            ToStringOverriders.Add(typeof(Vector3), Vector3Ext.ToString);
        }

        public ScalarCtrl()
        {            
        }
        
        public object Value
        {
            get 
            {
                return _obj;
            }
            
            set
            {
            }
        }

        static string PerformToString(object obj)
        {
            string str = null;

            OnToString onToString = null;

            // The lookup uses GetType, so only an exact type match counts, and a null obj throws
            // before any lookup happens.
            if(ToStringOverriders.TryGetValue(obj.GetType(), out onToString))
            {
                str = onToString(obj);
            }
            else
            {
                str = obj.ToString();
            }
            
            return str;
        }
    }
}
