/*
 * Hosts the treasure plunder screen with two panels, a plunder panel for the selected treasure and
 * a melt panel, switched by menuId through Switch. OnShow reads an optional int from Data,
 * requests plunder info and shows a loading state. The GC_REQ_PLUNDER_INFO reply re-initializes
 * PlunderManager, fills the treasure list and picks the selected row according to the current
 * menu. Selecting a row switches to the plunder panel and hands the treasure to ContentPlunder.
 * Endurance and level notifications keep the energy label and the melt button current, and the
 * three notification subscriptions made at init are removed in OnDestroy.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using System;

    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;

    using UnityEngine;

    internal class WindowPlunder : UIWindow
    {
        private UILabel titleLabel;
        private UIList plunderList;
        private UIWidget listWidget;
        private UILabel energyLabel;
        private IconButton meltBtn;
        
        /// <summary>
        /// 分割线
        /// </summary>
        private UISprite listLineSprite;

        private ContentPlunder contentPlunder;
        private ContentMelt contentMelt;
        /// <summary>
        /// Holds 0 before any panel is chosen, 1 for the plunder panel and 2 for melt; it also
        /// decides how GC_REQ_PLUNDER_INFO selects a list row.
        /// </summary>
        private int menuId;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            RaidUIManager.Instance.Init();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            energyLabel = FindChildComponent<UILabel>("EnergyLabel");

            contentPlunder = new ContentPlunder(this.FindChild("ContentPlunder"));
            contentMelt = new ContentMelt(this.FindChild("ContentMelt"));

            plunderList = FindChildComponent<UIList>("PlunderList");
            plunderList.Initialize<UIPlunderItem>(10);
            plunderList.onChange += OnListChange;
            // GC_REQ_PLUNDER_INFO removes or re-adds OnResposition depending on the menu.
            plunderList.onReposition += OnResposition;
            listWidget = plunderList.GetComponent<UIWidget>();
            meltBtn = FindChildComponent<IconButton>("IconButton_Melt");
            listLineSprite = FindChildComponent<UISprite>("Sprite_ListLine");
            AddChildMouseClickEvent("IconButton_Melt", OnClickMelt);
            AddChildMouseClickEvent("EnergyExtend", OnAddStamina);

            var btnClose = FindChildComponent<IconButton>("IconButton_Close");

            AddMouseClickEvent(btnClose.gameObject, OnClose);

            NotificationManager.Instance.Subscribe(NotificationType.GC_REQ_PLUNDER_INFO, GC_REQ_PLUNDER_INFO);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENDURANCE, OnUpdateEnergy);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_LEVEL, this.CheckMeltFunc);

            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_plunderclose", new Assets.Scripts.Game.Message.ModelLocator.UIPointObject(btnClose.gameObject, OnClose));

            // With menuId 0 both panels stay hidden until OnShow chooses one. The title falls to
            // the melt text because only menuId 1 picks the plunder title.
            Switch(0);

        }

        protected override void OnShow()
        {
            // Without data the window opens on the plunder panel; data 2 opens the melt panel.
            var goToMelt = 1;
            if (Data != null)
            {
                goToMelt = (int)Data;
            }
            Message.Message.PlunderCGMessage.CG_REQ_PLUNDER_INFO();
            this.OnUpdateEnergy();
            Switch(goToMelt);

            if (goToMelt == 2)
            {
                // OpenMelt switches to 2 and fills the melt panel only when the melt feature
                // passes its checks.
                OpenMelt();
            }
            // The loading state is cleared by SetLoading(false, 5) when the plunder info reply
            // arrives.
            this.SetLoading(true, 5);
            this.CheckMeltFunc();
           
        }

        /// <summary>
        /// 检查合成功能
        /// </summary>
        void CheckMeltFunc(MessageObject eb = null)
        {
            // Visibility here uses IsFuncOpen, while OpenMelt uses CheckFun; both also require
            // that the service has not closed the feature.
            var isMeltOpen = FuncOpenManager.Instance.IsFuncOpen(FuncType.TreasureMelt)
                && !FuncOpenManager.Instance.IsCloseFuncByService(FuncType.TreasureMelt);
            this.meltBtn.IsActive = isMeltOpen;
            this.listLineSprite.gameObject.SetActive(isMeltOpen);
            // The list's top anchor offset is -180 while the melt button and divider show, and -68
            // while they are hidden.
            this.listWidget.topAnchor.absolute = isMeltOpen ?  -180 : -68;
        }

        void GC_REQ_PLUNDER_INFO(MessageObject eb)
        {
            this.SetLoading(false, 5);
            // The manager is re-initialized before treasureList is read below.
            PlunderManager.Singleton.Init();

            if (this.menuId == 1)
            {
                // Clearing the melt id keeps UIPlunderItem from playing its melt effect in the
                // plunder view.
                PlunderManager.Singleton.GetMeltId = 0;
                // Removing before adding leaves exactly one OnResposition handler, since the melt
                // branch removes it.
                plunderList.onReposition -= OnResposition;
                plunderList.onReposition += OnResposition;

                plunderList.SetDataProvider(PlunderManager.Singleton.treasureList);

                var gettingIndex = PlunderManager.Singleton.GetComposeIndex;
                // A stored compose index wins unless a plunder result is pending. A pending result
                // reselects the treasure last recorded, and otherwise the first row is selected.
                if (gettingIndex != -1 && !PlunderManager.Singleton.IsPlunderResult)
                {
                    this.plunderList.SelectedIndex = gettingIndex;
                }
                else if (PlunderManager.Singleton.IsPlunderResult)
                {
                    var index = 0;
                    foreach (var treasureData in PlunderManager.Singleton.treasureList)
                    {
                        if (treasureData.Id == PlunderManager.Singleton.GetTreasureId)
                        {
                            this.plunderList.SelectedIndex = index;
                            break;
                        }
                        index++;
                    }
                    // Index reaches Count only when no id matched. With ids 101, 102, 103 and
                    // GetTreasureId 105 it ends at 3 and row 0 is selected; with 103, row 2 is
                    // selected.
                    if (index == PlunderManager.Singleton.treasureList.Count)
                    {
                        this.plunderList.SelectedIndex = 0;
                    }
                    // The result flag is consumed, so the next reply falls back to the compose
                    // index or to row 0.
                    PlunderManager.Singleton.IsPlunderResult = false;
                }
                else
                {  
                    this.plunderList.SelectedIndex = 0;
                }
            }
            else if (this.menuId == 2)
            {
                plunderList.SetDataProvider(PlunderManager.Singleton.treasureList);

                // If an id appears more than once, the last match is kept; with no match both
                // indexes stay 0.
                var index = 0;
                var meltIndex = 0;
                var treasureIndex = 0;
                foreach (var treasureData in PlunderManager.Singleton.treasureList)
                {
                    if (treasureData.Id == PlunderManager.Singleton.GetTreasureId)
                    {
                        treasureIndex = index;
                    }

                    if (treasureData.Id == PlunderManager.Singleton.GetMeltId)
                    {
                        meltIndex = index;
                    }
                    index++;
                }
                // OnResposition is detached so the scroll stays on the melted item instead of
                // jumping back to the selected treasure.
                plunderList.onReposition -= OnResposition;
                plunderList.MoveToIndex = meltIndex;
                plunderList.SelectedIndex = treasureIndex;
                // Switching after the selection keeps the melt panel showing even if the selection
                // change runs OnListChange, which switches to 1.
                Switch(2);
            }
            
            RemindFlagManager.Singleton.PlunderFlagChange();
            // Guide point whose callback takes a treasure template id, selects its row and ends
            // the current guide step; an id not in the list changes nothing.
            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_plunderitem",
                                                        new Assets.Scripts.Game.Message.ModelLocator.UIPointObject(plunderList.gameObject, null, 0f,
                                                                                       false, o =>
                                                                                              {
                                                                                                  var templateId = (int)o;
                                                                                                  var index = 0;
                                                                                                  foreach (var treasureData in PlunderManager.Singleton.treasureList)
                                                                                                  {
                                                                                                      if (treasureData.Id == templateId)
                                                                                                      {
                                                                                                          this.plunderList.SelectedIndex = index;
                                                                                                          GuideManager.Singleton.End(true);
                                                                                                          break;
                                                                                                      }
                                                                                                      index++;
                                                                                                  }
                                                                                              }));
        }

        void OnResposition()
        {
            // Scrolls so that the selected row stays in view after the list lays itself out.
            plunderList.MoveToIndex = plunderList.SelectedIndex;
        }

        void OnListChange()
        {
            // A selection change moves to the plunder panel, clears the melt id and records the
            // treasure id that a pending plunder result later reselects.
            Switch(1);

            PlunderManager.Singleton.GetMeltId = 0;
            var itemTemplate = plunderList.SelectedItem as Template.item.TreasureItemTemplate;
            PlunderManager.Singleton.GetTreasureId = itemTemplate.Id;
            contentPlunder.SetData(itemTemplate);
        }

        void OnClickMelt(object sender, EventArgs e)
        {
            OpenMelt();
        }

        void OpenMelt()
        {
            if (FuncOpenManager.Instance.CheckFun(FuncType.TreasureMelt) &&
                !FuncOpenManager.Instance.IsCloseFuncByService(FuncType.TreasureMelt))
            {
                Switch(2);
                contentMelt.SetData();
            }
        }

        void Switch(int index)
        {
            menuId = index;
            contentPlunder.IsActive = menuId == 1;
            contentMelt.IsActive = menuId == 2;

            titleLabel.text = menuId == 1
                                  ? Lang.GetValue(UI.MoudleName.plunder, "plunderTitle")
                                  : Lang.GetValue(UI.MoudleName.plunder, "meltTilte");
        }

        void OnUpdateEnergy(MessageObject eb = null)
        {
            // Shows current over maximum endurance, for example 24/30.
            energyLabel.text = string.Format("{0}/{1}", Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE), Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDUR_MAX));
        }

        void OnAddStamina(object sender, EventArgs e)
        {
            WindowSimpleShop.OpenWindowBuyItem(WindowSimpleShop.StaminaBuyType);
        }

        void OnClose(object sender, EventArgs e)
        {
            // Closing switches the current window to the challenge window instead of calling Hide.
            WindowManager.CurrentWindow = WindowType.WINDOW_CHALLENGE;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribes the same three notification handlers that OnInitComponents added.
            contentMelt.Destroy();
            contentPlunder.Destroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REQ_PLUNDER_INFO, GC_REQ_PLUNDER_INFO);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ENDURANCE, OnUpdateEnergy);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_LEVEL, this.CheckMeltFunc);
            plunderList.Clear();
        }
    }
}
