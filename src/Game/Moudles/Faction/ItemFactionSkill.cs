/*
 * Renders one guild skill row in a list and turns its buttons into level-up, research and
 * go-to-raid actions. Data given to the item is cast to GuildSkillInfo. RefreshSkillUI then looks
 * up skill templates through GuildManager for the personal level, the next personal level and the
 * guild level. From these it picks one of three layouts: a locked layout, an upgradable layout or
 * a maxed layout. The templates found there are kept in fields that the click handlers read, so
 * those handlers depend on a refresh having run. Level-up and research send guild messages, and
 * research first asks for confirmation in an alert.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class ItemFactionSkill : ListItem
    {
        private UILabel titleLabel = null;
        private UISprite spriteFrame = null;
        private Image iconImage = null;
        private UILabel lvLabel = null;
        private GameObject notOpenObj = null;
        private GameObject otherObj = null;
        private UILabel openTipLabel = null;
        private SimpleButton goOpenButton = null;
        private SimpleButton upButton = null;
        private IconButton researchButton = null;

        private UILabel curSkillLvLabel = null;
        private UILabel curSkillTipLabel = null;
        private UILabel nextSkillLvLabel = null;
        private UILabel nextSkillTipLabel = null;
        private GameObject nextLvObj = null;
        private UILabel skillLvMaxLabel = null;
        private SimpleLabel lvUpCost = null;
        private UILabel skillLvLimitLabel = null;

        /// <summary>
        /// Skill state of this row; stays null until OnData receives a GuildSkillInfo.
        /// </summary>
        private GuildSkillInfo skillInfoData = null;
        /// <summary>
        /// Template at the current personal level; its NeedPersonalContrib is both the cost shown
        /// in the row and the amount checked when leveling up.
        /// </summary>
        private GuildSkillTemplate skillTemplateLevelUp = null;
        /// <summary>
        /// Template at the current guild level, supplying the guild contribution and hall level
        /// that research requires.
        /// </summary>
        private GuildSkillTemplate skillTemplateResearch = null;
        private Template.Raid.RaidTemplate raidTemplate;

        public ItemFactionSkill()
            : base()
        {
            // Loads the layout at Faction/ItemFactionSkill; OnInitComponents looks up its children
            // by name.
            Load("Faction/ItemFactionSkill", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Name");
            spriteFrame = FindChildComponent<UISprite>("Sprite_Frame");
            iconImage = FindChildComponent<Image>("Image_Icon");
            lvLabel = FindChildComponent<UILabel>("Label_Level");
            notOpenObj = this.FindChild("NotOpen");
            otherObj = this.FindChild("Other");
            openTipLabel = FindChildComponent<UILabel>("Label_OpenTip");
            upButton = FindChildComponent<SimpleButton>("SimpleButton_Up");
            // Fixed texts are set once here; RefreshSkillUI changes only the per-skill values.
            upButton.Label = Lang.GetValue(MoudleName.faction, "tipLevelUp");

            lvUpCost = FindChildComponent<SimpleLabel>("SimpleLabel_CostContrib");
            lvUpCost.Title = Lang.GetValue(MoudleName.faction, "labelCost");

            skillLvLimitLabel = FindChildComponent<UILabel>("Label_SkillLevelLimit");
            skillLvLimitLabel.text = Lang.GetValue(MoudleName.worldboss, "Upper");

            researchButton = FindChildComponent<IconButton>("IconButton_Research");
            goOpenButton = FindChildComponent<SimpleButton>("SimpleButton_GoOpen");
            goOpenButton.Label = Lang.GetValue(MoudleName.faction, "gotoRaid");

            curSkillLvLabel = FindChildComponentByPath<UILabel>("Attribute/CurrentLevelObj/Label_SkillLevel");
            curSkillTipLabel = FindChildComponentByPath<UILabel>("Attribute/CurrentLevelObj/Label_skillTip");
            nextSkillLvLabel = FindChildComponentByPath<UILabel>("Attribute/NextLevelObj/Label_SkillLevel");
            nextSkillTipLabel = FindChildComponentByPath<UILabel>("Attribute/NextLevelObj/Label_skillTip");
            skillLvMaxLabel = FindChildComponent<UILabel>("Label_SkillLevelMax");
            skillLvMaxLabel.text = Lang.GetValue(MoudleName.faction, "skillLevelMax");

            nextLvObj = FindChild("NextLevelObj");

            // Handlers are wired once and read whatever fields the latest refresh stored.
            UIView.AddMouseClickEvent(upButton.gameObject, OnLevelUpSkill);
            UIView.AddMouseClickEvent(researchButton.gameObject, OnResearchSkill);
            UIView.AddMouseClickEvent(goOpenButton.gameObject, OnGoToOpen);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data that is not a GuildSkillInfo leaves the row showing what the previous data
            // drew.
            skillInfoData = Data as GuildSkillInfo;
            if (skillInfoData == null)
            {
                return;
            }
            RefreshSkillUI();
        }

        private void RefreshSkillUI()
        {
            skillTemplateLevelUp =
                GuildManager.Singleton.GetGuildSkillTemplateByIdAndLevel(skillInfoData.skillId,
                                                                         skillInfoData.personalSkillLv);
            // Without a template for the current personal level nothing is updated, not even the
            // name.
            if (skillTemplateLevelUp == null)
            {
                return;
            }
            raidTemplate = RaidManager.Instance.GetRaidTemplate(skillTemplateLevelUp.RaidId);

            titleLabel.text = skillTemplateLevelUp.SkillName;
            // Shows personal level over guild level, so personal 3 and guild 5 give "3/5".
            lvLabel.text = string.Format("{0}/{1}", skillInfoData.personalSkillLv, skillInfoData.guildSkillLv);

            curSkillLvLabel.text = skillInfoData.personalSkillLv.ToString();
            curSkillTipLabel.text = skillTemplateLevelUp.SkillDesc;

            iconImage.Source = ResourcePath.GetItemImage(skillTemplateLevelUp.IconId.ToString());

            // An isOpen of 0 means locked: only the not-open panel shows, with the frame and icon
            // grayed and a tip naming the raid chapter that unlocks the skill.
            if (skillInfoData.isOpen == 0)
            {
                notOpenObj.SetActive(true);
                otherObj.SetActive(false);
                nextLvObj.SetActive(false);
                // When the raid template is missing, the tip text and the graying are skipped.
                if (null == raidTemplate)
                {
                    return;
                }
                openTipLabel.text = Lang.GetValue(MoudleName.faction, "skillItemOpenRaid", raidTemplate.Chapter);
                StyleManager.Singleton.SetObjectGray(spriteFrame.gameObject, true);
                StyleManager.Singleton.SetObjectGray(iconImage.gameObject, true);
            }
            else
            {
                notOpenObj.SetActive(false);
                otherObj.SetActive(true);
                StyleManager.Singleton.SetObjectGray(spriteFrame.gameObject, false);
                StyleManager.Singleton.SetObjectGray(iconImage.gameObject, false);
                // Below guildSkillLvMax the skill can still grow; at or above it, the else branch
                // shows the max label and hides every action.
                if (skillInfoData.personalSkillLv < skillInfoData.guildSkillLvMax)
                {
                    skillLvMaxLabel.gameObject.SetActive(false);
                    upButton.gameObject.SetActive(true);
                    // The next-level preview uses the template for personal level + 1 and is shown
                    // only when that template exists.
                    GuildSkillTemplate nextSkillTemplate = GuildManager.Singleton.GetGuildSkillTemplateByIdAndLevel(skillInfoData.skillId, skillInfoData.personalSkillLv + 1);
                    if (nextSkillTemplate != null)
                    {
                        nextLvObj.SetActive(true);
                        nextSkillLvLabel.text = (skillInfoData.personalSkillLv + 1).ToString();
                        nextSkillTipLabel.text = nextSkillTemplate.SkillDesc;
                    }
                    lvUpCost.gameObject.SetActive(true);
                    // The cost is read from the current-level template, the same value
                    // OnLevelUpSkill checks.
                    lvUpCost.Content = skillTemplateLevelUp.NeedPersonalContrib.ToString();
                    skillTemplateResearch =
                        GuildManager.Singleton.GetGuildSkillTemplateByIdAndLevel(skillInfoData.skillId,
                                                                                 skillInfoData.guildSkillLv);
                    // Returning here skips the research button and up-button state updates below,
                    // so they keep what the previous refresh set.
                    if (skillTemplateResearch == null) return;
                    // The hall's building level is the value compared against NeedGuildLevel
                    // below.
                    int factionTechLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
                    GuildSkillTemplate nextResearchSkillTemplate = GuildManager.Singleton.GetGuildSkillTemplateByIdAndLevel(skillInfoData.skillId, skillInfoData.guildSkillLv + 1);
                    // Research is offered only if a next guild level exists, the rank value is at
                    // most Deputy (smaller values are higher ranks), the guild's total
                    // contribution covers the cost, and the hall reaches the required guild
                    // level.
                    if (nextResearchSkillTemplate != null
                        && GuildModelLocator.Singleton.GuildRank <= (int)GuildRankLevel.Deputy
                        && GuildModelLocator.Singleton.curTotalContirb >= skillTemplateResearch.NeedGuildContrib
                        && factionTechLevel >= skillTemplateResearch.NeedGuildLevel)
                    {
                        researchButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        researchButton.gameObject.SetActive(false);
                    }

                    // The personal level is capped by the guild level. With personal 3 and guild
                    // 5, the up button is live and the cost is shown. With personal 5 and guild 5,
                    // the button is grayed, the cost is hidden and the limit label appears, until
                    // research raises the guild level.
                    if (skillInfoData.personalSkillLv < skillInfoData.guildSkillLv)
                    {
                        upButton.isEnabled = true;
                        StyleManager.Singleton.SetObjectGray(upButton.gameObject, false);
                        skillLvLimitLabel.gameObject.SetActive(false);
                        lvUpCost.gameObject.SetActive(true);
                    }
                    else
                    {
                        upButton.isEnabled = false;
                        StyleManager.Singleton.SetObjectGray(upButton.gameObject, true);
                        skillLvLimitLabel.gameObject.SetActive(true);
                        lvUpCost.gameObject.SetActive(false);
                    }
                }
                else
                {
                    nextLvObj.SetActive(false);
                    lvUpCost.gameObject.SetActive(false);
                    researchButton.gameObject.SetActive(false);
                    skillLvMaxLabel.gameObject.SetActive(true);
                    upButton.gameObject.SetActive(false);
                    skillLvLimitLabel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Compares the player's own contribution with the current level's cost before sending.
        /// With 80 available and a cost of 100, only a tip bubble appears and no message is sent.
        /// </summary>
        private void OnLevelUpSkill(object sender, EventArgs e)
        {
            int guildCurPersonContirb = GuildModelLocator.Singleton.curSelfContirb;
            if (guildCurPersonContirb < skillTemplateLevelUp.NeedPersonalContrib)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "skillUpShor"),
                                        null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            GuildCGMessage.CG_GUILD_SKILL_LEVEL_UP(skillInfoData.skillId, 1);
        }

        /// <summary>
        /// Asks for confirmation, showing the research cost and the guild level it would reach
        /// (guild level 5 gives 6). It uses the skillTemplateResearch stored by the refresh that
        /// made this button visible.
        /// </summary>
        private void OnResearchSkill(object sender, EventArgs e)
        {
            string content = string.Empty;
            content = Lang.GetValue(MoudleName.faction, "researchTip", skillTemplateResearch.NeedGuildContrib,
                                    skillInfoData.guildSkillLv + 1);
            TipManager.Instance.Alert(-1, content, true,
                                      OnResearchCallBack, Lang.GetValue(MoudleName.common, "confirm"),
                                      Lang.GetValue(MoudleName.common, "cancel"),
                                      Lang.GetValue(MoudleName.faction, "researchTitle"));
        }

        /// <summary>
        /// The research request is sent only when the alert is confirmed; cancelling sends nothing.
        /// </summary>
        private void OnResearchCallBack(bool ok)
        {
            if (ok)
            {
                GuildCGMessage.CG_GUILD_SKILL_RESEARCH(skillInfoData.skillId, 1);
            }
        }

        /// <summary>
        /// The faction raid switch comes from the remote version data, and absent data counts as
        /// closed, which shows only a bubble. When the switch is open, the skill window is hidden
        /// before the map selection window opens.
        /// </summary>
        private void OnGoToOpen(object sender, EventArgs e)
        {
            var isFactionRaidOpen = AppManager.Instance.RemoteVersion != null &&
                AppManager.Instance.RemoteVersion.AppVersion.factionRaidSwiftOnOff;
            if (isFactionRaidOpen)
            {
                WindowManager.HideWindow(Constant.WindowType.WINDOW_FACTIONSKILL);
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_SELECT_MAP);
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipJunJiNotOpen"));
            }
        }
    }
}
