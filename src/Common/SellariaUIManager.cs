using GameFramework.Math;
using UnityEngine;
using System.Collections.Generic;
using System;
using Game;

/// <summary>
/// Converts between screen and NGUI coordinates and tests inputs against UI widgets.
/// </summary>
public class SellariaUIManager : ManagerSingleton<SellariaUIManager>
{
	/// <summary>
	/// Only the virtual height is fixed; the width follows the screen aspect. Example: height 720
	/// on a 1920x1080 screen gives 720 * 1920/1080 = 1280.
	/// </summary>
	public float NGUIScreenWidth
	{
		
		get
		{
			return NGUIScreenHeight * ((float)Screen.width / (float)Screen.height);
		}
		private set { }
	}

	public float NGUIScreenHeight
	{
		get; private set;
	}
	
	public LocalizedFontList LocalizedFonts { get; set; }
	public UICamera NGUICamera;

	// Variables 
	[SerializeField] private UIRoot _uiRoot;

	
#region MonoBehaviour
	protected override void Awake()
	{
		base.Awake();
		// The coordinate conversions below read this height, so they give correct results only
		// after Awake has run.
		NGUIScreenHeight = _uiRoot.manualHeight;
		NGUICamera = _uiRoot.GetComponentInChildren<UICamera>();
		
		QualityManager.InitializeQuality();
	}
	
#endregion

#region NGUI UI Common methods
	/// <summary>
	/// Convert Unity 2D coordinate from pixel to NGUI virtual 2D coordinate
	/// </summary>
	public Vector2 UnityToNGUIPoint( Vector3 pos )
	{
		return UnityToNGUIPoint( new Vector2( pos.x, pos.y ) );
	}
	/// <summary>
	/// Maps pixels (origin bottom-left) to virtual units centred on the screen. Example: height 720
	/// on 1920x1080, pixel (960,540) gives (0,0) and pixel (0,0) gives (-640,-360).
	/// </summary>
	public Vector2 UnityToNGUIPoint( Vector2 pos )
	{
		Vector2 screenSize = new Vector2( 0, 0 );
		screenSize.x = pos.x * NGUIScreenWidth / Screen.width - NGUIScreenWidth / 2;
		screenSize.y = pos.y * NGUIScreenHeight / Screen.height - NGUIScreenHeight / 2;
		return screenSize;
	}

	/// <summary>
	/// Convert NGUI coordinate from 2D virtual to Unity 2D pixel coordinates
	/// </summary>
	public Vector2 NGUIToUnityPoint( Vector3 pos )
	{
		return NGUIToUnityPoint( new Vector2( pos.x, pos.y ) );
	}
	/// <summary>
	/// Inverse of UnityToNGUIPoint: virtual (0,0) maps back to the pixel at the screen centre.
	/// </summary>
	public Vector2 NGUIToUnityPoint( Vector2 pos )
	{
		Vector2 screenSize = new Vector2( 0, 0 );
		screenSize.x = ( pos.x + NGUIScreenWidth / 2 ) * Screen.width / NGUIScreenWidth;
		screenSize.y = ( pos.y + NGUIScreenHeight / 2 ) * Screen.height / NGUIScreenHeight;
		return screenSize;
	}

	/// <summary>
	/// Return the NGUI coordinates from the Mouse or Touch Inputs
	/// </summary>
	/// <param name="widget">[optional] gameObject to compette collision (Position in NGUI of the widget used to get inpit on same widget)</param>
	/// <returns>Return the ngui coordinates</returns>
	public Vector2 GetNGUICoordinateFromInput(GameObject widget = null)
	{
		// The mouse position is the result when no touch qualifies.
		Vector2 returnNGUICoord = SellariaUIManager.Instance.UnityToNGUIPoint( Input.mousePosition );

		// set the widget if not set for the touch comparison
		Collider widgetCollider = widget == null ? null : widget.collider;
		var widgetTransform = widget == null ? null : widget.transform;

		// Check the multi touch if exist
		foreach(Touch touch in Input.touches)
		{
			Vector2 nguiTouchCoord = SellariaUIManager.Instance.UnityToNGUIPoint( touch.position );
			if(widget == null || IsSpecificInputOnButton(widgetCollider, widgetTransform, nguiTouchCoord))
				return nguiTouchCoord;
		}
		
		return returnNGUICoord;
	}
	
	
	public void UpdateFonts()
	{
		Utilities.CallOnChildren<UILabel>( transform, UpdateFont );
	}
	
