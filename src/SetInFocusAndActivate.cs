/*
 * Turns a click or press on a UI object into focus plus simulated input. ActivateInput may flash
 * SpriteClicked, and unless SkipFocus is set it focuses TargetToSetInFocus. It also adds each
 * listed enum input and named input to InputManagerAbstractionLayer with its matching power. With
 * IsOnPressInput, activation happens on press and repeats every Update while any key is held and
 * the mouse or a touch is inside this collider's screen rectangle; otherwise it happens on click.
 * Drag deltas are forwarded to DragInputFoward.
 */
using Game;
using UnityEngine;

public class SetInFocusAndActivate : MonoBehaviour
{
	private const float kClickTime = 0.1f;
	
	public GameObject TargetToSetInFocus;
	public bool SkipFocus = false;
	
	public UIFocusController.GenericInputs[] InputsToFake = new UIFocusController.GenericInputs[1];
	public Game.InputUtils.eInput[] InputsNameToFake;
	
	/// <summary>
	/// Powers match inputs by index, and inputs past the end of the array get 1.0. Example: {0.5}
	/// with two inputs gives 0.5, then 1.0.
	/// </summary>
	public float[] PowerForEnumInputs = {1};
	public float[] PowerForNamedInputs;

	public bool IsOnPressInput;
	public GameObject DragInputFoward;

	public UISprite SpriteToUpdate;
	public string SpriteNormal;
	public string SpriteClicked;

	private bool pressed = false;

	/// <summary>
	/// Time the clicked sprite was shown; -1 means no flash is pending.
	/// </summary>
	private float _clickedTimer = -1;
	
	public void OnDrag(Vector2 delta)
	{
		if (DragInputFoward != null)
		{
			DragInputFoward.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnClick()
	{
		if(!IsOnPressInput)
		{
			ActivateInput();
		}
	}
	
	private void ActivateInput()
	{
		// The flash happens only when both sprite names are set. Update restores the normal sprite
		// after kClickTime.
		if(SpriteToUpdate != null && !string.IsNullOrEmpty(SpriteNormal) && !string.IsNullOrEmpty(SpriteClicked))
		{
			_clickedTimer = Time.time;
			SpriteToUpdate.spriteName = SpriteClicked;
		}
		
		if (TargetToSetInFocus == null)
		{
			// The fallback is stored in the field, so later activations keep using this object.
			TargetToSetInFocus = gameObject;
		}
		
		if(!SkipFocus)
		{
			UIScreenViewMgr.Instance.FocusController.SetFocus(TargetToSetInFocus, true);
		}
		
		for (int i = 0; InputsToFake != null && i < InputsToFake.Length; i++)
		{
			InputManagerAbstractionLayer.Instance.AddInput(
				Game.InputUtils.GetInputName(UIFocusController.InputNames[(uint) InputsToFake[i]], 0), 
				PowerForEnumInputs.Length > i ? PowerForEnumInputs[i] : 1.0f);
		}
		
		for (int i = 0; InputsNameToFake != null && i < InputsNameToFake.Length; i++)
		{
			InputManagerAbstractionLayer.Instance.AddInput(
				Game.InputUtils.GetInputName(InputsNameToFake[i], 0), 
				PowerForNamedInputs.Length > i ? PowerForNamedInputs[i] : 1.0f);
		}
	}
	
	private void OnPress()
	{
		if(IsOnPressInput)
		{
			pressed = true;
			ActivateInput();
		}
	}

    public void Update()
    {
        // Once input is released or leaves the bounds, pressed clears and nothing repeats until
        // the next OnPress.
        if (pressed == true &&
            InputManagerAbstractionLayer.Instance.anyKey &&
            ToucheIsInBounds())
        {
            ActivateInput();
        }
        else
        {
            pressed = false;
        }

        // Example: a click at 3.00 s restores the normal sprite on the first Update after 3.10 s.
        if(_clickedTimer > 0 && Time.time - _clickedTimer > kClickTime)
        {
            _clickedTimer = -1;
            SpriteToUpdate.spriteName = SpriteNormal;
        }
    }

	private bool ToucheIsInBounds()
    {
        Bounds btnBounds = collider.bounds;
        
        // The collider's world bounds are projected through the NGUI camera into screen space. The
        // comparisons are strict, so a point exactly on an edge is outside.
        if(Input.mousePosition.x > ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.min).x && 
           Input.mousePosition.x < ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.max).x && 
           Input.mousePosition.y > ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.min).y && 
           Input.mousePosition.y < ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.max).y)
        {
            return true;
        }
        
        // Touches are checked only when the mouse position is outside; any one touch inside is
        // enough.
        foreach(Touch touch in Input.touches)
        {
            if(touch.position.x > ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.min).x && 
               touch.position.x < ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.max).x && 
               touch.position.y > ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.min).y && 
               touch.position.y < ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.camera.WorldToScreenPoint(btnBounds.max).y)
            {
                return true;
            }
        }

        return false;
    }

}
