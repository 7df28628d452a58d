/*
 * Buffers button presses in two steps. ButtonDown marks a pending flag, and Update ORs the pending
 * flags into the state that IsButtonDown reads, then clears them. A press therefore shows only
 * after the next Update, and it stays set until ResetButtons clears it.
 */
using UnityEngine;

public class Buttons
{
    public enum eButtonID
    {
        ke_None =-1,

        ke_A = 0,
        ke_B,
        ke_C,
        ke_D,

        ke_Pause,
        ke_CycleControlScheme,
        ke_DisableAI,

        ke_Back,
        ke_Next,
        ke_RestartLevel,
        ke_CycleMusic,
        ke_Count,
    }

    private bool[] mtb_ReceivedButtons;
    private bool[] mtb_Buttons;

    public Buttons()
    {
        // There is one slot for each id from ke_A (0) up to ke_CycleMusic.
        mtb_Buttons = new bool[(int)eButtonID.ke_Count];
        mtb_ReceivedButtons = new bool[(int)eButtonID.ke_Count];
        
    }

    public void Update()
    {
        for (int i = 0; i < (int)eButtonID.ke_Count; ++i)
        {
            mtb_Buttons[i] |= mtb_ReceivedButtons[i];
            mtb_ReceivedButtons[i] = false;
        }
    }

    public void ResetButtons()
    {
        for (int i = 0; i < (int)eButtonID.ke_Count; ++i)
        {
            mtb_Buttons[i] = false;
        }
    }

    public void ButtonDown(eButtonID ae_Button)
    {
        // ke_None is -1 and would index outside the array, so it is dropped here.
        if(ae_Button != eButtonID.ke_None)
            mtb_ReceivedButtons[(int)ae_Button] = true;
    }

    public bool IsButtonDown(eButtonID ae_Button)
    {
        return mtb_Buttons[(int)ae_Button];
    }
}
