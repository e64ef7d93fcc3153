/*
 * Shows world boss achievement templates in a list, with two tabs that choose the achievement type
 * and one reminder sprite for each tab. Opening the window or switching tabs fetches the templates
 * of the chosen type from WorldBossManager. They are sorted so that entries not yet awarded come
 * first, then by ascending threshold. The reminder sprites are refreshed and the sorted list is
 * handed to the UI list. A GC_WORLD_BOSS_GAIN_REWARD_SUCC notification repeats that refresh for
 * the type last chosen. The subscription is made once in OnInitComponents and removed in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Boss.Item;
using Assets.Scripts.Game.Template.WorldBoss;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Boss
{
    public class WindowBossAchieve:UIWindow
    {
        ToggleGroup  menuGroup;
        UILabel titleLabel;
        UIList rankList;
        UISprite sprite_Exit;
        UISprite peerlessFlag;
        UISprite damageFlag;
        SimpleButton simpleButton_DamageRank;
        SimpleButton simpleButton_PeerlessRank;
        /// <summary>
        /// Is 0 until OnChanegMenu first runs. The notification handler reuses it, so a reward
        /// refresh redraws the tab that is showing. If SelectIndex is neither 0 nor 1, it keeps its
        /// previous value.
        /// </summary>
        byte achievementType;  //1成就 2成就击杀
        
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Title");
            sprite_Exit = FindChildComponent<UISprite>("Sprite_Exit");
            rankList = FindChildComponent<UIList>("RankList");
            rankList.Initialize<BossAchieveItem>(5);
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            // OnShow also calls OnChanegMenu directly, so the first tab's data loads even if
            // assigning SelectIndex raises no OnChange.
            menuGroup.OnChange += OnChanegMenu;
            peerlessFlag = FindChildComponent<UISprite>("PeerlessFlag");
            damageFlag = FindChildComponent<UISprite>("DamageFlag");
            simpleButton_DamageRank = FindChildComponent<SimpleButton>("SimpleButton_DamageRank");
            simpleButton_PeerlessRank = FindChildComponent<SimpleButton>("SimpleButton_PeerlessRank");

            titleLabel.text = Lang.GetValue(MoudleName.worldboss, "achiveAward1");

            simpleButton_DamageRank.Label = Lang.GetValue(MoudleName.worldboss, "serverKill");
            simpleButton_PeerlessRank.Label = Lang.GetValue(MoudleName.worldboss, "personalAchive");
            AddMouseClickEvent(sprite_Exit.gameObject, OnCloseHandler);

            // Subscribed at init rather than on show, so the handler runs whenever the window
            // object exists, including while it is hidden.
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_GAIN_REWARD_SUCC", GC_WORLD_BOSS_GAIN_REWARD_SUCC);
        }

        protected override void OnShow()
        {
            base.OnShow();
            menuGroup.SelectIndex = 0;
            // The direct call forces a full refresh on every show, whether or not the index
            // actually changed.
            OnChanegMenu(); 
        }

        void OnChanegMenu()
        {
            if (menuGroup.SelectIndex == 0)//成就
            {
                achievementType = 1;
            }
            else if (menuGroup.SelectIndex == 1)//成就击杀
            {
                achievementType = 2;
            }
            List<WorldBossAchievementTemplate> awards = WorldBossManager.Singleton.getAchieveTempsList(achievementType);
            // Sorts the returned list in place with achieveListCompare. List.Sort is not stable,
            // so entries that compare equal may change order between refreshes.
            awards.Sort(achieveListCompare);
            setRemindFlag();
            rankList.SetDataProvider(awards);
        }

        public void setRemindFlag()
        {
            // Passes 0 and then filters on AchievementType itself, so each sprite only looks at
            // its own type among whatever templates are returned.
            List<WorldBossAchievementTemplate> temps = WorldBossManager.Singleton.getAchieveTempsList(0);
            // Keeps only templates whose Id is not in hadAwardTemplateIds. Awarded entries never
            // turn a sprite on.
            List<WorldBossAchievementTemplate> unAwardTemps = temps.FindAll(o => !Message.ModelLocator.WorldBossLocator.Instance.hadAwardTemplateIds.Contains(o.Id));
            bool setFlag = false;
            foreach (WorldBossAchievementTemplate temp in unAwardTemps)
            {
                // The peerless sprite shows when any unawarded type-1 template is already reached.
                // Example: unrivaledPoint 500 and an unawarded threshold of 300 turns it on, while
                // a lone threshold of 800 leaves it off.
                if (temp.AchievementType == 1 && Message.ModelLocator.WorldBossLocator.Instance.unrivaledPoint >= temp.AchievementVal)//成就
                {
                    setFlag = true;
                    break;
                }
            }
            peerlessFlag.gameObject.SetActive(setFlag);
            // Reset before the second pass, so the damage sprite depends only on type-2 templates
            // compared against totolKill.
            setFlag = false;
            foreach (WorldBossAchievementTemplate temp in unAwardTemps)
            {
                if (temp.AchievementType == 2 && Message.ModelLocator.WorldBossLocator.Instance.totolKill >= temp.AchievementVal)//成就击杀
                {
                    setFlag = true;
                    break;
                }
            }
            damageFlag.gameObject.SetActive(setFlag);
        }
     

        /// <summary>
        /// Same steps as OnChanegMenu, but it keeps the current achievementType instead of reading
        /// the tab.
        /// </summary>
        void GC_WORLD_BOSS_GAIN_REWARD_SUCC(MessageObject eb)
        {
            List<WorldBossAchievementTemplate> infos = WorldBossManager.Singleton.getAchieveTempsList(achievementType);
            setRemindFlag();
            infos.Sort(achieveListCompare);
            rankList.SetDataProvider(infos);
        }
        /// <summary>
        /// Orders entries in two steps. Templates whose Id is not in hadAwardTemplateIds come
        /// before those whose Id is. Within the same group, entries go by ascending AchievementVal.
        /// Example: A (awarded, value 100) against B (unawarded, value 500) returns 1, so B is
        /// listed first. Two unawarded entries with values 100 and 500 return -1, and equal values
        /// return 0.
        /// </summary>
        public int achieveListCompare(WorldBossAchievementTemplate left, WorldBossAchievementTemplate right)
        {
            if (Message.ModelLocator.WorldBossLocator.Instance.hadAwardTemplateIds.Contains(left.Id) &&
                            !Message.ModelLocator.WorldBossLocator.Instance.hadAwardTemplateIds.Contains(right.Id))
            {
                return 1;
            }
            else if (!Message.ModelLocator.WorldBossLocator.Instance.hadAwardTemplateIds.Contains(left.Id) &&
                            Message.ModelLocator.WorldBossLocator.Instance.hadAwardTemplateIds.Contains(right.Id))
            {
                return -1;
            }
            if (left.AchievementVal > right.AchievementVal)
            {
                return 1;
            }
            else if (left.AchievementVal == right.AchievementVal)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Only hides the window. The notification subscription stays until OnDestroy.
        /// </summary>
        void OnCloseHandler(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_GAIN_REWARD_SUCC", GC_WORLD_BOSS_GAIN_REWARD_SUCC);
        }
    }
}
