/*
 * Shows the detail window for one awakening item and controls what the player can do with it.
 * Callers go through ShowInfo, which stores the mode, hero id and slot index in static fields and
 * then toggles the window. OnShow reads these to choose the buttons: mode 0 only confirms, mode 1
 * offers acquisition routes plus composing when a recipe exists, and mode 3 offers wearing. If a
 * compose-success notification for this item arrives while a hero is attached, the window switches
 * to mode 3 and redraws. The shop-mark checkbox sends a mark or unmark request and is updated only
 * from the server's reply.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Template.item;
using Object = System.Object;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.awake;
using Assets.Scripts.Core.World;
namespace Assets.Scripts.Game.Moudles.Bag
{
    /// <summary>
    /// 觉醒物品详情
    /// </summary>
    class WindowWakeItemInfo : UIWindow
    {
        /// <summary>
        /// These fields are static so ShowInfo can set them before the window instance shows. They
        /// keep their values between openings until the next ShowInfo call.
        /// </summary>
        private static Int64 HeroUuid;
        private static int ItemIndex;
        /// <summary>
        /// Callers pass 0 or 1; GC_COMPOSE_ITEM_SUCC sets 3, meaning the composed item can now be
        /// worn by the stored hero.
        /// </summary>
        private static int State=0;//默认0 获取1 
        private SimpleButton okBtn;
        private SimpleButton getBtn;
        private SimpleButton composeBtn;
        private AwakeItemTemplate awakeItemTemplate;
        private Image itemImage;
        private UISprite frameSprite;
        private UIPlus nameLabel;
        private UILabel descLabel;
        private SimpleLabel haveCountLabel;
        private UIPlus shopNameLabel;
        private UILabel shopMarkLabel;
        private SelectBox selectBox;
        private UIWakeItemAttrItem attrItem1;
        private UIWakeItemAttrItem attrItem2;
        private UIWakeItemAttrItem attrItem3;
        private UIWakeItemAttrItem attrItem4;
        public WindowWakeItemInfo()
        {
        
        }

        /// <summary>
        /// Use this as the entry point. The statics are written first because OnShow, triggered by
        /// ToggleView, reads them together with the template passed as window data.
        /// </summary>
        public static void ShowInfo(AwakeItemTemplate awakeItemTemplate, int state=0,Int64 heroUuid=0, int itemIndex = 0)
        {
            State = state;
            HeroUuid = heroUuid;
            ItemIndex = itemIndex;
            WindowManager.ToggleView(WindowType.WINDOW_WAKEITEM_INFO, awakeItemTemplate);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            UILabel title = FindChildComponent<UILabel>("Label_Title");
            title.text = Lang.GetValue(MoudleName.heroWindow, "wakeItemTitle");//道具详情
            UILabel childTitle = FindChildComponent<UILabel>("Label_ChildTitle");
            childTitle.text = Lang.GetValue(MoudleName.heroWindow, "wakeItemAttrTitle");//基础属性
            itemImage = FindChildComponent<Image>("Image_Icon");
            frameSprite = FindChildComponent<UISprite>("Sprite_IconBg");
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            haveCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_HaveCount");
            haveCountLabel.Title = Lang.GetValue(MoudleName.heroWindow, "wakeHaveCount");
            shopNameLabel = FindChildComponent<UIPlus>("Label_ShopName");
            selectBox = FindChildComponent<SelectBox>("SelectBox");
            shopMarkLabel = FindChildComponent<UILabel>("Label_ShopTip");
            shopMarkLabel.text =
                Lang.GetValue(MoudleName.heroWindow, "shopMark");
            attrItem1 = new UIWakeItemAttrItem(FindChild("AttrItem1"));
            attrItem2 = new UIWakeItemAttrItem(FindChild("AttrItem2"));
            attrItem3 = new UIWakeItemAttrItem(FindChild("AttrItem3"));
            attrItem4 = new UIWakeItemAttrItem(FindChild("AttrItem4"));
            attrItem1.Title = Lang.GetValue(MoudleName.roleProperties, "hp");
            attrItem2.Title = Lang.GetValue(MoudleName.roleProperties, "atk");
            attrItem3.Title = Lang.GetValue(MoudleName.roleProperties, "phyDef");
            attrItem4.Title = Lang.GetValue(MoudleName.roleProperties, "magicDef");
            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            composeBtn = FindChildComponent<SimpleButton>("SimpleButton_Compose");
            getBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnWakeGet");
            composeBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnWakeCompose");
            AddMouseClickEvent(okBtn.gameObject, OnClickOk);
            AddMouseClickEvent(getBtn.gameObject, OnGetWay);
            AddMouseClickEvent(composeBtn.gameObject, OnCompose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            // The click is taken on the box background, not on the SelectBox itself, and it sends
            // the mark request.
            AddChildMouseClickEvent("Bg_Box", OnSelect);
            // Both subscriptions are made once here and released only in OnDestroy, so the
            // handlers stay live while the window is hidden.
            NotificationManager.Instance.Subscribe(NotificationType.GC_COMPOSE_ITEM_SUCC, GC_COMPOSE_ITEM_SUCC);         
            NotificationManager.Instance.Subscribe("GC_HERO_AWAKE_ITEM_MARK_SUCC", GC_HERO_AWAKE_ITEM_MARK_SUCC);
        }
        
        protected override void OnShow()
        {
            base.OnShow();
            // Data is the template passed to ToggleView; a value of any other type becomes null
            // here.
            awakeItemTemplate = Data as AwakeItemTemplate;
            //是否可以合成
            getBtn.IsActive=composeBtn.IsActive = State == 1;
            // In mode 1 the confirm button is hidden, so OnClickOk is never reached there. Its
            // label is "confirm" for mode 0 and the wear text for mode 3.
            okBtn.IsActive = State == 0 || State == 3;//穿戴 合成成功继续穿戴
            okBtn.Label= State == 0 ? 
                Lang.GetValue(MoudleName.common, "confirm") :
                Lang.GetValue(MoudleName.heroWindow, "btnWakeWear");//确定 穿戴
            // In mode 1 the compose button stays visible only if a compose template exists for
            // this item id.
            if (State == 1)
            {
                AwakeComposeTemplate template = HeroAwakeManager.Singleton.GetAwakeComposeTemplate(awakeItemTemplate.Id);
                bool isCompose = template != null;
                composeBtn.IsActive = isCompose;
                Vector3 position = getBtn.gameObject.transform.localPosition;
                // When both buttons are visible, the get button moves left to x -120; when it is
                // alone, it is centred at x 0. The two-argument Vector3 resets z to 0.
                getBtn.gameObject.transform.localPosition = new Vector3(isCompose ? -120 : 0, position.y);
            }
            //设置数据
            nameLabel.Text = awakeItemTemplate.Name;
            nameLabel.Color = ColorType.GetColorByStar(awakeItemTemplate.Star);
            descLabel.text = awakeItemTemplate.Desc;
            itemImage.Source = ResourcePath.GetItemImage(awakeItemTemplate.IconId.ToString());
            frameSprite.spriteName = ColorType.GetFrameByStar(awakeItemTemplate.Star);
            // The owned count is read when the window shows and again when it is redrawn after a
            // compose.
            haveCountLabel.Content = ItemManager.Singleton.GetAwakeItemCountByTemplateId(awakeItemTemplate.Id).ToString();
            attrItem1.Value = awakeItemTemplate.AddHp;
            attrItem2.Value = awakeItemTemplate.AddAttack;
            attrItem3.Value = awakeItemTemplate.AddPhyDef;
            attrItem4.Value = awakeItemTemplate.AddMagDef;
            shopNameLabel.Text = awakeItemTemplate.Name;
            shopNameLabel.Color = ColorType.GetColorByStar(awakeItemTemplate.Star);
            // The checkbox shows whether the shop model currently marks this item id.
            selectBox.IsSelect=ShopModelLocator.Instance.IsSignShop(awakeItemTemplate.Id);
        }

        /// <summary>
        /// Handles a compose result delivered as a JSON string; an empty message is ignored.
        /// </summary>
        private void GC_COMPOSE_ITEM_SUCC(MessageObject eb)
        {
            string msg = (string) eb.MsgValue;
            if (!string.IsNullOrEmpty(msg))
            {
                var objDic = Json.Deserialize(msg) as Dictionary<string, Object>;
                // A message without an "id" key is treated as id 0.
                int id = objDic.ContainsKey("id") ? Convert.ToInt32(objDic["id"]):0;
                // Only a compose of the item on display, while a hero is attached (HeroUuid not
                // 0), switches to wear mode. OnShow is run again to re-lay out the buttons and
                // refresh the owned count.
                if (id == awakeItemTemplate.Id && HeroUuid != 0)
                {
                    State = 3;//能否牵引角色穿戴物品
                    OnShow();
                }
            }
        }


        /// <summary>
        /// Mode 0 just closes. Mode 3 asks the server to add the item to the stored hero at the
        /// stored slot index, then closes. Any other mode does nothing.
        /// </summary>
        private void OnClickOk(Object sender, EventArgs e)
        {
            if (State == 0)
                OnClose(null,null);
            else if (State == 3)//合成的时候刷新觉醒物品
            {
                HeroCGMessage.CG_HERO_ADD_AWAKE_ITEM(HeroUuid, ItemIndex);
                OnClose(null,null);
            }
        }

        private void OnGetWay(Object sender, EventArgs e)
        {
            // Opens the acquisition-route window for this item's id, with the awakening-item
            // reward type.
            WindowFromWay.ShowFromWay(RewardConstent.RewardType.AwakeItem, awakeItemTemplate.Id, 0);
        }

        private void OnCompose(Object sender, EventArgs e)
        {
            // Passes the item id and whether a hero is attached, so the compose window knows a
            // hero is waiting for the result.
            WindowManager.ToggleView(WindowType.WINDOW_WAKEITEM_COMPOSE, new object[] { awakeItemTemplate.Id,
                HeroUuid!=0 });
        }

        private void OnSelect(Object sender, EventArgs e)
        {
            // The request code is the opposite of the current state: 1 marks an unmarked item, and
            // 2 unmarks a marked one.
            int state = selectBox.IsSelect ? 2 : 1;
            //显示个数限制已满提示
            if ((state == 1&& ShopModelLocator.Instance.AwakeItems.Count>=ShopModelLocator.Instance.MaxSignNum))
            {
                // Marking is refused locally once the marked list has reached the cap. For
                // example, with MaxSignNum 5 and five items already marked, the bubble shows and
                // no request is sent. Unmarking is never blocked here.
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "shopMarkMaxTip"));
                return;
            }

            // The checkbox is not changed here; GC_HERO_AWAKE_ITEM_MARK_SUCC sets it when the
            // server confirms.
            HeroCGMessage.CG_HERO_AWAKE_ITEM_MARK(awakeItemTemplate.Id, state);
        }

        /// <summary>
        /// The message carries the item id and the new state as boxed ints. A reply state of 1
        /// checks the box; any other value clears it.
        /// </summary>
        private void GC_HERO_AWAKE_ITEM_MARK_SUCC(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            int id = (int)obj[0];
            int state = (int)obj[1];
            
            //更改状态
            selectBox.IsSelect = state == 1;
        }

        private void OnClose(Object sender, EventArgs e)
        {
            Hide();
        }
        /// <summary>
        /// Releases both subscriptions made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_COMPOSE_ITEM_SUCC, GC_COMPOSE_ITEM_SUCC);
            NotificationManager.Instance.UnSubscribe("GC_HERO_AWAKE_ITEM_MARK_SUCC", GC_HERO_AWAKE_ITEM_MARK_SUCC);
        }
    }

    /// <summary>
    /// Title and value label pair for one base attribute row.
    /// </summary>
    internal class UIWakeItemAttrItem : UIView
    {
        private UILabel titleLabel;
        private UILabel valueLabel;
        public UIWakeItemAttrItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            valueLabel = FindChildComponent<UILabel>("Label_Value");
        }

        public string Title
        {
            set { titleLabel.text = value; }
        }

        /// <summary>
        /// Write-only; the value is shown with a leading plus, so 120 becomes "+120".
        /// </summary>
        public int Value
        {
            set { valueLabel.text = "+" + value; }
        }
    }
}
