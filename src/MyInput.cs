/*
 * Exposes UIInput's protected insert and backspace operations, and moves the caret to the
 * character under the mouse.
 */
using UnityEngine;

public class MyInput : UIInput
{
    public void AudoInsert(string content)
    {
        Insert(content);
    }

    public void ShowInput()
    {
        this.selectionEnd = this.GetCharUnderMouse();
        // Without Shift held, the selection collapses to the caret; with Shift it extends from the
        // old start.
        if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
        {
            selectionStart = this.mSelectionEnd;
        }
    }

    public void BackSpace()
    {
        DoBackspace();
    }
}
