/*
 * Shows the VIP privilege tab as a pager over VIP levels. On each UpdateView, ContentVip clamps
 * the requested level, stores it, fetches that level's template and pushes it into three child
 * panels: the description lines, the gift bag and the VIP raid. Each child panel clears or hides
 * itself when its template, or a template it looks up from it, is missing. The bag and raid
 * buttons compare the player's property 418 with the template Id and then either show a tip or
 * open the shop or jump target. The recharge button reports index 1 through OnChange.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.vip;
using static Assets.Scripts.Core.Manager.DelayManager;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Moudles.Login;

namespace Assets.Scripts.Game.Moudles.Recharge
{
    class ContentVip : UIWindow
    {
        #region 数据

        UISprite spriteNext;
        UISprite spritePrev;
        ContentVipDesc contentVipDesc;
        ContentVipBag contentVipBag;
        ContentVipRaid contentVipRaid;
        public Action<int> OnChange;

        /// <summary>
        /// Level shown last. The next and previous arrows step from it by one, and UpdateView
        /// stores a new value only after clamping it.
        /// </summary>
        int curLevel;
        UITable table;
        UIScrollView scrollView;
        UILabel vipTitleLabel;
        SimpleButton goBtn;

        #endregion
        public ContentVip(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            goBtn = FindChildComponent<SimpleButton>("SimpleButton_Go");
            goBtn.Label = Lang.GetValue(MoudleName.task, "btnGo");
            spriteNext = FindChildComponent<UISprite>("Sprite_Next");
            UIView.AddMouseClickEvent(spriteNext.gameObject, OnClickNext);
            spritePrev = FindChildComponent<UISprite>("Sprite_Prev");
            UIView.AddMouseClickEvent(spritePrev.gameObject, OnClickPrev);

            // Each child panel wraps a named child object of this view and receives the same
            // template on every UpdateView.
            contentVipDesc = new ContentVipDesc(FindChild("DescContent"));
            contentVipBag = new ContentVipBag(FindChild("BagContent"));
            contentVipRaid = new ContentVipRaid(FindChild("RaidContent"));

            table = FindChildComponent<UITable>("Table");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");

            vipTitleLabel = FindChildComponent<UILabel>("VipTitleLabel");

            SimpleButton btnGo = FindChildComponent<SimpleButton>("SimpleButton_Recharge");
            btnGo.Label = Lang.GetValue(MoudleName.rechargeVip , "btnRecharge");
            AddChildMouseClickEvent("SimpleButton_Recharge", OnRecharge);
        }

        void OnClickNext(object sender, EventArgs e)
        {
            // There is no bound check here because UpdateView clamps, so pressing next at the top
            // level leaves the view at the top level.
            int value = curLevel + 1;
            UpdateView(value);
        }

        void OnClickPrev(object sender, EventArgs e)
        {
            int value = curLevel - 1;
            UpdateView(value);
        }

        public void UpdateView(int level)
        {
            // The maximum template is looked up with curLevel as it was before this call. If none
            // comes back, all panels are cleared and both arrows are hidden.
            VipLevelTemplate maxLvTemplate = ActivitysManager.Singleton.GetMaxVipTemplate(curLevel);
            if (maxLvTemplate != null)
            {
                // Clamps the level to the range 0 to maxLvTemplate.Id. With a maximum Id of 15, a
                // request of -1 becomes 0 and a request of 16 becomes 15.
                level = Math.Max(0, level);
                level = Math.Min(level, maxLvTemplate.Id);

                curLevel = level;
                VipLevelTemplate vipTemplate = ActivitysManager.Singleton.GetVipLevelTemplate(level);

                contentVipDesc.UpdateView(vipTemplate);
                contentVipBag.UpdateView(vipTemplate);
                contentVipRaid.UpdateView(vipTemplate);
                // The panels change height with their content, so the table is laid out again and
                // the scroll view reset only after all three have updated.
                table.Reposition();
                scrollView.ResetPosition();

                // The arrows hide at the ends of the range: at level 0 only next shows, and at the
                // maximum Id only previous shows.
                spritePrev.gameObject.SetActive(level != 0);
                spriteNext.gameObject.SetActive(level != maxLvTemplate.Id);

                vipTitleLabel.text = Lang.GetValue(MoudleName.rechargeVip, "privilege", level);
            }
            else
            {
                Clear();
            }
        }

        public override void Clear()
        {
            // Clears all three panels and hides both arrows; curLevel is left as it was.
            contentVipDesc.Clear();
            contentVipBag.Clear();
            contentVipRaid.Clear();

            spriteNext.gameObject.SetActive(false);
            spritePrev.gameObject.SetActive(false);
        }

        //打开内充界面
        void OnRecharge(object sender, EventArgs e)
        {
            // The owner receives 1 for this button, while ContentReCharge sends 0 for its view
            // button.
            if ( OnChange != null)
                OnChange(1);
        }
    }

    /// <summary>
    /// vip1特权描述
    /// </summary>
    class ContentVipDesc : UIWindow
    {
        UILabel titleLabel;
        UITable descTabel;
        /// <summary>
        /// Pool of line views reused across updates. Slots beyond the current line count are
        /// hidden, not destroyed.
        /// </summary>
        List<VIPDescItem> descList;
        UISprite bg;
        UISprite bg1;

        public ContentVipDesc(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("TitleLabel");
            descTabel = FindChildComponent<UITable>("DescTable");
            bg = FindChildComponent<UISprite>("ContentBg");
            bg1 = FindChildComponent<UISprite>("ContentBg1");
            descList = new List<VIPDescItem>();
        }

        public void UpdateView(VipLevelTemplate vipTemplate)
        {
            if (vipTemplate == null)
            {
                Clear();
                return;
            }

            titleLabel.text = Lang.GetValue(MoudleName.rechargeVip, "privilege", vipTemplate.Id);

            // The template text marks breaks with a literal backslash-n pair, which is turned into
            // a real newline first so that one split handles both kinds. The text "A\\nB" gives
            // two lines.
            string priorityDesc = vipTemplate.PriorityDesc.Replace("\\n", "\n");
            string[] descList = priorityDesc.Split('\n');
            int i = 0;
            foreach (string desc in descList)
            {
                VIPDescItem item;
                // Reuses the pooled item at index i when one exists; otherwise it loads a new one
                // under the table and adds it to the pool. With 3 pooled items and 5 lines, items
                // 0 to 2 are reused and 2 are created.
                if (i < this.descList.Count)
                {
                    item = this.descList[i];
                    item.IsActive = true;
                }
                else
                {
                    item = new VIPDescItem();
                    item.Show(descTabel.transform);
                    this.descList.Add(item);
                }

                item.SetData(desc);
                i++; 
            }

            // Continues from the last used index to hide the leftover items. Going from 5 lines to
            // 2 hides items 2, 3 and 4.
            for(; i < this.descList.Count; ++i)
            {
                this.descList[i].IsActive = false;
            }
            descTabel.Reposition();

            // Here descList is the local array of lines, and each line adds 35 to the background
            // heights. For example, 3 lines give heights of 167 and 130.
            bg.height = descList.Length * 35 + 62;
            bg1.height = descList.Length * 35 + 25;
        }

        public override void Clear()
        {
            // Empties the pool list, so the next UpdateView creates new item views.
            descList.Clear();
        }
    }

    class VIPDescItem : UIView
    {
        UILabel descLabel;

        public VIPDescItem()
        {
            // Loads its view from the Recharge/VipDescItem resource; OnInitComponents then binds
            // the label that SetData writes to.
            Load("Recharge/VipDescItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            descLabel = FindChildComponent<UILabel>("ItemLabel");
        }

        public void SetData(string strDesc)
        {
            descLabel.text = strDesc;
        }
    }

    class ContentVipBag : UIWindow
    {
        const int VipPropertyId = 418;
        const int ShopWindowId = 3001;

        UILabel titleLabel;
        DropInfosDisplay dropInfosDisplay0;
        /// <summary>
        /// Template of the level shown, kept for OnBuy. It is null after an update that had no
        /// template.
        /// </summary>
        VipLevelTemplate vipTemplate;

        public ContentVipBag(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("TitleLabel");
            dropInfosDisplay0 = new DropInfosDisplay(FindChild("Layer-Drops0"), true, true, RewardStyle.Normal, 90);

            SimpleButton btnGo = FindChildComponent<SimpleButton>("SimpleButton_Buy");
            btnGo.Label = Lang.GetValue(MoudleName.rechargeVip, "btnToBuy");
            AddChildMouseClickEvent("SimpleButton_Buy", OnBuy);
        }

        //前往购买
        void OnBuy(object sender, EventArgs e)
        {
            // If the player's value for property 418 is below the shown level's Id, a tip names
            // that level. Otherwise, and also when there is no template, window 3001 opens with
            // argument 1.
            if (vipTemplate != null && PlayerModelLocator.Singleton.GetProperty(VipPropertyId) < vipTemplate.Id)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.rechargeVip, "vipPurchase", vipTemplate.Id));
            }
            else
            {
                WindowManager.ShowWindow(ShopWindowId, 1);
            }
        }

        public void UpdateView(VipLevelTemplate vipTemplateData)
        {
            vipTemplate = vipTemplateData;
            if (vipTemplateData == null)
            {
                Clear();
                return;
            }

            titleLabel.text = Lang.GetValue(MoudleName.rechargeVip, "vipGiftBag", vipTemplateData.Id);

            // The prize resolves through two lookups, first the shop goods and then the usable
            // item, and the item's RewardId feeds the drop display. A missing result at either
            // step hides the display.
            GoodsTemplate templateGoods = ShopManager.Singleton.GetItemTemplateById(vipTemplateData.PrizeID);
            if (templateGoods == null)
            {
                Clear();
                return;
            }
            UsableItemTemplate templateItem = ItemManager.Singleton.GetUseItemTemplateById(templateGoods.ItemId);
            if (templateItem == null)
            {
                Clear();
                return;
            }

            dropInfosDisplay0.IsActive = true;
            dropInfosDisplay0.Data = templateItem.RewardId;
            // Asks the drop grid to reposition 0.2 seconds after Data is set rather than at once.
            GameUtils.DelayExcute(0.2f, () =>
            {
                dropInfosDisplay0.Grid.repositionNow = true;
            });
        }

        public override void Clear()
        {
            dropInfosDisplay0.IsActive = false;
        }
    }

    class ContentVipRaid : UIWindow
    {
        const int VipPropertyId = 418;
        const int JumpGoldType = 6;
        const int JumpMainEntry = 3118;
        const int JumpSecondaryEntry = 2;

        UILabel titleLabel;
        UILabel raidNameLabel;
        UILabel raidDescLabel;
        VipLevelTemplate vipTemplate;
        Image iconImg;

        public ContentVipRaid(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("TitleLabel");
            raidNameLabel = FindChildComponent<UILabel>("RaidNameLabel");
            raidDescLabel = FindChildComponent<UILabel>("RaidDescLabel");
            iconImg = FindChildComponent<Image>("Icon");
            AddChildMouseClickEvent("SimpleButton_Go", OnGo);            
        }
        void OnGo(object sender, EventArgs e)
        {
            // Uses the same level gate as the bag panel. Below the shown Id, a tip says the raid
            // opens at that level; otherwise the jump runs with the three constants declared
            // above.
            if (vipTemplate != null && PlayerModelLocator.Singleton.GetProperty(VipPropertyId) < vipTemplate.Id)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.rechargeVip, "vipCanOpen", vipTemplate.Id));
            }
            else
            {
                JumpUIManager.Singleton.Jump(JumpGoldType, JumpMainEntry, JumpSecondaryEntry);
            }
        }

        public void UpdateView(VipLevelTemplate vipTemplate)
        {
            this.vipTemplate = vipTemplate;
            if (vipTemplate == null)
            {
                Clear();
                return;
            }

            titleLabel.text = Lang.GetValue(MoudleName.rechargeVip, "vipRaid", vipTemplate.Id);

            // The raid template comes from the VIP template's VipRaidId. If there is none, the
            // whole panel is hidden.
            RaidActivityTemplate activityTemplate = RaidManager.Instance.GetActivityTemplate(vipTemplate.VipRaidId);
            if (activityTemplate == null)
            {
                Clear();
                return;
            }

            raidNameLabel.text = activityTemplate.Name;

            raidDescLabel.text = Lang.GetValue(MoudleName.rechargeVip, "vipRaidOpen", vipTemplate.Id, activityTemplate.Name);            

            //icon
            iconImg.Source = ResourcePath.GetTaskIcon(activityTemplate.FuncIcon.ToString());
            // The panel is shown again only after every lookup has succeeded, which undoes any
            // earlier Clear.
            IsActive = true;
        }

        public override void Clear()
        {
            IsActive = false;
        }
    }
}
