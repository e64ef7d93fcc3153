/*
 * Shows the guild skill window: a list of skills sorted by id, two contribution values from
 * GuildModelLocator, and a paid reset of personal skill levels. Showing the window sends
 * CG_GUILD_SKILL_INFOS and fills the labels at once, while the list itself is filled by handlers
 * that OnInitComponents subscribes to server notifications and OnDestroy removes. SkillInfos is
 * the window's own copy of the list data, kept in the same order as the rows so a SkillInfos index
 * and a row index name the same skill. The reset area is shown when some skill has a personal
 * level above zero or after a level-up, and hidden after a successful reset.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionSkill : UIWindow
    {
        private UILabel titleLabel;
        private UIList skillList;
        private SimpleLabel factionContribLabel;
        private SimpleLabel factionExpLabel;

        private SimpleButton resetButton;
        private SimpleLabel resetCost;

        private UILabel descLabel;

        /// <summary>
        /// Kept in row order; the update handlers search it by skillId to find which row to redraw.
        /// </summary>
        private List<GuildSkillInfo> SkillInfos = new List<GuildSkillInfo>();

        private GameObject resetObj;

        public WindowFactionSkill()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "skillTitle");

            skillList = FindChildComponent<UIList>("SkillList");
            skillList.Initialize<ItemFactionSkill>(8);

            factionContribLabel = FindChildComponent<SimpleLabel>("SimpleLabel_FactionContrib");
            factionContribLabel.Title = Lang.GetValue(MoudleName.faction, "labelFactionAttr");

            factionExpLabel = FindChildComponent<SimpleLabel>("SimpleLabel_FactionExp");
            factionExpLabel.Title = Lang.GetValue(MoudleName.faction, "labelContribTitle");

            resetButton = FindChildComponent<SimpleButton>("SimpleButton_Reset");
            resetButton.Label = Lang.GetValue(MoudleName.unique, "btnReset");

            resetCost = FindChildComponent<SimpleLabel>("SimpleLabel_ResetCost");
            descLabel = FindChildComponent<UILabel>("DescLabel");
            descLabel.text = Lang.GetValue(MoudleName.faction, "resetTip");
            // Parent object of the reset controls; the handlers below toggle it as a whole.
            resetObj = FindChild("Reset");

            AddChildMouseClickEvent("IconButton_Help", OnHelp);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            UIView.AddMouseClickEvent(resetButton.gameObject, OnReset);

            // These subscriptions last for the window's lifetime and are removed only in
            // OnDestroy, not on hide, so replies arriving while the window is hidden still run
            // these handlers.
            NotificationManager.Instance.Subscribe("GC_GUILD_SKILL_INFOS", GC_GUILD_SKILL_INFOS);
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_SKILL", GC_UPDATE_GUILD_SKILL);
            NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
            NotificationManager.Instance.Subscribe("GC_GUILD_SKILL_RESET", GC_GUILD_SKILL_RESET);
            NotificationManager.Instance.Subscribe("GC_GUILD_SKILL_LEVEL_UP", GC_GUILD_SKILL_LEVEL_UP);
            NotificationManager.Instance.Subscribe("GC_GUILD_SKILL_RESEARCH", GC_GUILD_SKILL_RESEARCH);
        }

        private void GC_UPDATE_GUILD_PROP(MessageObject msgObj)
        {
            // A null message leaves the labels and rows untouched.
            if (msgObj == null)
                return;

            factionContribLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb);
            factionExpLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);

            // Rebinds each row with its unchanged info so rows can redraw against the new
            // contribution values; SkillInfos itself is not modified here.
            for (int i = 0; i < SkillInfos.Count; i++)
            {
                GuildSkillInfo skillInfo = SkillInfos[i];
                skillList.UpdateItemData(i, skillInfo, true);
            }
        }

        private void GC_GUILD_SKILL_INFOS(MessageObject msgObj)
        {
            // The reply is copied into SkillInfos rather than bound directly, so later sorting and
            // in-place replacement act on this window's own list.
            List<GuildSkillInfo> infos = (List<GuildSkillInfo>)msgObj.MsgValue;
            SkillInfos.Clear();

            bool hasReset = false;
            foreach(var v in infos)
            {
                SkillInfos.Add(v);
                // Any skill with a personal level above 0 means there is something to reset; for
                // example personal levels 0, 0 and 2 show the reset area, all zeros hide it.
                if (v.personalSkillLv > 0)
                {
                    hasReset = true;
                }
            }
            // Sorting by skillId before binding fixes the row order that GC_UPDATE_GUILD_SKILL and
            // GC_GUILD_SKILL_LEVEL_UP rely on when they turn a skillId into a row index.
            SkillInfos.Sort(SortSkill);
            skillList.SetDataProvider(SkillInfos, true, true);


            if (hasReset)
            {
                resetObj.SetActive(true);
            }
            else
            {
                resetObj.SetActive(false);
            }
        }

        private void GC_UPDATE_GUILD_SKILL(MessageObject msgObj)
        {
            GuildSkillInfo skill = (GuildSkillInfo)msgObj.MsgValue;
            // i ends at the position of the entry with the same skillId; that entry is replaced so
            // SkillInfos and the redrawn row hold the same info.
            int i = 0;
            foreach (var v in SkillInfos)
            {
                if (v.skillId == skill.skillId)
                {
                    SkillInfos[i] = skill;
                    break;
                }
                i++;
            }
            skillList.UpdateItemData(i, skill, true);
        }

        private void GC_GUILD_SKILL_RESET(MessageObject msgObj)
        {
            object[] values = (object[])msgObj.MsgValue;
            // The payload is an object array with the result byte first and the new skill list
            // second; the casts throw if it has any other shape.
            byte result = (byte)values[0];
            List<GuildSkillInfo> infos = (List<GuildSkillInfo>)values[1];

            // On a result of 1 the list is rebuilt and sorted exactly as in GC_GUILD_SKILL_INFOS
            // and the reset area hidden, since no personal levels remain; any other result keeps
            // the reset area visible and shows the failure bubble.
            if (result == 1)
            {
                SkillInfos.Clear();
                foreach (var v in infos)
                {
                    SkillInfos.Add(v);
                }
                SkillInfos.Sort(SortSkill);
                skillList.SetDataProvider(SkillInfos, true, true);
                resetObj.SetActive(false);
                Assets.Scripts.Core.World.TipManager.Instance.Bubble(Lang.GetValue(MoudleName.factionraid, "resetSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
            else
            {
                resetObj.SetActive(true);
                Assets.Scripts.Core.World.TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "resetFail"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }


        private void GC_GUILD_SKILL_LEVEL_UP(MessageObject msgObj)
        {

            object[] values = (object[])msgObj.MsgValue;
            byte result = (byte)values[0];
            GuildSkillInfo skilllInfo = (GuildSkillInfo)values[1];
            // Only a result of 1 changes data: the returned skill replaces its entry by skillId,
            // its row is redrawn, and the reset area is shown, matching GC_GUILD_SKILL_INFOS where
            // any personal level above 0 shows it. A failed level-up changes nothing but the
            // bubble.
            if (result == 1)
            {
                int i = 0;
                foreach (var v in SkillInfos)
                {
                    if (v.skillId == skilllInfo.skillId)
                    {
                        SkillInfos[i] = skilllInfo;
                        break;
                    }
                    i++;
                }
                skillList.UpdateItemData(i, skilllInfo, true);
                resetObj.SetActive(true);
                Assets.Scripts.Core.World.TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipLevelUpSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
            else
            {
                Assets.Scripts.Core.World.TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "levelUpFail"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }

        private void GC_GUILD_SKILL_RESEARCH(MessageObject msgObj)
        {
            // Unlike the reset and level-up replies, this payload is a single byte rather than an
            // array; 1 shows the success bubble, anything else the failure bubble, and no list
            // data changes.
            byte result = (byte)msgObj.MsgValue;
            if (result == 1)
            {
                Assets.Scripts.Core.World.TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "researchSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
            else
            {
                Assets.Scripts.Core.World.TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "researchFail"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }
        protected override void OnShow()
        {
            base.OnShow();
            // The request goes out first; the list fills later when GC_GUILD_SKILL_INFOS arrives,
            // while the labels are filled now from values already held by GuildModelLocator.
            Game.Message.Message.GuildCGMessage.CG_GUILD_SKILL_INFOS();
            factionContribLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb);
            factionExpLabel.Content = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb);
            // Shows the reset price from the guild template, the same value OnReset compares
            // against the player's gold.
            resetCost.Content = GuildManager.Singleton.GetGuildTemplate().GuildSkillResetCost.ToString();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the same six subscriptions added in OnInitComponents, so no handler runs on
            // a destroyed window.
            NotificationManager.Instance.UnSubscribe("GC_GUILD_SKILL_INFOS", GC_GUILD_SKILL_INFOS);
            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_SKILL", GC_UPDATE_GUILD_SKILL);
            NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_SKILL_RESET", GC_GUILD_SKILL_RESET);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_SKILL_LEVEL_UP", GC_GUILD_SKILL_LEVEL_UP);
            NotificationManager.Instance.UnSubscribe("GC_GUILD_SKILL_RESEARCH", GC_GUILD_SKILL_RESEARCH);
        }

        private void OnHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_COMMON_HELP, HelpType.factionTech);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnReset(object sender, EventArgs e)
        {
            // The cost is read again from the template on each click rather than parsed back from
            // the label.
            int yb = GuildManager.Singleton.GetGuildTemplate().GuildSkillResetCost;
            // If gold is short, for example cost 100 with 80 held, the player is offered the
            // recharge window and no reset is sent; otherwise a confirm dialog naming the cost
            // appears and the request is sent only when OnResetCallBack receives a confirm.
            if (PlayerModelLocator.Singleton.TotalGold <yb)
            {
                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"),
                    ResourcePath.GetCharHalfBody("npc6"), true, (isOk) =>
                    {
                        if (isOk)
                        {
                            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
                        }
                    });
            }
            else
            {
                string msg = Lang.GetValue(MoudleName.faction, "yuanbaoResetTip", yb);
                TipManager.Instance.Alert(-1, msg, true, OnResetCallBack, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"));
            }
        }

        private void OnResetCallBack(bool isOk)
        {
            if (isOk)
            {
                Game.Message.Message.GuildCGMessage.CG_GUILD_SKILL_RESET();
            }
        }

        /// <summary>
        /// Orders skills by ascending skillId and returns 0 for equal ids; for example left 5 and
        /// right 3 returns 1, so skill 3 comes first.
        /// </summary>
        private int SortSkill(GuildSkillInfo left,GuildSkillInfo right)
        {
            if (left.skillId < right.skillId)
            {
                return -1;
            }
            else if (left.skillId > right.skillId)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

    }
}
