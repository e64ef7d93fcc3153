/*
 * Holds the VIP package table as plain data in three int-keyed dictionaries: config rows, daily
 * reward rows, and weekly package rows with two prices, a reward id and two announcement strings.
 * The config template has no fields, so its rows carry only their keys. There is no logic or
 * validation, and every dictionary starts empty on a new instance.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.vipPackage
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/VipPackage.json.
    /// </summary>
    public class VipPackage
    {
        public Dictionary<int, VipPackageConfigTemplate> CfgTmpls = new Dictionary<int, VipPackageConfigTemplate>();
        public Dictionary<int, VipDailyRewardTemplate> DailyTmpls = new Dictionary<int, VipDailyRewardTemplate>();
        public Dictionary<int, VipWeekPackageTemplate> WeekTmpls = new Dictionary<int, VipWeekPackageTemplate>();
    }

    public class VipDailyRewardTemplate
    {
        public int Id;
        public int RewardId;
    }

    public class VipWeekPackageTemplate
    {
        public string AfterAnnnouce;
        public string BeforeAnnounce;
        public int CurPrice;
        public int Id;
        public int PrimPrice;
        public int RewardId;
    }

    public class VipPackageConfigTemplate
    {
    }
}
