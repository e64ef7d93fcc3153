/*
 * Shows one faction raid stage as a node on the raid map. The constructor loads the prefab and
 * moves it under the given parent. OnInitComponents finds the child widgets, wires the two click
 * handlers and subscribes to two guild notifications. SetData then fills the node from a
 * FactionStageInfoData: lock state, flag arrow, map position, HP progress and chest state. Later
 * notifications open the chest or move the arrow. Both notification handlers and both
 * CheckChestState overloads read raidStageTemplate, which only SetData assigns, so SetData has to
 * run before they fire.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.UI;
namespace Assets.Scripts.Game.Moudles.Faction
{
    public class UIFactionRaidItem : UIView
    {
        private TweenPosition flagArrow;
        private RaidStageTemplate raidStageTemplate;
        private FactionStageInfoData factionStageInfoData;
        private BtnColorGrayControl colorGrayControl;
        private UISprite treasureChest;

        private UIEffect uiEffect;
        private GameObject effectObj;

        private bool locked;
        private UISlider bar;
        private UILabel progressLabel;
        private UISprite iconFactionRiad;
        public UIFactionRaidItem(GameObject parent)
        {
            Load("Faction/UIFactionRaidItem");
            GameUtils.MoveToParent(parent.transform, this.ViewRoot.transform);
        }

        /// <summary>
        /// Locking also turns off the gray-color control, which shows the node grayed; unlocking
        /// turns it back on.
        /// </summary>
        bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
                colorGrayControl.IsEnabled = !value;
            }
        }
        protected override void OnInitComponents()
        {
            colorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();
            flagArrow = FindChildComponent<TweenPosition>("FlagArrow");
            treasureChest = FindChildComponent<UISprite>("TreasureChest");
            effectObj = FindChild("Effect");
            uiEffect = new UIEffect(effectObj.transform);
            bar = FindChildComponent<UISlider>("Bar");
            progressLabel = FindChildComponent<UILabel>("ProgressLabel");
            iconFactionRiad = FindChildComponent<UISprite>("IconFactionRiad");

            AddMouseClickEvent(this.treasureChest.gameObject, this.OnTreasureChestClicked);
            AddMouseClickEvent(this.ViewRoot, OnClick);
            NotificationManager.Instance.Subscribe("GC_GUILD_UPDATE_HP", this.GC_GUILD_UPDATE_HP);
            NotificationManager.Instance.Subscribe("GC_GUILD_BOX_UPDATE", this.GC_GUILD_BOX_UPDATE);
        }

        public override void Show(Transform parent)
        {
            base.Show(parent);

        }

        /// <summary>
        /// param[0] carries the stage id. Only the node for that stage switches its chest to the
        /// open sprite and drops its glow.
        /// </summary>
        private void GC_GUILD_BOX_UPDATE(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            object[] param = (object[])eb.MsgValue;
            int stageId = (int)param[0];

            if (stageId == raidStageTemplate.Id)
            {
                CheckChestState(true);
                this.uiEffect.Clear();
            }
        }

        /// <summary>
        /// Swaps the last character of the current sprite name for "O" (open) or "C" (closed), so a
        /// name like "chest_C" becomes "chest_O". The name must be at least one character long.
        /// </summary>
        private void CheckChestState(bool isOpen)
        {
            string name = treasureChest.spriteName;
            int lastIndex = name.Length;
            treasureChest.spriteName = name.Substring(0, lastIndex-1) + (isOpen ? "O" : "C");

            int stageId = raidStageTemplate.Id;
            // The glow shows only on a closed chest of an unlocked, cleared stage; any other state
            // clears it.
            if (!isOpen && !Locked && RaidManager.Instance.IsStageClear(stageId))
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
        /// Because the node itself sits at MapX/MapY, subtracting those makes the chest land on
        /// BoxX/BoxY on the map. For example, MapX 100 and BoxX 140 give a local x of 40.
        /// </summary>
        private void CheckChestState()
        {
            treasureChest.transform.localPosition = new Vector3(raidStageTemplate.BoxX - raidStageTemplate.MapX, raidStageTemplate.BoxY - raidStageTemplate.MapY, 0);

            // A box record for the stage counts as open only if one of its receivers matches the
            // local character's name. Chests claimed only by others still show closed, and can
            // still glow.
            bool isOpen = GuildModelLocator.Singleton.dicFactionBoxInfo.ContainsKey(raidStageTemplate.Id);
            bool Apply = false;
            if (isOpen)
            {
                List<GuildMemberRecieveBoxRecordData> applyList = GuildModelLocator.Singleton.dicFactionBoxInfo[raidStageTemplate.Id];
                foreach (GuildMemberRecieveBoxRecordData info in applyList)
                {
                    if (info.reciever == PlayerModelLocator.Singleton.character.name)
                    {
                        Apply = true;
                        break;
                    }
                }
            }
            CheckChestState(isOpen && Apply);
        }

        /// <summary>
        /// param[1] is the stage now in progress. Every node hides its arrow first, then only the
        /// matching node unlocks and shows it again. Other nodes are not re-locked here.
        /// </summary>
        private void GC_GUILD_UPDATE_HP(MessageObject eb)
        {
            object[] param = (object[])eb.MsgValue;
            int nowStageID = (int)param[1];

            if (flagArrow != null)
            {
                flagArrow.gameObject.SetActive(false);
            }
            if (raidStageTemplate.Id == nowStageID)
            {
                Locked = false;  
                if (flagArrow != null)
                {
                    flagArrow.gameObject.SetActive(true);
                    // Same tween endpoints as SetData, so the arrow bobs the same way whichever
                    // path shows it.
                    flagArrow.from = new Vector3(0, 145, -350);
                    flagArrow.to = new Vector3(0, 110, -350);
                }
            }
        }

        void OnTreasureChestClicked(object sender, EventArgs e)
        {
            // Clicks before SetData has supplied data are ignored.
            if (factionStageInfoData == null)
            {
                return;
            }
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_BOX_REWARD, factionStageInfoData.StageId);
        }

        void OnClick(object sender, EventArgs e)
        {
            if(factionStageInfoData == null)
            {
                return;
            }
            // The previous stage and raid ids are recorded before the check, so they change even
            // when the bubble is shown instead.
            GuildModelLocator.Singleton.lastStageId = GuildModelLocator.Singleton.currentStageId;
            GuildModelLocator.Singleton.lastRaidId = GuildModelLocator.Singleton.currentRaidId;
            // Only the stage currently being fought opens the mission detail, with isKiller reset
            // first. Any other stage only shows the "haveFight" bubble.
            if (factionStageInfoData.StageId == GuildModelLocator.Singleton.currentStageId)
            {
                GuildModelLocator.Singleton.isKiller = false;
                WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_MISSION_DETAIL, factionStageInfoData);
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "haveFight"));
            }

        }



        public void SetData(object data,int index)
        {
            // Data of any other type leaves the node unchanged.
            FactionStageInfoData sData = data as FactionStageInfoData;
            if(sData == null)
            {
                return;
            }
            factionStageInfoData = sData;
            bool currentStage = sData.StageId == GuildModelLocator.Singleton.currentStageId;
            
            // A stage is locked when it is neither cleared nor current.
            Locked = !sData.IsClear && !currentStage;
            
            flagArrow.gameObject.SetActive(currentStage);
            flagArrow.from = new Vector3(0, 145, -350);
            flagArrow.to = new Vector3(0, 110, -350);

            // index 0 gives "01" and index 8 gives "09". From index 9 on the result has three
            // digits, for example "010".
            iconFactionRiad.spriteName = "0"+ (index + 1);

            raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(sData.StageId);
            this.ViewRoot.transform.localPosition = new Vector3(raidStageTemplate.MapX, raidStageTemplate.MapY, 0);

            FactionRaidInfo factionRaidInfo = GuildModelLocator.Singleton.factionRaidInfo;

            // The HP totals come from the guild's current-stage monster list, not from this node's
            // stage, so they only mean something for the current node.
            List<MonsterMsgInfoData> curStageMonsters = factionRaidInfo.currentStageMonsters;
            int curHp = 0;
            int totalHp = 0;
            foreach (MonsterMsgInfoData monster in curStageMonsters)
            {
                curHp += monster.currentHp;
                totalHp += monster.totalHp;
            }

            bar.gameObject.SetActive(currentStage || sData.IsClear);
            if(sData.IsClear)
            {
                bar.value = 1;
                progressLabel.text = "100%";

            }
            else
            {  
                // The fraction is HP already removed. With totalHp 1000 and curHp 250 it gives
                // 0.75, and the label is floored to "75%".
                bar.value = (float)(totalHp - curHp) / totalHp;
                progressLabel.text = Mathf.FloorToInt(bar.value * 100) + "%";
            }
            
            // Runs last because it needs raidStageTemplate, which is loaded above.
            CheckChestState();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if(uiEffect != null)
            {
                uiEffect.Clear();
            }
            // Matches the two subscriptions made in OnInitComponents, so destroyed nodes stop
            // receiving guild messages.
            NotificationManager.Instance.UnSubscribe("GC_GUILD_UPDATE_HP", this.GC_GUILD_UPDATE_HP);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BOX_UPDATE", this.GC_GUILD_BOX_UPDATE);
        }
    }
}
