/*
 * Draws one stage node on a raid map and keeps it in step with raid progress. SetData is the entry
 * point. It picks the stage template for a normal, famous or elite stage and places the node at
 * the template's map position. It also decides the lock state, the current-stage arrow and slogan,
 * the treasure chest, and whether an icon or a boss model is shown. The six subscriptions made in
 * OnInitComponents then update the same fields as stars, finish counts, chest claims and the
 * current stage change, and OnDestroy removes them. Clicks open either the stage window or the
 * chest reward window.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class UIRaidItem : UIView
    {
        #region 变量
        private StarsItem starsItem;
        private TweenPosition flagArrow;
        /// <summary>
        /// Set only for normal and elite stages. Famous stages leave it null, and OnClick,
        /// RestTimesHandler and StageStarUpdateHandler rely on that to tell the node types apart.
        /// </summary>
        private RaidStageInfoData raidStageInfoData;
        /// <summary>
        /// Every SetData branch that gets past its data check resolves this field. The handlers and
        /// CheckChestState read it without a null check, so SetData must run before any
        /// notification reaches this node.
        /// </summary>
        private Template.Raid.RaidStageTemplate raidStageTemplate;
        private FamousStageInfoData famousStageInfoData;                    //名将副本
        private BtnColorGrayControl colorGrayControl;             //节点锁
        private UISprite treasureChest;                 //宝箱

        private UITweenLooper sloganLooper;
        private UISprite sloganLooperSprite;
        private TweenPosition sloganLooperTweenPosition;

        private GameObject slogan;
        private UILabel slogonLbl;
        private UISprite iconNormal;
        private UISprite iconSmallBoss;
        private UISprite iconBoss;
        private TextureModel body;
        private UIEffect uiEffect;                                  //宝箱特效
        private GameObject effectObj;
        private bool locked = false;
        private UIEffect bossUiEffect;
        #endregion

        public UIRaidItem(GameObject parent)
        {
            Load("Map/UIRaidItem");
            GameUtils.MoveToParent(parent.transform, ViewRoot.transform);
        }

        /// <summary>
        /// Writing the lock also enables or disables the node through its BtnColorGrayControl. That
        /// component is found in OnInitComponents, so the setter can only be used after it.
        /// </summary>
        private bool Locked
        {
            get { return locked; }
            set
            {
                locked = value;
                colorGrayControl.IsEnabled = !value;
            }
        }

        #region 初始化

        protected override void OnInitComponents()
        {
            iconNormal = FindChildComponent<UISprite>("IconNormal");
            iconSmallBoss = FindChildComponent<UISprite>("IconSmallBoss");
            iconBoss = FindChildComponent<UISprite>("IconBoss");
            body = new TextureModel(FindChildComponent<UITexture>("Body"));
            slogan = FindChild("Slogan");
            sloganLooper = new UITweenLooper(FindChild("SloganLooper"));            
            sloganLooperSprite = FindChildComponent<UISprite>("SloganLooper");
            sloganLooperTweenPosition = FindChildComponent<TweenPosition>("SloganLooper");

            // The slogan looper starts stopped. Only SetData for the current stage or a
            // stage-change notification plays it.
            sloganLooper.Stop();
            slogonLbl = FindChildComponent<UILabel>("SloganLbl");

            colorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();
            flagArrow = FindChildComponent<TweenPosition>("FlagArrow");
            // This is the same TweenPosition as flagArrow. This reference is used only to change
            // the arrow's bob range for each stage type.
            flagArowTweenY = FindChildComponent<TweenPosition>("FlagArrow");
            starsItem = new StarsItem(ViewRoot.transform.Find("Stars"));

            treasureChest = this.FindChildComponent<UISprite>("TreasureChest");

            effectObj = FindChild("Effect");
            bossUiEffect = new UIEffect(FindChild("BossEffect").transform);
            uiEffect = new UIEffect(effectObj.transform);
            bossModelTransform = FindChildComponent<Transform>("BossModel");

            AddMouseClickEvent(treasureChest.gameObject, OnTreasureChestClicked);
            AddMouseClickEvent(ViewRoot, OnClick);

            // All three current-stage notifications share one handler, because each one carries
            // only the id of the new current stage.
            NotificationManager.Instance.Subscribe(NotificationType.CUR_STAGE_CHANGED, CurStageChangedHandler);
            NotificationManager.Instance.Subscribe(NotificationType.CUR_FAMOUS_STAGE_CHANGED, CurStageChangedHandler);
            NotificationManager.Instance.Subscribe(NotificationType.CUR_ELITE_STAGE_CHANGED, CurStageChangedHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_UPDATE_STAGE_STAR, StageStarUpdateHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, RestTimesHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, ReceiveStageRewardSuccHandler);
        }

        public override void Show(UnityEngine.Transform parent)
        {
            base.Show(parent);
            // Reapplies the gray and the boss effect each time the node is shown, since Locked may
            // have changed while it was hidden.
            CheckModelState(body);
        }

        private void ReceiveStageRewardSuccHandler(MessageObject eb)
        {
            int id = (int)eb.MsgValue;
            // A successful claim for this node's stage switches the chest to its open sprite and
            // removes the glow. Claims for other stages are ignored.
            if (id == raidStageTemplate.Id)
            {
                CheckChestState(true);
                uiEffect.Clear();
            }
        }

        /// <summary>
        /// Replaces the last character of the chest sprite name with O when open or C when closed.
        /// For example, a name ending in C becomes the same name ending in O. The current name must
        /// have at least one character. The glow plays only for a closed chest on an unlocked,
        /// cleared stage; every other case clears it.
        /// </summary>
        private void CheckChestState(bool isOpen)
        {
            string spriteName = treasureChest.spriteName;
            int nameCount = spriteName.Length;
            treasureChest.spriteName = spriteName.Substring(0, nameCount - 1) + (isOpen ? "O" : "C");
            int id = raidStageTemplate.Id;
            if (!isOpen && !Locked && RaidManager.Instance.IsStageClear(id))
            {
                uiEffect.Load("eff_526_bxfaguang_03", UIEffect.EffectLayerType.UI, false, 0.44f);
                uiEffect.SetShaderRenderQueue(3100, false);
            }
            else
            {
                uiEffect.Clear();
            }
        }

        /// <summary>
        /// Hides the chest when the template has no box (StageBox 0). Otherwise it places the chest
        /// relative to the node, which itself sits at MapX/MapY: BoxX 120 with MapX 100 puts the
        /// chest at local x 20. The chest is open when the stage id is in StageRewardInfo.
        /// </summary>
        private void CheckChestState()
        {
            bool haveBox = raidStageTemplate.StageBox != 0;
            treasureChest.gameObject.SetActive(haveBox);
            if (haveBox)
            {
                treasureChest.transform.localPosition = new UnityEngine.Vector3(raidStageTemplate.BoxX - raidStageTemplate.MapX,
                    raidStageTemplate.BoxY - raidStageTemplate.MapY, 0);                
                CheckChestState(RaidModelLocator.Instance.StageRewardInfo.Contains(raidStageTemplate.Id));
            }
        }

        /// <summary>
        /// Stores the message's second element as today's finish count for the matching normal or
        /// elite stage. The byte cast keeps only the low 8 bits of the value.
        /// </summary>
        private void RestTimesHandler(MessageObject eb)
        {
            object[] info = (object[])eb.MsgValue;
            int templateId = (int)info[0];
            int leftTimes = (int)info[1];
            if (raidStageInfoData != null && templateId == raidStageInfoData.stageTempId)
            {
                raidStageInfoData.todayFinishTimes = (byte)leftTimes;
            }
        }

        /// <summary>
        /// Refreshes the chest first, then raises the star count only when the new value is higher.
        /// For example, stored 2 with new 3 shows 3 stars, while new 1 leaves 2.
        /// </summary>
        private void StageStarUpdateHandler(MessageObject eb)
        {
            object[] info = (object[])eb.MsgValue;
            int templateId = (int)info[0];
            int newStar = (int)info[1];
            if (raidStageInfoData != null && templateId == raidStageInfoData.stageTempId)
            {
                CheckChestState();
                if (raidStageInfoData.star < newStar)
                {
                    starsItem.StarCount = (byte)newStar;
                    raidStageInfoData.star = (byte)newStar;
                }
            }
        }

        private void CurStageChangedHandler(MessageObject eb)
        {
            int curMisssionId = (int)eb.MsgValue;
            // Every node hides its arrow first. After one notification, only the node whose
            // template id matches the new current stage shows it again.
            if (flagArrow != null)
            {
                flagArrow.gameObject.SetActive(false);            
            }
            if (raidStageTemplate.Id == curMisssionId)
            {
                // The matching node is unlocked. Non-matching nodes only stop their slogan and
                // keep their lock state.
                Locked = false;
                if (flagArrow != null)
                {
                    flagArrow.gameObject.SetActive(true);                                
                }

                // Boss stages, and every node on a famous or elite map, get the boss model scale,
                // the highest arrow range and the slogan. CheckModelState then removes the gray
                // and starts the boss effect.
                if (raidStageTemplate.StageType == 2 || mapLastType == RaidConstent.SelMapType.MingJiangRaid || mapLastType == RaidConstent.SelMapType.EliteRaid)
                {
                    // DisplayRate is a percentage: 150 gives a uniform scale of 1.5.
                    float rate = raidStageTemplate.DisplayRate * 0.01f;
                    bossModelTransform.localScale = new UnityEngine.Vector3(rate, rate, rate);

                    // The arrow bobs between y 185 and 145 here. Small bosses use 145 to 110 and
                    // other stages use 90 to 55, all at z -350.
                    flagArowTweenY.from = new UnityEngine.Vector3(0.0f, 185.0f, -350.0f);
                    flagArowTweenY.to = new UnityEngine.Vector3(0.0f, 145.0f, -350.0f);
                    sloganLooper.Play(true);
                    CheckModelState(body);
                }
                else if (raidStageTemplate.StageType == 1)
                {
                    flagArowTweenY.from = new UnityEngine.Vector3(0.0f, 145.0f, -350.0f);
                    flagArowTweenY.to = new UnityEngine.Vector3(0.0f, 110.0f, -350.0f);
                }
                else
                {
                    flagArowTweenY.from = new UnityEngine.Vector3(0.0f, 90.0f, -350.0f);
                    flagArowTweenY.to = new UnityEngine.Vector3(0.0f, 55.0f, -350.0f);
                }
            }
            else
            {
                sloganLooper.Stop(); 
            }
        }

        #endregion

        #region 事件

        private void OnTreasureChestClicked(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_STAGE_REWARD);
            // If the window lookup returns nothing, the reward data is not filled.
            Moudles.Mission.WindowStageReward window = WindowManager.GetWindow(3123) as Moudles.Mission.WindowStageReward;
            if (window != null)
            {
                // A stage that is not cleared gives CanNotReceive. A cleared stage whose id is
                // already in StageRewardInfo gives Received, and any other cleared stage gives
                // CanReceive. The guide check runs only for cleared stages.
                UIRewardBox.ReceiveState receiveState = UIRewardBox.ReceiveState.CanNotReceive;
                int raidStageTemId = raidStageTemplate.Id;
                if (RaidManager.Instance.IsStageClear(raidStageTemId))
                {
                    receiveState = UIRewardBox.ReceiveState.CanReceive;
                    if (RaidModelLocator.Instance.StageRewardInfo.Contains(raidStageTemId))
                    {
                        receiveState = UIRewardBox.ReceiveState.Received;
                    }
                    GuideManager.Singleton.CheckGuide(true, GuideTrigger.Trigger_ClickBox, raidStageTemplate.Id);
                }
                window.SetData(raidStageTemplate.Id, raidStageTemplate.StageBox, receiveState);
            }

        }

        private void OnClick(object sender, EventArgs e)
        {
            // Normal and elite nodes open the mission window with their stage data. Famous nodes,
            // whose raidStageInfoData is null, open the famous hero mission window with their
            // famous data.
            if (raidStageInfoData != null)
            {
                WindowManager.ToggleView(WindowType.WINDOW_MISSION, raidStageInfoData);
            }
            else
            {
                WindowManager.ToggleView(WindowType.WINDOW_FAMOUS_HERO_MISSION, famousStageInfoData);
            }
        }

        #endregion

        /// <summary>
        /// Holds the map type last passed to SetData. CurStageChangedHandler reads it to treat
        /// famous and elite nodes like boss stages.
        /// </summary>
        private RaidConstent.SelMapType mapLastType;
        private TweenPosition flagArowTweenY;
        private Transform bossModelTransform;
        /// <summary>
        /// index is used only to build UIModelLocator keys; for example, index 3 registers
        /// btn_missionitem3 and btn_missionbox3. These keys are registered before the data check,
        /// so they exist even when a branch returns early on data of the wrong type. Each branch
        /// sets raidStageTemplate before calling CheckSlogonPos, CheckChestState and
        /// ShowIconOrModel, which all read it.
        /// </summary>
        public void SetData(object data, RaidConstent.SelMapType mapType, int index)
        {
            UIPointObject uiPointObj = new UIPointObject(ViewRoot, OnClick, 0, false, null, false);
            uiPointObj.isUpdate = true;
            UIModelLocator.Singleton.AddUI("btn_missionitem" + index, uiPointObj);
            UIModelLocator.Singleton.AddUI("btn_missionbox" + index, new UIPointObject(treasureChest.gameObject, OnTreasureChestClicked, 0, false, null, false));

            mapLastType = mapType;
            if (mapLastType == RaidConstent.SelMapType.NormalRaid)
            {
                RaidStageInfoData raidStageInfoData = data as RaidStageInfoData;
                if (raidStageInfoData == null)
                {
                    return;
                }
                starsItem.Show();
                NGUITools.SetActiveChildren(starsItem.Parent.gameObject, true);
                this.raidStageInfoData = raidStageInfoData;
                int raidStageTemId = raidStageInfoData.stageTempId;
                starsItem.StarCount = this.raidStageInfoData.star;

                raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(raidStageInfoData.stageTempId);
                slogonLbl.text = raidStageTemplate.Cry;
                CheckSlogonPos();

                ViewRoot.transform.localPosition = new UnityEngine.Vector3(raidStageTemplate.MapX, raidStageTemplate.MapY);
                // A normal stage is current when its template id equals RaidManager's
                // CurMissionId.
                bool isCurMission = raidStageTemId == RaidManager.Instance.CurMissionId;
                if (isCurMission)
                {//当前关卡
                    Locked = false;

                    flagArrow.gameObject.SetActive(true);

                    if (raidStageTemplate.StageType == 2)
                    {
                        float rate = raidStageTemplate.DisplayRate * 0.01f;
                        bossModelTransform.localScale = new UnityEngine.Vector3(rate, rate, rate);

                        flagArowTweenY.from = new UnityEngine.Vector3(0.0f, 185.0f, -350.0f);
                        flagArowTweenY.to = new UnityEngine.Vector3(0.0f, 145.0f, -350.0f);
                        sloganLooper.Play(true);
                    }
                    else if (raidStageTemplate.StageType == 1)
                    {
                        flagArowTweenY.from = new UnityEngine.Vector3(0.0f, 145.0f, -350.0f);
                        flagArowTweenY.to = new UnityEngine.Vector3(0.0f, 110.0f, -350.0f);
                    }
                    else
                    {
                        flagArowTweenY.from = new UnityEngine.Vector3(0.0f, 90.0f, -350.0f);
                        flagArowTweenY.to = new UnityEngine.Vector3(0.0f, 55.0f, -350.0f);
                    }

                    GuideManager.Singleton.GuideMissionTip(raidStageTemId);
                }
                else
                {
                    flagArrow.gameObject.SetActive(false);
                    // A non-current normal stage is locked only while it has zero stars, so any
                    // stage with a star stays unlocked.
                    Locked = raidStageInfoData.star == 0;
                    sloganLooper.Stop();
                }
                CheckChestState();
                ShowIconOrModel(mapType);
            }
            else if(mapLastType == RaidConstent.SelMapType.MingJiangRaid)
            {//名将副本
                famousStageInfoData = data as FamousStageInfoData;
                if (famousStageInfoData == null)
                {
                    return;
                }
                // Famous stages show no stars. Setting raidStageInfoData to null makes OnClick and
                // the star and finish-count handlers treat this node as famous.
                starsItem.Show(false);
                raidStageInfoData = null;

                bool isCurMission = famousStageInfoData.StageId == RaidManager.Instance.GetCurFamousMissionId(famousStageInfoData.StageId);
                // The node is locked unless the stage is cleared or current. For example, an
                // uncleared stage that is current stays unlocked.
                Locked = !famousStageInfoData.IsClear && !isCurMission;
                flagArrow.gameObject.SetActive(isCurMission);
                if (isCurMission)
                {                    
                    sloganLooper.Play(true);
                }
                else
                {
                    sloganLooper.Stop();
                }
                raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(famousStageInfoData.StageId);
                slogonLbl.text = raidStageTemplate.Cry;
                CheckSlogonPos();

                ViewRoot.transform.localPosition = new UnityEngine.Vector3(raidStageTemplate.MapX,raidStageTemplate.MapY);
                CheckChestState();
                ShowIconOrModel(mapType);
            }
            else if(mapLastType == RaidConstent.SelMapType.EliteRaid)
            {
                RaidStageInfoData raidStageInfoData = data as RaidStageInfoData;
                if (raidStageInfoData == null)
                {
                    return;
                }
                starsItem.Show();
                NGUITools.SetActiveChildren(starsItem.Parent.gameObject, true);
                this.raidStageInfoData = raidStageInfoData;
                int raidStageTemId = raidStageInfoData.stageTempId;
                starsItem.StarCount = this.raidStageInfoData.star;

                raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(raidStageInfoData.stageTempId);
                slogonLbl.text = raidStageTemplate.Cry;
                CheckSlogonPos();

                ViewRoot.transform.localPosition = new UnityEngine.Vector3(raidStageTemplate.MapX, raidStageTemplate.MapY);
                // Elite nodes compare against CurEliteMissionId. Only StageType 2 sets the arrow
                // range and slogan here; other types keep whatever range the tween already had.
                bool isCurMission = raidStageTemId == RaidManager.Instance.CurEliteMissionId;
                if (isCurMission)
                {//当前关卡
                    Locked = false;

                    flagArrow.gameObject.SetActive(true);

                    if (raidStageTemplate.StageType == 2)
                    {
                        float rate = raidStageTemplate.DisplayRate * 0.01f;
                        bossModelTransform.localScale = new UnityEngine.Vector3(rate, rate, rate);

                        flagArowTweenY.from = new UnityEngine.Vector3(0.0f, 185.0f, -350.0f);
                        flagArowTweenY.to = new UnityEngine.Vector3(0.0f, 145.0f, -350.0f);
                        sloganLooper.Play(true);
                    }
                }
                else
                {
                    flagArrow.gameObject.SetActive(false);
                    // As on normal maps, a non-current elite stage is locked only while it has
                    // zero stars.
                    Locked = raidStageInfoData.star == 0;
                    sloganLooper.Stop();
                }
                CheckChestState();
                ShowIconOrModel(mapType);
            }
        }

        /// <summary>
        /// Places the slogan bubble from the node's map position, testing the conditions in order.
        /// MapX below -380 is checked before MapY, so MapX -400 with MapY 200 gives (360, 149).
        /// MapY above 155 lowers the bubble to y 100. MapX above 280 moves it to x -48, un-flips
        /// the looper sprite and zeroes its tween start; the other branches leave the sprite and
        /// tween unchanged.
        /// </summary>
        private void CheckSlogonPos()
        {
            if (raidStageTemplate != null)
            {
                if(raidStageTemplate.MapX < -380)
                {
                    slogan.transform.localPosition = new UnityEngine.Vector3(360, 149, 0);
                }
                else if (raidStageTemplate.MapY > 155)
                {
                    slogan.transform.localPosition = new UnityEngine.Vector3(360, 100, 0);
                }
                else if(raidStageTemplate.MapX > 280)
                {
                    sloganLooperSprite.flip = UIBasicSprite.Flip.Nothing;
                    sloganLooperTweenPosition.from = UnityEngine.Vector3.zero;
                    slogan.transform.localPosition = new UnityEngine.Vector3(-48, 149, 0);
                }
                else
                {
                    slogan.transform.localPosition = new UnityEngine.Vector3(360, 149, 0);
                }
            }
        }

        /// <summary>
        /// 显示图标还是模型
        /// </summary>
        /// <param name="mapType"></param>
        private void ShowIconOrModel(RaidConstent.SelMapType mapType)
        {
            if (raidStageTemplate != null)
            {
                // On normal maps, StageType 0, 1 and 2 pick the normal, small boss and boss icon,
                // and only type 2 loads the model. Any other type value changes nothing.
                if(mapType == RaidConstent.SelMapType.NormalRaid)
                {
                    //显示Icon或模型
                    if (raidStageTemplate.StageType == 0)
                    {
                        iconBoss.enabled = false;
                        iconSmallBoss.enabled = false;
                        iconNormal.enabled = true;
                        iconNormal.spriteName = "site_done";
                    }
                    else if (raidStageTemplate.StageType == 1)
                    {
                        iconNormal.enabled = false;
                        iconBoss.enabled = false;
                        iconSmallBoss.enabled = true;
                        iconSmallBoss.spriteName = "site_flag_red";

                    }
                    else if (raidStageTemplate.StageType == 2)
                    {
                        iconNormal.enabled = false;
                        iconSmallBoss.enabled = false;
                        iconBoss.enabled = true;
                        iconBoss.spriteName = "site_boss";

                        // CheckModelState is the load callback, so the gray and the boss effect
                        // are applied once the model exists.
                        body.Load(raidStageTemplate.ModelId, 0f, 1f, 0f, 1f, CheckModelState,false);
                    }
                }
                else if (mapType == RaidConstent.SelMapType.MingJiangRaid || mapType == RaidConstent.SelMapType.EliteRaid)
                {
                    // Famous and elite maps always show the boss icon and the model, whatever the
                    // StageType.
                    iconNormal.enabled = false;
                    iconSmallBoss.enabled = false;
                    iconBoss.enabled = true;
                    iconBoss.spriteName = "site_boss";

                    body.Load(raidStageTemplate.ModelId, 0f, 1f, 0f, 1f, CheckModelState, false);
                }
            }
        }

        private void CheckModelState(TextureModel target)
        {
            // Does nothing until the model has a root. A locked node gets a gray model. An
            // unlocked node loses the gray, plays the boss effect for StageType 2 and clears the
            // effect otherwise.
            if (body != null && body.Root != null)
            {

                if (Locked)
                {
                    StyleManager.Singleton.SetObjectGray(body.Root, true);
                }
                else
                {
                    StyleManager.Singleton.SetObjectGray(body.Root, false);
                    if (raidStageTemplate.StageType == 2 && Locked == false)
                    {
                        bossUiEffect.Load("eff_531_bossgh", UIEffect.EffectLayerType.UI, false, 0.44f);
                        bossUiEffect.SetShaderRenderQueue(3100, false);
                    }
                    else
                    {
                        bossUiEffect.Clear();
                    }
                }
            }
        }

        public override void Hide()
        {
            base.Hide();
            // Hiding also stops the slogan tween. Only SetData or a stage-change notification
            // starts it again.
            sloganLooper.Stop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Releases the model and both effects, then removes each of the six subscriptions made
            // in OnInitComponents.
            if (body != null)
            {
                body.Clear();
            }

            if (bossUiEffect != null)
            {
                bossUiEffect.Clear();
            }

            if (uiEffect != null)
            {
                uiEffect.Clear();
            }

            NotificationManager.Instance.UnSubscribe(NotificationType.CUR_ELITE_STAGE_CHANGED, CurStageChangedHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.CUR_STAGE_CHANGED, CurStageChangedHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.CUR_FAMOUS_STAGE_CHANGED, CurStageChangedHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_STAGE_STAR, StageStarUpdateHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, RestTimesHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_RECEIVE_STAGE_REWARDS_SUCC, ReceiveStageRewardSuccHandler);
        }
    }
}
