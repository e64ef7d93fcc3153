/*
 * Loads the Activitys/WindowCdKey view in its constructor and provides a gift-code exchange form.
 * Each show empties the input. The OK button sends the typed code with CG_GIFT_CODE, or shows a
 * tip bubble when the field is empty.
 */
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    public class WindowCdKey : Core.World.UI.UIWindow
    {
        private UIInput input;

        public WindowCdKey()
        {
            Load("Activitys/WindowCdKey");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            SimpleButton sb = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            sb.Label = Lang.GetValue(MoudleName.activity,"toExchange") ;
            AddMouseClickEvent(sb.gameObject, OnOk);

            input = FindChildComponent<UIInput>("Input");
        }

        protected override void OnShow()
        {
            base.OnShow();

            input.value = string.Empty;
        }

        private void OnOk(object sender, System.EventArgs e)
        {
            string key = input.value;
            // An empty input is never sent; null and empty values both lead to the tip bubble
            // instead.
            if (!string.IsNullOrEmpty(key))
            {
                CharacterCGMessage.CG_GIFT_CODE(input.value);
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.activity, "giftKeyTip3"));
            }
        }
    }
}
