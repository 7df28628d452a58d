/*
 * Places this object between two reference transforms at a fraction kept in [0, 1], using
 * VectorTools.LerpTransform. Setting Percent, StartTransform or EndTransform stores the value and
 * calls Refresh immediately. The cached transform is looked up on first access.
 */
using UnityEngine;

public class TransformLerper : MonoBehaviour
{
	private Transform _cachedTransform;

	[SerializeField]
	private float _percent;

	[SerializeField]
	private	Transform       _startTransform;

	[SerializeField]
	private	Transform       _endTransform;

	//----------------------------------------------------------------
	
	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{

	}

	protected virtual void OnDestroy()
	{

	}


	//----------------------------------------------------------------
	
	public	Transform				CachedTransform
	{
		get
		{
			if(_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			
			return _cachedTransform;
		}
		
		set
		{
			_cachedTransform = value;
		}
	}
	
	public	float					Percent
	{
		get
		{
			return _percent;
		}
		
		set
		{
			// Out-of-range values are clamped, so -0.2 becomes 0.
			_percent	= Mathf.Clamp(value, 0, 1);
			
			Refresh();
		}
	}
	
	public Transform					StartTransform
	{
        get
        {
            return _startTransform;
        }

        set
        {
            _startTransform	= value;
            
            Refresh();
        }
	}
	
	public Transform					EndTransform
	{
		get
		{
			return _endTransform;
		}

		set
		{
			_endTransform = value;

			Refresh();
		}
	}

	//----------------------------------------------------------------

	public	void					Refresh()
	{
		// Nothing changes until both ends are assigned, so either end may be set first.
		if(_startTransform != null && _endTransform != null)
		{
			Transform	cachedTransform	= CachedTransform;
			// The target goes by reference through a local copy of the property value.
			VectorTools.LerpTransform(ref cachedTransform, _startTransform, _endTransform, _percent);
		}
	}

}
