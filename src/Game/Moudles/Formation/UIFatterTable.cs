/*
 * Builds the fetter overview for the team. It takes the first six team slots, skips empty ones
 * (-1), looks up each hero, and fills one pooled UIFatterItemGroup per hero with its display name,
 * its template's fetter ids, its fetter bit mask and its star. Groups beyond the hero count are
 * hidden. The table and scroll view are laid out now and again after 0.1 s.
 */
using System.Collections.Generic;
using System.Linq;


using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using UnityEngine;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class UIFatterTable : UIView
    {
        private readonly List<UIFatterItemGroup> fatterItemGroups = new List<UIFatterItemGroup>();
        private UITable childTable;
        private UIScrollView mScrollView;

        public UIFatterTable(GameObject viewRoot)
            : base()
        {
            ViewRoot = viewRoot;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            childTable = ViewRoot.GetComponent<UITable>();
            // The scroll view is found among the table's ancestors and is reset after each
            // refresh.
            mScrollView = NGUITools.FindInParents<UIScrollView>(childTable.gameObject);
        }

        public void RefreshFatters()
        {
            // GetRange throws ArgumentException when the team list has fewer than six entries.
            List<long> allHeroUuids = PlayerModelLocator.Singleton.teamHeroUuids.GetRange(0, 6);//直接取前6个数据
            List<HeroData> allHeros = PlayerModelLocator.Singleton.heros;

            // Slot order is kept. Each uuid is matched against the full hero list.
            List<HeroData> heroDatas = allHeroUuids
                .Where(uuid => uuid != -1)
                .Select(uuid => allHeros.Find(hero => hero.uuid == uuid)).ToList();

            int itemCount = fatterItemGroups.Count;
            int heroCount = heroDatas.Count;

            // With no heroes on the team, every existing group is hidden and none are created.
            if (heroCount == 0)
            {
                for (var i = 0; i < itemCount; i++)
                {
                    UIFatterItemGroup group = fatterItemGroups[i];
                    @group.Hide();
                }
            }
            else
            {
                for (int i = 0; i < heroCount; i++)
                {
                    HeroData hero = heroDatas[i];

                    // The bit mask that tells the group which of the template's fetters are hit.
                    int tFetters = HeroManager.Singleton.GetHeroProperty(hero, Constant.RoleProperties.HERO_FETTERS);
                    HeroTemplate heroTempLate = HeroManager.Singleton.GetHeroTemplate(hero.templateId);

                    UIFatterItemGroup itemGroup;
                    if (i < itemCount)
                    {
                        itemGroup = fatterItemGroups[i];
                        itemGroup.ViewRoot.SetActive(true);
                    }
                    else
                    {
                        itemGroup = new UIFatterItemGroup(childTable.transform);
                        // New and reused groups are made active explicitly; SetData then
                        // hides a group with no bonds.
                        itemGroup.ViewRoot.SetActive(true);
                        fatterItemGroups.Add(itemGroup);
                    }

                    int tigerMaskId = HeroManager.Singleton.GetHeroProperty(hero, Constant.RoleProperties.HERO_IMPROVE_LEVEL);
                    bool isPlayerHero = HeroManager.Singleton.IsPlayerHero(hero);
                    // The shown name comes from the hero's improve level, the template name and
                    // whether this is the player's own hero.
                    string name = HeroManager.Singleton.GetHeroName(tigerMaskId, heroTempLate.Name, isPlayerHero);

                    itemGroup.SetData(name, heroTempLate.Fetters, tFetters, heroTempLate.Star);
                }

                // Groups left over from a larger team are hidden, not destroyed, so they can be
                // reused later.
                if (heroCount < itemCount)
                {
                    for (int i = heroCount; i < itemCount; i++)
                    {
                        UIFatterItemGroup itemGroup = fatterItemGroups[i];
                        itemGroup.Hide();
                    }
                }
            }
            // Laid out now and again after 0.1 s to cover groups whose contents change after this
            // call.
            childTable.repositionNow = true;
            mScrollView.ResetPosition();
            GameUtils.DelayExcute(0.1f, () =>
            {
                childTable.repositionNow = true;
                mScrollView.ResetPosition();
            });
        }
    }
}
