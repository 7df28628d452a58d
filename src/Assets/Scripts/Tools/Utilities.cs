using System;

using UnityEngine;

/// <summary>
/// Helpers on game objects: attaching, creating, rendering, walking the children.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// Parents the object to the target (or detaches it when the target is null) and places it at the target's origin.
    /// </summary>
    public static void AttachObjectToTarget(Transform ao_Object, Transform ao_Target)
    {
        ao_Object.parent = ao_Target;
        ao_Object.localPosition = Vector3.zero;
        ao_Object.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Instantiates the prefab and attaches the new object to the parent.
    /// </summary>
    public static T CreateAndAttachToObject<T>(T ao_Prefab, Transform ao_Parent) where T : Component
    {
        T o_Instance = (T)UnityEngine.Object.Instantiate(ao_Prefab);
        AttachObjectToTarget(o_Instance.transform, ao_Parent);
        return o_Instance;
    }

    /// <summary>
    /// Shows or hides every renderer of the object and its children.
    /// </summary>
    public static void EnableRender(Transform ao_Root, bool ab_Enable)
    {
        CallOnChildren<Renderer>(ao_Root, (o_Renderer) => { o_Renderer.enabled = ab_Enable; });
    }

    /// <summary>
    /// Calls the action on every component of the given type on the object and its children, active or not.
    /// </summary>
    public static void CallOnChildren<T>(this Transform ao_Root, Action<T> ao_Action) where T : Component
    {
        T[] to_Components = ao_Root.GetComponentsInChildren<T>(true);
        for (int i = 0; i < to_Components.Length; ++i)
        {
            ao_Action(to_Components[i]);
        }
    }

    /// <summary>
    /// Puts the object and all its children in the named layer.
    /// </summary>
    public static void SetRenderLayer(this Transform ao_Root, string asz_LayerName)
    {
        int i_Layer = LayerMask.NameToLayer(asz_LayerName);
        CallOnChildren<Transform>(ao_Root, (o_Transform) => { o_Transform.gameObject.layer = i_Layer; });
    }

    /// <summary>
    /// Bounds holding every renderer of the object and its children.
    /// </summary>
    public static Bounds GetRenderBounds(Transform ao_Root)
    {
        Renderer[] to_Renderers = ao_Root.GetComponentsInChildren<Renderer>(true);
        if (to_Renderers.Length == 0)
        {
            return new Bounds(ao_Root.position, Vector3.zero);
        }

        Bounds o_Bounds = to_Renderers[0].bounds;
        for (int i = 1; i < to_Renderers.Length; ++i)
        {
            o_Bounds.Encapsulate(to_Renderers[i].bounds);
        }
        return o_Bounds;
    }

    /// <summary>
    /// Moves an angle toward a target angle by at most the given step, the short way round.
    /// </summary>
    public static float MoveToTargetAngle(float af_Angle, float af_TargetAngle, float af_MaxStep)
    {
        float f_Delta = Mathf.DeltaAngle(af_Angle, af_TargetAngle);
        if (Mathf.Abs(f_Delta) <= af_MaxStep)
        {
            return af_TargetAngle;
        }
        return af_Angle + Mathf.Sign(f_Delta) * af_MaxStep;
    }

    public static void Swap<T>(ref T ao_A, ref T ao_B)
    {
        T o_Temp = ao_A;
        ao_A = ao_B;
        ao_B = o_Temp;
    }
}
