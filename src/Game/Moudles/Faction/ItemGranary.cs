/*
 * Shows one granary entry in a list. SetData fills the number, level, collect-count and experience
 * widgets from a GrainfieldInfo and its level template. UpdateCollectTimes later refreshes only
 * the collect count, and a click opens the collect window with the same data. TweenBegin plays a
 * rise-and-fade effect on a hidden child, which OnTweenFinished hides and rewinds. SetData must
 * run before UpdateCollectTimes or a click, since both read GranaryData.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class ItemGranary : ListItem
    {
        private UISprite granarySprite;
        private SimpleLabel lvLabel;
        private SimpleLabel collectTimesLabel;
        private UILabel numberLabel;
        private UINormalProgressBar progressBar;
        /// <summary>
        /// Set by SetData; UpdateCollectTimes writes the new collect count back into it, and the
        /// click handler passes it to the collect window.
        /// </summary>
        private GrainfieldInfo GranaryData;
        private TweenAlpha tweenAlpha;
        private TweenPosition tweenPosition;
        private GameObject tweenObject;
        /// <summary>
        /// Local position of the tween child at init; every tween run starts here and rises 60
        /// units above it.
        /// </summary>
        private Vector3 beginPosition;

        public ItemGranary(Transform parent)
        {
            // The callback reparents the loaded prefab instance under the given parent.
            Load("Faction/ItemGranary", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            granarySprite = FindChildComponent<UISprite>("Sprite_granary");
            lvLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Lv");
            collectTimesLabel = FindChildComponent<SimpleLabel>("SimpleLabel_CollectTimes");
            collectTimesLabel.Title = Lang.GetValue(MoudleName.faction, "collectTimes");
            numberLabel = FindChildComponent<UILabel>("numberLabel");
            progressBar = FindChildComponent<UINormalProgressBar>("ProgressBar");
            tweenObject = FindChild("TweenObject", null);
            // Captured before the object is hidden, so later runs can rewind to it.
            beginPosition = tweenObject.transform.localPosition;
            tweenObject.SetActive(false);

            UIView.AddMouseClickEvent(ViewRoot, OnViewRootClick);
        }

        public void SetData(GrainfieldInfo granaryInfo)
        {
            GranaryData = granaryInfo;

            numberLabel.text = GranaryData.id.ToString();
            GuildGrainfieldConfigTemplate template = GuildManager.Singleton.GetGuildGrainfieldConfigTemplatesByLevel(GranaryData.level);
            collectTimesLabel.Content = string.Format("{0}/{1}", GranaryData.collectionTimes, template.CollectionTimesMax);
            // A count of zero or below shows the empty sprite.
            if (GranaryData.collectionTimes <= 0)
                granarySprite.spriteName = "granary_none";
            else
                granarySprite.spriteName = "granary_pre";
            int guildLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Granary);
            // When the granary building is above this granary's level and the bar is full, the
            // shown level is advanced locally. For example, level 2 with exp 100, ExpMax 100 and
            // building level 3 shows level 3 with exp 0. The template is not fetched again, so the
            // bar max and the collect max stay those of the old level.
            if (guildLevel > GranaryData.level && GranaryData.exp == template.ExpMax)
            {
                GranaryData.exp = 0;
                GranaryData.level++;
            }
            lvLabel.Content = GranaryData.level.ToString();
            progressBar.CurrentValue = GranaryData.exp;
            progressBar.MaxValue = template.ExpMax;
        }

        public void UpdateCollectTimes(int times)
        {
            GranaryData.collectionTimes = times;
            GuildGrainfieldConfigTemplate template = GuildManager.Singleton.GetGuildGrainfieldConfigTemplatesByLevel(GranaryData.level);
            collectTimesLabel.Content = string.Format("{0}/{1}", GranaryData.collectionTimes, template.CollectionTimesMax);
            if (GranaryData.collectionTimes <= 0)
                granarySprite.spriteName = "granary_none";
            else
                granarySprite.spriteName = "granary_pre";
        }

        private void OnViewRootClick(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_GRANARY_COLLECT, GranaryData);
        }

        public void TweenBegin()
        {
            tweenObject.SetActive(true);
            // Both tweens last 1.2 seconds. The target is computed from beginPosition, not the
            // current position, so each run ends at the same height.
            tweenPosition = TweenPosition.Begin(tweenObject, 1.2f, beginPosition + Vector3.up * 60);
            tweenAlpha = TweenAlpha.Begin(tweenObject, 1.2f, 0);
            EventDelegate.Add(tweenAlpha.onFinished, OnTweenFinished);
        }

        private void OnTweenFinished()
        {
            // Removing the callback first means the handler serves only this run; the next
            // TweenBegin adds its own.
            EventDelegate.Remove(tweenAlpha.onFinished, OnTweenFinished);
            tweenObject.SetActive(false);
            // Rewinding both tweens after hiding lets the next TweenBegin start from full alpha at
            // beginPosition.
            tweenAlpha.ResetToBeginning();
            tweenPosition.ResetToBeginning();
        }
    }
}
