/*
 * Main panjun window. OpenPanjun records whether the next server reply should replace or merge the
 * list and then switches to this window. OnShow turns on a loading state and sends CG_PANJUN. The
 * GC_PANJUN reply handler ends loading, updates panjunInfoDatas and passes it to the swap list,
 * showing the trigger prompt when a full refresh comes back empty. Buttons toggle the reward,
 * rank, shop, friend and help windows, and closing switches to the challenge tower window.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using UIView = Assets.Scripts.Core.World.UI.UIView;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class WindowPanJun : UIWindow
    {
        private UIPanjunSwapList uiPanjunSwapList;
        private UITriggerPanjunItem triggerPanjunItem;
        private UIFuncOpenView funcOpenView;
        private UIPlayerGongXunInfo uiPlayerGongXunInfo;
        private UIEffect bgEffect;
        private UISprite remindFlag;
        /// <summary>
        /// Cached list kept between replies so that a partial refresh can merge into it.
        /// </summary>
        private List<PanjunInfoData> panjunInfoDatas = new List<PanjunInfoData>();


        /// <summary>
        ///     true 代表全部刷新 false 代表部分刷新,只可能影响部分标签的数据
        /// </summary>
        private static bool listRefresh = true;

        /// <summary>
        /// WindowPanJunMission passes false when it closes, so the reply after returning updates
        /// existing entries instead of replacing the list.
        /// </summary>
        public static void OpenPanjun(bool refresh)
        {
            listRefresh = refresh;
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_PANJUN;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            RaidUIManager.Instance.Init();
            bgEffect = new UIEffect(FindChild("bg_effect").transform);
            AddChildMouseClickEvent("SimpleButton_Help", OnHelp);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("SimpleButton_Meritorious", OnMerit);
            AddChildMouseClickEvent("SimpleButton_Rank", OnRank);
            AddChildMouseClickEvent("SimpleButton_ZhanGongShop", OnShop);
            AddChildMouseClickEvent("SimpleButton_Friend", OnFriend);
            remindFlag = this.FindChildComponent<UISprite>("RemindFlag");
            uiPanjunSwapList = new UIPanjunSwapList(FindChild("PanjunSwapList"));
            uiPlayerGongXunInfo = new UIPlayerGongXunInfo(FindChild("PlayerInfo"));
            triggerPanjunItem = new UITriggerPanjunItem(this.FindChildComponent<Transform>("Middle"));
            // Stays hidden until a reply shows that the list is empty.
            triggerPanjunItem.Hide();
            NotificationManager.Instance.Subscribe(NotificationType.GC_PANJUN, OnGCPanJunHander);
            funcOpenView = new UIFuncOpenView(this);
            funcOpenView.StartMoniterFuncOpen(new List<int> { (int)FuncType.Panjun }, false);
            // The shop button is registered with UIModelLocator under BUTTON_PANJUN_ALLCHALLAGE,
            // with OnShop as its action.
            UIModelLocator.Singleton.AddUI(Common.Constant.UINameType.BUTTON_PANJUN_ALLCHALLAGE,new UIPointObject(FindChild("SimpleButton_ZhanGongShop"),OnShop));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (uiPanjunSwapList != null)
            {
                uiPanjunSwapList.Destroy();
            }
            if (uiPlayerGongXunInfo != null)
            {
                uiPlayerGongXunInfo.Destroy();
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PANJUN, OnGCPanJunHander);
            // The background effect loaded in OnShow is cleared only here, not when the window
            // hides.
            bgEffect.Clear();
        }

        /// <summary>
        /// Shows the remind flag when PROMPT_PANJUN_GONGXUN_PROMPT is above zero, and returns early
        /// if components have not been initialised yet.
        /// </summary>
        public void SetMeritoriousFlagState()
        {
            if(remindFlag ==null)
            {
                return;
            }

            int totalProperty = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_PANJUN_GONGXUN_PROMPT);
            if(totalProperty >0 )
            {
                remindFlag.gameObject.SetActive(true);
            }
            else
            {
                remindFlag.gameObject.SetActive(false);
            }
            
        }

        private void OnGCPanJunHander(MessageObject eb)
        {
            SetLoad(false);
            // Index 4 of the GC_PANJUN array carries the list; UIPlayerGongXunInfo reads the first
            // four entries of the same array.
            object[] o = (object[]) eb.MsgValue;
            List<PanjunInfoData> data = o[4] as List<PanjunInfoData>;
            if (listRefresh == true)
            {
                // A null list is treated as empty, which shows the trigger prompt and passes an
                // empty list to the swap list.
                panjunInfoDatas = data ?? new List<PanjunInfoData>();
                if (panjunInfoDatas == null || panjunInfoDatas.Count == 0)
                {
                    // The prompt is shown under the parent it was already moved to.
                    triggerPanjunItem.Show(triggerPanjunItem.ViewRoot.transform.parent);
                }
                else
                {
                    triggerPanjunItem.Hide();
                }
                uiPanjunSwapList.SetData(panjunInfoDatas);
            }
            else
            {
                // Entries are merged by panjunUuid. For existing [A, B] and incoming [B2, C], B
                // takes B2's extraInfo and status and C is appended, giving [A, B, C]. Only the
                // entries counted before the loop are searched.
                int length = panjunInfoDatas.Count;
                foreach (var panjunInfoData in data)
                {
                    bool isContain = false;
                    for (int i = 0; i < length; i++)
                    {
                        if (panjunInfoDatas[i].panjunUuid == panjunInfoData.panjunUuid)
                        {
                            panjunInfoDatas[i].extraInfo = panjunInfoData.extraInfo;
                            panjunInfoDatas[i].status = panjunInfoData.status;
                            isContain = true;
                            break;
                        }
                    }
                    if (isContain == false)
                    {
                        panjunInfoDatas.Add(panjunInfoData);
                    }
                }
                uiPanjunSwapList.SetData(panjunInfoDatas);
                // Resets to a full refresh, so later replies replace the list unless
                // OpenPanjun(false) is called again.
                listRefresh = true;
            }
        }

        protected override void OnData()
        {
            // These flags are set before base.OnData so they are in place when the base class
            // runs.
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;
            base.OnData();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Loading stays on until the GC_PANJUN reply arrives and the handler calls
            // SetLoad(false).
            SetLoad(true);
            PanjunCGMessage.CG_PANJUN();
            bgEffect.Load(EffectConst.UI_536_BJHUANJING,UIEffect.EffectLayerType.TransparentFX,false,0.44f);
            SetMeritoriousFlagState();
        }

        private void SetLoad(bool isLoading)
        {
            SetLoading(isLoading, 5);
            // The swap list is hidden while loading and shown again once data has arrived.
            uiPanjunSwapList.IsActive = !isLoading;
        }

        private void OnMerit(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_PANJUN_REWARD, null);
        }

        private void OnRank(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_PANJUN_RANK, null);
        }

        private void OnShop(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_ZHANGONG_SHOP, null);
        }

        private void OnFriend(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECOMMEND_FRIEND, null);
        }


        private void OnClose(object sender, EventArgs e)
        {
            // Closing does not return to a previous window; it always switches to the challenge
            // tower window.
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_CHALLENGE_TOWER;
        }

        private void OnHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_PANJUN_HELP, HelpType.panjun);
        }

        protected override void OnHide()
        {
            base.OnHide();
        }
    }
}
