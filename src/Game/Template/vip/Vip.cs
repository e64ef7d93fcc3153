/*
 * Holds the VIP table as plain data: one int-keyed dictionary of VipLevelTemplate rows, each a set
 * of int limits and bonuses plus a PriorityDesc string. Each row also carries its own Id, and
 * nothing here keeps that Id in step with its dictionary key.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.vip
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Vip.json.
    /// </summary>
    public class Vip
    {
        public Dictionary<int, VipLevelTemplate> VipTmpls = new Dictionary<int, VipLevelTemplate>();
    }

    public class VipLevelTemplate
    {
        public int AdditionAtk;
        public int AdditionHp;
        public int CrossBattleAttackBuytTimes;
        public int DailyRaidBuyTimesLimit;
        public int Id;
        public int MainLineRaidResetLimit;
        public string PriorityDesc;
        public int PrizeID;
        public int VipRaidId;
        public int WorldBossBuyHitCount;
    }
}
