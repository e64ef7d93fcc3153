/*
 * Runs the formation screen's hero head list and the swipeable swap view beside it, and keeps the
 * selected head and the visible swap page in step through swapIndex. In the player's own mode the
 * list holds six team slots, with null for empty ones, plus one trailing entry flagged IsGaysItem.
 * The swap view gets the same slots without that entry. In friend mode the list shows the friend's
 * heroes, and end-of-swipe prompts are disabled. Each selection or page change is reported through
 * SwapPageOrIndexChanged. Hero-change notifications patch a single slot in place.
 */
namespace Assets.Scripts.Game.Moudles.Formation
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Hero;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class FormationHeadListAndSwap : UIWindow
    {
        public const int MaxTeamMemCount = 6;
        private UIList mFormationHeadList;
        private List<HeadItem.HeadItemData> heroDatas = new List<HeadItem.HeadItemData>();
        private FormationSwapControl formationSwapControl;
        private FriendManager.ViewFriendInfoData viewFriendInfoData;
        private List<HeroData> teamHeroDatas;
        private bool IsFirst = true;
        /// <summary>
        /// Last index shown in both widgets. Each sync handler compares against it before moving
        /// the other widget.
        /// </summary>
        private int swapIndex;
        private List<long> heroUuids;
        public Action<int> SwapPageOrIndexChanged;
        private bool IsNormalScreen;

        public FormationHeadListAndSwap(GameObject root)
        {
            base.ViewRoot = root;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.mFormationHeadList.Clear();
            NotificationManager.Instance.UnSubscribe("GC_TEAM_CHANGE_HERO_SUCC", new NotificationManager.MsgCallback(this.TeamChangeHeroSuccHandler));
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.IsNormalScreen = WindowManager.IsNormalScreen;
            this.mFormationHeadList = base.FindChildComponent<UIList>("HeadList", null);
            this.mFormationHeadList.Initialize<HeadItem>(8);
            this.mFormationHeadList.onChange += new Action(this.OnHeadIndexChanged);
            this.formationSwapControl = new FormationSwapControl(base.FindChild("SwapScrollView", null));
            this.formationSwapControl.OnSwapPageChanged = new FormationSwapControl.SwapPageChanged(this.OnSwapPageChanged);
            NotificationManager.Instance.Subscribe("GC_TEAM_CHANGE_HERO_SUCC", new NotificationManager.MsgCallback(this.TeamChangeHeroSuccHandler));
            this.teamHeroDatas = (from uuid in PlayerModelLocator.Singleton.teamHeroUuids
                where uuid != -1L
                select uuid).Select<long, HeroData>(delegate (long uuid) {
                return HeroManager.Singleton.GetHerosById(uuid);
            }).ToList<HeroData>();
            foreach (long heroUuid in PlayerModelLocator.Singleton.teamHeroUuids)
            {
                HeroData hd = HeroManager.Singleton.GetHerosById(heroUuid);
                this.teamHeroDatas.Add(hd);
            }
            // Copied, so writes to heroUuids in the hero-change handler do not alter the model's
            // list.
            this.heroUuids = new List<long>(PlayerModelLocator.Singleton.teamHeroUuids);
            this.InitHeadItemData();
        }

        /// <summary>
        /// Reads the first six team uuids, so teamHeroUuids must have at least six entries. Slot 0
        /// is marked main hero, a slot with no hero becomes null, and the flagged entry is appended
        /// at index 6.
        /// </summary>
        private void InitHeadItemData()
        {
            this.heroDatas.Clear();
            List<long> heroUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            for (int i = 0; i < 6; i++)
            {
                long heroUuid = heroUuids[i];
                HeroData hd = HeroManager.Singleton.GetHerosById(heroUuid);
                if (hd == null)
                {
                    this.heroDatas.Add(null);
                }
                else
                {
                    HeadItem.HeadItemData headItemData = new HeadItem.HeadItemData {
                        HeroData = hd,
                        IsMainHero = i == 0
                    };
                    this.heroDatas.Add(headItemData);
                }
            }
            this.heroDatas.Add(new HeadItem.HeadItemData { IsGaysItem = true });
        }

        private void TeamChangeHeroSuccHandler(MessageObject eb)
        {
            object[] msgValue = (object[]) eb.MsgValue;
            byte pos = (byte) msgValue[0];
            long heroUuid = (long) msgValue[1];
            // Positions 6 and above are not team slots; only the flagged entry's row is redrawn.
            if (pos >= 6)
            {
                for (int i = 0; i < this.heroDatas.Count; i++)
                {
                    HeadItem.HeadItemData d = this.heroDatas[i];
                    if ((d != null) && d.IsGaysItem)
                    {
                        this.mFormationHeadList.UpdateItemData(i, d, true);
                    }
                }
            }
            else
            {
                HeroData hd = HeroManager.Singleton.GetHerosById(heroUuid);
                HeadItem.HeadItemData headItemData = new HeadItem.HeadItemData {
                    HeroData = hd,
                    IsMainHero = pos == 0
                };
                this.teamHeroDatas[pos] = HeroManager.Singleton.GetHerosById(heroUuid);
                this.heroDatas[pos] = headItemData;
                this.heroUuids[pos] = heroUuid;
                // Rebuilt like in SetData: nulls are kept so swap pages still line up with slots
                // 0–5, and the flagged entry is left out.
                List<HeroData> swapHeroDatas = new List<HeroData>();
                foreach (HeadItem.HeadItemData heroDatum in this.heroDatas)
                {
                    if (heroDatum == null)
                    {
                        swapHeroDatas.Add(null);
                    }
                    else if (!heroDatum.IsGaysItem)
                    {
                        swapHeroDatas.Add(heroDatum.HeroData);
                    }
                }
                this.formationSwapControl.RefreshItem(pos, hd, swapHeroDatas);
                this.UpdateList<HeadItem.HeadItemData>(this.heroDatas, false);
            }
        }

        public void Reset()
        {
            this.IsFirst = true;
        }

        /// <summary>
        /// The first update after construction or Reset selects index 0; later updates restore
        /// WindowSelectHero.PositionIndex.
        /// </summary>
        private void UpdateList<T>(List<T> heroDataList, bool isFriend)
        {
            this.mFormationHeadList.SetDataProvider<T>(heroDataList, true, false);
            if (this.IsFirst)
            {
                this.IsFirst = false;
                this.mFormationHeadList.SelectedIndex = 0;
            }
            else
            {
                this.mFormationHeadList.SelectedIndex = WindowSelectHero.PositionIndex;
            }
        }

        private void OnHeadIndexChanged()
        {
            // Publishes the selection to WindowFormation.PositionIndex before notifying listeners.
            byte index = (byte) this.mFormationHeadList.SelectedIndex;
            WindowFormation.PositionIndex = index;
            if (this.SwapPageOrIndexChanged != null)
            {
                this.SwapPageOrIndexChanged(index);
            }
            if (this.viewFriendInfoData != null)
            {
                // Pages by the difference; from swapIndex 1 to 4 this is NextPages(3). swapIndex
                // is set first, so a page-change callback reporting the same index finds them
                // equal and does not reselect.
                int preIndex = this.swapIndex;
                this.swapIndex = index;
                this.formationSwapControl.NextPages(index - preIndex);
                return;
            }
            HeadItem.HeadItemData headItemData = this.heroDatas[index];
            bool b = (headItemData != null) && headItemData.IsGaysItem;
            // In own mode, empty slots and the flagged entry leave the swap view and swapIndex
            // where they are, so the next delta is measured from the last hero slot.
            if (!b && (headItemData != null))
            {
                int preIndex = this.swapIndex;
                this.swapIndex = index;
                this.formationSwapControl.NextPages(index - preIndex);
            }
        }

        private void OnSwapPageChanged(byte index)
        {
            if (this.SwapPageOrIndexChanged != null)
            {
                this.SwapPageOrIndexChanged(index);
            }
            // Both modes sync the same way: the head list is reselected only when the page index
            // differs from swapIndex.
            if (this.viewFriendInfoData != null)
            {
                if (this.swapIndex != index)
                {
                    this.swapIndex = index;
                    this.mFormationHeadList.SelectedIndex = this.swapIndex;
                }
            }
            else if (this.swapIndex != index)
            {
                this.swapIndex = index;
                this.mFormationHeadList.SelectedIndex = this.swapIndex;
            }
        }

        /// <summary>
        /// Friend mode: heads come from the friend's heroes, and the first one is the main hero, so
        /// Heros must not be empty. A null argument only clears friend mode.
        /// </summary>
        public void SetData(FriendManager.ViewFriendInfoData viewFriendData)
        {
            this.viewFriendInfoData = viewFriendData;
            if (this.viewFriendInfoData != null)
            {
                // Cleared so swiping past the end of a friend's team shows no unlock prompts.
                this.formationSwapControl.OnSwapAtEnd = null;
                this.formationSwapControl.SetData(this.viewFriendInfoData.Heros, this.swapIndex);
                TeamHeroInfoData mainHero = this.viewFriendInfoData.Heros[0];
                List<HeadItem.FriendHeadItemData> friendHeads = Enumerable.ToList<HeadItem.FriendHeadItemData>(from t in this.viewFriendInfoData.Heros select new HeadItem.FriendHeadItemData { 
                    TempId = t.templateId,
                    Lvl = t.level,
                    IsMainHero = t == mainHero,
                    avatarId = FashionManager.Singleton.GetJsonAvatarId(t.extraInfo)
                });
                this.UpdateList<HeadItem.FriendHeadItemData>(friendHeads, true);
            }
        }

        /// <summary>
        /// Own mode: keeps the given list itself as heroDatas and sends the same slots, minus the
        /// flagged entry, to the swap view.
        /// </summary>
        public void SetData(List<HeadItem.HeadItemData> headItemDatas)
        {
            this.viewFriendInfoData = null;
            this.heroDatas = headItemDatas;
            this.UpdateList<HeadItem.HeadItemData>(headItemDatas, false);
            List<HeroData> dataList = new List<HeroData>();
            foreach (HeadItem.HeadItemData heroDatum in headItemDatas)
            {
                if (heroDatum == null)
                {
                    dataList.Add(null);
                }
                else if (!heroDatum.IsGaysItem)
                {
                    dataList.Add(heroDatum.HeroData);
                }
            }
            this.formationSwapControl.OnSwapAtEnd = new FormationSwapControl.SwapAtEnd(this.OnSwapAtEnd);
            this.formationSwapControl.SetData(dataList, this.swapIndex);
            // The jump flag is used once: it is reset, index 6 is selected, and the list scrolls
            // there after a 0.2 s delay.
            if (JumpUIManager.Singleton.isJumpPartner)
            {
                JumpUIManager.Singleton.isJumpPartner = false;
                this.mFormationHeadList.SelectedIndex = 6;
                GameUtils.DelayExcute(0.2f, delegate {
                    this.mFormationHeadList.MoveToIndex = 6;
                });
            }
        }

        /// <summary>
        /// Checks team levels 1 to 7 in order; the first locked one shows its unlock tip and stops
        /// the loop. Index 6 is selected only if all seven are open. For example, with level 4
        /// locked only its tip appears.
        /// </summary>
        private void OnSwapAtEnd()
        {
            for (int i = 1; i <= 7; i++)
            {
                if (!FuncOpenManager.Instance.GetTeamNeedLevelOpen(i))
                {
                    FuncOpenManager.Instance.ShowTeamNeedLevelTip(i);
                    break;
                }
                if (i == 7)
                {
                    this.mFormationHeadList.SelectedIndex = 6;
                }
            }
        }

        public void ShowSwapControl(bool isShow)
        {
            this.formationSwapControl.IsActive = isShow;
        }

        public List<HeadItem.HeadItemData> HeroDatas
        {
            get
            {
                return this.heroDatas;
            }
        }

        /// <summary>
        /// Reads the swap control's own index, not the swapIndex field.
        /// </summary>
        public int SwapIndex
        {
            get
            {
                return this.formationSwapControl.Index;
            }
        }
    }
}
