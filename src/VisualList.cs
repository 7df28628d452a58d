/*
 * Shows or hides a group of renderers together, including nested VisualList groups. Init runs
 * once, from Awake or earlier if a caller invokes it. It moves the inspector-assigned renderers
 * into a private list and can also add every renderer found under this object that isn't already
 * listed. SetVisible then enables or disables each listed renderer and repeats the call for each
 * sub-list.
 */
using UnityEngine;

using System.Collections.Generic;


public class VisualList : MonoBehaviour 
{
	public Renderer[]			mto_Renderers;
	public VisualList[]			mto_SubVisualLists;
    List<Renderer>              mto_ChildRenderers;
    bool                        mb_Initialized;

    public bool                 mb_AutoAddRenderers = true;


	protected virtual void Awake()
	{
       Init();
	}

    public void Init()
    {
        if(!mb_Initialized)
        {
            mto_ChildRenderers = new List<Renderer>();
            for(int i = 0; i < mto_Renderers.Length; i++)
                mto_ChildRenderers.Add(mto_Renderers[i]);
            // Clearing the array after copying leaves the private list as the only source from
            // here on.
            mto_Renderers = null;
            if(mb_AutoAddRenderers)
            {
                // GetComponentsInChildren includes this object's own renderers and, with the
                // default argument, only active objects; the Find check skips renderers already in
                // the list.
                foreach(Renderer o_ChildRenderer in GetComponentsInChildren<Renderer>())
                    if(mto_ChildRenderers.Find(ao_Renderer => o_ChildRenderer == ao_Renderer) == null)
                        mto_ChildRenderers.Add(o_ChildRenderer);
            }

            mb_Initialized = true;
        }
    }

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public	void			SetVisible(bool ab_Visible)
	{
        // Before Init runs the list is null, so only the sub-lists are touched.
        if(mto_ChildRenderers != null)
        {
            foreach(Renderer o_Renderer in mto_ChildRenderers)
            {
                o_Renderer.enabled = ab_Visible;
            }
        }
        foreach(VisualList o_SubVisualList in mto_SubVisualLists)
        {
            o_SubVisualList.SetVisible(ab_Visible);
        }
	}
}
