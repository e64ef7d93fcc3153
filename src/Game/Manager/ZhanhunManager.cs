/*
 * Keeps the client's copy of the player's fight soul list and current soul position, and answers
 * template lookups. Incoming updates can replace the whole list, append to it, remove entries by
 * zhanhunId, or change level, exp or teamPosition on the first entry whose id matches. Getters
 * hand the list and position back to callers. UpdateFightsoulList must run before the other list
 * methods, because the list field starts null. Template reads go through TemplateManager on every
 * call, and Reset drops the shared instance so the next Singleton read starts empty.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Zhanhun;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Manager
{
    public class ZhanhunManager
    {
        /// <summary>
        /// Liehun_1 is fixed at 1 and each later member takes the next integer, so Liehun_50 is 3
        /// and Longzhu_10 is 5.
        /// </summary>
        public enum LiehunType
        {
            Liehun_1 = 1,
            Liehun_10,
            Liehun_50,
            Longzhu_1,
            Longzhu_10,
        };
        private static ZhanhunManager instance = null;

        private int m_nCurrentSoulPos;
        private List<ZhanhunData> m_FightSoulList;

        /// <summary>
        /// Nothing is stored here; each access calls TemplateManager.GetTemplate again.
        /// </summary>
        private Zhanhun m_FightsoulTemplate
        {
            get
            {
                return TemplateManager.GetTemplate<Zhanhun>();
            }
        }
        /// <summary>
        /// The instance is created lazily on the first read, and again on the first read after
        /// Reset.
        /// </summary>
        public static ZhanhunManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new ZhanhunManager();
                }
                return instance;
            }
        }

        public ZhanhunManager()
        {
        }

        /// <summary>
        /// Only the static reference is cleared; a caller that still holds the old instance keeps
        /// seeing its list and position.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// The list is kept by reference, so later AddFightSoul and DelFightSoul edits also show up
        /// in the caller's list object.
        /// </summary>
        public void UpdateFightsoulList(int currentZhanhunIndex, List<ZhanhunData> listZhanhun, string extraInfo)
        {
            m_nCurrentSoulPos = currentZhanhunIndex;
            m_FightSoulList = listZhanhun;
        }

        public void UpdateFightSoulPos(int currentZhanhunIndex, string extraInfo)
        {
            m_nCurrentSoulPos = currentZhanhunIndex;
        }

        public void AddFightSoul(List<ZhanhunData> listZhanhun, string extraInfo)
        {
            m_FightSoulList.AddRange(listZhanhun);
        }

        public void DelFightSoul(List<long> listZhanhun, string extraInfo)
        {
            foreach (var uid in listZhanhun)
            {
                // Each id removes at most one entry, the first match, and the break ends the scan
                // right after RemoveAt shifts later items down. Unknown ids are ignored. An id
                // given twice removes two entries only if two entries share that id.
                for (int i = 0; i < m_FightSoulList.Count; i++)
                {
                    if (uid == m_FightSoulList[i].zhanhunId)
                    {
                        m_FightSoulList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only the first matching entry changes; an unknown id leaves the list as it was.
        /// </summary>
        public void FightSoulLevelUp(long zhanhunId, int level, int exp, string extraInfo)
        {
            for (int i = 0; i < m_FightSoulList.Count; i++)
            {
                if (m_FightSoulList[i].zhanhunId == zhanhunId)
                {
                    m_FightSoulList[i].level = level;
                    m_FightSoulList[i].exp = exp;
                    break;
                }
            }
        }

        public void UpdateSoulPos(long zhanhunId, int teamPosition, string extraInfo)
        {
            for (int i = 0; i < m_FightSoulList.Count; i++)
            {
                if (m_FightSoulList[i].zhanhunId == zhanhunId)
                {
                    m_FightSoulList[i].teamPosition = teamPosition;
                    break;
                }
            }
        }

        /// <summary>
        /// This is the live list, not a copy, so any edit a caller makes changes this manager's
        /// state.
        /// </summary>
        public List<ZhanhunData> GetFightSoulList()
        {
            return m_FightSoulList;
        }

        public int GetCurrentPos()
        {
            return m_nCurrentSoulPos;
        }

        /// <summary>
        /// A linear search that returns the first match, or the element default when nothing
        /// matches.
        /// </summary>
        public ZhanhunData GetDataById(long uuid)
        {
            return m_FightSoulList.Find(item =>
            {
                if (item.zhanhunId == uuid)
                {
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Returns the value of the first pair that enumeration yields, or null when BaseTmpls is
        /// empty.
        /// </summary>
        public ZhanhunBaseTemplate GetZhanhunBaseTemplate()
        {
            foreach (var pair in m_FightsoulTemplate.BaseTmpls)
            {
                return pair.Value;
            }
            return null;
        }

        /// <summary>
        /// When the id is absent, TryGetValue leaves tmpl null, so callers get null rather than an
        /// exception; the two lookups below work the same way.
        /// </summary>
        public ZhanhunTemplate GetFightsoulTemplateByTemplateId(int templateId)
        {
            ZhanhunTemplate tmpl = null;
            m_FightsoulTemplate.ZhanhunTmpls.TryGetValue(templateId, out tmpl);
            return tmpl;
        }

        public Dictionary<int, ZhanhunTemplate> GetAllFightsoulTemplate()
        {
            return m_FightsoulTemplate.ZhanhunTmpls;
        }

        public ZhanhunLongzhuWeightTemplate GetZhanhunLongzhuWeightTemplateByTemplateId(int templateId)
        {
            ZhanhunLongzhuWeightTemplate tmpl = null;
            m_FightsoulTemplate.LongzhuTmpls.TryGetValue(templateId, out tmpl);
            return tmpl;
        }

        public ZhanhunLevelUpTemplate GetFightsoulLevelUpTemplateByTemplateId(int templateId)
        {
            ZhanhunLevelUpTemplate tmpl = null;
            m_FightsoulTemplate.LvlUpTmpls.TryGetValue(templateId, out tmpl);
            return tmpl;
        }

        /// <summary>
        /// Codes 1 to 8 each map to their own label. Every other value, such as 0, 9 or a negative
        /// number, falls to the default label.
        /// </summary>
        public static string GetFightSoulType(int type)
        {
            switch (type) {
                case 1:
                    return "经验型";
                case 2:
                    return "元素型";
                case 3:
                    return "终伤型";
                case 4:
                    return "生命型";
                case 5:
                    return "法防型";
                case 6:
                    return "物防型";
                case 7:
                    return "治疗性";
                case 8:
                    return "专攻型";
                default:
                    return "攻击型";
            }
        }
    }
}
