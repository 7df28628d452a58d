using UnityEngine;

/// <summary>
/// Debug drawings in the scene view.
/// </summary>
public static class DebugTools
{
    const float kf_MarkerSize = 0.25F;

    /// <summary>
    /// Draws a horizontal circle (in the XZ plane) around the center with the given number of segments.
    /// </summary>
    public static void DrawCircle(Vector3 av3_Center, float af_Radius, int ai_Segments, Color ao_Color)
    {
        Vector3 v3_Previous = av3_Center + new Vector3(af_Radius, 0F, 0F);
        for (int i = 1; i <= ai_Segments; ++i)
        {
            float f_Angle = (2F * Mathf.PI * i) / ai_Segments;
            Vector3 v3_Point = av3_Center + new Vector3(Mathf.Cos(f_Angle) * af_Radius, 0F, Mathf.Sin(f_Angle) * af_Radius);
            Debug.DrawLine(v3_Previous, v3_Point, ao_Color);
            v3_Previous = v3_Point;
        }
    }

    /// <summary>
    /// Draws a small cross on the three axes at the position.
    /// </summary>
    public static void DrawDebugMarkerAtPosition(Vector3 av3_Position, Color ao_Color)
    {
        Debug.DrawLine(av3_Position - Vector3.right * kf_MarkerSize, av3_Position + Vector3.right * kf_MarkerSize, ao_Color);
        Debug.DrawLine(av3_Position - Vector3.up * kf_MarkerSize, av3_Position + Vector3.up * kf_MarkerSize, ao_Color);
        Debug.DrawLine(av3_Position - Vector3.forward * kf_MarkerSize, av3_Position + Vector3.forward * kf_MarkerSize, ao_Color);
    }
}
