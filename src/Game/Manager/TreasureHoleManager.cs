/*
 * Holds the state of a board of 28 holes and answers lookups from the Richman template tables. The
 * lazily built singleton fills the hole position and hero angle maps on first access, and Reset
 * drops it so the next access builds fresh maps. Movement goes through GetCurrentHoleIndexAddStep,
 * which wraps CurrentHoleIndex around HoleCount. The cycle reward flag compares CurrentCycle with
 * the reward ids already received. Template lookups go through the RichMan property, which fetches
 * the template from TemplateManager on every access.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.Template.Richman;
using Assets.Scripts.Game.Template;
using UnityEngine;
namespace Assets.Scripts.Game.Manager
{
    public class TreasureHoleManager
    {
        public int CurrentCycle;
        public bool HasStore;
        /// <summary>
        /// Positions keyed by hole number 1 to 28, filled once by InitTreasureHolePos; z is 0 for
        /// every entry.
        /// </summary>
        public Dictionary<int, Vector3> HolePosList = new Dictionary<int, Vector3>();
        /// <summary>
        /// Angle per hole, keyed by the same hole numbers as HolePosList.
        /// </summary>
        public Dictionary<int, int> HeroPosAngles = new Dictionary<int, int>();
        /// <summary>
        /// Should match the number of entries in HolePosList and HeroPosAngles, since
        /// GetCurrentHoleIndexAddStep wraps indices by this count and a different count would give
        /// keys absent from those maps.
        /// </summary>
        public int HoleCount = 28;
        /// <summary>
        /// One-based; hole 1 is the first key in both maps.
        /// </summary>
        public int CurrentHoleIndex = 1;
        public int currentScore;
        public int currentRank;
        
        /// <summary>
        /// Cycle reward ids already claimed; IsCanRoundRewardFlagShow skips any id found here.
        /// </summary>
        public List<int> HasRecieveCycleRewardIds = new List<int>();

        private static TreasureHoleManager instance = null;
        public static TreasureHoleManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new TreasureHoleManager();
                    // Only this path fills the maps; an instance made with the public constructor
                    // starts with both dictionaries empty.
                    instance.InitTreasureHolePos();
                }
                return instance;
            }
        }

        public void Reset()
        {
            // The next Singleton access creates a new instance with freshly filled maps and
            // default hole index, cycle and reward state.
            instance = null;
        }

        public TreasureHoleManager()
        {
        }


        private Template.Richman.Richman RichMan
        {
            // Fetched from TemplateManager on each access rather than cached.
            get { return Template.TemplateManager.GetTemplate<Template.Richman.Richman>(); }
        }

        public RichmanBaseTemplate GetRichmanBaseTemplate()
        {
            RichmanBaseTemplate result = null;

            // Takes whichever entry the dictionary enumerates first and stops; returns null when
            // BaseTmpls is empty.
            foreach (KeyValuePair<int, RichmanBaseTemplate> kvp in RichMan.BaseTmpls)
            {
                result = kvp.Value;
                break;
            }

            return result;
        }

        public int GetRichmanBuyDiceCost(int id)
        {
            int result = 0;
            // Turns a zero-based id into a one-based purchase ordinal; for example, id 0 gives 1,
            // so a tier with BuyLowTimes 1 and BuyHighTimes 5 covers ids 0 to 4.
            int index = id + 1;//骰子的价格是按次来的
            foreach (KeyValuePair<int, RichmanBuyDiceTemplate> kvp in RichMan.BuydiceTmpls)
            {
                RichmanBuyDiceTemplate dice = kvp.Value;
                // Both bounds are inclusive; if no tier covers the ordinal, the cost stays 0.
                if (index >= dice.BuyLowTimes && index <= dice.BuyHighTimes)
                {
                    result = dice.Cost;
                    break;
                }
            }
            return result;
        }

        public List<RichmanCycleRewardTemplate> GetRichmanCycleRewardTemplateList()
        {
            List<RichmanCycleRewardTemplate> result = new List<RichmanCycleRewardTemplate>();
            // Copies the values into a new list in dictionary enumeration order.
            foreach (KeyValuePair<int, RichmanCycleRewardTemplate> kvp in RichMan.CycleRewardTmpls)
            {
                result.Add(kvp.Value);
            }
            return result;
        }

        public RichmanCycleRewardTemplate GetRichmanCycleRewardTemplate(int id)
        {
            RichmanCycleRewardTemplate result = null;
            // A missing id returns null instead of throwing; GetRichmanGridTemplate works the same
            // way.
            if (RichMan.CycleRewardTmpls.ContainsKey(id))
            {
                result = RichMan.CycleRewardTmpls[id];
            }
            return result;
        }

        public RichmanGridTemplate GetRichmanGridTemplate(int id)
        {
            RichmanGridTemplate result = null;
            if (RichMan.GridTmpls.ContainsKey(id))
            {
                result = RichMan.GridTmpls[id];
            }
            return result;
        }

        public void InitTreasureHolePos()
        {
            // Uses Add, so a second call on the same instance throws because the keys already
            // exist.
            HolePosList.Add(1, new Vector3(-414f, -233f, 0f));
            HolePosList.Add(2, new Vector3(-336f, -315f, 0f));
            HolePosList.Add(3, new Vector3(-250f, -274f, 0f));
            HolePosList.Add(4, new Vector3(-168f, -230f, 0f));
            HolePosList.Add(5, new Vector3(-84f, -188f, 0f));
            HolePosList.Add(6, new Vector3(-1f, -229f, 0f));
            HolePosList.Add(7, new Vector3(81f, -271f, 0f));
            HolePosList.Add(8, new Vector3(166f, -228f, 0f));
            HolePosList.Add(9, new Vector3(250f, -185f, 0f));
            HolePosList.Add(10, new Vector3(335f, -142f, 0f));
            HolePosList.Add(11, new Vector3(418f, -98f, 0f));
            HolePosList.Add(12, new Vector3(501f, -55f, 0f));
            HolePosList.Add(13, new Vector3(415f, -12f, 0f));
            HolePosList.Add(14, new Vector3(331f, 30f, 0f));
            HolePosList.Add(15, new Vector3(248f, 71f, 0f));
            HolePosList.Add(16, new Vector3(167f, 112f, 0f));
            HolePosList.Add(17, new Vector3(85f, 154f, 0f));
            HolePosList.Add(18, new Vector3(2f, 196f, 0f));
            HolePosList.Add(19, new Vector3(-78f, 152f, 0f));
            HolePosList.Add(20, new Vector3(-163f, 193f, 0f));
            HolePosList.Add(21, new Vector3(-247f, 150f, 0f));
            HolePosList.Add(22, new Vector3(-331f, 108f, 0f));
            HolePosList.Add(23, new Vector3(-413f, 66f, 0f));
            HolePosList.Add(24, new Vector3(-495f, 25f, 0f));
            HolePosList.Add(25, new Vector3(-577f, -17f, 0f));
            HolePosList.Add(26, new Vector3(-496f, -60f, 0f));
            HolePosList.Add(27, new Vector3(-413f, -103f, 0f));
            HolePosList.Add(28, new Vector3(-331f, -145f, 0f));

            HeroPosAngles.Add(1, 120);
            HeroPosAngles.Add(2, 60);
            HeroPosAngles.Add(3, 60);
            HeroPosAngles.Add(4, 60);
            HeroPosAngles.Add(5, 120);
            HeroPosAngles.Add(6, 120);
            HeroPosAngles.Add(7, 60);
            HeroPosAngles.Add(8, 60);
            HeroPosAngles.Add(9, 60);
            HeroPosAngles.Add(10, 60);
            HeroPosAngles.Add(11, 60);
            HeroPosAngles.Add(12, -60);
            HeroPosAngles.Add(13, -60);
            HeroPosAngles.Add(14, -60);
            HeroPosAngles.Add(15, -60);
            HeroPosAngles.Add(16, -60);
            HeroPosAngles.Add(17, -60);
            HeroPosAngles.Add(18, -120);
            HeroPosAngles.Add(19, -60);
            HeroPosAngles.Add(20, -120);
            HeroPosAngles.Add(21, -120);
            HeroPosAngles.Add(22, -120);
            HeroPosAngles.Add(23, -120);
            HeroPosAngles.Add(24, -120);
            HeroPosAngles.Add(25, 120);
            HeroPosAngles.Add(26, 120);
            HeroPosAngles.Add(27, 120);
            HeroPosAngles.Add(28, -120);
        }

        public int GetCurrentHoleIndexAddStep(int step)
        {
            // Only one lap is added or removed, so the result stays in 1..HoleCount only while
            // value is between 1 - HoleCount and 2 * HoleCount.
            int value = this.CurrentHoleIndex + step;
            int result = 0;
            
            if (value > this.HoleCount)
            {
                // Example: from hole 26 with step 5 the sum is 31, which becomes 3.
                result = value - this.HoleCount;
            }
            
            else if (value <= 0)
            {
                // For a sum of zero or below the result is value + HoleCount; for example -3 gives
                // 25 and 0 gives 28.
                result = value + this.HoleCount;
            }
            
            else
            {
                result = value;
            }
            
            return result;
        }

        public bool IsCanRoundRewardFlagShow()
        {
            bool result = false;
            List<RichmanCycleRewardTemplate> cycleTmpls = GetRichmanCycleRewardTemplateList();
            foreach (RichmanCycleRewardTemplate cycleTmpl in cycleTmpls)
            {
                bool hasReward = this.HasRecieveCycleRewardIds.Contains(cycleTmpl.Id);
                int round = cycleTmpl.Id;//id and round is the  same
                bool canReward = this.CurrentCycle >= round;
                // result is overwritten on each pass, so the loop stops at the first claimable
                // reward. For example, CurrentCycle 3 with ids 1, 2 and 5 and received ids [1, 2]
                // gives false, because cycle 5 is not reached. An empty table gives false.
                result = !hasReward && canReward;
                if (result)
                    break;
            }
            return result;
        }
    }
}
