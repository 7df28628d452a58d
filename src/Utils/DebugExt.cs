/*
 * Draws debug markers in the scene view. Every method carries Conditional("ENABLE_WARNINGS"), so
 * calls to them are removed unless that symbol is defined where they are called.
 */
using System.Diagnostics;

using UnityEngine;
using Debug = UnityEngine.Debug;

namespace GameFramework
{
   internal static class DebugExt
    {
        static Color defaultColor = new Color(1, 1, 1); // white
        static float defaultPointSize = 1F;


        [Conditional("ENABLE_WARNINGS")]
        static public void DrawPoint(Vector3 point)
        {
        }

        [Conditional("ENABLE_WARNINGS")]
        static public void DrawPoint(Vector3 point, float size)
        {
        }


        [Conditional("ENABLE_WARNINGS")]
        static public void DrawPoint(Vector3 point, float size, Color color, float duration = 0F)
        {
            const bool FALSE = false;

            // Three lines of length size, one per axis, cross at the point; size 2 gives lines
            // running from -1 to +1 around it.
            var halfSize = size / 2F;
            var a = point;
            a.x += halfSize;
            var b = point;
            b.x -= halfSize;
            // Depth testing is off, so the marker shows through geometry; a duration of 0 draws it
            // for one frame.
            Debug.DrawLine(a, b, color, duration, FALSE);

            a = point;
            a.y += halfSize;
            b = point;
            b.y -= halfSize;
            Debug.DrawLine(a, b, color, duration, FALSE);

            a = point;
            a.z += halfSize;
            b = point;
            b.z -= halfSize;
            Debug.DrawLine(a, b, color, duration, FALSE);
        }        
   }
}
