/*
 * Detail window for one panjun entry. OnData stores the PanjunInfoData and passes its model, cry
 * and other fields to the two child views. The attack buttons use the stored panjunUuid to start a
 * battle. Both attacks check CHARACTER_ATTACK_FLAG first; when it is too low, they show a bubble
 * and open the buy item instead. Closing reopens the main panjun window in merge mode.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using UIView = Assets.Scripts.Core.World.UI.UIView;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.UI;



namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class WindowPanJunMission : UIWindow
    {
        private UIMissionModelInfo missionModelInfo;
        private UIPanJunMissionOtherInfo panJunMissionOtherInfo;
        private PanjunInfoData panjunInfoData;

        public WindowPanJunMission()
            : base()
        {
        }




        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Render flags are set here at init, whereas WindowPanJun sets the same flags in
            // OnData.
            IsDisableRenderUIByOnHide = false;
            IsRenderUIByOnShow = true;
            missionModelInfo = new UIMissionModelInfo(FindChild("MissionModelInfo").transform);
            panJunMissionOtherInfo = new UIPanJunMissionOtherInfo(FindChild("PanJunMissionOtherInfo"));
            SimpleButton normalAtk = this.FindChildComponent<SimpleButton>("NormalAtkBtn");
            SimpleButton largeAtk = this.FindChildComponent<SimpleButton>("LargeAtkBtn");
            normalAtk.Label = Lang.GetValue(MoudleName.panjun,"normalAtkBtn");
            largeAtk.Label = Lang.GetValue(MoudleName.panjun, "largeAtkBtn");
            AddChildMouseClickEvent("FormationBtn", OnSetFormation);
            AddChildMouseClickEvent("NormalAtkBtn", OnNormalAtk);
            AddChildMouseClickEvent("LargeAtkBtn", OnLargeAtk);
            AddChildMouseClickEvent("Close", OnClose);
            UIModelLocator.Singleton.AddUI(Common.Constant.UINameType.BUTTON_PANJUN_ALLCHALLAGE, new UIPointObject(FindChild("LargeAtkBtn"), OnLargeAtk));
        }


        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            // Passing false makes the next GC_PANJUN reply merge into the cached list rather than
            // replace it.
            WindowPanJun.OpenPanjun(false);
        }

        /// <summary>
        /// The model view is switched off together with the window and switched back on in OnShow,
        /// where its animation restarts.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            missionModelInfo.IsActive = false;
        }


        private void OnNormalAtk(object sender, EventArgs e)
        {
            // A normal attack needs at least one unit of CHARACTER_ATTACK_FLAG.
            int totalProperty = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ATTACK_FLAG);
            if (totalProperty < 1)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.panjun, "zhengtaolingNone"));
                panJunMissionOtherInfo.OpenBuyItem();
                return;
            }
            // This window and the main panjun window are both hidden before the battle type is set
            // and the battle request is sent.
            Hide();
            WindowManager.HideWindow(Constant.WindowType.WINDOW_PANJUN);
            BattleResult.SetBattleTypeViaPveType(RaidConstent.PveBattleType.PanJun);
            BattleResult.RequsetPanjunBattle(panjunInfoData.panjunUuid, BattleResult.PanjunAtkType.NormalAtk);
        }

        private void OnLargeAtk(object sender, EventArgs e)
        {
            int totalProperty = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ATTACK_FLAG);
            // A full attack costs 2, or 1 when IsCostHalf is set. For example, with 1 unit and no
            // half cost, 1 < 2, so the bubble shows and the buy item opens.
            int needNum = PanjunManager.Instance.IsCostHalf ? 1 : 2;
            if (totalProperty < needNum)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.panjun, "zhengtaolingNone"));
                panJunMissionOtherInfo.OpenBuyItem();
                return;
            }
            Hide();
            WindowManager.HideWindow(Constant.WindowType.WINDOW_PANJUN);
            BattleResult.SetBattleTypeViaPveType(RaidConstent.PveBattleType.PanJun);
            BattleResult.RequsetPanjunBattle(panjunInfoData.panjunUuid, BattleResult.PanjunAtkType.FullAtk);
        }

        private void OnSetFormation(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_SETFORMATION;
        }



        protected override void OnData()
        {
            base.OnData();
            // Data of any other type is ignored and the previously stored entry stays in use, so
            // the attack buttons keep the last stored uuid.
            PanjunInfoData data = Data as PanjunInfoData;
            if (data == null)
            {
                return;
            }
            panjunInfoData = data;
            missionModelInfo.SetData(panjunInfoData.model, panjunInfoData.cry);
            panJunMissionOtherInfo.SetData(panjunInfoData);
        }

        protected override void OnShow()
        {
            base.OnShow();
            missionModelInfo.IsActive = true;
            missionModelInfo.PlayAnimation();
            // The other-info view is shown under its current parent each time the window opens.
            panJunMissionOtherInfo.Show(panJunMissionOtherInfo.ViewRoot.transform.parent,null,null,null);
        }
    }
}
