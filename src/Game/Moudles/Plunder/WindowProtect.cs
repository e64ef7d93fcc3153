/*
 * Lets the player pick one of two protection items for plunder. Item1 and item2 each wrap a child
 * object of this window. OnShow loads them with a template id, a shop button type and a
 * description. The template ids start from fixed defaults and are replaced at init by the
 * protection templates ItemManager reports, sorted into the two slots by RewardId.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;

    internal class WindowProtect : UIWindow
    {
        private UIProjectItem item1;
        private UIProjectItem item2;
        /// <summary>
        /// Default ids, used when no reported protection template maps to their slot.
        /// </summary>
        private int templateId1 = 45021008;
        private int templateId2 = 45021009;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.item1 = new UIProjectItem(base.FindChild("Item1", null));
            this.item2 = new UIProjectItem(base.FindChild("Item2", null));
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
            // Runs once at init, so the slot ids are settled before the first OnShow.
            this.GetTemplateIdBigAndSmall();
        }

        private void GetTemplateIdBigAndSmall()
        {
            List<UsableItemTemplate> protectTemplates = ItemManager.Singleton.GetProtectTemplates();
            foreach (UsableItemTemplate template in protectTemplates)
            {
                // Integer division picks the slot: a RewardId of 8 × 0xe10 sets templateId1, one
                // of 0xe10 sets templateId2, and other quotients are ignored. When several
                // templates share a quotient, the last one in the list wins.
                switch ((template.RewardId / 0xe10))
                {
                    case 1:
                        this.templateId2 = template.Id;
                        break;

                    case 8:
                        this.templateId1 = template.Id;
                        break;
                }
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Item1 uses shop button type 5 and item2 type 4; refreshing here updates the owned
            // counts each time the window opens.
            this.item1.SetData(this.templateId1, 5, Lang.GetValue(MoudleName.plunder, "protectItemBig"));
            this.item2.SetData(this.templateId2, 4, Lang.GetValue(MoudleName.plunder, "protectItemSmall"));
        }

        private void OnClose(object sender, EventArgs e)
        {
            base.Hide();
        }
    }
}
