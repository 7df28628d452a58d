/*
 * Material-based variant of Sellaria_Animation, whose animations are named entries of a material
 * and a time, looked up by name. A timer scaled by the global and current speeds decides when the
 * animation counts as done. Stop and SetAnimEnable put back the renderer's starting material.
 */
using UnityEngine;

public class Sellaria_AnimationMaterial : Sellaria_Animation 
{
	public Renderer mo_Renderer;
	Material mo_DefaultMaterial;
	public MaterialAnimation[] mto_MaterialAnimations;

	Timer mo_AnimationTimer = new Timer(0);
	float mf_CurrentAnimationSpeed = 1.0f;

	protected override void Awake()
	{
		base.Awake();

		if (mo_Renderer == null)
		{
			mo_Renderer = GetComponent<Renderer>();
		}

		// Reading Renderer.material gives this renderer its own material instance, which is kept
		// so it can be restored later.
		mo_DefaultMaterial = mo_Renderer.material;
	}

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// Update is called once per frame
	public override void Update () 
	{
		if (!mo_AnimationTimer.IsDone())
		{
			// The step passed to the timer is frame time times both speeds, e.g. 0.016 * 1 * 2 =
			// 0.032.
			mo_AnimationTimer.Update(Time.deltaTime * GlobalAnimationSpeed * mf_CurrentAnimationSpeed);
		}
	}

	override public void SetAnimEnable(bool ab_animEnable)
	{
		mo_Renderer.material = mo_DefaultMaterial;
	}

	protected override void DoPlayAnim(string asz_animationName,WrapMode ao_wrapMode)
	{
	}
	
	protected override void DoCrossFade(string asz_animationName,float af_CrossFadeTime,WrapMode ao_wrapMode)
	{
	}

	override public void SetCurrentAnimSpeed(float af_speed)
	{
		base.SetCurrentAnimSpeed(af_speed);

		mf_CurrentAnimationSpeed = af_speed;
	}
	
	override public bool IsAnimDone()
	{
		return mo_AnimationTimer.IsDone();
	}

	protected override bool AnimExists(string asz_animationName)
	{
		return (GetMaterialAnimation(asz_animationName) != null);
	}

	public override void SetAnimationLayer(string asz_ClipName, int ai_Layer)
	{
		base.SetAnimationLayer(asz_ClipName, ai_Layer);
	}

	public override void Stop()
	{
		base.Stop();

		mo_Renderer.material = mo_DefaultMaterial;
	}

	MaterialAnimation GetMaterialAnimation(string asz_AnimationName)
	{
		// Linear search that returns the first entry with a matching name, or null; AnimExists
		// relies on that null.
		for(int i = 0; i < mto_MaterialAnimations.Length; ++i)
		{
			if (mto_MaterialAnimations[i].msz_name == asz_AnimationName)
			{
				return mto_MaterialAnimations[i];
			}
		}

		return null;
	}

	[System.Serializable]
	public class MaterialAnimation
	{
		public string msz_name;
		public Material mo_Material;
		public float mf_Time;
	}
}
