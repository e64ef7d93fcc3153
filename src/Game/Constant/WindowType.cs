namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// 界面类型
    /// </summary>
    public class WindowType
    {
        #region 登录

        /// <summary>
        /// 登录界面
        /// </summary>
        public const int WINDOW_LOGIN = 2801;

        /// <summary>
        /// 创建账号
        /// </summary>
        public const int WINDOW_CREATE_ACCOUNT = 2802;

        /// <summary>
        /// 创建角色
        /// </summary>
        public const int WINDOW_CREATE_ROLE = 2803;

        /// <summary>
        /// 选择服务器
        /// </summary>
        public const int WINDOW_SERVERS = 2804;

        /// <summary>
        /// 开场动画
        /// </summary>
        public const int WINDOW_OPEN_ANIM = 2805;
        
        /// <summary>
        /// 维护公告
        /// </summary>
        public const int WINDOW_MAINTAIN_NOTICE = 2806;
        #endregion

        #region 主界面

        /// <summary>
        /// 系统设置
        /// </summary>
        public const int WINDOW_SYSTEMSETTING = 2701;

        #endregion

        #region 装备

        /// <summary>
        /// 装备系统界面
        /// </summary>
        public const int WINDOW_EQUIPMENT = 2901;

        /// <summary>
        /// 装备详情
        /// </summary>
        public const int WINDOW_EQUIPMENT_DETAIL = 2902;

        /// <summary>
        /// 装备强化
        /// </summary>
        public const int WINDOW_EQUIPMENT_INTENSIFY = 2903;

        /// <summary>
        /// 装备选取
        /// </summary>
        public const int WINDOW_EQUIPMENT_SELECT = 2904;

        /// <summary>
        /// 出售装备
        /// </summary>
        public const int WINDOW_EQUIPMENT_SALE = 2905;

        /// <summary>
        /// 强化总管
        /// </summary>
        public const int WINDOW_STRENGTHEN_MASTER = 2906;

        /// <summary>
        /// 升星预览
        /// </summary>
        public const int WINDOW_EQUIP_STAR_PREVIEW = 2907;

        #endregion

        #region 商店

        /// <summary>
        /// 商店
        /// </summary>
        public const int WINDOW_SHOP = 3001;


        /// <summary>
        /// 出售商店
        /// </summary>
        public const int WINDOW_SHOP_BUY = 3002;

        /// <summary>
        /// 特卖商店
        /// </summary>
        public const int WINDOW_SPECIAL_SHOP = 3003;

        /// <summary>
        /// 竞技场商店
        /// </summary>
        public const int WINDOW_SHOP_ARENA = 3005;


        /// <summary>
        /// 精英商店
        /// </summary>
        public const int WINDOW_SHOP_UNIQUE = 3007;


        /// <summary>
        /// 军功商店
        /// </summary>
        public const int WINDOW_ZHANGONG_SHOP = 3008;


        /// <summary>
        /// 购买物品
        /// </summary>
        public const int WINDOW_BUY_ITEM = 3009;

        /// <summary>
        /// 觉醒商店
        /// </summary>
        public const int WINDOW_AWAKE_SHOP = 3010;
        #endregion

        #region 战场

        /// <summary>
        /// 活动副本详情飘层
        /// </summary>
        public const int WINDOW_ACTIVITYRAIDDESC = 3101;
        /// <summary>
        /// 活动副本详情飘层
        /// </summary>
        public const int WINDOW_ACTIVITYMISSION = 3102;

        /// <summary>
        /// 战斗胜利
        /// </summary>
        public const int WINDOW_BATTLEWIN = 3110;

        /// <summary>
        /// 战斗失败
        /// </summary>
        public const int WINDOW_BATTLELOSE = 3111;

        /// <summary>
        /// 开宝箱结果
        /// </summary>
        public const int WINDOW_TREERESULT = 3112;

        /// <summary>
        /// 关卡星数奖励
        /// </summary>
        public const int WINDOW_STARRANKING = 3114;

        /// <summary>
        /// 日常战斗结果
        /// </summary>
        public const int WINDOW_DAILYBATTLERESULT = 3115;

        /// <summary>
        /// 战役
        /// </summary>
        public const int WINDOW_MISSION = 3117;

        /// <summary>
        /// 选择地图
        /// </summary>
        public const int WINDOW_SELECTMAP = 3118;

        /// <summary>
        /// 图文
        /// </summary>
        public const int WINDOWE_PIC_MISSION = 3119;

        /// <summary>
        /// 选择关卡
        /// </summary>
        public const int WINDOW_SELECT_MISSION = 3120;

        /// <summary>
        /// 名将副本
        /// </summary>
        public const int WINDOW_FAMOUS_HERO_MISSION = 3121;

        /// <summary>
        /// 关卡奖励
        /// </summary>
        public const int WINDOW_STAR_REWARD = 3122;

        /// <summary>
        /// 章节奖励
        /// </summary>
        public const int WINDOW_STAGE_REWARD = 3123;

        /// <summary>
        /// 扫荡
        /// </summary>
        public const int WINDOW_STAGE_SWEEP = 3125;

        /// <summary>
        /// 活动副本
        /// </summary>
        public const int WINDOW_ACTIVITYRAID = 3126;

        /// <summary>
        /// 精英副本
        /// </summary>
        public const int WINDOW_ELITERAID = 3127;

        /// <summary>
        /// 主线副本
        /// </summary>
        public const int WINDOW_MAINRAID = 3128;

        /// <summary>
        /// 名将副本
        /// </summary>
        public const int WINDOW_MINGJIANGRAID = 3129;
        #endregion

        #region 背包

        /// <summary>
        /// 背包
        /// </summary>
        public const int WINDOW_BAG = 3201;

        /// <summary>
        /// 物品详情界面
        /// </summary>
        public const int WINDOW_ITEM_DETAIL = 3202;

        /// <summary>
        /// 立即售出
        /// </summary>
        public const int WINDOW_ITEM_SALE = 3203;

        /// <summary>
        /// 选择宝箱奖励界面
        /// </summary>
        public const int WINDOW_SELECT_ITEM_REWARD = 3205;

        /// <summary>
        /// 贵族礼包界面
        /// </summary>
        public const int WINDOW_VIP_PACK_INFO = 3207;

        /// <summary>
        /// 碎片兑换弹层
        /// </summary>
        public const int WINDOW_WAKEITEM_INFO = 3208;  

        /// <summary>
        /// 碎片合成弹层
        /// </summary>
        public const int WINDOW_WAKEITEM_COMPOSE = 3209; 

        /// <summary>
        /// 功能碎片拆分弹层
        /// </summary>
        public const int WINDOW_WAKEITEM_BREAK = 3210;   

        /// <summary>
        /// 物品详情预览弹层
        /// </summary>
        public const int WINDOW_WAKEITEM_CHECK = 3211;   
       
        /// <summary>
        /// 物品详情预览弹层
        /// </summary>
        public const int WINDOW_AWAKE_BAG = 3212;


        /// <summary>
        /// 物品详情预览弹层
        /// </summary>
        public const int WINDOW_WAKEITEM_SELECT = 3213;   
        #endregion

        #region 任务

        /// <summary>
        /// 任务
        /// </summary>
        public const int WINDOW_TASK = 3301;

        /// <summary>
        /// 任务奖励
        /// </summary>
        public const int WINDOW_TASK_REWARD = 3302;

        /// <summary>
        /// 成就
        /// </summary>
        public const int WINDOW_ACHIEVEMENT = 3303;

        #endregion

        #region 武将详情

        /// <summary>
        /// 武将界面
        /// </summary>
        public const int WINDOW_HERO = 3401;

        /// <summary>
        /// 武将详情
        /// </summary>
        public const int WINDOW_HERO_DETAIL = 3402;

        /// <summary>
        /// 武将级升级选择弹出框
        /// </summary>
        public const int WINDOW_ADD_HERO_LEVEL = 3404;
        
        /// <summary>
        /// 升级选择卡牌
        /// </summary>
        public const int WINDOW_SELECT_HERO = 3405;

        /// <summary>
        /// 升级信条/突破成功
        /// </summary>
        public const int WINDOW_BREAK_SUCCESS = 3406;

        /// <summary>
        /// 获取途径
        /// </summary>
        public const int WINDOW_FROM_WAY = 3407;

        /// <summary>
        /// 选择培养次数
        /// </summary>
        public const int WINDOW_SELECT_TRAIN_TIMES = 3408;

        /// <summary>
        /// 出售武将
        /// </summary>
        public const int WINDOW_SALE_HERO = 3409;

        /// <summary>
        /// 武将图鉴
        /// </summary>
        public const int WINDOW_HERO_ATLAS = 3410;

        /// <summary>
        /// 选择出售卡牌
        /// </summary>
        public const int WINDOW_SELECT_SALE_STAR = 3411;

        /// <summary>
        /// 宿命继承成功
        /// </summary>
        public const int WINDOW_DESTINY_SUCCESS = 3412;

        /// <summary>
        /// 物品详情预览弹层
        /// </summary>
        public const int WINDOW_WAKEITEM_PREVIEW = 3413;

        /// <summary>
        /// 招募武将获取界面
        /// </summary>
        public const int Window_RECRUITHEROSUCCESS = 3414;
        
        /// <summary>
        /// 觉醒结果
        /// </summary>
        public const int WINDOW_WAKE_SUCCESS = 3415;
        #endregion

        #region 符石详情

        /// <summary>
        /// 符石界面
        /// </summary>
        public const int WINDOW_TREASURE = 3501;

        /// <summary>
        /// 符石详情
        /// </summary>
        public const int WINDOW_TREASURE_DETAIL = 3502;

        /// <summary>
        /// 升级成功
        /// </summary>
        public const int WINDOW_TREASURE_LEVEL_SUCCESS = 3503;

        /// <summary>
        /// 符石升级选择弹出框
        /// </summary>
        public const int WINDOW_ADD_TREASURE_LEVEL = 3504;

        /// <summary>
        /// 选择符石
        /// </summary>
        public const int WINDOW_SELECT_TREATURE = 3505;

        /// <summary>
        /// 出售符石
        /// </summary>
        public const int WINDOW_SALE_TREASURE = 3506;

        /// <summary>
        /// 哪里获得界面
        /// </summary>
        public const int WINDOW_CAST_SUCCESS = 3507;

        #endregion

        #region 宿命

        /// <summary>
        /// 宿命
        /// </summary>
        public const int WINDOW_DESTINY = 3601;

        /// <summary>
        /// 升星成功界面
        /// </summary>
        public const int WINDOW_STAR_LEVEL_SUCCESS = 3602;

        #endregion

        #region 酒馆

        /// <summary>
        /// 酒馆
        /// </summary>
        public const int WINDOW_PUB = 3701;

        /// <summary>
        /// 神将面板
        /// </summary>
        public const int WINDOW_PUB_INFO = 3702;

        /// <summary>
        /// 强化武将界面
        /// </summary>
        public const int WINDOW_PUB_CALLING = 3703;

        /// <summary>
        /// 武将排行榜
        /// </summary>
        public const int WINDOW_PUB_HERO_LIST = 3704;

        /// <summary>
        /// 阵营介绍
        /// </summary>
        public const int WINDOW_PUB_ZHENYING_INFO = 3705;

        /// <summary>
        /// 将星召唤
        /// </summary>
        public const int WINDOW_PUB_JIANGXING = 3706;

        /// <summary>
        /// 将星召唤到的卡牌
        /// </summary>
        public const int WINDOW_JIANGXING_REWARD = 3707;

        #endregion

        #region 队伍

        /// <summary>
        /// 队伍
        /// </summary>
        public const int WINDOW_FORMATION = 3800;

        /// <summary>
        /// 设置队伍
        /// </summary>
        public const int WINDOW_SETFORMATION = 3801;

        /// <summary>
        /// 出战武将选择
        /// </summary>
        public const int WINDOW_FORMATION_PARTNER = 3802;
        #endregion

        #region 其他

        #region 聊天

        /// <summary>
        /// 聊天
        /// </summary>
        public const int WINDOW_CHAT = 4101;

        /// <summary>
        /// 玩家信息
        /// </summary>
        public const int WINDOW_PLAYER_INFO = 4102;
        #endregion

        #region 每日福利

        /// <summary>
        /// 每日奖励
        /// </summary>
        public const int WINDOW_DAILY_REWARD = 4301;

        #endregion

        #region 玩家头像

        /// <summary>
        /// 玩家角色界面
        /// </summary>
        public const int WINDOW_MAIN_PLAYER_INFO = 4501;

        /// <summary>
        /// 更改角色头像
        /// </summary>
        public const int WINDOW_CHANGE_CHAR_HEAD = 4502;

        /// <summary>
        /// 帮助与反馈
        /// </summary>
        public const int WINDOW_FEEDBACK = 4503;

        #endregion

        #region 邮件

        /// <summary>
        /// 邮件
        /// </summary>
        public const int WINDOW_MAIL = 4601;

        /// <summary>
        /// 邮件内容
        /// </summary>
        public const int WINDOW_EMAIL_CONTENT = 4602;

        #endregion

        #region 充值

        /// <summary>
        /// 充值
        /// </summary>
        public const int WINDOW_RECHARGE = 4701;
        #endregion

        #region 奖励预览

        /// <summary>
        /// 奖励预览
        /// </summary>
        public const int WINDOW_REWARD_DETAIL = 4703;

        /// <summary>
        /// 奖励预览
        /// </summary>
        public const int WINDOW_REWARD_PREVIEW = 4704;
        #endregion

        #region 好友

        /// <summary>
        /// 玩家好友界面
        /// </summary>
        public const int WINDOW_FRIEND = 4800;

        /// <summary>
        /// 玩家好友属性界面
        /// </summary>
        public const int WINDOW_FRIEND_INFO = 4801;

        /// <summary>
        /// 推荐玩家界面
        /// </summary>
        public const int WINDOW_RECOMMEND_FRIEND = 4802;

        /// <summary>
        /// 添加 好友界面
        /// </summary>
        public const int WINDOW_ADD_FRIEND_STYLE = 6101;

        #endregion

        #region 活动大厅

        /// <summary>
        /// 活动大厅界面
        /// </summary>
        public const int WINDOW_ACTIVITYS = 4900;

        /// <summary>
        /// 领取奖励提示
        /// </summary>
        public const int WINDOW_GETREWARDTIP = 4901;

        /// <summary>
        /// 财神到活动 获取的奖励
        /// </summary>
        public const int WINDOW_CAISHEN_REWARD = 4902;

        /// <summary>
        /// VIP 每日签到活动
        /// </summary>
        public const int WINDOW_VIP_SIGN = 4903;

        /// <summary>
        /// 提交玩家ID
        /// </summary>
        public const int WINDOW_WRITE_ID = 4904;

        /// <summary>
        /// 推广帮助
        /// </summary>
        public const int WINDOW_SPREAD_HELP = 4905;

        /// <summary>
        /// 领取推广积分界面
        /// </summary>
        public const int WINDOW_SPREAD_GET_SCORE = 4906;

        /// <summary>
        /// 推广礼包
        /// </summary>
        public const int WINDOW_SPREAD_PARTNER = 4907;

        /// <summary>
        /// 获取分享奖励界面
        /// </summary>
        public const int WINDOW_SHARE_GET_REWARD = 4908;

        /// <summary>
        ///五星好评界面
        /// </summary>
        public const int WINDOW_FIVE_STAR = 4909;

        /// <summary>
        /// 系统提示
        /// </summary>
        public const int WINDOW_SYSTEM_TIP = 5001;

        #endregion

        #region 月卡

        /// <summary>
        /// 月卡
        /// </summary>
        public const int WINDOW_MONTH_CARD = 5101;

        #endregion

        #region 析出

        /// <summary>
        /// 析出
        /// </summary>
        public const int WINDOW_REFINE = 5401;

        /// <summary>
        /// 更换类型
        /// </summary>
        public const int WINDOW_ADD_REFINE_ITEM = 5402;

        /// <summary>
        /// 帮助界面
        /// </summary>
        public const int WINDOW_REFINE_HELP = 5403;

        #endregion

        #region 掠夺战

        /// <summary>
        /// 掠夺战
        /// </summary>
        public const int WINDOW_PLUNDER = 5501;

        /// <summary>
        /// 查看碎片
        /// </summary>
        public const int WINDOW_FRAG_DETAIL = 5502;

        /// <summary>
        /// 掠夺战军团排行榜
        /// </summary>
        public const int WINDOW_PLUNDER_LIST = 5503;

        /// <summary>
        /// 军团战预览界面
        /// </summary>
        public const int WINDOW_PLUNDER_RESULT = 5504;

        /// <summary>
        /// 军团战奖励界面
        /// </summary>
        public const int WINDOW_PLUNDER_PROTECT = 5505;

        /// <summary>
        /// 掠夺战战斗结果界面
        /// </summary>
        public const int WINDOW_PLUNDER_BATTLE_RESULT = 5506;

        /// <summary>
        /// 盗贼熔炼
        /// </summary>
        public const int WINDOW_PLUNDER_MELT = 5507;

        /// <summary>
        /// 熔炼选择符石
        /// </summary>
        public const int WINDOW_SELECT_MELT_TREATURE = 5508;

        #endregion

        #region 过五关

        /// <summary>
        /// 挑战界面
        /// </summary>
        public const int WINDOW_CHALLENGE = 5601;

        /// <summary>
        /// 比武挑战界面
        /// </summary>
        public const int WINDOW_CHALLENGE_TOWER = 5602;

        #endregion

        #region 竞技场

        /// <summary>
        /// Arena screens take the 57xx block, from 5701 onward. These are compile-time constants,
        /// so their values are copied into every caller, and changing one means rebuilding every
        /// assembly that uses it.
        /// </summary>
        public const int WINDOW_ARENA = 5701; 

        /// <summary>
        /// Arena ranking screen, next in the 57xx arena block.
        /// </summary>
        public const int WINDOW_ARENA_RANK = 5702;

        /// <summary>
        /// Arena record screen, in the 57xx arena block.
        /// </summary>
        public const int WINDOW_ARENA_RECORD = 5703;

        /// <summary>
        /// Arena help screen, in the 57xx arena block.
        /// </summary>
        public const int WINDOW_ARENA_HELP = 5704;

        /// <summary>
        /// Arena defeat result screen. It is kept apart from the general WINDOW_BATTLELOSE (3111).
        /// </summary>
        public const int WINDOW_ARENA_BATTLELOSE = 5705;

        /// <summary>
        /// Arena victory result screen. It is kept apart from the general WINDOW_BATTLEWIN (3110).
        /// </summary>
        public const int WINDOW_ARENA_BATTLEWIN = 5706;
        #endregion

        #region 精英副本竞拍

        /// <summary>
        /// 精英副本竞拍界面
        /// </summary>
        public const int WINDOW_UNIQUE = 5801;

        /// <summary>
        /// 竞拍奖励描述
        /// </summary>
        public const int WINDOW_UNIQUEREWARDLIST = 5803;

        /// <summary>
        /// 精英副本挑战选择界面
        /// </summary>
        public const int WINDOW_UNIQUESELECTLEVEL = 5804;

        /// <summary>
        /// 精英战星级详情界面
        /// </summary>
        public const int WINDOW_UNIQUESTAR = 5805;

        /// <summary>
        /// 精英战奖励领取界面
        /// </summary>
        public const int WINDOW_UNIQUEGETREWARD = 5806;

        /// <summary>
        /// 精英战nanDu选择界面
        /// </summary>
        public const int WINDOW_UNIQUESELECTBUFF = 5807;
        
        /// <summary>
        /// 精英战预览界面
        /// </summary>
        public const int WINDOW_UNIQUEGOODS = 5808;

        /// <summary>
        /// 精英战失败界面
        /// </summary>
        public const int WINDOW_UNIQUE_BATTLELOSE = 5809;

        /// <summary>
        /// 精英战成功界面
        /// </summary>
        public const int WINDOW_UNIQUE_BATTLEWIN = 5810;
        #endregion

        #region 比武

        /// <summary>
        /// 比武
        /// </summary>
        public const int WINDOW_PANJUN = 5901;

        /// <summary>
        /// 比武积分排行榜
        /// </summary>
        public const int WINDOW_PANJUN_RANK = 5902;

        /// <summary>
        /// 比武奖励发放界面
        /// </summary>
        public const int WINDOW_PANJUN_REWARD = 5903;

        /// <summary>
        /// 名士挑战界面
        /// </summary>
        public const int WINDOW_PANJUN_MISSION = 5904;

        /// <summary>
        /// 名士界面规则界面
        /// </summary>
        public const int WINDOW_PANJUN_HELP = 5905;

        /// <summary>
        /// 名士战斗结果界面
        /// </summary>
        public const int WINDOW_PANJUN_RESULT = 5906;

        #endregion

        #region 名将副本

        /// <summary>
        /// 名将副本
        /// </summary>
        public const int WINDOW_FAMOUS = 6001;

        /// <summary>
        /// 名将副本排行榜
        /// </summary>
        public const int WINDOW_FAMOUS_RANK = 6002;
        #endregion

        #region 领地

        /// <summary>
        /// 领地巡逻界面
        /// </summary>
        public const int WINDOW_LINGDIGONGTAO = 6201;

        /// <summary>
        /// 当前领地界面
        /// </summary>
        public const int WINDOW_CITY_INFO = 6202;

        /// <summary>
        /// 设防界面
        /// </summary>
        public const int WINDOW_CITY_SELECT_HERO = 6203;

        /// <summary>
        /// 巡逻选择路线
        /// </summary>
        public const int WINDOW_SELECT_PARTOL_WAY = 6204;

        /// <summary>
        /// 好友领地
        /// </summary>
        public const int WINDOW_FRIEND_LINGDI = 6205;

        /// <summary>
        /// 巡逻奖励界面
        /// </summary>
        public const int WINDOW_PARTOL_REWARD = 6206;

        /// <summary>
        /// 领地抢占战斗结果界面
        /// </summary>
        public const int WINDOW_LINGDI_BATTLE_RESULT = 6208;
        #endregion

        #region 玩家等级提升
        /// <summary>
        /// 领主升级界面
        /// </summary>
        public const int WINDOW_MAIN_PLAYER_LEVELUP = 6301;
        #endregion

        #region 奖励获取展示

        /// <summary>
        /// 经验补偿界面
        /// </summary>
        public const int WINDOW_PRIZE_TIP = 6401;

        /// <summary>
        /// 金币补偿界面
        /// </summary>
        public const int WINDOW_GOLD_REWARD_TIP = 6402;
        #endregion

        #region 七天登陆

        /// <summary>
        /// 七天登陆
        /// </summary>
        public const int WINDOW_SEVEN_DAY = 6501;

        /// <summary>
        /// 七天登陆规则帮助
        /// </summary>
        public const int WINDOW_SEVEN_DAY_HELP = 6502;

        /// <summary>
        /// 七天奖励列表
        /// </summary>
        public const int WINDOW_PRIZES = 6601;

        #endregion


        /// <summary>
        /// 过五关胜利
        /// </summary>
        public const int WINDOW_CHALLENGE_BATTLEWIN = 6701;

        /// <summary>
        /// 过五关失败
        /// </summary>
        public const int WINDOW_CHALLENGE_BATTLELOSE = 6702;

        /// <summary>
        /// 获取三国志
        /// </summary>
        public const int WINDOW_GETSANGUOZHI = 6703;

        /// <summary>
        /// This sits in the 67xx range right after the five-pass challenge results (6701 to 6703)
        /// and before the faction block that starts at 6706.
        /// </summary>
        public const int WINDOW_ENTERANDFINISHMISSON = 6704;

        /// <summary>
        /// Arena prize screen. Its id is in the 67xx range, not the 57xx arena block.
        /// </summary>
        public const int Window_ARENAPRIZES = 6705;

        #region 军团

        /// <summary>
        /// 军团主界面
        /// </summary>
        public const int WINDOW_FACTIONSCENE = 6706;

        /// <summary>
        /// 军团排行正在界面
        /// </summary>
        public const int WINDOW_FACTIONRANK = 6707;

        /// <summary>
        /// 创建军团界面
        /// </summary>
        public const int WINDOW_CREATEFACTION = 6708;

        /// <summary>
        /// 军团副本急界面
        /// </summary>
        public const int WINDOW_FACTIONMISSION = 6709;

        /// <summary>
        /// 关公钉弹窗界面
        /// </summary>
        public const int WINDOW_GUANGONGDIAN = 6710;

        /// <summary>
        /// 军团大厅界面
        /// </summary>
        public const int WINDOW_FACTIONHALL = 6711;

        /// <summary>
        /// 所有军团列表
        /// </summary>
        public const int WINDOW_FACTIONLIST = 6712;

        /// <summary>
        /// 军团成员界面
        /// </summary>
        public const int WINDOW_FACTION_MEMBERS = 6713;

        /// <summary>
        /// 军团公告界面
        /// </summary>
        public const int WINDOW_FACTION_ANNOUNCE = 6714;

        /// <summary>
        /// 军团管理界面
        /// </summary>
        public const int WINDOW_FACTION_MANAGE = 6715;

        /// <summary>
        /// 军团事件界面
        /// </summary>
        public const int WINDOW_FACTION_AFFAIRS = 6716;

        /// <summary>
        /// 军团动态界面
        /// </summary>
        public const int WINDOW_FACTION_DYNAMIC = 6717;

        /// <summary>
        /// 军团副本掉落界面
        /// </summary>
        public const int WINDOW_GUANGONG_REWARD = 6718;

        /// <summary>
        /// 军团商店界面
        /// </summary>
        public const int WINDOW_FACTION_SHOP = 6719;

        /// <summary>
        /// 军团任务奖励界面
        /// </summary>
        public const int WINDOW_FACTION_TASKREWARD = 6720;

        /// <summary>
        /// 军团粮仓界面
        /// </summary>
        public const int WINDOW_FACTION_GRANARY = 6721;

        /// <summary>
        /// 军团密码界面
        /// </summary>
        public const int WINDOW_FACTION_PASSWORD = 6722;

        /// <summary>
        /// 修改军团旗帜界面
        /// </summary>
        public const int WINDOW_FACTION_FLAG = 6723;

        /// <summary>
        /// 修改名称界面
        /// </summary>
        public const int WINDOW_FACTION_C0RRECTNAME = 6724;

        /// <summary>
        /// 军团解散界面
        /// </summary>
        public const int WINDOW_FACTION_DISSOLVE = 6725;

        /// <summary>
        /// 镇魂符石选择界面
        /// </summary>
        public const int WINDOW_SORT_TYPE = 6726;

        /// <summary>
        /// 军团符石选择界面
        /// </summary>
        public const int WINDOW_FACTIONSELECTTREASURE = 6727;

        /// <summary>
        /// 军团装备选择界面
        /// </summary>
        public const int WINDOW_FACTIONSELECTEQUIP = 6728;

        /// <summary>
        /// 军团帮助界面
        /// </summary>
        public const int WINDOW_FACTION_HELP = 6729;

        /// <summary>
        /// 粮仓商店界面
        /// </summary>
        public const int WINDOW_GRANARY_SHOP = 6730;

        /// <summary>
        /// 粮仓捐献界面
        /// </summary>
        public const int WINDOW_GRANARY_COLLECT = 6731;

        /// <summary>
        /// 粮仓分配界面
        /// </summary>
        public const int WINDOW_GRANARY_DISTRIBUTE = 6732;

        /// <summary>
        /// 粮仓仓库界面
        /// </summary>
        public const int WINDOW_GRANARY_HARVEST_BIG = 6733;

        /// <summary>
        /// 粮仓仓库界面
        /// </summary>
        public const int WINDOW_GRANARY_HARVEST_SMALL = 6734;

        /// <summary>
        /// 军团天赋界面
        /// </summary>
        public const int WINDOW_FACTIONSKILL = 6735;

        /// <summary>
        /// 军团帮助
        /// </summary>
        public const int WINDOW_FACTIONSKILLHELP = 6737;

        /// <summary>
        /// 军团选择地图界面
        /// </summary>
        public const int WINDOW_FACTION_SELECT_MAP = 6738;

        /// <summary>
        /// 军团选择副本界面
        /// </summary>
        public const int WINDOW_FACTION_SElECT_MISSION = 6739;

        /// <summary>
        /// 军团关卡详情界面
        /// </summary>
        public const int WINDOW_FACTION_MISSION_DETAIL = 6740;

        /// <summary>
        /// 军团关卡奖励界面
        /// </summary>
        public const int WINDOW_FACTION_NORMAL_REWARD = 6741;


        /// <summary>
        /// 军团地图重置界面
        /// </summary>
        public const int WINDOW_FACTION_MAP_RESET = 6742;


        /// <summary>
        /// 重置购买三国志界面
        /// </summary>
        public const int WINDOW_FACTION_BUYEVENTITEM = 6743;


        /// <summary>
        /// 军团章节宝箱奖励
        /// </summary>
        public const int WINDOW_FACTION_BOX_REWARD = 6744;

        /// <summary>
        /// 军团副本战果界面
        /// </summary>
        public const int WINDOW_FACTION_BATTLE_RESULET = 6745;


        /// <summary>
        /// 军团副本帮助
        /// </summary>
        public const int WINDOW_FACTION_RAID_HELP = 6746;
        #endregion

        #region 精英副本竞拍(军团战)
        /// <summary>
        /// 军团头像商店
        /// </summary>
        public const int WINDOW_FACTION_AVATAR_SHOP = 6750;
        #endregion

        #region 世界BOSS
        /// <summary>
        /// 世界BOSS
        /// </summary>
        public const int WINDOW_BOSS = 6801;

        /// <summary>
        /// 排行榜
        /// </summary>
        public const int WINDOW_BOSS_RANK = 6802;

        /// <summary>
        /// 成就
        /// </summary>
        public const int WINDOW_BOSS_ACHIEVE = 6803;

        /// <summary>
        /// 战斗结果
        /// </summary>
        public const int WINDOW_BOSS_FIGHTINGRESULT = 6804;

        /// <summary>
        /// 奖励预览
        /// </summary>
        public const int WINDOW_BOSS_AWARD = 6805;

        /// <summary>
        /// 说明
        /// </summary>
        public const int WINDOW_BOSS_HELP = 6806;

        /// <summary>
        /// 世界BOSS结算
        /// </summary>
        public const int WINDOW_BOSS_WORLD_RESULT = 6807;
#endregion

        #region 时装

        /// <summary>
        /// 时装列表
        /// </summary>
        public const int WINDOW_FASHION = 7000;

        /// <summary>
        /// 时装详情
        /// </summary>
        public const int WINDOW_FASHION_DETAIL = 7001;
        /// <summary>
        /// 头像预览
        /// </summary>
        public const int WINDOW_FASHION_PREVIEW = 7002;

        /// <summary>
        /// 重铸预览
        /// </summary>
        public const int WINDOW_RECAST_VIEW = 7003;
        #endregion

        #region 阵营战
        /// <summary>
        /// 阵营战
        /// </summary>
        public const int WINDOW_FACTIONWAR = 7100;

        /// <summary>
        /// 排行榜
        /// </summary>
        public const int WINDOW_FACTIONWAR_RANK = 7101;

        /// <summary>
        /// 防守阵容
        /// </summary>
        public const int WINDOW_FACTIONWAR_DEFENSIVE = 7102;

        /// <summary>
        /// 战果
        /// </summary>
        public const int WINDOW_FACTIONWAR_RECORD = 7103;

        /// <summary>
        /// 规则
        /// </summary>
        public const int WINDOW_FACTIONWAR_HELP = 7104;

        /// <summary>
        /// 奖励结算
        /// </summary>
        public const int WINDOW_FACTIONWAR_REWARD = 7105;

        /// <summary>
        /// 战果
        /// </summary>
        public const int WINDOW_FACTIONWAR_BATTLE_RESULT = 7106;


        #endregion
        #region 累计消费活动

        /// <summary>
        /// 累计消费活动
        /// </summary>
        public const int WINDOW_CONSUMEACTIVITIES = 7120;
        #endregion

        #region 寻宝

        /// <summary>
        /// 寻宝首页面
        /// </summary>
        public const int WINDOW_TREASUREHOLE = 7121;

        /// <summary>
        /// 寻宝奖励展示面板
        /// </summary>
        public const int WINDOW_SEEKINGREWARD = 7123;

        /// <summary>
        /// 转盘结算面板
        /// </summary>
        public const int WINDOW_LUCKYDICE = 7124;

        /// <summary>
        /// 宝库总览界面
        /// </summary>
        public const int WINDOW_ROUNDREWARD = 7125;

        /// <summary>
        /// 寻宝商店
        /// </summary>
        public const int WINDOW_TREASUREHOLE_SHOP = 7126;

        /// <summary>
        /// 详细信息
        /// </summary>
        public const int WINDOW_HOLEINFO = 7127;

        /// <summary>
        /// 转盘界面
        /// </summary>
        public const int WINDOW_ROTARYTABLE = 7128;

        /// <summary>
        /// 奖池
        /// </summary>
        public const int WINDOW_BONUSPOOL = 7129;

        /// <summary>
        /// 奖池里奖品详细 
        /// </summary>
        public const int WINDOW_BONUSITEMINFO = 7130;

        /// <summary>
        /// 寻宝一键寻宝奖励显示面板
        /// </summary>
        public const int WINDOW_BONUSRESULT = 7131;

        /// <summary>
        /// 宝库领取奖励展示界面
        /// </summary>
        public const int WINDOW_POOLGETREWARD = 7132;
        #endregion

        /// <summary>
        /// Shared help screen. It stands alone at 7200, between the treasure-hunt block (7121 to
        /// 7132) and the wishing-tree block (7301 onward).
        /// </summary>
        public const int WINDOW_COMMON_HELP = 7200;

        #region 摇钱树
        /// <summary>
        /// 摇钱树
        /// </summary>
        public const int WINDOW_WISHINGTREE = 7301;

        /// <summary>
        /// 摇钱树 陨铁排行榜
        /// </summary>
        public const int WINDOW_WISHINGTREERANK = 7302;

        /// <summary>
        /// 摇钱树 陨铁兑换
        /// </summary>
        public const int WINDOW_WISHINGTREEEXCHANGE = 7303;

        /// <summary>
        /// 摇钱树  奖励预览
        /// </summary>
        public const int WINDOW_WISHINGTREEAWRAD = 7304;

        /// <summary>
        /// 摇钱树 一键摇摇钱
        /// </summary>
        public const int WINDOW_WISHINGTREEONEKEY = 7305;

        /// <summary>
        /// 陨铁商店
        /// </summary>
        public const int WINDOW_WISHINGTREESHOP = 7306;
        #endregion

        #region 积分战

        /// <summary>
        /// 积分战
        /// </summary>
        public static int WINDOW_SCOREWAR = 7400;

        /// <summary>
        /// 积分战排行榜
        /// </summary>
        public static int WINDOW_SCOREWAR_RANK = 7401;

        /// <summary>
        /// 阵营战赛季奖励
        /// </summary>
        public static int WINDOW_SCOREWAR_REWARD = 7402;

        /// <summary>
        /// 阵营战商店
        /// </summary>
        public static int WINDOW_SCOREWAR_SHOP = 7404;

        /// <summary>
        /// 购买挑战次数
        /// </summary>
        public static int WINDOW_BUY_CHALLENGECOUNT = 7405;

        /// <summary>
        /// 阵营战战斗结算
        /// </summary>
        public static int WINDOW_SCOREWAR_RESULT = 7406;

        #endregion

        #endregion
    }
}
