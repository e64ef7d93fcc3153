/*
 * Builds string paths for art assets and data tables. The methods join a fixed folder prefix with
 * a name or an integer id, and an id is written in decimal, so GetFuncIcon(12) returns
 * "Icon/Func/12". The properties return fixed strings, except ServiceUrl, which reads the app
 * setting on each get. Nothing here checks that a path exists or loads anything. No separator is
 * added between prefix and name, and no file extension is added except the ".xml" on ServiceUrl.
 */
using Assets.Scripts.Core.Manager;
using UnityEngine;

namespace Assets.Scripts.Game.Config
{
    /// <summary>
    /// 资源路径管理
    /// </summary>
    public class ResourcePath
    {
        /// <summary>
        /// App服务器端配置表
        /// 存放游戏内的静态配置
        /// </summary>
        /// 
        public const string APPCONFIGPATH = "Configs/AppConfig";

        /// <summary>
        /// The base file name of the server list, used by ServiceUrl; SERVICEPATH repeats the same
        /// name under the local Configs folder.
        /// </summary>
        public const string SERVICECONFIGNAME = "ios_service";

        /// <summary>
        /// 加载本地服务器列表
        /// </summary>
        public const string SERVICEPATH = "Configs/ios_service";

        public static string ServiceUrl
        {
            // Example: a ServicePath of "Data/Server" gives "Data/Server/ios_service.xml". No
            // trimming is done, so a ServicePath ending in "/" produces a double slash.
            get { return AppManager.Instance.AppSetting.ServicePath + "/" + SERVICECONFIGNAME + ".xml"; }
        }

        /// <summary>
        /// The name is appended as given, so "sword" gives "Icon/Item/sword", and a name with its
        /// own folder part nests deeper.
        /// </summary>
        public static string GetItemImage(string name)
        {
            return "Icon/Item/" + name;
        }

        public static string GetMoneyImage(string name)
        {
            return "Images/Money/" + name;
        }

        public static string GetReChargeImage(string name)
        {
            return "Icon/Recharge/" + name;
        }

        /// <summary>
        /// Three character image folders differ: half-body art is under Images/Char/HalfBody,
        /// GetCharHeadIcon points directly under Images/Char, and GetCharHead points under
        /// Icon/Char.
        /// </summary>
        public static string GetCharHalfBody(string name)
        {
            return "Images/Char/HalfBody/" + name;
        }

        public static string GetCharHeadIcon(string name)
        {
            return "Images/Char/" + name;
        }

        public static string GetCharHead(string name)
        {
            return "Icon/Char/" + name;
        }

        public static string GetDestinyBg(string name)
        {
            return "Images/Destiny/" + name;
        }

        /// <summary>
        /// Stage, raid and epic maps sit in sibling folders under Images/Mission.
        /// </summary>
        public static string GetMapStage(string name)
        {
            return "Images/Mission/Stages/" + name;
        }

        public static string GetMap(string name)
        {
            return "Images/Mission/Raids/" + name;
        }

        public static string GetEpic(string name)
        {
            return "Images/Mission/Epic/" + name;
        }

        /// <summary>
        /// This string overload and the int overload below share a name but point at different
        /// folders: Images/Mission/Activity for names and Icon/Activity for ids.
        /// </summary>
        public static string GetActivityIcon(string name)
        {
            return "Images/Mission/Activity/" + name;
        }

        public static string GetEquipEffect(string name)
        {
            return "Images/Equip/" + name;
        }

        /// <summary>
        /// Example: id 4 gives "Images/LingDi/Map/4"; GetLingDiCity uses the same id scheme under
        /// the City folder.
        /// </summary>
        public static string GetLingDiMap(int id)
        {
            return "Images/LingDi/Map/" + id;
        }

        public static string GetLingDiCity(int id)
        {
            return "Images/LingDi/City/" + id;
        }

        public static string GetActivityIcon(int id)
        {
            return "Icon/Activity/" + id;
        }

        /// <summary>
        /// Task icons share the Icon/Activity folder with the int overload of GetActivityIcon.
        /// </summary>
        public static string GetTaskIcon(string name)
        {
            return "Icon/Activity/" + name;
        }

        public static string GetFuncIcon(int id)
        {
            return "Icon/Func/" + id;
        }

        public static string GetOpenAnim(int id)
        {
            return "Images/Login/OpenAnim/" + id;
        }

        public static string GetRedPoint(int id)
        {
            return "Images/RedPoint/" + id;
        }

        /// <summary>
        /// Adds a "texture_" prefix to the id, so id 3 gives "Images/ConsumeActivities/texture_3".
        /// </summary>
        public static string GetConsumeActivitiesIcon(int id)
        {
            return "Images/ConsumeActivities/texture_" + id;
        }

        public static string GetPubHead(int id)
        {
            return "Icon/Pub/" + id;
        }

        public static string GetFashion(int id)
        {
            return "Icon/Fashion/" + id;
        }

        public static string GetSkill(int id)
        {
            return "Icon/Skill/" + id;
        }
        #region 加载存放在本地内的静态配置资源数据
        /// <summary>
        /// Ends with a slash, unlike the template paths, so a file name can be appended directly.
        /// </summary>
        public static string BUILDIN_CONFIG_PATH
        {
            get { return "Data/Configs/"; }
        }

        /// <summary>
        /// Names a single asset rather than a folder.
        /// </summary>
        public static string PRE_LANG_PATH
        {
            get { return "Pre/preLoading"; }
        }

