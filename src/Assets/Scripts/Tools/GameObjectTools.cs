using System.Collections.Generic;

using UnityEngine;

public static class GameObjectTools
{
    /// <summary>
    /// Get all components of type T in all childs.
    /// similar as GetComponentsInChildren but use 'include inactive' when instantiated you can activate only the visible object 
    /// by activating the root object.
    /// </summary>
    /// <typeparam name="T">Component type.</typeparam>
    /// <param name="parentTransform">Parent transform.</param>
    /// <param name="isReccursive">If set to <c>true</c> is reccursive.</param>
    /// <returns>Return a list of component</returns>
    public static List<T> GetAllComponentsInChildren<T>(Transform parentTransform, bool isReccursive = true, bool skipDisableIfInstantiated = false) where T : Component
    {
        List<T> l_transform = new List<T>();

        // Iterating a Transform yields inactive children too.
        foreach (Transform tf in parentTransform)
        {
            // Takes only the first component of type T on each child.
            T component = tf.GetComponent<T>();

            if (component != null)
            {
                // activeSelf ignores inactive parents. A skipped object's whole subtree is skipped
                // as well, because continue also bypasses the recursion.
                if (skipDisableIfInstantiated &&
                        (component.gameObject) &&
                        (component.gameObject.activeSelf == false))
                {
                    continue;
                }
                l_transform.Add(component);
            }

            // A child without T is still searched below.
            if (isReccursive)
            {
                l_transform.AddRange(GetAllComponentsInChildren<T>(tf, isReccursive, skipDisableIfInstantiated));
            }
        }

        return l_transform;
    }

    /// <summary>
    /// Changes to identity.
    /// </summary>
    /// <param name="transf">The transform to reset to identity.</param>
    public static void ChangeTransformToIndentity(Transform transf)
    {
        // Resets in local space, relative to the parent.
        transf.localPosition = Vector3.zero;
        transf.localRotation = Quaternion.identity;
        transf.localScale = Vector3.one;
    }

    /// <summary>
    /// Add component T on all chile.
    /// </summary>
    /// <typeparam name="T">The component type to add on childs.</typeparam>
    /// <param name="parentTransform">Parent transform.</param>
    public static void AddComponentOnAllChilds<T>(Transform parentTransform) where T : Component
    {
        // Adds to every descendant but not to the parent. A new component is added even if one
        // already exists.
        foreach (Transform child in parentTransform)
        {
            child.gameObject.AddComponent<T>();
            AddComponentOnAllChilds<T>(child);
        }
    }
}
