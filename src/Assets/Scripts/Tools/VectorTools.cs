/*
 * Static geometry helpers: conversions between 3D vectors and their XY or XZ projections, angle
 * wrapping and turning, transform interpolation, and 2D intersection tests. The intersection
 * routines build on each other: LinesIntersect solves two parametric lines with the private 2D
 * Cross. RaysIntersect and LineSegmentsIntersect only restrict its parameters, and
 * RectangleLineSegmentIntersect tests each edge with LineSegmentsIntersect. kf_Epsilon is the
 * shared threshold below which a denominator or a squared length counts as zero.
 */
using UnityEngine;

/// <summary>
/// Vector, angle and intersection helpers. Angles are in degrees unless a parameter says otherwise;
/// 2D angles are measured counterclockwise from the x axis.
/// </summary>
public static class VectorTools
{
    /// <summary>
    /// This is an absolute threshold. Against a squared length it means a length under 0.001, and
    /// against a denominator its meaning depends on the lengths of the direction vectors passed in.
    /// </summary>
    const float kf_Epsilon = 0.000001F;

    // ============================================================================================================================================
    // CONVERSIONS

    public static Vector2 Vector3ToXZVector2(Vector3 av3_Vector)
    {
        // The world z becomes the 2D y, so 2D code works in the ground plane. XZVector2ToVector3
        // reverses this with height 0, so a round trip loses y.
        return new Vector2(av3_Vector.x, av3_Vector.z);
    }

    public static Vector2 Vector3ToXYVector2(Vector3 av3_Vector)
    {
        return new Vector2(av3_Vector.x, av3_Vector.y);
    }

    public static Vector3 XZVector2ToVector3(Vector2 av2_Vector)
    {
        return new Vector3(av2_Vector.x, 0F, av2_Vector.y);
    }

    /// <summary>
    /// This takes radians, unlike the degree-based angle helpers. For example, PI/2 with length 2
    /// gives (0, 2, 0).
    /// </summary>
    public static Vector3 GetXYVector3(float af_AngleInRadians, float af_Length)
    {
        return new Vector3(Mathf.Cos(af_AngleInRadians) * af_Length, Mathf.Sin(af_AngleInRadians) * af_Length, 0F);
    }

    public static float DistanceBetween_XZ(Vector3 av3_From, Vector3 av3_To)
    {
        float f_DeltaX = av3_To.x - av3_From.x;
        float f_DeltaZ = av3_To.z - av3_From.z;
        // Height is ignored. For example, (0,5,0) to (3,0,4) gives 5, not the 3D distance.
        return Mathf.Sqrt(f_DeltaX * f_DeltaX + f_DeltaZ * f_DeltaZ);
    }

    // ============================================================================================================================================
    // ANGLES

    public static float ClampAngle_0_360(float af_Angle)
    {
        // C# % keeps the sign of the dividend, so -90 % 360 is -90, which the next step lifts to
        // 270. 720 gives 0, so results lie in [0, 360).
        float f_Angle = af_Angle % 360F;
        if (f_Angle < 0F)
        {
            f_Angle += 360F;
        }
        return f_Angle;
    }

    public static float GetAbsoluteAngle(Vector2 av2_Vector)
    {
        // Atan2 returns (-180, 180] after conversion, so (0,-1) gives -90 and then 270. The zero
        // vector gives 0.
        return ClampAngle_0_360(Mathf.Atan2(av2_Vector.y, av2_Vector.x) * Mathf.Rad2Deg);
    }

    public static float GetAbsoluteAngle_XY(Vector3 av3_Vector)
    {
        return GetAbsoluteAngle(Vector3ToXYVector2(av3_Vector));
    }

    public static float GetAbsoluteAngle_XZ(Vector3 av3_Vector)
    {
        return GetAbsoluteAngle(Vector3ToXZVector2(av3_Vector));
    }

    /// <summary>Smallest angle (0 to 180) between two absolute angles.</summary>
    public static float GetAngleBetween(float af_Angle1, float af_Angle2)
    {
        // DeltaAngle gives the signed shortest difference, so 350 and 10 give 20, not 340.
        return Mathf.Abs(Mathf.DeltaAngle(af_Angle1, af_Angle2));
    }