        /// <summary>
        /// 武将模板路径
        /// </summary>
        public static string HERO_TEMPLATE_PATH
        {
            // The template paths from here on have no trailing slash; each names one table under
            // Data/Templates.
            get { return "Data/Templates/Hero"; }
        }

        /// <summary>
        /// 技能模板路径
        /// </summary>
        public static string SKILL_TEMPLATE_PATH
        {
            get { return "Data/Templates/Skill"; }
        }

        /// <summary>
        /// 物品模板路径
        /// </summary>
        public static string ITEM_TEMPLATE_PATH
        {
            get { return "Data/Templates/Item"; }
        }

        /// <summary>
        /// 物品配置模板路径
        /// </summary>
        public static string ITEMCONFIG_TEMPLATE_PATH
        {
            get { return "Data/Templates/ItemConfig"; }
        }

        /// <summary>
        /// 背包扩充格子数目
        /// </summary>
        public static string BAG_TEMPLATE_PATH
        {
            get { return "Data/Templates/Bag"; }
        }

        /// <summary>
        /// 活动副本配置
        /// </summary>
        public static string RAID_TEMPLATE_PATH
        {
            get { return "Data/Templates/Raid"; }
        }

        /// <summary>
        /// 活动副本关卡配置
        /// </summary>
        public static string RAIDSTAGE_TEMPLATE_PATH
        {
            // Returns the same string as RAID_TEMPLATE_PATH, so both names resolve to one table
            // path.
            get { return "Data/Templates/Raid"; }
        }

        /// <summary>
        /// 奖励配置
        /// </summary>
        public static string REWARD_TEMPLATE_PATH
        {
            get { return "Data/Templates/Reward"; }
        }

        /// <summary>
        /// 升级配置
        /// </summary>
        public static string LEVELUP_TEMPLATE_PATH
        {
            get { return "Data/Templates/LevelUp"; }
        }

        /// <summary>
        /// 天命（红装）路径
        /// </summary>
        public static string DESTINY_TEMPLATE_PATH
        {
            get { return "Data/Templates/Destiny"; }
        }

        /// <summary>
        /// 抽卡配置路径
        /// </summary>
        public static string PUB_TEMPLATE_PATH
        {
            // The lottery table serves the PUB name, so the folder name and the property name
            // differ.
            get { return "Data/Templates/Lottery"; }
        }
        /// <summary>
        /// 占卜师路径
        /// </summary>
        public static string ZHANHUN
        {
            get { return "Data/Templates/Zhanhun"; }
        }

        /// <summary>
        /// 试练塔配置
        /// </summary>
        public static string TOWER
        {
            get { return "Data/Templates/Tower"; }
        }

        /// <summary>
        /// 商店
        /// </summary>
        public static string SHOP
        {
            get { return "Data/Templates/Shop"; }
        }

        public static string Monster
        {
            get { return "Data/Templates/Monster"; }
        }

        /// <summary>
        /// 任务
        /// </summary>
        public static string Task
        {
            get { return "Data/Templates/Task"; }
        }

        public static string Panjun
        {
            get { return "Data/Templates/Panjun"; }
        }

        /// <summary>
        /// 签到
        /// </summary>
        public static string Sign
        {
            get { return "Data/Templates/Sign"; }
        }

        /// <summary>
        /// VIP
        /// </summary>
        public static string Vip
        {
            get { return "Data/Templates/Vip"; }
        }

        /// <summary>
        /// 名将结缘
        /// </summary>
        public static string Engage
        {
            get { return "Data/Templates/Engage"; }
        }

        /// <summary>
        /// 领地
        /// </summary>
        public static string Lingdi
        {
            get { return "Data/Templates/Lingdi"; }
        }

        /// <summary>
        /// VIP礼包
        /// </summary>
        public static string VipPackage
        {
            get { return "Data/Templates/VipPackage"; }
        }

        /// <summary>
        /// 月卡
        /// </summary>
        public static string MonthCard
        {
            get { return "Data/Templates/MonthCard"; }
        }

		/// <summary>
		/// Buff
		/// </summary>
		public static string Buff
		{
			get { return "Data/Templates/Buff"; }
		}

        /// <summary>
        /// Newbie
        /// </summary>
        public static string Newbie
        {
            get { return "Data/Templates/Newbie"; }
        }

        /// <summary>
        /// 帮派
        /// </summary>
        public static string Guild
        {
            get { return "Data/Templates/Guild"; }
        }

        public static string Awake
        {
            get { return "Data/Templates/Awake"; }
        }
        
        public static string Avatar
        {
            get { return "Data/Templates/Avatar"; }
        }

        public static string WorldBoss
        {
            get { return "Data/Templates/WorldBoss"; }
        }

        public static string Activity
        {
            get { return "Data/Templates/Activity"; }
        }

        public static string WishTree
        {
            get { return "Data/Templates/WishTree"; }
        }

        public static string RichMan
        {
            // The folder is spelled "Richman", with different casing from the property name; every
            // path is used exactly as written.
            get { return "Data/Templates/Richman"; }
        }

        public static string LuckyWheel
        {
            get { return "Data/Templates/LuckyWheel"; }
        }

        public static string CrossWar
        {
            // Maps to the lowercase folder "cross", not to a name matching the property.
            get { return "Data/Templates/cross"; }
        }
        #endregion
    }
}
