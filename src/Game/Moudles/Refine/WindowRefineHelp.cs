/*
 * Help popup for the refine window: it picks a help model according to
 * RefineManager.CurOperationState and fills a title and two child help sections from it, then
 * relays out the table and scroll view after a short delay. The close icon and the OK button both
 * just hide the window.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Refine
{
    public class WindowRefineHelp : UIWindow
    {
        private UILabel titleLabel;
        private ChildHelpItem helpItem1;
        private ChildHelpItem helpItem2;
        private UITable table;
        private UIScrollView scrollView;

        public WindowRefineHelp()
        {
        }

        protected override void OnInitComponents()
        {
            this.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClickClose));
            this.AddChildMouseClickEvent("SimpleButton_Ok", new EventHandler<EventArgs>(this.OnClickClose));
            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            this.helpItem1 = new ChildHelpItem(this.FindChild("Help0"));
            this.helpItem2 = new ChildHelpItem(this.FindChild("Help1"));
            this.table = this.FindChildComponent<UITable>("Table");
            this.scrollView = this.FindChildComponent<UIScrollView>("ScrollView");
        }

        private void OnClickClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        protected override void OnShow()
        {
            base.OnShow();
            HelpModel model1 = null;
            // Only Refine and Reborn have a model here; in any other state the method returns
            // early and the window keeps its previous text.
            switch (RefineManager.Singleton.CurOperationState)
            {
                case WindowRefine.OperationType.Refine:
                    model1 = Help.Singleton.GetHelpModel(HelpType.refineBreak);
                    break;
                case WindowRefine.OperationType.Reborn:
                    model1 = Help.Singleton.GetHelpModel(HelpType.refineRelive);
                    break;
            }
            if (model1 == null)
                return;
            this.titleLabel.text = model1.title;
            // The model must have at least two children, or this indexing throws.
            this.helpItem1.SetData(model1.childs[0]);
            this.helpItem2.SetData(model1.childs[1]);
            // After 0.1 seconds the table is repositioned and the scroll view reset, so the layout
            // is redone once the new text is in place.
            GameUtils.DelayExcute(0.1f, (DelayManager.Callback)(() =>
            {
                this.table.repositionNow = true;
                this.scrollView.ResetPosition();
            }));
        }
    }
}