    /// <summary>Rotates a 2D vector counterclockwise by the given angle.</summary>
    public static Vector2 Rotate(Vector2 av2_Vector, float af_Degrees)
    {
        float f_Radians = af_Degrees * Mathf.Deg2Rad;
        float f_Cos = Mathf.Cos(f_Radians);
        float f_Sin = Mathf.Sin(f_Radians);
        // This is the 2D rotation matrix applied by hand. (1,0) rotated by 90 gives (0,1) up to
        // float error.
        return new Vector2(av2_Vector.x * f_Cos - av2_Vector.y * f_Sin, av2_Vector.x * f_Sin + av2_Vector.y * f_Cos);
    }

    /// <summary>Turns a forward vector around an axis toward a direction by at most the given angle.</summary>
    public static Vector3 TurnToward(Vector3 av3_Forward, Vector3 av3_Direction, Vector3 av3_RotationAxis, float af_Degrees)
    {
        // Only the parts perpendicular to the axis matter for a turn around it.
        Vector3 v3_Forward = Vector3.ProjectOnPlane(av3_Forward, av3_RotationAxis);
        Vector3 v3_Direction = Vector3.ProjectOnPlane(av3_Direction, av3_RotationAxis);
        // A vector almost parallel to the axis has no heading around it, so the input comes back
        // unchanged.
        if (v3_Forward.sqrMagnitude < kf_Epsilon || v3_Direction.sqrMagnitude < kf_Epsilon)
        {
            return av3_Forward;
        }

        // Vector3.Angle is unsigned (0 to 180). The cross product's side of the axis supplies the
        // sign, so the turn goes the short way toward the direction.
        float f_Angle = Vector3.Angle(v3_Forward, v3_Direction);
        if (Vector3.Dot(Vector3.Cross(v3_Forward, v3_Direction), av3_RotationAxis) < 0F)
        {
            f_Angle = -f_Angle;
        }
        // Limits the turn to one step. For example, a direction 90 degrees away with af_Degrees 30
        // turns by 30, and one 10 away turns by 10 and lands on it.
        f_Angle = Mathf.Clamp(f_Angle, -af_Degrees, af_Degrees);

        // The original forward is rotated, not its projection, so its component along the axis is
        // kept.
        return Quaternion.AngleAxis(f_Angle, av3_RotationAxis) * av3_Forward;
    }

    // ============================================================================================================================================
    // TRANSFORMS

    public static void LerpTransform(ref Transform ao_Transform, Transform ao_Start, Transform ao_End, float af_Percent)
    {
        // Lerp and Slerp clamp the percent to [0, 1], so values outside give the start or end
        // pose.
        ao_Transform.position = Vector3.Lerp(ao_Start.position, ao_End.position, af_Percent);
        ao_Transform.rotation = Quaternion.Slerp(ao_Start.rotation, ao_End.rotation, af_Percent);
        ao_Transform.localScale = Vector3.Lerp(ao_Start.localScale, ao_End.localScale, af_Percent);
    }

    // ============================================================================================================================================
    // INTERSECTIONS

    static float Cross(Vector2 av2_A, Vector2 av2_B)
    {
        // This is the z component of the 3D cross product. It is positive when B lies
        // counterclockwise from A.
        return av2_A.x * av2_B.y - av2_A.y * av2_B.x;
    }

    /// <summary>
    /// Intersection of the ray (origin, direction) with a plane. The point is where the line meets the plane;
    /// returns false when the line is parallel to the plane or the plane is behind the ray.
    /// </summary>
    public static bool RayPlaneIntersect(Vector3 av3_RayOrigin, Vector3 av3_RayDirection, Vector3 av3_PlanePoint, Vector3 av3_PlaneNormal, out Vector3 av3_Intersection)
    {
        float f_Denominator = Vector3.Dot(av3_RayDirection, av3_PlaneNormal);
        // A direction nearly perpendicular to the normal runs parallel to the plane. The out point
        // is then just the origin.
        if (Mathf.Abs(f_Denominator) < kf_Epsilon)
        {
            av3_Intersection = av3_RayOrigin;
            return false;
        }

        // Here t is in units of the direction's length. For example, origin (0,5,0), direction
        // (0,-1,0), and a plane through zero with normal up give t = -5 / -1 = 5 and the point
        // (0,0,0).
        float f_T = Vector3.Dot(av3_PlanePoint - av3_RayOrigin, av3_PlaneNormal) / f_Denominator;
        av3_Intersection = av3_RayOrigin + av3_RayDirection * f_T;
        // For negative t the out point is still filled with the hit behind the origin, and only
        // the result is false.
        return f_T >= 0F;
    }

