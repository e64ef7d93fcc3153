/*
 * Feedback input window. The submit button starts grayed out and becomes enabled once the input is
 * submitted with text. A clear button empties the field, and both submit and cancel simply hide
 * the window.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Home
{
    public class WindowFeedback : UIWindow
    {
        private SimpleButton okBtn;
        private SimpleButton cancelBtn;
        private BtnColorGrayControl okColorGrayControl;
        private UIInput input;

        public WindowFeedback()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            input = FindChildComponent<UIInput>("Input");
            okBtn = FindChildComponent<SimpleButton>("SubmitBtn");
            okColorGrayControl = okBtn.GetComponent<BtnColorGrayControl>();
            cancelBtn = FindChildComponent<SimpleButton>("CancelBtn");
            // Starts disabled so that an empty form shows a grayed submit button.
            okColorGrayControl.IsEnabled = false;
            AddMouseClickEvent(okBtn.gameObject, OnOk);
            AddMouseClickEvent(cancelBtn.gameObject, OnCancel);
            AddChildMouseClickEvent("ClearTextBtn", OnClearText);
            EventDelegate.Add(input.onSubmit, OnInputCompleted);
        }

        private void OnClearText(object sender, System.EventArgs e)
        {
            input.value=string.Empty;
        }

        private void OnInputCompleted()
        {
            // Only enables the button. Clearing the text later does not gray it again, and an
            // empty submit leaves its state unchanged.
            if (input.value != string.Empty)
            {
                okColorGrayControl.IsEnabled = true;
            }
        }

        private void OnOk(object sender, System.EventArgs e)
        {
            Hide();
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            Hide();
        }
    }
}
