/*
 * Groups destiny templates into ordered chapters and answers lookups and stat totals over them.
 * Construction loads the Destiny template, then Init builds two structures: superList holds the
 * super star ids in ascending order, and templateDict holds each chapter's templates sorted by Id.
 * Navigation, chapter-end checks and the template type all depend on positions in these sorted
 * lists. GetAddAttrs sums properties along a chain of predecessor templates. InitStar copies the
 * player hero's star count and four stats into public fields, which stay zero until it is called.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Destiny;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Manager
{
    class DestinyManager
    {
        private static DestinyManager instance = null;

        /// <summary>
        /// 模版文件
        /// </summary>
        private Destiny destiny = null;

        /// <summary>
        /// 任命模版
        /// </summary>
        private Dictionary<int, List<DestinyTemplate>> templateDict = null;

        /// <summary>
        /// Super star ids in ascending order. Positions in this list drive GetSuperStarId and
        /// GetTemplateType.
        /// </summary>
        private List<int> superList = null;

        public bool IsLight;

        /// <summary>
        /// Set only by InitStar from the player hero; zero until then, like the four star stat
        /// fields below.
        /// </summary>
        public int starCount;

        public int starAtk;

        public int starHp;

        public int starPhyDef;

        public int starMagicDef;

        /// <summary>
        /// 构造函数
        /// </summary>
        private DestinyManager()
        {
            // The template must be loaded before Init runs, because Init reads its SuperStarTmpls
            // and DesTmpls.
            destiny = TemplateManager.GetTemplate<Destiny>();
            Init();
        }

        /// <summary>
        /// 实例
        /// </summary>
        public static DestinyManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new DestinyManager();
                }
                return instance;

            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Clears the shared instance; the next Singleton access reloads the template and runs
            // Init again.
            instance = null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            superList = new List<int> ();
            templateDict = new Dictionary<int, List<DestinyTemplate>>();

            foreach (SuperStarTemplate superStar in destiny.SuperStarTmpls.Values)
            {
                superList.Add(superStar.Id);
            }

            //排序大章
            superList.Sort(SuperSort);

            foreach(int sid in superList)
            {
                // Every chapter gets a list up front, so a known chapter with no templates yields
                // an empty list from GetDestinyList rather than null.
                templateDict.Add(sid, new List<DestinyTemplate>());
            }

            foreach (var kv in destiny.DesTmpls)
            {
                // Templates whose SuperStarId is not a known chapter are dropped.
                if (templateDict.ContainsKey(kv.Value.SuperStarId))
                {
                    templateDict[kv.Value.SuperStarId].Add(kv.Value);
                }
            }

            foreach (int key in templateDict.Keys)
            {
                List<DestinyTemplate> list = templateDict[key];
                // Sorting in place is fine while iterating Keys, because only list contents
                // change, never the dictionary's keys.
                list.Sort(DestinyTemplateSort);
            }
        }

        private int SuperSort( int leftId, int rightId)
        {
            return leftId.CompareTo(rightId);
        }

        private int DestinyTemplateSort( DestinyTemplate left,  DestinyTemplate right)
        {
            return left.Id.CompareTo(right.Id);
        }

        /// <summary>
        /// 获取任命列表
        /// </summary>
        /// <param name="superStarId"></param>
        public List<DestinyTemplate> GetDestinyList(int superStarId)
        {
            if (templateDict.ContainsKey(superStarId))
            {
                // Returns the stored list itself, so a caller that modifies it changes the
                // manager's data.
                return templateDict[superStarId];
            }

            return null;
        }

        /// <summary>
        /// 获取命格模版
        /// </summary>
        public DestinyTemplate GetDestinyTemplate(int id)
        {
            if(destiny.DesTmpls.ContainsKey(id))
            {
                return destiny.DesTmpls[id];
            }

            return null;
        }

        /// <summary>
        /// 获取大章Id
        /// </summary>
        public int GetSuperStarId(int currentSuperStarId, bool next)
        {           
            // Example with superList 10, 20, 30: (20, true) gives 30 and (20, false) gives 10.
            // Both (30, true) and (10, false) give -1, and an unknown id gives -1 in either
            // direction.
            int currentIndex = superList.IndexOf(currentSuperStarId);
            if(currentIndex == -1) return -1;
            if(next)
            {
                currentIndex++;
                if(currentIndex >= superList.Count )
                {
                    return -1;
                }

                return superList[currentIndex];
            }
            else
            {
                currentIndex--;
                if(currentIndex < 0)
                {
                    return -1;
                }

                return superList[currentIndex];
            }
        }

        /// <summary>
        /// 获取模板类型
        /// </summary>
        public int GetTemplateType(int superStarId)
        {
            int index = superList.IndexOf(superStarId);
            // Cycles 0 to 3 by chapter position; for example the fifth chapter, at index 4, gives
            // 0. An unknown id has index -1, and since C# keeps the sign of the dividend the
            // result is -1.
            int type = index % 4;

            return type;
        }

        /// <summary>
        /// 获取基础模板
        /// </summary>
        public DestinyBaseTemplate GetDestinyBaseTemplate
        {
            get
            {
                // Copies the values and takes the first in dictionary enumeration order. An empty
                // table makes list[0] throw ArgumentOutOfRangeException.
                List<DestinyBaseTemplate> list = new List<DestinyBaseTemplate>(destiny.BaseTmpls.Values);
                return list[0];
            }
        }

        /// <summary>
        /// 获取加成属性
        /// </summary>
        public Dictionary<int, double> GetAddAttrs(DestinyTemplate destinyTemplate)
        {
            // Example: template 103 has PreId 102, 102 has PreId 101, and 101 has a PreId missing
            // from DesTmpls. If 103 holds flat key 1 = 5 and 101 holds flat key 1 = 10, the result
            // maps 1 to 15.
            Dictionary<int, double> attrDict = new Dictionary<int, double>();

            // Walks back through PreId links, adding each template's properties, until
            // GetDestinyTemplate finds nothing for the id.
            while (destinyTemplate != null)
            {
                foreach (var kv in destinyTemplate.Propertys)
                {
                    double val = kv.Value.Val;
                    // Percent entries are negated before being added to the key's running total.
                    if(kv.Value.Percent)
                    {
                        val *= -1;
                    }
                    if (attrDict.ContainsKey(kv.Key))
                    {
                        attrDict[kv.Key] += val;
                    }
                    else
                    {
                        attrDict.Add(kv.Key, val);
                    }
                }

                destinyTemplate = GetDestinyTemplate(destinyTemplate.PreId);
            }
           
            return attrDict;
        }

        /// <summary>
        /// 是否到达最后
        /// </summary>
        /// <param name="template"></param>
        public bool IsChapterEnd(DestinyTemplate template)
        {
            List<DestinyTemplate> list = GetDestinyList(template.SuperStarId);
            // Lists are sorted by Id, so the last entry has the chapter's highest Id. An unknown
            // chapter returns false, while a known chapter with no templates makes list[list.Count
            // - 1] throw.
            if(null != list && list[list.Count - 1].Id == template.Id)
            {
                return true;
            }

            return false;
        }

        public string GetDestinyBg
        {
            get
            {
                // The player's sex selects between two backgrounds; any value other than 2 falls back
                // to the first one.
                int sex = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SEX);
                if(sex == SexType.female)
                {
                    return Config.ResourcePath.GetDestinyBg("bg_tm" + 2);
                }

                return Config.ResourcePath.GetDestinyBg("bg_tm" + 1);
            }
        }

        /// <summary>
        /// 获取天命按类型
        /// </summary>
        public string GetDestinyByType(int type)
        {
            // Types 1 to 12 map to fixed icon names, and any other value returns an empty string.
            switch(type)
            {
                case 1:
                    return "icon_ql";
                case 2:
                    return "icon_bh";
                case 3:
                    return "icon_zq";
                case 4:
                    return "icon_xw";
                case 5:
                    return "icon_yg";
                case 6:
                    return "icon_qs";
                case 7:
                    return "icon_pj";
                case 8:
                    return "icon_zw";
                case 9:
                    return "icon_yh";
                case 10:
                    return "icon_wq";
                case 11:
                    return "icon_ky";
                case 12:
                    return "icon_tw";
                default:
                    return string.Empty;
            }
        }

        public string GetNameByType(int type)
        {
            // Same 1 to 12 mapping as GetDestinyByType, but yielding text resource names instead
            // of icon names.
            switch (type)
            {
                case 1:
                    return "text_ql";
                case 2:
                    return "text_bh";
                case 3:
                    return "text_zq";
                case 4:
                    return "text_xw";
                case 5:
                    return "text_yg";
                case 6:
                    return "text_qs";
                case 7:
                    return "text_pj";
                case 8:
                    return "text_zw";
                case 9:
                    return "text_yh";
                case 10:
                    return "text_wq";
                case 11:
                    return "text_ky";
                case 12:
                    return "text_tw";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 初始化星星
        /// </summary>
        public void InitStar()
        {
            // Must run before starCount and the four star stat fields are read. It takes the star
            // from the player hero's template, plus the hero's attack, HP, physical defence and
            // magic defence.
            HeroData hero = HeroManager.Singleton.GetPlayerHero();
            starCount = HeroManager.Singleton.GetHeroTemplate(hero.templateId).Star;
            starAtk = HeroManager.Singleton.GetHeroProperty(hero, RoleProperties.HERO_ATK);
            starHp = HeroManager.Singleton.GetHeroProperty(hero, RoleProperties.HERO_HP);
            starPhyDef = HeroManager.Singleton.GetHeroProperty(hero, RoleProperties.HERO_PHY_DEFENCE);
            starMagicDef = HeroManager.Singleton.GetHeroProperty(hero, RoleProperties.HERO_MAGIC_DEFENCE);
        }
    }
}