    /// <summary>
    /// Intersection of the lines p1 + d1 * t1 and p2 + d2 * t2. False when they are parallel.
    /// </summary>
    public static bool LinesIntersect(Vector2 av2_Point1, Vector2 av2_Direction1, Vector2 av2_Point2, Vector2 av2_Direction2, out Vector2 av2_Intersection, out float af_T1, out float af_T2)
    {
        // Parallel lines give a zero cross product. This includes collinear, overlapping lines,
        // which also return false.
        float f_Denominator = Cross(av2_Direction1, av2_Direction2);
        if (Mathf.Abs(f_Denominator) < kf_Epsilon)
        {
            av2_Intersection = Vector2.zero;
            af_T1 = 0F;
            af_T2 = 0F;
            return false;
        }

        Vector2 v2_Delta = av2_Point2 - av2_Point1;
        // Crossing p1 + d1*t1 = p2 + d2*t2 with d2 removes t2, and crossing with d1 removes t1.
        // For example, p1 (0,0), d1 (1,0), p2 (2,-1), d2 (0,1) give denominator 1, t1 2, t2 1 and
        // the point (2,0).
        af_T1 = Cross(v2_Delta, av2_Direction2) / f_Denominator;
        af_T2 = Cross(v2_Delta, av2_Direction1) / f_Denominator;
        av2_Intersection = av2_Point1 + av2_Direction1 * af_T1;
        return true;
    }

    /// <summary>
    /// Intersection of the rays p1 + d1 * t1 and p2 + d2 * t2 (t1, t2 >= 0).
    /// </summary>
    public static bool RaysIntersect(Vector2 av2_Origin1, Vector2 av2_Direction1, Vector2 av2_Origin2, Vector2 av2_Direction2, out Vector2 av2_Intersection, out float af_T1, out float af_T2)
    {
        // When the lines meet behind either origin, the out values still hold that point and its
        // parameters.
        return LinesIntersect(av2_Origin1, av2_Direction1, av2_Origin2, av2_Direction2, out av2_Intersection, out af_T1, out af_T2)
            && af_T1 >= 0F && af_T2 >= 0F;
    }

    public static bool LineSegmentsIntersect(Vector2 av2_Begin1, Vector2 av2_End1, Vector2 av2_Begin2, Vector2 av2_End2, out Vector2 av2_Intersection)
    {
        float f_T1;
        float f_T2;
        // With End - Begin as direction, t in [0, 1] means on the segment, endpoints included. A
        // segment whose ends coincide is treated as parallel and returns false.
        return LinesIntersect(av2_Begin1, av2_End1 - av2_Begin1, av2_Begin2, av2_End2 - av2_Begin2, out av2_Intersection, out f_T1, out f_T2)
            && f_T1 >= 0F && f_T1 <= 1F && f_T2 >= 0F && f_T2 <= 1F;
    }

    /// <summary>
    /// Intersection of a segment with a rectangle's edges: the one nearest to the segment's beginning.
    /// </summary>
    public static bool RectangleLineSegmentIntersect(Vector2 av2_Begin, Vector2 av2_End, Vector2 av2_BottomLeft, Vector2 av2_BottomRight, Vector2 av2_TopRight, Vector2 av2_TopLeft, out Vector2 av2_Intersection)
    {
        // The corners go in order around the shape, so corner i and corner (i + 1) % 4 form an
        // edge, and the last pair closes it from TopLeft back to BottomLeft.
        Vector2[] tv2_Corners = { av2_BottomLeft, av2_BottomRight, av2_TopRight, av2_TopLeft };
        bool b_Found = false;
        float f_BestSqrDistance = float.PositiveInfinity;
        av2_Intersection = Vector2.zero;

        for (int i = 0; i < tv2_Corners.Length; ++i)
        {
            Vector2 v2_Intersection;
            if (LineSegmentsIntersect(av2_Begin, av2_End, tv2_Corners[i], tv2_Corners[(i + 1) % tv2_Corners.Length], out v2_Intersection))
            {
                // Squared distances keep the order of distances without a square root.
                float f_SqrDistance = (v2_Intersection - av2_Begin).sqrMagnitude;
                // The strict comparison keeps the first edge found when two edges meet at the same
                // point, as at a corner. A segment wholly inside touches no edge and returns
                // false.
                if (f_SqrDistance < f_BestSqrDistance)
                {
                    f_BestSqrDistance = f_SqrDistance;
                    av2_Intersection = v2_Intersection;
                    b_Found = true;
                }
            }
        }

        return b_Found;
    }