	/// <summary>
	/// Labels keep their current font until LocalizedFonts is assigned.
	/// </summary>
	private void UpdateFont( UILabel label )
	{
		if ( LocalizedFonts != null )
		{
			label.ambigiousFont = LocalizedFonts.Get( label.ambigiousFont );
		}
	}

	/// <summary>
	/// Calculates the UI global world position of a widget until a UIRoot
	/// </summary>
	public Vector3 GetUIPostion( Transform widget )
	{
		// Each step adds the transform's local position, then scales the running sum by that
		// transform's local scale. The widget must sit under the UI root, and the root's own
		// transform is not included.
		var result = Vector3.zero;
		while ((UnityEngine.Object)widget != _uiRoot.transform)
		{
			result += widget.localPosition;
			result.Scale(widget.localScale);
			widget = widget.parent;
		}
		return result;
	}

	public Vector3 GetOffsetUntilRoot(Transform widget)
	{
		Vector3 result = Vector3.zero;
		// Starts at the parent, so the widget's own position is excluded, and scale is ignored.
		widget = widget.parent;
		while ((UnityEngine.Object)widget != _uiRoot.transform)
	    {
			result += widget.localPosition;
			widget = widget.parent;
		}
		return result;
	}

	/// <summary>
	/// Test collision of the specified widget into the world with the mouse or touch input
	/// </summary>
	public bool IsInputOnButton(GameObject widget)
	{
		// Check if widget is active
		if (widget.activeSelf == false)
			return false;

		// The mouse position is always tested along with every touch.
		List<Vector2> inputs = new List<Vector2>();
		bool isIncluded = false;

        // Add mouse and touch
        inputs.Add(SellariaUIManager.Instance.UnityToNGUIPoint(Input.mousePosition));
		
		// Add each touch
		foreach( Touch t in Input.touches )
		{
			inputs.Add( SellariaUIManager.Instance.UnityToNGUIPoint( t.position ) );
		}
		
		var widgetCollider = widget.collider;
		var widgetTrans = widget.transform;
		
		// check all input
		foreach (Vector2 input in inputs)
		{
			// Any one input inside makes the result true; the loop does not stop early.
			isIncluded |= IsSpecificInputOnButton(widgetCollider, widgetTrans, input);
		}
		return isIncluded;
	}

	/// <summary>
	/// 2D test in NGUI space; z is ignored. A null collider returns false. Any other collider than
	/// box or sphere leaves a zero-size area, which the strict comparisons never hit.
	/// </summary>
	private bool IsSpecificInputOnButton(Collider widgetCollider, Transform widgetTransform, Vector2 input)
	{
		Vector3 widgetPos = SellariaUIManager.Instance.GetUIPostion(widgetTransform);
		Vector3 widgetStartPos = widgetPos;
		Vector3 widgetEndPos = widgetPos;

		// Check collider isn't null
		if (widgetCollider != null )
		{
			if (widgetCollider is BoxCollider)
			{
				var boxCollider = widgetCollider as BoxCollider;
				widgetStartPos -= boxCollider.size/2.0f;
				widgetEndPos += boxCollider.size/2.0f; 
			}
			else if (widgetCollider is SphereCollider)
			{
				var sphereCollider = widgetCollider as SphereCollider;
				float radius = sphereCollider.radius;
				Vector3 radiusOffset = new Vector3(radius, radius, radius);
				widgetStartPos -= radiusOffset;
				widgetEndPos += radiusOffset;
			}
			
			
			// Check position
			if (input.x > widgetStartPos.x && input.y > widgetStartPos.y   
				&& input.x < widgetEndPos.x && input.y < widgetEndPos.y)
			{
				return true;
			}
		}
		return false;
	}
#endregion
}
