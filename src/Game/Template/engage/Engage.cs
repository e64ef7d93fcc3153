/*
 * Declares the Engage data: one int-keyed dictionary of MammonTemplate records, plus three single
 * records held directly on Engage. The dictionary is created empty, but the three single records
 * are not initialized and stay null until assigned.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.engage
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Engage.json.
    /// </summary>
    public class Engage
    {
        public FirstChargePrizeTemplate FirstChargePrizeTemplate;
        public MammonConfigTemplate MammonConfigTemplate;
        public Dictionary<int, MammonTemplate> MammonTemplates = new Dictionary<int, MammonTemplate>();
        public RestActivityTemplate RestActivityTmpl;
    }

    public class RestActivityTemplate
    {
        /// <summary>
        /// Announces and Descs are separate lists with no enforced link between their lengths.
        /// </summary>
        public List<string> Announces = new List<string>();
        public List<string> Descs = new List<string>();
        public int RandRewardId;
        public int RewardId;
    }

    public class FirstChargePrizeTemplate
    {
        public int RewardId;
    }

    public class MammonConfigTemplate
    {
        public int Cooling;
        public int MaxCumulativeTime;
        public int MaxDayReceiveTime;
    }

    public class MammonTemplate
    {
        public List<int> CumulativeSilvers = new List<int>();
    }
}