    /// <summary>
    /// Intersections of a segment with a circle. Returns how many lie on the segment; the first one
    /// (nearest to the segment's beginning) is in av2_Intersection1.
    /// </summary>
    public static uint CircleLineSegmentIntersect(Vector2 av2_Center, float af_Radius, Vector2 av2_Begin, Vector2 av2_End, out Vector2 av2_Intersection1, out Vector2 av2_Intersection2)
    {
        av2_Intersection1 = Vector2.zero;
        av2_Intersection2 = Vector2.zero;

        Vector2 v2_Direction = av2_End - av2_Begin;
        Vector2 v2_FromCenter = av2_Begin - av2_Center;

        // Putting Begin + t*Direction into |P - Center|^2 = r^2 gives A t^2 + B t + C = 0. A zero
        // A means Begin equals End.
        float f_A = Vector2.Dot(v2_Direction, v2_Direction);
        float f_B = 2F * Vector2.Dot(v2_FromCenter, v2_Direction);
        float f_C = Vector2.Dot(v2_FromCenter, v2_FromCenter) - af_Radius * af_Radius;

        if (f_A < kf_Epsilon)
        {
            return 0;
        }

        float f_Discriminant = f_B * f_B - 4F * f_A * f_C;
        if (f_Discriminant < 0F)
        {
            return 0;
        }

        float f_Root = Mathf.Sqrt(f_Discriminant);
        // With A positive, the first root is the smaller one, so the nearer hit is tested first.
        // For example, center (0,0) radius 1 and the segment (-2,0) to (2,0) give A 16, B -16, C
        // 3, root 8, t 0.25 and 0.75, and the points (-1,0) and (1,0).
        float[] tf_Times = { (-f_B - f_Root) / (2F * f_A), (-f_B + f_Root) / (2F * f_A) };
        // A discriminant of exactly 0 is a tangent, which has a single root.
        int i_TimeCount = f_Discriminant > 0F ? 2 : 1;

        uint u_Count = 0;
        for (int i = 0; i < i_TimeCount; ++i)
        {
            float f_T = tf_Times[i];
            // When Begin is inside the circle the first root is negative and skipped, so
            // av2_Intersection1 receives the exit point.
            if (f_T >= 0F && f_T <= 1F)
            {
                Vector2 v2_Intersection = av2_Begin + v2_Direction * f_T;
                if (u_Count == 0)
                {
                    av2_Intersection1 = v2_Intersection;
                }
                else
                {
                    av2_Intersection2 = v2_Intersection;
                }
                ++u_Count;
            }
        }

        return u_Count;
    }

    public static bool PointInTriangle(Vector2 av2_Point, Vector2 av2_A, Vector2 av2_B, Vector2 av2_C)
    {
        float f_AB = Cross(av2_B - av2_A, av2_Point - av2_A);
        float f_BC = Cross(av2_C - av2_B, av2_Point - av2_B);
        float f_CA = Cross(av2_A - av2_C, av2_Point - av2_C);

        bool b_HasNegative = f_AB < 0F || f_BC < 0F || f_CA < 0F;
        bool b_HasPositive = f_AB > 0F || f_BC > 0F || f_CA > 0F;

        // The point is inside, or on an edge, when no two edge tests have opposite signs. Zeros
        // are allowed, so either winding of A, B, C works.
        return !(b_HasNegative && b_HasPositive);
    }
}
