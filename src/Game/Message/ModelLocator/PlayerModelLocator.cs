/*
 * Holds the player's session state: character data, numeric and string properties keyed by int,
 * heroes, team and equipment lists, function-open states and buffs. It sits behind a static
 * instance that Singleton creates on first use. The property readers return defaults when a map is
 * null or a key is missing, so callers can read before the data arrives. Function-open data comes
 * in either as full lists or as short ids turned into entries by GetOpenFuncList, and is merged
 * into CharFuncOpenList by funcId. Reset drops the static instance, but references that callers
 * already hold keep pointing at the old object.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using UnityEngine;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class PlayerModelLocator : Model
    {
        public CharacterData character;

        private static PlayerModelLocator instance = null;

        public List<ConditionCharFuncInfoData> CharFuncOpenList;
        public Dictionary<int, string> playerStringProperty;

        public bool isFromFormation = false;
        public bool isYuanFen = false;
        public Dictionary<int, int> playerProperty;
        public List<HeroData> heros = new List<HeroData>();
        public List<int> templateIds = new List<int>();
        public List<HeroSpiritInfoData> heroSpirits = new List<HeroSpiritInfoData>();
        public List<long> teamHeroUuids = new List<long>();

        public List<TeamMemberEquipData> equips = new List<TeamMemberEquipData>();
        public List<BuffMsgData> buffs;
        public List<byte> teamView = new List<byte>();
        public PlayerModelLocator()
        {
        }

        public static PlayerModelLocator Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayerModelLocator();
                }

                return instance;
            }
        }

        /// <summary>
        /// Clears only the static reference. The next Singleton call builds an empty instance,
        /// while objects already stored by callers keep their old data.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }

        public string GetStringProperty(int key)
        {
            if (playerStringProperty == null)
            {
                return string.Empty;
            }
            // TryGetValue leaves result null on a missing key. So a missing key returns null,
            // while a null map returns string.Empty.
            string result;
            playerStringProperty.TryGetValue(key, out result);
            return result;
        }

        public int GetProperty(int key)
        {
            // A null map and a missing key both give 0, so a property stored as 0 looks the same
            // as one that was never set.
            if (playerProperty == null) return 0;
            if (playerProperty.ContainsKey(key))
            {
                return playerProperty[key];
            }
            else return 0;
        }

        public int TotalGold
        {
            get
            {
                // Sum of charged and gifted gold; for example 300 charged and 50 gifted give a
                // total of 350.
                return GetProperty(Constant.RoleProperties.CHARACTER_GOLDOFCHARGE) + GetProperty(Constant.RoleProperties.CHARACTER_GOLDOFGIFT);
            }
        }
        /// <summary>
        /// Builds one entry per id in openList, keeping their order, each with state 1. For
        /// example, ids 3 and 7 give two entries with funcId 3 and 7. openList must not be null.
        /// </summary>
        public List<ConditionCharFuncInfoData> GetOpenFuncList(List<short> openList)
        {
            List<ConditionCharFuncInfoData> funcList = new List<ConditionCharFuncInfoData>();
            for (int i = 0; i < openList.Count; i++)
            {
                ConditionCharFuncInfoData funcData = new ConditionCharFuncInfoData();
                funcData.funcId = openList[i];
                funcData.state = 1;
                funcList.Add(funcData);
            }
            return funcList;
        }
        public void UpdateCharFuncOpenList(List<ConditionCharFuncInfoData> funcOpenList)
        {
            // The first update takes the passed list object itself, not a copy, so later merges
            // also change the caller's list.
            if (CharFuncOpenList == null)
            {
                CharFuncOpenList = funcOpenList;
                return;
            }
            if (funcOpenList == null)
            {
                return;
            }
            int count = funcOpenList.Count;
            for (int i = 0; i < count; i++)
            {
                ConditionCharFuncInfoData funcOpen = funcOpenList[i];
                // Merges by funcId: a matching entry gets only its state overwritten, and an
                // unknown id is appended. For example, current {3:1} with incoming {3:0, 9:1}
                // becomes {3:0, 9:1}.
                ConditionCharFuncInfoData oldFunc = CharFuncOpenList.Find(func => func.funcId == funcOpen.funcId);
                if (oldFunc != null)
                {
                    oldFunc.state = funcOpen.state;
                }
                else
                {
                    CharFuncOpenList.Add(funcOpen);
                }
            }
        }

        /// <summary>
        /// A null or empty buff list gives null. Otherwise this is a linear scan that returns the
        /// first buff with that id, or null if none matches.
        /// </summary>
        public BuffMsgData GetBuffMsgData(int buffId)
        {
            if (buffs == null || buffs.Count == 0)
            {
                return null;
            }

            foreach(var buff in buffs)
            {
                if (buff.buffId == buffId)
                {
                    return buff;
                }
            }
            return null;
        }

        /// <summary>
        /// True once the character level is 5 or more; 4 gives false, 5 gives true.
        /// </summary>
        public bool OpenRemindFlagFunc()
        {
            int xianZunLv = GetProperty(Constant.RoleProperties.CHARACTER_LEVEL);
            if (xianZunLv < 5)
            {
                return false;
            }
            return true;
        }
    }

}
