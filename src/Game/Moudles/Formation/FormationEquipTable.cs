/*
 * Shows a hero's equipment slots as a grid of FormationEquipItem children and pops green tips when
 * a change raises any of four strength-master levels. SetData builds the items on its first call
 * and reuses them afterwards. The equipment-level SetData also records the four master levels as a
 * baseline. Two subscribed notifications compare freshly computed levels against that baseline and
 * bubble one stacked tip per level that rose. The auto-equip handler then re-runs SetData, which
 * refreshes the slots and the baseline. The single-change handler updates the baseline directly.
 */
namespace Assets.Scripts.Game.Moudles.Formation
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Moudles.Hero;
    using static CSS;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class FormationEquipTable : UIView
    {
        /// <summary>
        /// Slot index to equipment sub-type, looked up in reverse by GetIndexFromSubType.
        /// </summary>
        public static Dictionary<int, int> IndexSubTypePairs = new Dictionary<int, int> { { 0, 2 }, { 1, 1 }, { 2, 4 }, { 3, 3 }, { 4, 5 }, { 5, 6 } };
        private UIGrid table;
        private List<FormationEquipItem> equipItems;
        private TeamMemberEquipData teamMemberEquipData;
        /// <summary>
        /// Set once the items have been created and the grid repositioned; from then on both
        /// SetData overloads reuse equipItems by index instead of adding.
        /// </summary>
        private bool inited = false;
        /// <summary>
        /// Team position this table shows; the auto-equip handler ignores messages for other
        /// positions.
        /// </summary>
        private int teamPos;
        private HeroData heroData;
        /// <summary>
        /// The four last*MasterLevel fields are the baseline each handler compares against, so a
        /// tip shows only when a level goes up, not on every refresh.
        /// </summary>
        private int lastEquipEnhanceMasterLevel = 0;
        private int lastEquipRefineMasterLevel = 0;
        private int lastTreasureEnhanceMasterLevel = 0;
        private int lastTreasureRefineMasterLevel = 0;

        public FormationEquipTable(GameObject viewRoot)
        {
            base.ViewRoot = viewRoot;
        }

        /// <summary>
        /// Counts entries while enumerating IndexSubTypePairs and returns the count at the first
        /// entry whose value matches, so it returns a position, not a key. With the entries visited
        /// in their listed order, subType 4 is the third entry and gives 2. A subType with no match
        /// falls through and returns 6, the number of entries.
        /// </summary>
        public static int GetIndexFromSubType(int subType)
        {
            int index = 0;
            foreach (KeyValuePair<int, int> pair in IndexSubTypePairs)
            {
                if (pair.Value == subType)
                {
                    return index;
                }
                index++;
            }
            return index;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Items exist only after a SetData call with data, so the list may still be null here.
            if (this.equipItems != null)
            {
                for (int i = 0; i < this.equipItems.Count; i++)
                {
                    if (this.equipItems[i] != null)
                    {
                        this.equipItems[i].Destroy();
                    }
                }
            }
            NotificationManager.Instance.UnSubscribe("GC_TEAM_CHANGE_EQUIP_AUTO", new NotificationManager.MsgCallback(this.TeamChangeEquipAutoHandler));
            NotificationManager.Instance.UnSubscribe("GC_TEAM_CHANGE_EQUIP_SUCC", new NotificationManager.MsgCallback(this.TeamChangeEquipSuccHandler));
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // The grid sits on the view root itself; SetData's first pass calls Reposition on it
            // to lay out the new children.
            this.table = base.ViewRoot.GetComponent<UIGrid>();
            NotificationManager.Instance.Subscribe("GC_TEAM_CHANGE_EQUIP_AUTO", new NotificationManager.MsgCallback(this.TeamChangeEquipAutoHandler));
            NotificationManager.Instance.Subscribe("GC_TEAM_CHANGE_EQUIP_SUCC", new NotificationManager.MsgCallback(this.TeamChangeEquipSuccHandler));
        }

        private void TeamChangeEquipAutoHandler(MessageObject eb)
        {
            // Message payload: a byte team position, then the team member's new equipment data.
            object[] msgValue = (object[]) eb.MsgValue;
            byte pos = (byte) msgValue[0];
            TeamMemberEquipData equipData = (TeamMemberEquipData) msgValue[1];
            if (pos == this.teamPos)
            {
                // Inactive views skip both the tips and the refresh, so their baseline keeps its
                // old values until the next SetData.
                if (base.ViewRoot.activeInHierarchy)
                {
                    // Levels are computed from the new equipment uuid list in the message, the
                    // same way SetData computes the baseline, so the two are comparable.
                    int equipEnhanceMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.equip_level, equipData.equipUuid);
                    int equipRefineMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.equip_refine, equipData.equipUuid);
                    int treasureEnhanceMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.treasure_level, equipData.equipUuid);
                    int treasureRefineMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.treasure_refine, equipData.equipUuid);
                    string tip = string.Empty;
                    // Counts tips already shown so each following one is placed 0.1 higher; with
                    // the equip and treasure enhance levels both rising, they land at y 0 and 0.1.
                    int index = 0;
                    if (equipEnhanceMasterLevel > this.lastEquipEnhanceMasterLevel)
                    {
                        tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.equip_level, equipEnhanceMasterLevel);
                        TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                        index++;
                    }
                    if (equipRefineMasterLevel > this.lastEquipRefineMasterLevel)
                    {
                        tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.equip_refine, equipRefineMasterLevel);
                        TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                        index++;
                    }
                    if (treasureEnhanceMasterLevel > this.lastTreasureEnhanceMasterLevel)
                    {
                        tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.treasure_level, treasureEnhanceMasterLevel);
                        TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                        index++;
                    }
                    if (treasureRefineMasterLevel > this.lastTreasureRefineMasterLevel)
                    {
                        tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.treasure_refine, treasureRefineMasterLevel);
                        TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                        index++;
                    }
                    // Must come after the comparisons: SetData overwrites the last*MasterLevel
                    // fields with the levels just computed.
                    this.SetData(equipData, this.teamPos, this.heroData);
                }
            }
        }

        private void TeamChangeEquipSuccHandler(MessageObject eb)
        {
            // Payload is a byte position, a byte equipment position and an item uuid; the levels
            // below come from the stored heroData instead.
            object[] msgValue = (object[]) eb.MsgValue;
            byte pos = (byte) msgValue[0];
            byte equipPos = (byte) msgValue[1];
            string itemUuid = (string) msgValue[2];
            // Unlike the auto handler, there is no team-position check; only whether the view is
            // active.
            if (base.ViewRoot.activeInHierarchy)
            {
                int equipEnhanceMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByHero(StrengthMasterManager.equip_level, this.heroData);
                int equipRefineMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByHero(StrengthMasterManager.equip_refine, this.heroData);
                int treasureEnhanceMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByHero(StrengthMasterManager.treasure_level, this.heroData);
                int treasureRefineMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByHero(StrengthMasterManager.treasure_refine, this.heroData);
                string tip = string.Empty;
                int index = 0;
                if (equipEnhanceMasterLevel > this.lastEquipEnhanceMasterLevel)
                {
                    tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.equip_level, equipEnhanceMasterLevel);
                    TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                    index++;
                }
                if (equipRefineMasterLevel > this.lastEquipRefineMasterLevel)
                {
                    tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.equip_refine, equipRefineMasterLevel);
                    TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                    index++;
                }
                if (treasureEnhanceMasterLevel > this.lastTreasureEnhanceMasterLevel)
                {
                    tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.treasure_level, treasureEnhanceMasterLevel);
                    TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                    index++;
                }
                if (treasureRefineMasterLevel > this.lastTreasureRefineMasterLevel)
                {
                    tip = StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.treasure_refine, treasureRefineMasterLevel);
                    TipManager.Instance.Bubble(tip, new Vector3(-0.2f, ((float) index) * 0.1f), Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                    index++;
                }
                // Storing the new levels makes the next change compare against this one, so a
                // level that stays the same does not bubble again.
                this.lastEquipEnhanceMasterLevel = equipEnhanceMasterLevel;
                this.lastEquipRefineMasterLevel = equipRefineMasterLevel;
                this.lastTreasureEnhanceMasterLevel = treasureEnhanceMasterLevel;
                this.lastTreasureRefineMasterLevel = treasureRefineMasterLevel;
            }
        }

        /// <summary>
        /// Stores position, equipment data and hero, fills one item per equipment uuid, then resets
        /// the master-level baseline. A null data keeps the new position and hero but leaves the
        /// items and baseline untouched.
        /// </summary>
        public void SetData(TeamMemberEquipData data, int curTeamPos, HeroData heroData)
        {
            this.teamPos = curTeamPos;
            this.teamMemberEquipData = data;
            this.heroData = heroData;
            if (this.teamMemberEquipData != null)
            {
                List<string> equips = data.equipUuid;
                if (this.equipItems == null)
                {
                    this.equipItems = new List<FormationEquipItem>();
                }
                // On the first pass this count sets how many items exist. Later calls index into
                // that list, so they expect no more entries than the first call created.
                int length = equips.Count;
                for (int i = 0; i < length; i++)
                {
                    FormationEquipItem item;
                    if (!this.inited)
                    {
                        item = new FormationEquipItem(base.ViewRoot.transform, i);
                        this.equipItems.Add(item);
                    }
                    else
                    {
                        item = this.equipItems[i];
                    }
                    if (item != null)
                    {
                        item.SetData(equips[i], curTeamPos);
                        // Re-applies the slot index on each refresh, not only at creation.
                        item.SetIndex(i);
                    }
                }
                // Layout runs once, after all children are added in the first pass.
                if (!this.inited)
                {
                    this.table.Reposition();
                    this.inited = true;
                }
                this.lastEquipEnhanceMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.equip_level, data.equipUuid);
                this.lastEquipRefineMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.equip_refine, data.equipUuid);
                this.lastTreasureEnhanceMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.treasure_level, data.equipUuid);
                this.lastTreasureRefineMasterLevel = StrengthMasterManager.Singleton.GetMasterLevel(StrengthMasterManager.treasure_refine, data.equipUuid);
            }
        }

        /// <summary>
        /// Variant that fills the slots from per-slot equipment info. It shares the inited flag
        /// with the other overload, so whichever runs first creates the items. It neither stores
        /// equipment data or hero nor touches the master-level baseline.
        /// </summary>
        public void SetData(List<TeamHeroEquipInfoData> equips, int curTeamPos)
        {
            this.teamPos = curTeamPos;
            if (this.equipItems == null)
            {
                this.equipItems = new List<FormationEquipItem>();
            }
            int length = equips.Count;
            for (int i = 0; i < length; i++)
            {
                FormationEquipItem item;
                if (!this.inited)
                {
                    item = new FormationEquipItem(base.ViewRoot.transform, i);
                    this.equipItems.Add(item);
                }
                else
                {
                    item = this.equipItems[i];
                }
                if (item != null)
                {
                    item.SetData(equips[i], curTeamPos);
                }
            }
            if (!this.inited)
            {
                this.table.Reposition();
                this.inited = true;
            }
        }
    }
}
