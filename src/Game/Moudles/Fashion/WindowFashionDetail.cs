/*
 * Detail window for one fashion item. On show it takes the AvatarItemTemplate from Data, fetches
 * the player's owned copy and hero, and hands them to the info panel and six attribute sections
 * stacked in a table inside a scroll view. The sections are built once at init over named children
 * and refilled on each show. After filling, the table is laid out and the scroll view reset twice:
 * once immediately and once after a short delay.
 */
using UnityEngine;
using System;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class WindowFashionDetail : UIWindow
    {
        private ContentFashionInfo contentInfo;
        private FashionBaseAttribute fashionBaseAttribute;
        private FashionUpAttribute fashionUpAttribute;
        private FashionSkillAttribute fashionSkillAttribute;
        private FashionTalentAttribute fashionTalentAttribute;
        private FashionCombineAttribute fashionCombineAttribute;
        private FashionDescAttribute fashionDescAttribute;
        private UIScrollView scrollView;
        private UITable table;

        private AvatarItemTemplate avatarItemTemplate;

        public WindowFashionDetail()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            IsDisableRenderUIByOnHide = false;
            IsRenderUIByOnShow = true;

            UILabel titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.fashion, "detailTitle");

            contentInfo = new ContentFashionInfo(ViewRoot.transform);

            // Each section wraps an existing child found by name, so those children must exist in
            // the window's prefab.
            fashionBaseAttribute = new FashionBaseAttribute(FindChild("Attribute0_BaseAttr"));
            fashionUpAttribute = new FashionUpAttribute(FindChild("Attribute1_UpAttr"));
            fashionSkillAttribute = new FashionSkillAttribute(FindChild("Attribute2_Skill"));
            fashionTalentAttribute = new FashionTalentAttribute(FindChild("Attribute3_Talent"));
            fashionCombineAttribute = new FashionCombineAttribute(FindChild("Attribute4_Combine"));
            fashionDescAttribute = new FashionDescAttribute(FindChild("Attribute5_Desc"));

            scrollView = FindChildComponent<UIScrollView>("ScrollView");
            table = FindChildComponent<UITable>("Table");

            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            avatarItemTemplate = Data as AvatarItemTemplate;
            // commonItemData may be null when the fashion isn't owned; the up and talent sections
            // treat that as level 1.
            CommonItemData commonItemData = FashionManager.Singleton.GetCommomItemData(avatarItemTemplate.Id);
            HeroData playerData = HeroManager.Singleton.GetPlayerHero();

            contentInfo.SetData(avatarItemTemplate, false);

            fashionBaseAttribute.SetData(avatarItemTemplate);
            fashionUpAttribute.SetData(avatarItemTemplate, commonItemData);
            fashionSkillAttribute.SetData(avatarItemTemplate, playerData);
            fashionTalentAttribute.SetData(avatarItemTemplate, commonItemData);
            fashionCombineAttribute.SetData(avatarItemTemplate);
            fashionDescAttribute.SetData(avatarItemTemplate);
            // Flags the table for re-layout and resets the scroll position right away, before any
            // delayed section refresh.
            table.repositionNow = true;
            scrollView.ResetPosition();

            // The 0.11 s delay lands just after the skill section's own 0.1 s delayed Refresh, so
            // the table is repositioned again once that section has redrawn.
            GameUtils.DelayExcute(0.11f, () => 
            {
                table.Reposition();
                scrollView.ResetPosition();
            });
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
