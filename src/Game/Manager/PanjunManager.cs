/*
 * Reads the Panjun configuration template and the per-entry JSON extra info for this mode. The
 * shared instance comes from SingletonProvider, and Reset clears it. Every template lookup goes
 * through the Panjun property, which asks TemplateManager again on each access. IsCostHalf
 * combines the base template's Fuli entries with server time. The HP helpers parse the extraInfo
 * JSON string, and SetCurrentHp writes a re-serialized string back onto the data object.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Panjun;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Manager
{
    public class PanjunManager
    {
        /// <summary>
        /// Values are compared against the integer FuliType of each Fuli entry, so costHalf is 1
        /// and rewardDouble is 2.
        /// </summary>
        public enum PanjunFuliType
        {
            costHalf = 1,
            rewardDouble
        }


        public PanjunManager()
        { }

        public static PanjunManager Instance
        {
            get
            {
                return SingletonProvider<PanjunManager>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<PanjunManager>.Clear();
        }

        public Panjun Panjun
        {
            get { return TemplateManager.GetTemplate<Panjun>(); }
        }

        public PanjunBaseTemplate GetPanJunBaseTemplate()
        {
            // The base settings are read from entry 1 of BaseTmpls.
            return Panjun.BaseTmpls[1];
        }

        public PanjunRankRewardTemplate GetRankRewardTemplate(int tempId)
        {
            PanjunRankRewardTemplate rankRewardTemplate = null;
            // TryGetValue leaves the local null when the id is missing, so callers get null for an
            // unknown id.
            Panjun.RankTmpls.TryGetValue(tempId, out rankRewardTemplate);
            return rankRewardTemplate;
        }

        public PanjunFeatRewardTemplate GetFeatRewardTemplate(int tempId)
        {
            PanjunFeatRewardTemplate featRewardTemplate = null;
            // Same null-on-missing lookup as GetRankRewardTemplate, against FeatTmpls.
            Panjun.FeatTmpls.TryGetValue(tempId, out featRewardTemplate);
            return featRewardTemplate;
        }

        public bool IsCostHalf
        {
            get
            {
                var tmpl = GetPanJunBaseTemplate();
                // Only the first costHalf entry is checked: the break stops the scan whether or
                // not that entry's window is open.
                foreach (var fuli in tmpl.Fuli)
                {
                    if (fuli.FuliType == (int)PanjunFuliType.costHalf)
                    {
                        // Both bounds are strict and are converted to today's server timestamps,
                        // so a call at exactly the begin or end time returns false.
                        if (TimeUtils.GetServerTimeStampNow > TimeUtils.GetServerTodayTime(fuli.BeginTime) && TimeUtils.GetServerTimeStampNow < TimeUtils.GetServerTodayTime(fuli.EndTime))
                        {
                            return true;
                        }
                        break;                        
                    }
                }
                return false;
            }
        }

        public long GetCurrentHp(string extraInfo)
        {
            long curHp = 0;
            // Null or empty extraInfo, or JSON without CUR_HP, yields 0. The value is parsed from
            // its string form, so any numeric JSON representation works.
            if (!string.IsNullOrEmpty(extraInfo))
            {
                var infoObj = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                curHp = infoObj.ContainsKey("CUR_HP") ? long.Parse(infoObj["CUR_HP"].ToString()) : 0;
            }
            return curHp;
        }

        public long GetMaxHp(string extraInfo)
        {
            long maxHp = 0;
            // Same parsing as GetCurrentHp, keyed on MAX_HP.
            if (!string.IsNullOrEmpty(extraInfo))
            {
                var infoObj = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                maxHp = infoObj.ContainsKey("MAX_HP") ? long.Parse(infoObj["MAX_HP"].ToString()) : 0;
            }
            return maxHp;
        }

        public void SetCurrentHp(PanjunInfoData panjunInfoData, long curHp)
        {
            if (panjunInfoData != null && !string.IsNullOrEmpty(panjunInfoData.extraInfo))
            {
                var infoObj = Json.Deserialize(panjunInfoData.extraInfo) as Dictionary<string, object>;
                // The key is only replaced, never added, so data without CUR_HP still has no HP
                // entry afterwards. The JSON is re-serialized and reassigned in both cases.
                if (infoObj.ContainsKey("CUR_HP"))
                {
                    infoObj["CUR_HP"] = curHp;
                }
                panjunInfoData.extraInfo = Json.Serialize(infoObj);
            }
        }
    }
}
