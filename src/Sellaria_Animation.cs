using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the objects' animation players: plays an animation by name (when the animation exists), keeps the
/// playing animation, its speed and the clips' layers; the kind of animation (material, ...) is the derived class'.
/// </summary>
public abstract class Sellaria_Animation : MonoBehaviour
{
	// Speed applied to every animation (slow motion, pause of the animations)
	static float sf_GlobalAnimationSpeed = 1.0f;

	string msz_CurrentAnimation = string.Empty;
	float mf_CurrentAnimSpeed = 1.0f;
	Dictionary<string, int> mto_AnimationLayers = new Dictionary<string, int>();

	public static float GlobalAnimationSpeed
	{
		get { return sf_GlobalAnimationSpeed; }
		set { sf_GlobalAnimationSpeed = value; }
	}

	public string psz_CurrentAnimation
	{
		get { return msz_CurrentAnimation; }
	}

	public float pf_CurrentAnimSpeed
	{
		get { return mf_CurrentAnimSpeed; }
	}

	protected virtual void Awake()
	{
		msz_CurrentAnimation = string.Empty;
		mf_CurrentAnimSpeed = 1.0f;
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
		mto_AnimationLayers.Clear();
	}

	public abstract void Update();

	public bool PlayAnim(string asz_animationName, WrapMode ao_wrapMode)
	{
		if (!AnimExists(asz_animationName))
		{
			return false;
		}

		msz_CurrentAnimation = asz_animationName;
		DoPlayAnim(asz_animationName, ao_wrapMode);
		return true;
	}

	public bool CrossFade(string asz_animationName, float af_CrossFadeTime, WrapMode ao_wrapMode)
	{
		if (!AnimExists(asz_animationName))
		{
			return false;
		}

		msz_CurrentAnimation = asz_animationName;
		DoCrossFade(asz_animationName, af_CrossFadeTime, ao_wrapMode);
		return true;
	}

	public int GetAnimationLayer(string asz_ClipName)
	{
		int li_Layer = 0;
		mto_AnimationLayers.TryGetValue(asz_ClipName, out li_Layer);
		return li_Layer;
	}

	public abstract void SetAnimEnable(bool ab_animEnable);

	protected abstract void DoPlayAnim(string asz_animationName, WrapMode ao_wrapMode);

	protected abstract void DoCrossFade(string asz_animationName, float af_CrossFadeTime, WrapMode ao_wrapMode);

	public virtual void SetCurrentAnimSpeed(float af_speed)
	{
		mf_CurrentAnimSpeed = af_speed;
	}

	public abstract bool IsAnimDone();

	protected abstract bool AnimExists(string asz_animationName);

	public virtual void SetAnimationLayer(string asz_ClipName, int ai_Layer)
	{
		mto_AnimationLayers[asz_ClipName] = ai_Layer;
	}

	public virtual void Stop()
	{
		msz_CurrentAnimation = string.Empty;
	}
}
