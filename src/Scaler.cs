/*
 * Sets the object's local scale by linear interpolation between a start scale and an end scale, at
 * a fraction kept in [0, 1]. Each property setter stores its value and calls Refresh at once.
 * CachedTransform falls back to the object's own transform on first use.
 */
using UnityEngine;

public class Scaler : MonoBehaviour {

	private	Transform		_cachedTransform;

	[SerializeField]
	private	float			_percent;

	[SerializeField]
	private	Vector3			_startScale;

	[SerializeField]
	private	Vector3			_endScale;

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
			// Out-of-range values are clamped; for example, 1.4 becomes 1.
			_percent	= Mathf.Clamp(value, 0, 1);
			
			Refresh();
		}
	}
	
	public	Vector3					StartScale
	{
		get
		{
			return _startScale;
		}
		
		set
		{
			_startScale	= value;
			
			Refresh();
		}
	}
	
	public	Vector3					EndScale
	{
		get
		{
			return _endScale;
		}
		
		set
		{
			_endScale	= value;
			
			Refresh();
		}
	}

	//----------------------------------------------------------------
	
	public	void					Refresh()
	{
		Transform	cachedTransform	= CachedTransform;

		// For example, start (1, 1, 1), end (3, 3, 3) and 0.25 give (1.5, 1.5, 1.5). Values set
		// only in the inspector take effect at the next Refresh.
		Vector3 newScale	= Vector3.Lerp(_startScale, _endScale, _percent);

		cachedTransform.localScale = newScale;
	}
}
