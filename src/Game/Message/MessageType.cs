/*
 * Assigns a fixed integer id to each message kind in the game's protocol, as public const int
 * fields on one class that has no instance members. The existing comments describe CG_ entries as
 * requests and GC_ entries as returns or notifications. Entries are grouped by feature into
 * numbered blocks, such as login, heroes, items, guild and world boss, and most requests sit next
 * to their replies. Because the fields are const, each value is compiled into every place that
 * uses it, including switch case labels, so a renumbered value reaches other assemblies only when
 * they are rebuilt. Nothing here checks that two names hold different values; distinct numbers
 * depend on choosing them by hand.
 */
namespace Assets.Scripts.Game.Message
{
	/// <summary>
	/// 协议类型
	/// </summary>
	public class MessageType
	{
		/// <summary>
		/// 苹果充值验证
		/// </summary>
		public const int CG_PLATFORM_RECIEPT_VERIFY = 451;

		/// <summary>
		/// 苹果充值验证结果
		/// </summary>
		public const int GC_PLATFORM_RECIEPT_VERIFY_RESULT = 452;

		/// <summary>
		/// GM命令
		/// </summary>
		public const int CG_ADMIN_COMMAND = 501;

		/// <summary>
		/// 系统消息
		/// </summary>
		public const int GC_SYSTEM_MESSAGE = 502;

		/// <summary>
		/// 等待开始
		/// </summary>
		public const int GC_WAITING_START = 503;

		/// <summary>
		/// 等待结束
		/// </summary>
		public const int GC_WAITING_OVER = 504;

		/// <summary>
		/// 角色状态变化
		/// </summary>
		public const int GC_COMMON_ROLE_EFFECT = 505;

		/// <summary>
		/// 客户端充值
		/// </summary>
		public const int GC_COMMON_CHARGE = 506;

		/// <summary>
		/// 网络延迟检测
		/// 服务器
		/// </summary>
		public const int GC_PING = 507;

		/// <summary>
		/// 网络延迟检测
		/// 客户端
		/// </summary>
		public const int CG_PING = 508;

		/// <summary>
		/// From 501 to 529 the values run consecutively with no gaps. A new entry for this group
		/// cannot slot in between existing ones without clashing; it needs a value after 529 or one
		/// outside the block.
		/// </summary>
		public const int GC_SYSTEM_NOTICE = 509;

		/// <summary>
		/// The handshake is a request and reply on adjacent values, 510 then 511, with the request
		/// one below its reply. Many later blocks use the same request-then-reply order, but
		/// nothing in the code enforces it.
		/// </summary>
		public const int CG_HANDSHAKE = 510;
		public const int GC_HANDSHAKE = 511;
		/// <summary>
		/// In this pair the numbering puts the GC_ entry first and the CG_ entry one above it at
		/// 513. The lower value is therefore not always the request.
		/// </summary>
		public const int GC_SHOW_OPTION_DLG = 512;
		public const int CG_SELECT_OPTION = 513;
		public const int GC_COMMON_ASK_AND_ANSWER_URL = 514;
		/// <summary>
		/// No neighbouring value carries a GC_ id named after this request. Not every CG_ entry in
		/// this class has a reply id of its own.
		/// </summary>
		public const int CG_JOIN_BATTLE = 515;

		/// <summary>
		/// This group holds two requests, at 516 and 517, followed by a single GC_ id at 518. A
		/// reply is not always exactly one above its request.
		/// </summary>
		public const int CG_REQUEST_CONSUME = 516;
		public const int CG_CONFIRM_CONSUME = 517;
		public const int GC_CONSUME_COST = 518;

		public const int CG_POP_MESSAGE = 519;
		public const int GC_POP_MESSAGE = 520;
		public const int CG_REQUEST_WEBURL = 521;
		public const int GC_WEBURL_RESPONSE = 522;
		public const int GC_ALERT_BOX = 523;
		public const int GC_SYS_CONST = 524;					// 服务器系统常量
		/// <summary>
		/// This click id pairs by name with GC_ALERT_BOX at 523, but the two are two apart because
		/// GC_SYS_CONST (524) sits between them. Match a reply to its request by name, not by
		/// adding one to the value.
		/// </summary>
		public const int CG_ALERT_BOX_CLICK = 525;
		public const int CG_DEBUG_CMD_MSG = 526;

		/// <summary>
		/// The reconnection triple, 527 to 529, has one request id and separate success and failure
		/// ids. The outcome is told by which id arrives rather than by a field inside one reply.
		/// </summary>
		public const int CG_RECONNECTION = 527;					// 客户端请求重连
		public const int GC_RECONNECTION_SUCCESS = 528;			// 重连成功返回
		public const int GC_RECONNECTION_FAILURE = 529;			// 重连失败返回


		/// <summary>
		/// This test login stands alone at 851, 350 above the 501 block. It is far from the other
		/// login ids, which start at 1201.
		/// </summary>
		public const int CG_TEST_PLAYER_LOGIN = 851;	// 测试帐号登录

		/// <summary>
		/// The login block starts at 1201, another 350 up. Several login requests live here: 1201,
		/// 1202, 1228, 1229 and 1246. The only GC_ ids named for a login outcome are
		/// GC_LOGIN_SUCCESS at 1203 and GC_LOGIN_FAILED at 1238.
		/// </summary>
		public const int CG_PLAYER_LOGIN = 1201;
		public const int CG_PLAYER_COOKIE_LOGIN = 1202;
		public const int GC_LOGIN_SUCCESS = 1203;
		public const int CG_SELECT_ROLE = 1204;
		public const int CG_CHANGE_NAME = 1205;
		public const int GC_CHANGE_NAME = 1206;
		public const int GC_ROLE_LIST = 1207;
		public const int CG_CREATE_ROLE = 1208;
		public const int CG_ROLE_ENTER = 1209;
		public const int CG_LOGIN_GET_NAME = 1210;
		public const int GC_LOGIN_GET_NAME = 1211;
		public const int GC_RECOMMEND_COUNTRY = 1212;
		public const int CG_INITROLE_TEMPLATE = 1213;
		public const int GC_INITROLE_TEMPLATE = 1214;

		/// <summary>
		/// The scene ids are not adjacent pairs. CG_ENTER_SCENE is 1218 and GC_ENTER_SCENE is 1221,
		/// and the game-entry pair at 1219/1220 sits between them.
		/// </summary>
		public const int CG_MAINCITY_INFO = 1215;
		public const int GC_MAINCITY_INFO = 1216;
		public const int GC_SCENE_INFO = 1217;
		public const int CG_ENTER_SCENE = 1218;
		public const int CG_ENTER_GAME = 1219;
		public const int GC_ENTER_GAME = 1220;
		public const int GC_ENTER_SCENE = 1221;
		/// <summary>
		/// These two GC_ ids have no CG_ counterpart in this class, so nothing in the numbering
		/// links them to any one request.
		/// </summary>
		public const int GC_FAILED_MSG = 1222;
		public const int GC_NOTIFY_EXCEPTION = 1223;

		public const int CG_PLAYER_CHARGE_DIAMOND = 1224;	// 充值钻石
		public const int GC_PLAYER_CHARGE_DIAMOND = 1225;	// 充值信息
		public const int CG_PLAYER_QUERY_ACCOUNT = 1226;	// 查询帐号钻石
		public const int GC_PLAYER_QUERY_ACCOUNT = 1227;	// 查询帐号钻石返回
		public const int CG_COMMON_PLAYER_LOGIN = 1228; // 登录
		public const int CG_PUBLIC_PLAYER_LOGIN = 1229; // 公共平台登录
		/// <summary>
		/// No GC_ id nearby is named after this request. The similarly named CG_IOS_CHARGE_KINDS at
		/// 7629 has its reply GC_IOS_CHARGE_KINDS two values further on, at 7631.
		/// </summary>
		public const int CG_APPCHARGE_KINDS = 1230;
		public const int GC_OPEN_WEB_WINDOW = 1231;     // 打开网页窗口

		/// <summary>
		/// The quick-account ids alternate request and result from 1232 to 1235: 1232 goes with
		/// 1233 and 1234 with 1235.
		/// </summary>
		public const int CG_GET_UNUSED_QUICKER	= 1232;			// 获取未绑定的快速账户
		public const int GC_GET_UNUSED_QUICKER_RESULT	= 1233; //返回获取账户的结果
		public const int CG_QUICKER_CREATE		= 1234; //请求创建快速账户
		public const int GC_QUICKER_CREATE_RESULT		= 1235; //返回创建结果
		/// <summary>
		/// CG_QUICKER_BAND (1236) and CG_QUICKER_BIND (1237) are distinct values even though their
		/// names differ by one letter. A case label for one will not match the other.
		/// </summary>
		public const int CG_QUICKER_BAND	= 1236;//请求绑定账户
		public const int CG_QUICKER_BIND = 1237;    // 绑定账户请求, 该协议直接命名为CG_QUICKER_BIND, 与CG_QUICKER_BAND导致太高相似, 区分故意带上E
		public const int GC_LOGIN_FAILED = 1238;   // 登录失败
		/// <summary>
		/// The bind result is at 1239, two above CG_QUICKER_BIND, because GC_LOGIN_FAILED takes
		/// 1238 in between.
		/// </summary>
		public const int GC_QUICKER_BIND_RESULT = 1239; //绑定账户(快速账号转变为普通账户)
		public const int CG_IOS_PUSH_TOKEN = 1240;       // IOS的推送ID
		public const int GC_CREATE_ROLE_RESULT = 1241;  // 创角成功通知

		public const int CG_REQUEST_VIP_PRIORITIES = 1242;
		public const int GC_VIP_PRIORITIES = 1243;

		public const int CG_REPORT_DEVICE = 1244;               // 上报设备信息
		public const int CG_THIRD_PLATFORM_SID_CHECK = 1245;   // 第三方平台验证Sid
		public const int CG_PLAYER_LOGIN_V2 = 1246;             // 免验证登录

		/// <summary>
		/// The role and home block starts at 1551, 350 above 1201. It ends at 1615, well below the
		/// hero block at 1901, which leaves 1616 to 1900 unused by this class.
		/// </summary>
		public const int CG_ENTER_HOME = 1551;
		public const int GC_PROPERTY_CHANGED_NUMBER = 1552;		// 通知角色属性：数值类型
		public const int GC_PROPERTY_CHANGED_STRING = 1553;		// 角色属性：字符串类型

		/// <summary>
		/// From 1554 to 1557 each even request has its reply on the next odd value. GC_VIP_CONFIG
		/// at 1558 has no request, so from 1559 to 1566 the requests are odd and the replies even.
		/// </summary>
		public const int CG_SHOW_CHARGE_PANEL = 1554;
		public const int GC_SHOW_CHARGE_PANEL = 1555;
		public const int CG_VIP_INFO = 1556;
		public const int GC_VIP_INFO = 1557;
		public const int GC_VIP_CONFIG = 1558;
		public const int CG_SHOW_SLAVE_DLG = 1559;
		public const int GC_SHOW_SLAVE_DLG = 1560;
		public const int CG_SHOW_MASTER = 1561;
		public const int GC_SHOW_MASTER = 1562;
		public const int CG_SHOW_SLAVE = 1563;
		public const int GC_SHOW_SLAVE = 1564;
		public const int CG_SLAVE_TORMENT = 1565;
		public const int GC_SLAVE_TORMENT = 1566;
		public const int CG_GIVE_UP_SLAVE = 1567;		// 放弃奴隶

		public const int GC_GET_OPENED_FUNC_LIST = 1568;// 获妨建筑、活动、系统功能、等开放列表、家园不要使用这条消息返回
		public const int GC_WALLOW_OPEN_PANEL = 1569;	// 打开防沉迷窗口
		public const int CG_WALLOW_ADD_INFO = 1570;		// 输入防沉迷信息
		public const int GC_WALLOW_ADD_INFO_RESULT = 1571; // 防沉迷信息操作结果
		public const int CG_SET_CONSUME_CONFIRM = 1572;	   // 设置点击联盟或官职消耗是否显示提示

		/// <summary>
		/// One request id is followed by four ranking-list ids, 1574 to 1577, each named for a
		/// different board. Code handling the ranking reply has to match whichever of the four
		/// values arrives.
		/// </summary>
		public const int CG_GET_SORT_LIST = 1573;		// 获取排行榜
		public const int GC_ARENALEVEL_SORT_LIST = 1574;		
		public const int GC_DEVELOPMENT_SORT_LIST = 1575;		
		public const int GC_PRESTIGE_SORT_LIST = 1576;		
		public const int GC_SW_SORT_LIST = 1577;	
		public const int GC_UPDATE_TW_LINK = 1578;	// 推特签名掉线通知
		public const int CG_CLICK_TW_LINK = 1579;	// 推特签名掉线点击
		public const int GC_INVITE_COMMENT = 1580;
        public const int GC_CHARACTER_DETAIL_INFO = 1581;	// 角色详细信息
        /// <summary>
        /// The numbering jumps from 1581 straight to 1583 here. No constant in this class holds
        /// 1582.
        /// </summary>
        public const int CG_OPEN_STRENGTHEN = 1583;
		public const int GC_STRENGTHEN_UPDATE = 1584;		// 提升
        /// <summary>
        /// This lookup pair at 1585/1586 and CG_OTHER_CHARACTER_INFO/GC_OTHER_CHARACTER_INFO at
        /// 1607/1608 have similar names but separate values, so they cannot stand in for each other
        /// in a switch.
        /// </summary>
        public const int CG_QUERY_OTHER_ROLE_INFO = 1585;		// 查询角色信息
        public const int GC_OTHER_ROLE_INFO = 1586;				// 角色信息

        /// <summary>
        /// These building-upgrade ids at 1587/1588 are separate from the area-upgrade ids near 5560
        /// and from the main-scene CG_BEGIN_UPDATA_BUILDING at 9927. The names overlap but the
        /// values do not.
        /// </summary>
        public const int CG_UPGRADE_BUILDING = 1587;	// 升级
        public const int GC_UPGRADE_BUILDING = 1588;	// 建筑升级
        public const int CG_KILL_CD_TIME = 1589;	// 购买CD
        public const int CG_ADD_CD = 1590;	// 增加CD

        public const int CG_SEL_TOUR_GUIDE = 1591;
        public const int CG_SHOW_FIRST_LOGIN_GUIDE = 1592;
        public const int CG_OCCUPY_HOME = 1593;
        /// <summary>
        /// GC_SHOW_GUIDE has no CG_ id on either side. After it come the tour-guide pair 1595/1596,
        /// the token price pair 1597/1598, and CG_BUY_TOKEN at 1599, which has no reply id.
        /// </summary>
        public const int GC_SHOW_GUIDE = 1594;
        public const int CG_SHOW_TOUR_GUIDE = 1595;
        public const int GC_SHOW_TOUR_GUIDE = 1596;
        public const int CG_CHECK_BUY_TOKEN_PRICE = 1597;
        public const int GC_CHECK_BUY_TOKEN_PRICE = 1598;
        public const int CG_BUY_TOKEN = 1599;

        public const int CG_GIFT_OPEN = 1600;	// 打开礼包
        public const int GC_GIFT_NEXT = 1601;	// 下一个礼包
        public const int GC_GIFT_RECEIVE_SUCCESS = 1602;	// 打开礼包
        /// <summary>
        /// Unlock lists appear under several separate ids: GC_GET_OPENED_FUNC_LIST (1568), this one
        /// (1603), GC_OPEN_NEW_FUNC_LIST (1604), GC_CONDITION_CHAR_FUNC_STATES (1606) and
        /// GC_HERO_OPEN_FUNC (1932). Code reacting to unlocks must match each of these it needs.
        /// </summary>
        public const int GC_OPEN_FUNC_LIST = 1603;	// 开放功能列表
        public const int GC_OPEN_NEW_FUNC_LIST = 1604;	// 新开放功能列表
        public const int GC_LEVEL_UP = 1605;        // 升级
        public const int GC_CONDITION_CHAR_FUNC_STATES = 1606;//开启触发状态列表
        public const int CG_OTHER_CHARACTER_INFO = 1607;	// 别人角色信息
        public const int GC_OTHER_CHARACTER_INFO = 1608;	// 别人角色详细信息
        public const int CG_SET_ICON = 1609;	            // 修改玩家头像
        public const int CG_GIFT_CODE = 1610;	            // 领取指定礼包码礼包
        public const int CG_EXPANDPOINTS_INFO = 1611;   // 经验扩充通行证 
        public const int GC_EXPANDPOINTS_INFO = 1612; 	// 扩充经验回复
        public const int CG_GET_EXPANDPOINTS = 1613; 	// 取得扩充经验


        /// <summary>
        /// The ids 1614 and 1615 close the 1551 block, and the next block starts at 1901.
        /// </summary>
        public const int GC_ZERO_TIME = 1614;	// 通知重置每日数据
        public const int GC_DROP_TIPS = 1615;   // 获得了什么，飘字提示
		
		//武将
		public const int GC_HERO_INFO = 1901;		// 武将信息
		/// <summary>
		/// The hero block opens at 1901 with two notifications. It runs up to 2016, which stays
		/// below the chat block at 2251, so new hero ids fit after 2016.
		/// </summary>
		public const int GC_HERO_LIST = 1902;		// 武将列表

		/// <summary>
		/// Hire and fire have no GC_ replies named after them. The hero-change notifications
		/// GC_HERO_DELETE (1924), GC_HERO_ADD (1984) and GC_HERO_DEL (1985) are separate ids
		/// elsewhere in this block.
		/// </summary>
		public const int CG_HIRE_HERO = 1903;		//雇用武将					
		public const int CG_FIRE_HERO = 1904;		//解雇武将

		/// <summary>
		/// Three manage-panel pairs follow on consecutive values, each with an odd request and an
		/// even reply: 1905/1906, 1907/1908 and 1909/1910.
		/// </summary>
		public const int CG_SHOW_HERO_MANAGE_PANEL = 1905;		// 显示武将管理列表界面
		public const int GC_SHOW_HERO_MANAGE_PANEL = 1906;		// 武将管理列表

		public const int CG_SHOW_HERO_INFO_ON_MANAGE_PANEL = 1907;	// 在武将管理列表界面上显示武将信息
		public const int GC_SHOW_HERO_INFO_ON_MANAGE_PANEL = 1908;	

		public const int CG_SHOW_HIREABLE_HERO_MANAGE_PANEL = 1909;		// 显示武将管理列表界面(可聘用武将)
		public const int GC_SHOW_HIREABLE_HERO_MANAGE_PANEL = 1910;		// 武将管理列表(可聘用武将)

		public const int CG_HERO_EQUIP_INFO = 1911;								// 武将装备信息	
		public const int GC_HERO_EQUIP_INFO = 1912;		

		public const int CG_RECURIT_HERO = 1913;		// 招募武将	

		//聘用武将
		public const int CG_REQUEST_TAVERN_HERO_LIST = 1914;	// 客户端请求列表
		/// <summary>
		/// One request, CG_REQUEST_TAVERN_HERO_LIST at 1914, is followed by three list ids, 1915 to
		/// 1917. Two more tavern lists come later at 1965 and 1966.
		/// </summary>
		public const int GC_TAVERN_CIVIL_HERO_LIST = 1915;		// 入职书院（武将列表都是通过找旅馆的功能显示的）
		public const int GC_TAVERN_HERO_UPDATE = 1916;			// 刷新入职书院
		public const int GC_TAVERN_MILITARY_HERO_LIST = 1917;	// 入职旅店

		public const int CG_REQUEST_ALL_RAID_HERO_NAME_LIST = 1918;	// 请求所有关卡武将列表
		public const int GC_ALL_RAID_HERO_NAME_LIST = 1919;		// 所有关卡武将列表

		/// <summary>
		/// The banquet ids put both requests first, at 1920 and 1921, then the info reply at 1922
		/// and the result at 1923. Each reply sits two above the request whose name it shares.
		/// </summary>
		public const int CG_REQUEST_BANQUET_INFO = 1920; // 请求武将宴信息
		public const int CG_START_BANQUET = 1921; // 武将宴摇骰子
		public const int GC_BANQUET_INFO = 1922; // 武将宴信息
		public const int GC_BANQUET_RESULT = 1923;	// 返回武将宴结果

		/// <summary>
		/// GC_HERO_DEL at 1985 is a different value, even though both names speak of removing a
		/// hero. A switch must list both values to react to either.
		/// </summary>
		public const int GC_HERO_DELETE = 1924; // 武将删除通知

        /// <summary>
        /// The army stop-move pair sits inside the hero block, with the GC_ id (1925) one below the
        /// CG_ id (1926).
        /// </summary>
        public const int GC_STOP_MOVE = 1925;	// 军队停止移动
        public const int CG_STOP_MOVE = 1926;	// 停止军队移动

        /// <summary>
        /// Four recruit requests, 1927 to 1930, are followed by a single GC_ id at 1931 and no
        /// other recruit reply.
        /// </summary>
        public const int CG_SPEED_RECRUIT = 1927;		// 请求加速
        public const int CG_START_RECRUIT = 1928;		// 开始招募
        public const int CG_STOP_RECRUIT = 1929;		// 停止加速
        public const int CG_USEGOLD_SPEED_RECRUIT = 1930;		// 魔钻加速
        public const int GC_SPEED_RECRUIT = 1931;		// 加速结果
        public const int GC_HERO_OPEN_FUNC = 1932;      //武将功能开启(新)　
		
		// 武将强化
		public const int CG_HERO_ENHANCE_PANEL = 1933;			// 武将强化面板
        /// <summary>
        /// Enhancement uses a panel pair (1933/1934), then a start request (1935) with its property
        /// reply (1936), then a confirm (1937) or cancel (1938) request. GC_HERO_ENHANCE_RESULT
        /// comes later at 1942, after the 1939 to 1941 group.
        /// </summary>
        public const int GC_HERO_ENHANCE_PANEL = 1934;			// 武将强化面板
        public const int CG_START_HERO_ENHANCE = 1935;			// 强化武将属性	
		public const int GC_HERO_ENHANCE_PROP = 1936;			// 武将强化时属性	
		public const int CG_HERO_ENHANCE_CONFIRM = 1937;		// 武将强化确认
		public const int CG_HERO_ENHANCE_CANCEL = 1938;			// 武将强化取消
		/// <summary>
		/// The extra-property wash has the same start, reply and confirm shape (1939, 1940, 1941)
		/// but no cancel id of its own.
		/// </summary>
		public const int CG_CLEAN_EXTRA_PROP = 1939;			// 洗属性
		public const int GC_CLEAN_EXTRA_PROP = 1940;			// 洗属性
		public const int CG_CLEAN_EXTRA_PROP_CONFIRM = 1941;	// 洗属性确认
		public const int GC_HERO_ENHANCE_RESULT = 1942;	        // 武将强化结果
		// 武将升星
		public const int CG_LEVELUP_STAR_PANEL = 1943;			// 武将升星面板
		/// <summary>
		/// The star-up panel request (1943) and the star-up action (1944) come before either reply,
		/// so GC_LEVELUP_STAR_PANEL (1945) sits two above its same-named request.
		/// </summary>
		public const int CG_LEVELUP_STAR = 1944;				// 武将升星
		public const int GC_LEVELUP_STAR_PANEL = 1945;			// 走马灯升星操作
		public const int GC_LEVELUP_STAR_SUCCESS = 1946;		// 升星成功
		// 武将技能
		public const int CG_RESOLVE_SKILL_BOOK = 1947;			// 分解技能书
		/// <summary>
		/// Using a skill book, the replace panel, its confirm and the replace result run
		/// consecutively from 1948 to 1951.
		/// </summary>
		public const int CG_USE_SKILL_BOOK = 1948;				// 使用技能书
        public const int GC_REPLACE_SKILL_PANEL = 1949;			// 替换技能
        public const int CG_CONFIRM_REPLACE_SKILL = 1950;		// 替换技能确认
        public const int GC_REPLACE_SKILL = 1951;				// 替换技能结果
		// 武将散魄
		public const int CG_DROP_ALLSTAR = 1952;				// 碎魄
		public const int CG_CONFIRM_DROP_ALLSTAR = 1953;		// 碎魄确认
		public const int GC_DROP_ALLSTAR_ALERT = 1954;			// 碎魄弹窗
		public const int CG_CREATE_SKILL_BOOK = 1955;			// 合成技能书
		public const int GC_CREATE_SKILL_BOOK_RESULT = 1956;	// 合成技能书结果
		// 聘用武将
		public const int CG_TAVERN_HERO_TEMP_LIST = 1957;		// 请求临时列表
		/// <summary>
		/// This stretch is not strictly paired. The ids 1957/1958, 1959/1960, 1961/1962 and
		/// 1963/1964 go request then reply, while 1965, 1966 and 1967 are GC_ ids with no request.
		/// </summary>
		public const int GC_TAVERN_HERO_TEMP_LIST = 1958;		// 武将管理列表（聘用中的武将）
        public const int CG_VIEW_HERO_DETAIL  = 1959;           // 请求查看武将详情
        public const int GC_HERO_DETAIL = 1960;                 // 查看武将详情结果
		public const int CG_RANDOM_HERO = 1961;					// 随机武将
		public const int GC_RANDOM_HERO_RESULT = 1962;			// 随机武将结果
		public const int CG_RANDOM_HERO_PANEL = 1963;			// 随机武将面板
		public const int GC_RANDOM_HERO_PANEL = 1964;			// 随机武将面板
		public const int GC_TAVERN_HIREABLE_HERO_LIST = 1965;	// 可聘用武将
		public const int GC_TAVERN_FIRED_HERO_LIST = 1966;		// 遣散武将
		public const int GC_TAVERN_FIRED_HERO = 1967;			// 遣散武将
		// 武将官职
		public const int CG_OFFICIAL_PANEL = 1968;				// 武将官职面板
		public const int GC_OFFICIAL_PANEL = 1969;				// 武将官职面板
		public const int CG_EQUIP_OFFICIAL_ITEM = 1970;			// 装备官职
		public const int CG_OFFICIAL_LEVEL_UP = 1971;			// 武将升级
		public const int CG_OFFICIAL_ITEM_FORMULA = 1972;		// 官职前往配方
		public const int GC_OFFICIAL_ITEM_FORMULA = 1973;		// 官职前往配方
		public const int CG_OFFICIAL_ITEM_MERGE = 1974;			// 官职合成
		public const int GC_OFFICIAL_ITEM_MERGE_SUCCESS = 1975;	// 官职合成成功

		/// <summary>
		/// From 1976 to 1988, each even value is a CG_ request with its reply on the next odd
		/// value. GC_HERO_ADD at 1984 is the only even GC_ value in the run, and CG_HERO_EXTEND
		/// (1988) has no reply id.
		/// </summary>
		public const int CG_HEROS = 1976;						// 请求武将属性和武将列表
		public const int GC_HEROS = 1977;						// 请求武将属性和武将列表
		public const int CG_HERO_STRENGTH = 1978;				// 请求武将点力面板相关
		public const int GC_HERO_STRENGTH_SUCC = 1979;			// 返回武将点力相关
		public const int CG_HERO_IMPROVE = 1980;				// 请求武将提升面板相关
		public const int GC_HERO_IMPROVE_SUCC = 1981;			// 返回武将提升相关
		public const int CG_HERO_LOCK = 1982;					// 请求武将上锁
		public const int GC_HERO_LOCK_SUCC = 1983;				// 返回武将上锁
		public const int GC_HERO_ADD = 1984;					// 返回武将增加
		public const int GC_HERO_DEL = 1985;					// 返回武将删除
		public const int CG_HERO_COMPOSE = 1986;				// 请求武将解雇
		public const int GC_HERO_COMPOSE_SUCC = 1987;			// 返回武将解雇
		public const int CG_HERO_EXTEND = 1988;					// 请求武将普通面板容量扩展
		// 名将府
		public const int CG_TOP_HERO_GIVE_GIFT = 1989;			// 名将赠送
		public const int GC_TOP_HERO_GIVE_GIFT_RESULT = 1990;	// 返回赠送结果
		public const int CG_TOP_HERO_SWITCH_GOODILITY = 1991;	// 名将赠送好感度开关
		public const int GC_TOP_HERO_SWITCH_GOODILITY_RESULT = 1992; // 返回名将赠送好感度开关结果
		public const int CG_TOP_HERO_LIST = 1993;				// 名将请求
		public const int GC_TOP_HERO_LIST_RESULT = 1994;		// 返回名将结果
		public const int CG_HERO_SELL = 1995;					// 请求卖出武将
		public const int GC_HERO_SELL_RESULT = 1996;			// 返回武将卖出结果
		// 武将培养
		public const int CG_REQ_TRAIN_HERO_INFO = 1997;			// 请求培养武将信息
		public const int GC_TRAIN_HERO_INFO = 1998;				// 返回培养武将信息
		/// <summary>
		/// Training has one info pair, 1997/1998, then three requests from 1999 to 2001 to start,
		/// save or drop a result. None of the three has a GC_ id.
		/// </summary>
		public const int CG_START_TRAIN_HERO = 1999;			// 请求培养武将属性值
		public const int CG_SAVE_TRAIN_RESULT = 2000;			// 请求替换武将培养属性值
		public const int CG_DROP_TRAIN_RESULT = 2001;			// 请求放弃武将培养属性值
		// 武将命魂
		public const int CG_REQ_HERO_FATE = 2002;				// 请求武将命魂所有信息
		public const int GC_HERO_FATE_INFO = 2003;				// 返回武将命魂所有信息（命魂列表，数量等）
		public const int CG_USE_FATE_ITEM = 2004;				// 请求使用命魂道具开命魂格子
		// 武将图谱
		public const int CG_HERO_ATLAS = 2005;					// 请求武将图谱所有武将信息
		public const int GC_HERO_ATLAS = 2006;					// 返回武将图谱所有武将信息
		public const int GC_HERO_SPIRIT_UPDATE = 2007;			// 武将图谱增加总体投资值改变
		// 武将觉醒
		public const int CG_HERO_AWAKE_INFO = 2008;				// 请求武将觉醒面板信息
		/// <summary>
		/// The awakening ids alternate loosely. The panel pair is 2008/2009, and the item requests
		/// 2011 and 2013 have replies at 2012 and 2014.
		/// </summary>
		public const int GC_HERO_AWAKE_INFO = 2009;				// 武将觉醒面板直接信息
		public const int CG_HERO_AWAKE_OPTION = 2010;			// 请求选择武将属性
		public const int CG_HERO_ADD_AWAKE_ITEM = 2011;			// 加载武将觉醒道具
		public const int GC_HERO_AWAKE_ITEM_LIST = 2012;		// 返回武将觉醒道具列表
		public const int CG_HERO_AWAKE_ITEM_MARK = 2013;		// 请求武将道具状态设置
		public const int GC_HERO_AWAKE_ITEM_MARK_SUCC = 2014;	// 返回武将道具状态设置
		/// <summary>
		/// This pair uses the same base name for the request and the reply, so only the prefix
		/// tells the two values apart.
		/// </summary>
		public const int CG_HERO_STAGE_UPGRADE = 2015;			// 请求武将提升阶层
		public const int GC_HERO_STAGE_UPGRADE = 2016;			// 武将提升阶层返回

		//chat 聊天
		public const int GC_CHAT_CHANNEL_LIST = 2251; // 聊天频道列表
		/// <summary>
		/// The chat block starts at 2251, 350 above 1901. Player lookups exist twice: this block's
		/// 2255/2256 pair and the role-info ids 2257/2259.
		/// </summary>
		public const int CG_CHAT_CHANNEL_CHANGE = 2252; // 聊天频道
		public const int CG_CHAT_MSG = 2253; // 发送聊天
		public const int GC_CHAT_MSG = 2254; // 聊天消息
		public const int CG_REQUEST_CHAT_PLAYER_INFO = 2255; // 请求聊天玩家信息
		public const int GC_CHAT_PLAYER_INFO_RESULT = 2256; // 返回聊天玩家信息结果
		/// <summary>
		/// The role-info and voice lookups interleave. Their requests are at 2257 and 2258 and
		/// their results at 2259 and 2260 in the same order, so each result is two above its
		/// request.
		/// </summary>
		public const int CG_REQ_ROLE_INFO_MSG = 2257; // 聊天查看玩家信息
		public const int CG_REQ_VOICE_MSG = 2258; // 聊天查看语音消息
		public const int GC_ROLE_INFO_RESULT = 2259; // 返回查看玩家信息结果
		public const int GC_VOICE_RESULT = 2260; // 返回查看语音消息
		public const int GC_CHAT_DETAIL_INFOS = 2261; // 聊天频道信息

		// ================ 场景,城建界面 ======================= //
		public const int CG_SHOW_SCENE_LIST = 2601;		// 显示城市列表界面
		/// <summary>
		/// In the scene block starting at 2601, only the list ids form an adjacent pair.
		/// CG_CLICK_SCENE and CG_CLICK_SCENE_FUNC have no GC_ id named after them.
		/// </summary>
		public const int GC_SHOW_SCENE_LIST = 2602;		// 城市列表
		public const int CG_CLICK_SCENE = 2603;			// 点击城市头像

		public const int GC_SHOW_CITY_SCENE_DLG = 2604; // 显示城市界面
		public const int CG_CLICK_SCENE_FUNC = 2605; // 在城市界面点击功能
		
		/// <summary>
		/// CG_ENTRY_SCENE (2606) and CG_ENTER_SCENE (1218) differ by one word and are separate
		/// values.
		/// </summary>
		public const int CG_ENTRY_SCENE = 2606; // 进入场景
		public const int GC_SEASON_INFO = 2607; // 季节

		public const int GC_SHOW_FARM_SCENE_DLG = 2608; // 显示家园界面
		// ============================================ //

		public const int GC_RAID_INFO = 2609; // 关卡信息
		/// <summary>
		/// GC_RAID_INFO (2609) and the raid-block GC_RAID (9962) are different ids, despite both
		/// naming raids.
		/// </summary>
		public const int CG_JOIN_RAID = 2610; // 参加关卡

		//item 物品
		public const int GC_ITEM_UPDATE = 2951; // 背包物品更新
		/// <summary>
		/// The item block starts at 2951 and runs to 3042, below the quest block at 3301. It holds
		/// the bag, equipment, gem, awakening and fashion ids.
		/// </summary>
		public const int CG_DROP_ITEM = 2952; // 请求丢弃物品
		public const int CG_MOVE_ITEM = 2953; // 移动物品
		public const int CG_REQ_BAGINFO = 2954; // 请求背包信息
		public const int CG_SPLIT_ITEM = 2955; // 分割物品
		public const int CG_TIDY_BAG = 2956; // 背包整理请求
		public const int GC_RESET_CAPACITY = 2957; // 重设置背包容量
		public const int GC_SWAP_ITEM = 2958; // 背包交换物品
		public const int GC_BAG_UPDATE = 2959; // 背包更新
		/// <summary>
		/// GC_MOVE_ITEM (2960) shares its base name with CG_MOVE_ITEM (2953), seven values below.
		/// The bag GC_ ids from 2957 to 2961 are gathered after the requests.
		/// </summary>
		public const int GC_MOVE_ITEM = 2960; // 移动物品
		public const int GC_REMOVE_ITEM = 2961; // 移除物品
		public const int CG_USE_ITEM = 2962; // 使用物品
		public const int CG_REQ_ITEM_INFO = 2963; // 查看物品信息
		public const int GC_RES_ITEM_INFO = 2964; // 查看物品信息返回
		public const int GC_ITEM_START_CD = 2965; // 物品道具cd时间设置
		public const int GC_SWITCH_EQUIP = 2966; // 更换装备
		// 武将装备强化
		public const int CG_SHOW_EQUIP_ENHANCE_PANEL = 2967; // 武将装备强化面板数据
		public const int GC_SHOW_EQUIP_ENHANCE_PANEL = 2968;

		/// <summary>
		/// The equipment level-up request at 2969 has its same-named GC_ id far later, at 2979.
		/// </summary>
		public const int CG_LEVEL_UP_EQUIP = 2969; // 强化装备
		public const int CG_LEVEL_DOWN_EQUIP = 2970; // 装备退阶

		/// <summary>
		/// Opening a bag page takes three ids: a cost query (2971), the cost reply (2972), then the
		/// open request (2973), which has no reply. A separate CG_OPEN_CAPACITY exists at 2982.
		/// </summary>
		public const int CG_OPEN_BAG_PAGE_COST = 2971; // 开启背包请求消耗钻石
		public const int GC_OPEN_BAG_PAGE_COST = 2972;
		public const int CG_OPEN_BAG_PAGE = 2973;

		public const int CG_SELL_ITEM = 2974; // 出售物品
		public const int CG_ITEM_FREEZE = 2975; // 锁定武将装备（转移）
		/// <summary>
		/// The name is spelled with a lower-case l in CANCEl, and every reference must use exactly
		/// that spelling. It is the unlock counterpart of CG_ITEM_FREEZE, one value below.
		/// </summary>
		public const int CG_ITEM_CANCEl_FREEZE = 2976; // 取消锁定
        public const int CG_MEDAL_SYNTHETIC = 2977;     //勋章合成
		public const int GC_OPEN_LOTTERY = 2978;		// 模拟开奖
		public const int GC_LEVEL_UP_EQUIP = 2979;		// 装备升级
		public const int GC_SHOW_OPEN_CHEST_RESULT = 2980;	// 显示开宝箱结果
		public const int GC_PRIMBAG_FULL = 2981;		// 背包满后放在初级背包

		public const int CG_OPEN_CAPACITY = 2982;		// 请求开启背包格子数
		public const int CG_BUY_BACK_ITEM = 2983;		// 请求购买回购物品

		public const int CG_USE_TRAINITEM = 2984;		// 请求使用培养道具
		/// <summary>
		/// The wash info request (2985) has its reply GC_WASH_EQUIP_INFO at 2988, with save (2986)
		/// and start (2987) between them. The drop-result request CG_DROP_WASH_RESULT is far off at
		/// 3008.
		/// </summary>
		public const int CG_REQ_WASH_EQUIP_INFO = 2985;	// 请求洗练神兵、秘宝基础属性
		public const int CG_SAVE_WASH_RESULT = 2986;	// 请求替换属性值
		public const int CG_START_WASH_EQUIP = 2987;	// 开始装备洗练
		public const int GC_WASH_EQUIP_INFO = 2988;
		public const int CG_ENHANCE_TREASURE = 2989;	// 请求方晶石强化
		public const int CG_START_WASH_TREASURE = 2990;	// 开始方晶石洗炼
		public const int GC_ENHANCE_TREASURE_SUCC = 2991;	// 方晶石强化成功
		public const int GC_WASH_TREASURE_SUCC = 2992;	// 方晶石洗炼成功
		/// <summary>
		/// Three wash requests, 2993 to 2995, are followed by a single GC_WASH_UPDATE at 2996.
		/// </summary>
		public const int CG_WASH_FREE = 2993;			// 洗练免费
		public const int CG_WASH_GOLD = 2994;			// 洗炼消耗铜钱
		public const int CG_WASH_UPDATE = 2995;			// 洗练有特殊锁定情况，需要更新一下洗炼的次数
		public const int GC_WASH_UPDATE = 2996;	// 洗练修改成功通知
		public const int CG_RECOVE_ITEM_SKILL = 2997;	// 请求回收装备技能

		public const int GC_EQUIP_CHIPS = 2998;			// 传统装备碎片
		public const int GC_EQUIP_CHIP_UPDATE = 2999;	// 传统装备碎片更新
		public const int CG_ENHANCE_EQUIP = 3000;	// 传统装备强化
		public const int GC_ENHANCE_EQUIP_SUCC = 3001;	// 传统装备强化成功

		public const int GC_TREASURE_CHIPS = 3002;		// 方晶石碎片
		public const int GC_TREASURE_CHIP_UPDATE = 3003;// 方晶石碎片更新
		public const int CG_LOCK_ITEM = 3004;			// 物品解锁
		public const int GC_LOCK_ITEM_SUCC = 3005;		// 物品解锁成功
		public const int CG_COMPOSE_ITEM = 3006;		// 物品合成
		public const int GC_COMPOSE_ITEM_SUCC = 3007;	// 物品合成成功

		public const int CG_DROP_WASH_RESULT = 3008;	// 请求放弃洗练属性值
		public const int GC_BAG_CHECK_SIZE = 3009;			// 查询可放入背包格子数

		/// <summary>
		/// The gem ids list all five requests, 3010 to 3014, first. By name, GC_GEM_DESC (3015)
		/// goes with CG_GEM_DESC (3013), and GC_GEM_INFO (3016) goes with CG_GEM_INFO (3014).
		/// </summary>
		public const int CG_GEM_COMPOUND = 3010;        // 宝石合成
		public const int CG_GEM_INLAY = 3011;           // 宝石镶嵌
		public const int CG_GEM_TEARDOWN = 3012;        // 宝石拆卸
		public const int CG_GEM_DESC = 3013;    // 请求宝石描述
		public const int CG_GEM_INFO = 3014;    // 请求宝石镶嵌界面信息
		public const int GC_GEM_DESC = 3015;    // 返回宝石描述
		public const int GC_GEM_INFO = 3016;    // 返回宝石镶嵌界面信息


		public const int GC_BAG_UPDATE_EXT = 3017; // 背包附加改动
		/// <summary>
		/// From 3018 to 3023, each even CG_ id has its GC_ result on the next odd value.
		/// </summary>
		public const int CG_EQUIP_REFINE = 3018;
		public const int GC_EQUIP_REFINE_RESULT = 3019;
		public const int CG_SELL_EQUIP = 3020;	// 出售传统装备
		public const int GC_SELL_EQUIP_RESULT = 3021;
		public const int CG_SELL_TREASURE = 3022;	// 出售方晶石
		public const int GC_SELL_TREASURE_RESULT = 3023;

		// 物品觉醒
		public const int CG_AWAKE_ITEM_INFO = 3024;			// 请求物品觉醒面板尝试
		public const int GC_AWAKE_ITEM_INFO = 3025;			// 物品觉醒信息
		public const int GC_AWAKE_ITEM_UPDATE = 3026;		// 物品觉醒/投资界面元素更新
		public const int CG_AWAKE_ITEM_DECOMPOSE = 3027;	// 分解魄晶
		public const int CG_AWAKE_ITEM_COMPOSE_RECURSION = 3028; // 智能合成

		/// <summary>
		/// In this group each reply is the next value after its request: 3029 to 3030, 3032 to 3033
		/// and 3034 to 3035. CG_EQUIP_AVATAR (3031) has no reply.
		/// </summary>
		public const int CG_ENHANCE_AVATAR  = 3029;     //强化时装
        public const int GC_ENHANCE_AVATAR = 3030;     //强化时装

        public const int CG_EQUIP_AVATAR = 3031;     //时装穿戴

        public const int CG_TREASURE_CASTING = 3032;     //强化时装
        public const int GC_TREASURE_CASTING_SUCC = 3033;     //强化时装

        public const int CG_TREASURE_SMELTING = 3034;     //洗练时装
        public const int GC_TREASURE_SMELTING_SUCC = 3035;     //洗练时装

		/// <summary>
		/// The reborn flow uses a query (3036), a reply listing what can be reborn (3037), and the
		/// action request (3038), which has no result id.
		/// </summary>
		public const int CG_REQ_REBORN_AVATAR = 3036;								// 请求时装重生
		public const int GC_REBORN_AVATAR_GETS = 3037;								// 时装重生返回可重生属性
		public const int CG_REBORN_AVATAR = 3038 ;								// 重生时装

		/// <summary>
		/// The growth and star-up ids pair each odd request with the next even success id:
		/// 3039/3040 and 3041/3042.
		/// </summary>
		public const int CG_EQUIP_STAR_ADD_EXP = 3039;	// 玉佩、神兵培养增加经验
		public const int GC_EQUIP_STAR_ADD_EXP_SUCC = 3040;	// 玉佩、神兵培养成功
		public const int CG_EQUIP_STAR_UP = 3041;	// 玉佩、神兵升星
		public const int GC_EQUIP_STAR_UP_SUCC = 3042;	// 玉佩、神兵升星成功
		//quest 任务
		public const int CG_RECEIVE_QUEST_BONUS = 3301;			//受取任务报酬
		/// <summary>
		/// The quest block starts at 3301. By name, the bonus request (3301) goes with
		/// GC_QUEST_BONUS_RECEIVE_SUCCESS (3303), and the list request (3302) goes with
		/// GC_QUEST_LIST (3305).
		/// </summary>
		public const int CG_REQUEST_QUEST_LIST = 3302;			//请求任务列表
		public const int GC_QUEST_BONUS_RECEIVE_SUCCESS = 3303;	//受取任务报酬成功
		public const int GC_QUEST_FINISH = 3304;				//任务完成
		public const int GC_QUEST_LIST = 3305;					//任务列表
		public const int GC_QUEST_REFRESH_COUNT = 3306;			//刷新托付任务次数
		public const int GC_QUEST_ACCEPT_NEW = 3307;			//接受托付任务
		
		//mission任务副本
		public const int CG_ENTER_MISSION_STAGE = 4001;		// 进入任务副本
		/// <summary>
		/// The mission block starts at 4001, which is 700 above 3301, twice the 350 step between
		/// most earlier block starts.
		/// </summary>
		public const int GC_ENTER_MISSION_STAGE = 4002;		// 进入任务副本
		public const int CG_SHOW_ENEMY_RECORD = 4003;		// 复仇记录
		public const int GC_SHOW_ENEMY_RECORD = 4004;		// 复仇记录
		public const int CG_ATTACK_ENEMY = 4005;			// 复仇
		public const int CG_SHOW_TEAM_PANEL = 4006;			// 组队面板
		public const int GC_SHOW_TEAM_PANEL = 4007;			// 组队面板
		public const int CG_CREATE_TEAM = 4008;				// 创建队产
		public const int CG_JOIN_TEAM = 4009;				// 加入队伍
		public const int CG_EXIT_TEAM = 4010;				// 离开队伍
		public const int CG_OPERATE_TEAM_MEMBER = 4011;		// 操作队伍成员
		public const int GC_TEAM_UPDATE = 4012;				// 队伍更新
		public const int CG_TEAM_ATTACK_ENEMY = 4013;		// 组队击杀
		public const int GC_TEAM_ATTACK_ENEMY = 4014;		// 组队击杀
		public const int CG_GET_MISSION_BONUS = 4015;		// 领取任务副本奖励
		public const int GC_GET_MISSION_BONUS = 4016;		// 领取任务副本奖励
		/// <summary>
		/// Forced attacks reuse the price-check shape from 1597 to 1599: ask the price (4017),
		/// receive it (4018), then act (4019).
		/// </summary>
		public const int CG_CHECK_FORCE_ATTACK_PRICE = 4017;// 请求强行击杀开销
		public const int GC_CHECK_FORCE_ATTACK_PRICE = 4018;// 返回强行击杀开销
		public const int CG_FORCE_ATTACK_ENEMY = 4019;		// 强行击杀
		public const int CG_SHOW_MISSION_TARGET_PANEL = 4020;	// 显示任务目标
		public const int GC_SHOW_MISSION_TARGET_PANEL = 4021;	// 显示任务目标
		/// <summary>
		/// The drop query (4022) and the pick request (4023) are both followed by one GC_ list id
		/// at 4024.
		/// </summary>
		public const int CG_QUERY_MISSION_DROP = 4022; // 查询生铁城下落
		public const int CG_PICK_MISSION_DROP = 4023;  // 拾取生铁城掉落
		public const int GC_MISSION_DROP_LIST = 4024;  // 生铁城掉落列表
		public const int GC_LEGION_MISSION_STATE = 4025; // 军团副本未开放

		/// <summary>
		/// The array ids start at 4054, 53 above the mission block's 4001, a smaller step than the
		/// usual 350.
		/// </summary>
		public const int CG_SHOW_ARRAY_PANEL = 4054;	// 显示阵法面板
		public const int GC_SHOW_ARRAY_PANEL = 4055;	// 显示阵法面板
		public const int CG_MOVE_HERO_IN_ARRAY = 4056;	// 移动阵型中武将位置
		public const int CG_SET_DEFAULT_ARRAY = 4057;	// 设定为出战阵法
		public const int CG_SET_ARRAY_COMMANDER = 4058;	// 设定阵法主将

		//prize	奖励
		public const int CG_PRIZE_PLATFORM_LIST = 4404;        // 请求平台总奖励列表
		/// <summary>
		/// The prize block starts at 4404. From 4404 to 4427, each even request has its reply on
		/// the next odd value.
		/// </summary>
		public const int GC_PRIZE_PLATFORM_LIST = 4405;        // 返回平台总奖励列表

		public const int CG_PRIZE_PLATFORM_GET = 4406;  // 请求领取平台总奖励
		public const int GC_PRIZE_PLATFORM_GET_SUCCESS = 4407;    // 领取平台总奖励成功


		public const int CG_PRIZE_USER_LIST = 4408;        // 请求玩家总奖励（战斗、充值等奖励）列表
		public const int GC_PRIZE_USER_LIST = 4409;        // 返回玩家总奖励（战斗、充值等奖励）列表

		public const int CG_PRIZE_USER_GET = 4410;  // 请求领取玩家总奖励（战斗、充值等奖励） 
		public const int GC_PRIZE_USER_GET_SUCCESS = 4411;    // 领取玩家总奖励成功

		public const int CG_TIME_PRIZE_LIST = 4412;        // 请求领取时间段奖励
		public const int GC_TIME_PRIZE_LIST = 4413;        // 返回时间段奖励列表

		public const int CG_TIME_PRIZE_GET = 4414;  // 请求领取时间段奖励
		public const int GC_TIME_PRIZE_GET_SUCCESS = 4415;    // 领取时间段奖励成功

		public const int CG_CONTINUOUSLY_PRIZE = 4416;      // 请求连续登录奖励信息
		public const int GC_CONTINUOUSLY_PRIZE = 4417;      // 返回连续登录奖励信息

		public const int CG_CONTINUOUSLY_PRIZE_GET = 4418;      // 领取连续登录奖励
		public const int GC_CONTINUOUSLY_PRIZE_GET_SUCCESS = 4419;     // 领取连续登录奖励成功

		public const int CG_REQUEST_DAILY_BONUS = 4420; //请求是否领取每日奖励
		public const int GC_NOTICE_DAILY_BONUS = 4421;  //通知可领取每日奖励
		public const int CG_ASK_DAILY_BONUS = 4422;     //领取每日奖励
		public const int GC_ASK_DAILY_BONUS = 4423;     //领取每日奖励结果

		public const int CG_PRIZE_LIST = 4424;             //请求奖励列表，领取奖励　
		public const int GC_PRIZE_LIST = 4425;             //返回奖励列表
		public const int CG_GET_PRIZE = 4426;              //请求领取奖励
		public const int GC_GET_PRIZE = 4427;              //领取奖励结果

		/// <summary>
		/// The king reward ids break that pattern. The two requests at 4428 and 4429 come first,
		/// then their results at 4430 and 4431 in the same order, so each result is two above its
		/// request.
		/// </summary>
		public const int CG_GET_KING_REWARD = 4428;		//请求领取王位争夺奖励
		public const int CG_REQUEST_KING_REWARDS = 4429;		//请求领取王位争夺奖励
		public const int GC_GET_KING_REWARD_RESULT = 4430;		//请求领取王位争夺奖励结果
		public const int GC_KING_REWARDS = 4431;		//请求领取王位争夺奖励

		/// <summary>
		/// The next two requests get replies in the opposite order. The list request at 4433 has
		/// its list id at 4434, while the claim request at 4432 has its result at 4435.
		/// </summary>
		public const int CG_GET_TENCENT_PRIZE = 4432;       // 请求领取腾讯特权库奖励
		public const int CG_GET_TENCENT_PRIZE_LIST = 4433;       // 请求刷新腾讯特权库优惠列表
		public const int GC_TENCENT_PRIZE_LIST = 4434;       // 返回腾讯特权库优惠列表
		public const int GC_GET_TENCENT_PRIZE_RESULT = 4435;       // 返回请求领取腾讯特权库奖励结果

		/// <summary>
		/// These ids from 4436 form another general prize family, separate from
		/// CG_PRIZE_LIST/CG_GET_PRIZE at 4424 to 4427. GC_ADD_PRIZE (4440) has no request.
		/// </summary>
		public const int CG_PRIZES = 4436;              //奖励
		public const int GC_PRIZES = 4437;          //奖励列表
		public const int CG_RECIEVE_PRIZE = 4438;          //领取奖励
		public const int GC_RECIEVE_PRIZE_SUCC = 4439;     //领取奖励成功
		public const int GC_ADD_PRIZE = 4440;              //新增奖励

		//tooltip 小贴士
		public const int CG_TOOLTIPS_SHOW = 4754;	// 请求显示道具、狩猎tips
		/// <summary>
		/// One tooltip request (4754) is followed by two GC_ ids, 4755 for items and 4756 for
		/// hunting, so a handler needs both values.
		/// </summary>
		public const int GC_TOOLTIPS_ITEM_SHOW = 4755;	// 返回显示道具信息
		public const int GC_TOOLTIPS_HUNT_SHOW = 4756;	// 返回显示狩猎信息（包括活动模式怪物信息）

		//config 配置			
		public const int CG_GAMECONFIG_PLANE = 4807;//请求大厅配置		
		/// <summary>
		/// The config block starts at 4807, 53 above 4754. CG_GAMECONFIG_UPDATE (4809) has no reply
		/// id.
		/// </summary>
		public const int GC_GAMECONFIG_PLANE = 4808;//大厅配置   
		public const int CG_GAMECONFIG_UPDATE = 4809;//请求修改大厅配置

		//sys_activity 系统活动
		public const int GC_UPDATE_SYS_ACTIVITY = 4860;		// 系统活动开启关闭

		//Battle 战斗
		public const int CG_START_PVE_BATTLE = 5210;	// 遭遇敌人触发的角色与PVE NPC的战斗请求
		/// <summary>
		/// Only the PVE request has a GC_ start id named after it. The PVP request (5212) has none,
		/// and the role-data (5213) and record (5214) ids carry no PVE or PVP tag.
		/// </summary>
		public const int GC_PVE_BATTLE_START = 5211;	// 服务器战斗开始通知
		 
		public const int CG_START_PVP_BATTLE = 5212;	// PVP请求
		 
		public const int GC_BATTLE_ROLE_DATA = 5213;	// 战斗角色数据
		public const int GC_BATTLE_RECORD = 5214;		// 战报

		//area 城建
		public const int CG_ENTER_AREA = 5560; // 进入城建界面
		/// <summary>
		/// This area block, starting at 5560, is a building-upgrade family separate from
		/// CG_UPGRADE_BUILDING (1587) and the main-scene upgrade ids near 9927.
		/// </summary>
		public const int CG_SPEEDUP_UPGRADE_BUILDING = 5561; // 加速建筑升级
		public const int CG_QUICK_FINISH_BUILDING_UPGRADE = 5562; // 快速完成建筑升级，使用VIP功能
		public const int CG_START_AUTO_UPGRADE = 5563; // 自动升级
		public const int CG_STOP_AUTO_UPGRADE = 5564; // 停止自动升级
		public const int GC_AREA_BUILDING_LIST = 5565; // 更新建筑筹码列表
		public const int GC_AREA_LIST = 5566; // 获取城建界面详细信息
		public const int GC_BUILDING_INFO_UPDATE = 5567; // 建筑状态更新
		public const int GC_BUILDING_UPGRADE_QUEUE = 5568; // 升级队列
		/// <summary>
		/// GC_AREA_LIST (5566) shares its base name with this request (5569), which sits three
		/// values above it.
		/// </summary>
		public const int CG_GET_AREA_LIST = 5569; // 获取城建界面详细信息
		public const int CG_REQUEST_UPGRADE_QUEUE = 5570; // 请求获取升级队列
		/// <summary>
		/// The income-mode requests 5571 and 5572 are followed by GC_ ids at 5573 (update) and 5574
		/// (list). The list reply has the higher value even though its request is the lower one.
		/// </summary>
		public const int CG_REQUEST_INCOME_MODE_LIST = 5571; // 请求税收模式
		public const int CG_CHANGE_INCOME_MODE = 5572; // 请求改变税收调
		public const int GC_AREA_INCOME_MODE_UPDATE = 5573; // 改变税收模式
		public const int GC_INCOME_MODE_LIST = 5574; // 税收模式列表
		public const int GC_BUILDING_SPEEDUP = 5575; // 加速建筑
		public const int GC_BUILDING_ADD_CHARACTER_EXP = 5576; // 增加角色经验

		//train 培训工作
		public const int CG_END_TRAINING = 5910; // 停止训练
		/// <summary>
		/// The training block puts the stop request (5910) before the start request (5911).
		/// </summary>
		public const int CG_START_TRAINING = 5911; // 开始训练
		public const int GC_UPDATE_TRAIN = 5912; // 进行更新
		public const int GC_END_ACCOUNT = 5913; // 训练进行结束
		public const int GC_TRAIN = 5914; // 培训信息
		/// <summary>
		/// This request (5915) sits one above GC_TRAIN (5914), the id that shares its base name.
		/// </summary>
		public const int CG_TRAIN = 5915; // 请求培训信息
		public const int GC_TRAIN_ADDEXP = 5916; // 完成获得经验提示		


		//shop 商城
		public const int CG_BUY_SHOP_ITEM = 6260;
		/// <summary>
		/// In the shop block, numeric order says nothing about which id is the request.
		/// CG_SHOP_INFO (6265) is above GC_SHOP_INFO (6261), and CG_SHOP_UPDATE (6266) is above
		/// GC_SHOP_UPDATE (6263).
		/// </summary>
		public const int GC_SHOP_INFO = 6261;			// 商店信息
		public const int GC_SHOPITEM_UPDATE = 6262;
		public const int GC_SHOP_UPDATE = 6263;			// 商店刷新
		public const int CG_REFRESH_SHOP = 6264;
		public const int CG_SHOP_INFO = 6265;			// 商店信息
		public const int CG_SHOP_UPDATE = 6266;			// 商店刷新
		public const int GC_UPDATE_CD = 6267;			// 刷新CD

		public const int CG_CLEAR_CD = 6268;            // 清除刷新CD(使用钻石)

		/// <summary>
		/// From 6269 to 6274 the usual order returns: each odd request is followed by its even
		/// result.
		/// </summary>
		public const int CG_GOODS_LIST = 6269;          // 商品列表
		public const int GC_GOODS_LIST_RESULT = 6270;   // 商品列表结果
		public const int CG_BUY_GOODS = 6271;           // 购买商品
		public const int GC_BUY_GOODS_RESULT = 6272;    // 购买商品结果
		public const int CG_REFRESH_X_SHOP = 6273;      // 刷新XX商店
		public const int GC_REFRESH_X_SHOP_RESULT = 6274;   // 刷新XX商店结果

		//军世宝库
		public const int CG_REQ_SIMPLE_STORE = 6275;   //请求军世宝库面板
		/// <summary>
		/// The store block, from 6275 to 6277, has a panel request, a refresh id and a buy request
		/// with no result id.
		/// </summary>
		public const int GC_REFRESH_SIMPLE_STORE = 6276;   //刷新军世宝库
		public const int CG_REQ_SIMPLE_STORE_BUY = 6277;   //请求购买军世宝库物品

		//Palace 宫殿
		public const int CG_ATTACK_PALACE = 6610; // 攻略宫殿
		/// <summary>
		/// Most palace replies are not adjacent to their requests. Examples are 6611 with 6613,
		/// 6612 with 6614, and CG_OFFICIAL_LIST (6623) with GC_OFFICIAL_LIST (6627).
		/// </summary>
		public const int CG_ENTER_PALACES = 6611; // 进入宫殿界面
		public const int CG_SHOW_PALACE = 6612; // 显示宫殿
		public const int GC_ENTER_PALACES = 6613; // 进入宫殿界面
		public const int GC_SHOW_PALACE = 6614; // 显示宫殿
		public const int CG_APPLY_PALACE = 6615; // 角色申请宫殿
		public const int CG_GIVEUP_PALACE = 6616; // 角色放弃申请宫殿
		public const int GC_UPDATE_PALACES = 6617; // 更新宫殿拥有信息
		public const int CG_APPLY_LIST = 6618; // 请求拥有宫殿角色的申请列表
		public const int GC_APPLY_LIST = 6619; // 拥有宫殿的角色的申请列表
		public const int CG_AGREE_APPLY = 6620; // 拥有宫殿的角色同意申请
		public const int CG_REFUSE_APPLY = 6621; // 拥有宫殿的角色拒接申请
		public const int CG_DELETE_OFFICIAL = 6622; // 拥有宫殿的角色踢出宫殿
		public const int CG_OFFICIAL_LIST = 6623; // 请求宫殿官员列表
		/// <summary>
		/// GC_SALARY (6624) comes one value before the request CG_GET_SALARY (6625).
		/// </summary>
		public const int GC_SALARY = 6624; // 当期工资
		public const int CG_GET_SALARY = 6625; // 领取工资
		public const int CG_GIVEUP_OFFICIAL = 6626; // 放弃官职
		public const int GC_OFFICIAL_LIST = 6627; // 宫殿官员列表
		public const int GC_UPDATE_PALACE_STATE = 6628; // 更新宫殿状态（待选，竞选中等）
		public const int CG_PUBLISH_OFFICIAL_TOKEN = 6629; // 请求发布官印
		public const int CG_RECEIVE_OFFICIAL_TOKEN = 6630; // 领取官印
		public const int GC_NEW_OFFICIAL_TOKEN = 6631; // 有新官印点提示
		public const int GC_OFFICIAL_TOKEN_LIST = 6632; // 官印列表
		public const int GC_OFFICIAL_TOKEN_EXPIRED = 6633; // 官印过期		
		public const int CG_REQUEST_OFFICIAL_TOKEN = 6634; // 请求自己领取的官印
		public const int GC_OFFICIAL_TOKEN = 6635; // 官印兑换码

		//World 大地图
		public const int CG_ENTER_WORLD = 6960; // 开始时同步
		/// <summary>
		/// The world block starts at 6960. After the move pair 6961/6962 come five GC_ updates,
		/// 6963 to 6967, none of which has a request.
		/// </summary>
		public const int CG_START_MOVE = 6961; // 请求开始移动
		public const int GC_START_MOVE = 6962; // 开始移动
		public const int GC_WORLD_CITY_INFO_UPDATE = 6963; // 据点信息
		public const int GC_WORLD_MOVING_HERO_LIST = 6964; // 移动中的玩家武将数据
		public const int GC_WORLD_CHEST_UPDATE = 6965; // 世界地图宝箱视野更新
		public const int GC_WORLD_CITY_UPDATE = 6966; // 据点状态更新
		public const int GC_WORLD_FOG_UPDATE = 6967; // 迷雾更新
		public const int CG_REQUEST_MOVE = 6968; // 请求路径方向指示
		public const int CG_REQUEST_FOG_BATTLE_INFO = 6969; // 迷雾战斗信息
		public const int CG_GET_PROVISION_BONUS = 6970; // 获取军粮奖励
		public const int CG_REQUEST_PROVISION = 6971; // 获取军粮信息
		public const int GC_PROVISION_INFO = 6972; // 军粮信息返回
		public const int CG_REQUEST_WORLD_CITY_EXTRA_INFO = 6973; // 获取地图据点附加信息
		public const int GC_WORLD_CITY_EXTRA_INFO = 6974; // 基础地图据点附加信息
		public const int CG_VIEW_WORLD_BATTLE = 6975; // 世界战报
		/// <summary>
		/// This city-info pair at 6976/6977 is separate from GC_WORLD_CITY_INFO_UPDATE (6963),
		/// which has no CG_ partner.
		/// </summary>
		public const int CG_WORLD_CITY_INFO = 6976; // 据点信息
		public const int GC_WORLD_CITY_INFO = 6977; // 据点信息
		public const int CG_GUARDS_REFRESH_TIME = 6978; // 查看交易中心护商武将刷新时间
		public const int GC_GUARDS_REFRESH_TIME = 6979; // 护商武将刷新时间

		// Black market
		public const int CG_BUY_BAZAAR_ITEM = 7013; // 购买集市商店物品
		/// <summary>
		/// The block starts at 7013, 53 above 6960. Market, bazaar and altar ids interleave, so
		/// CG_REQUEST_BAZAAR_LIST (7015) goes with GC_BAZAAR_LIST (7024) by name.
		/// </summary>
		public const int CG_CLEAR_BLACK_MARKET_CD_TIME = 7014; // 清除交易中心CD
		public const int CG_REQUEST_BAZAAR_LIST = 7015; // 集市列表
		public const int CG_REQUEST_BLACK_MARKET_LIST = 7016; // 交易中心列表
		public const int CG_REQUEST_SACRIFICE_LIST = 7017; // 祭坛列表
		public const int CG_START_SACRIFICE = 7018; // 祭坛祭拜
		public const int GC_BLACK_MARKET_CD_TIME_UPDATE = 7019; // 交易中心刷新时间
		public const int GC_BLACK_MARKET_LIST = 7020; // 交易中心列表
		public const int GC_BUY_BAZAAR_ITEM_RESULT = 7021; // 购买集市商店物品
		public const int GC_SACRIFICE_LIST = 7022; // 祭坛列表信息
		public const int GC_SACRIFICE_RESULT = 7023; // 祭坛祭拜结果
		public const int GC_BAZAAR_LIST = 7024; // 集市列表信息
		public const int CG_BLACK_MARKET_EXCHANGE = 7025; // 交易中心装备购买
		public const int GC_BLACK_MARKET_EXCHANGE = 7026; // 购买装备结果
		/// <summary>
		/// The coupon exchange has single (7029) and batch (7030) requests, then
		/// CG_START_TEN_SACRIFICE (7031), before GC_COUPON_EXCHANGE at 7032.
		/// </summary>
		public const int CG_COUPON = 7027; // 优惠券
		public const int GC_COUPON_PANEL = 7028; // 优惠券
		public const int CG_COUPON_EXCHANGE = 7029; // 优惠券兑换物品
		public const int CG_COUPON_EXCHANGE_BAT = 7030; // 批量优惠券兑换物品
		public const int CG_START_TEN_SACRIFICE = 7031; // 十连祭坛
		public const int GC_COUPON_EXCHANGE = 7032; // 优惠券兑换物品

		//Weapon making
		public const int CG_BUY_WEAPON_BLUEPRINT = 7066; // 购买神兵图纸
		/// <summary>
		/// Weapon making starts at 7066, 53 above 7013. The four requests, 7066 to 7069, come
		/// before the three GC_ ids.
		/// </summary>
		public const int CG_REQUEST_WEAPON_LIST = 7067; // 制造库
		public const int CG_START_MAKE_WEAPON = 7068; // 开始制造
		public const int CG_START_MOLD = 7069; // 开始铸造
		public const int GC_MOLD_STEP_CHANGE = 7070; // 制造状态改变
		public const int GC_WEAPON_LIST = 7071; // 制造库
		public const int GC_WEAPON_INFO_UPDATE = 7072; // 制造信息更新

		// Technology 科技系统
		public const int CG_REQUEST_TECHNOLOGY_LIST = 7119; // 技术接口
		/// <summary>
		/// The technology block starts at 7119, 53 up. Its first request (7119) is followed by two
		/// list ids, one for top-level groups and one for a single group.
		/// </summary>
		public const int GC_TECHNOLOGY_ROOT_LIST = 7120; // 大类科技列表
		public const int GC_TECHNOLOGY_LIST = 7121; // 某大类科技列表
		public const int CG_SELECT_TECHNOLOGY_ROOT_TYPE = 7122; // 选择大类
		public const int GC_TECHNOLOGY_UPGRADE_QUEUE = 7123; // 科技升级队列
		public const int CG_TECHNOLOGY_REQUEST_UPGRADE = 7124; // 请求升级科技
		public const int GC_TECHNOLOGY_INFO_UPDATE = 7125; // 科技信息更新

		// Chest 军功奖励
		public const int CG_RECEIVE_KILL_CHEST_BONUS = 7172; // 品阶奖励
		/// <summary>
		/// The rank block starts at 7172. The three requests come first and the GC_ ids follow from
		/// 7175. CG_REQUEST_COMMON_RANK (7180) and CG_RECEIVE_COMMON_RANK_BONUS (7182) each sit one
		/// below their replies.
		/// </summary>
		public const int CG_RECEIVE_KILL_RANK_BONUS = 7173; // 排行奖励
		public const int CG_REQUEST_KILL_RANK = 7174; // 排行榜
        public const int GC_RECEIVE_KILL_CHEST_BONUS_SUCCESS = 7175;
        public const int GC_RECEIVE_KILL_RANK_BONUS_SUCCESS = 7176;
        public const int GC_OFFICIAL_RANK = 7177;
        public const int GC_KILL_RANK = 7178;
		public const int GC_SELF_OFFICIAL_RANK_INFO = 7179;
		public const int CG_REQUEST_COMMON_RANK = 7180; // 排行榜单个
		public const int GC_COMMON_RANK = 7181;
		public const int CG_RECEIVE_COMMON_RANK_BONUS = 7182; // 排行榜奖励CG
		public const int GC_RECEIVE_COMMON_RANK_BONUS_SUCCESS = 7183; // 排行榜奖励GC

		// Buff 增益与状态系统
		public const int CG_USE_BUFF = 7224; // 使用增益
		/// <summary>
		/// The buff block starts at 7224, 52 above 7172. That is the one step in this stretch that
		/// is not 53, and mail then starts 54 higher at 7278.
		/// </summary>
		public const int GC_BUFF_ADD = 7225; // 武情BUFF加
		public const int GC_BUFF_REMOVE = 7226; // BUFF减
		public const int GC_BUFF_LIST = 7227; // 角色BUFF列表

		//Mail 邮件接口
		public const int CG_DEL_ALL_MAIL = 7278;			// 删除所有系统邮件
		/// <summary>
		/// The mail ids put four requests, 7278 to 7281, first. By name, GC_SEND_MAIL (7285) goes
		/// with CG_SEND_MAIL (7281).
		/// </summary>
		public const int CG_MAIL_LIST = 7279;				// 请求邮件List
		public const int CG_READ_MAIL = 7280;				// 请求阅读邮件
		public const int CG_SEND_MAIL = 7281;				// 发送邮件
		public const int GC_HAS_NEW_MAIL = 7282;			// 邮件提醒
		public const int GC_MAIL_LIST = 7283;				// 玩家的邮件信息列表
		public const int GC_MAIL_UPDATE	= 7284;				// 邮件内容
		public const int GC_SEND_MAIL = 7285;				// 服务器返回发送邮件结果
		public const int GC_DEL_MAIL_SUCCESS = 7286;		// 删除邮件成功

		//order
		public const int CG_IOS_CHARGE_CHECK	= 7628;			//充值验证请求
		/// <summary>
		/// The charge check and charge kinds ids interleave. Their requests are at 7628 and 7629
		/// and their replies at 7630 and 7631, in the same order.
		/// </summary>
		public const int CG_IOS_CHARGE_KINDS	= 7629;			//兑换商品请求
		public const int GC_IOS_CHARGE_CHECK	= 7630;			//充值验证返回
		public const int GC_IOS_CHARGE_KINDS	= 7631;			//兑换商品返回
		public const int CG_CHARGE_EXCHANGE		= 7632;			//充值金额兑换魔钻请求

		/// <summary>
		/// Balance, charge list and pay URL follow one shape. The three requests, 7633 to 7635,
		/// have replies from 7636 to 7638 in matching order, each three above its request.
		/// </summary>
		public const int CG_GET_ACCOUNT_BALANCE	= 7633;			//请求余额
		public const int CG_REQUEST_CHARGE_LIST	= 7634;			//请求充值清单
		public const int CG_REQUEST_PAY_URL		= 7635;			//请求支付网址
		public const int GC_ACCOUNT_BALANCE		= 7636;			//账户余额对象
		public const int GC_CHARGE_LIST			= 7637;			//充值清单
		public const int GC_PAY_URL_RESPONSE	= 7638;			//支付网址应答

        public const int CG_REQUEST_ORDER_ID    = 7639;         //请求订单号
        public const int GC_ORDER_ID            = 7640;         //订单号返回

        public const int CG_REQUEST_TW_MYCARD_CHARGE_INFO = 7641;   //请求台湾mycard充值信息
        public const int GC_TW_MYCARD_CHARGE_INFO         = 7642;   //台湾mycard充值信息返回

        public const int CG_REFRESH_MYCARD_BALLANCE_INFO = 7643;   //刷新台湾mycard充值余额

        /// <summary>
        /// This charge-list pair at 7644/7645 is separate from CG_REQUEST_CHARGE_LIST (7634) and
        /// GC_CHARGE_LIST (7637).
        /// </summary>
        public const int CG_NEW_REQUEST_CHARGE_LIST = 7644;///请求充值清单，传入充值金额 void*/
        public const int GC_NEW_CHARGE_LIST         = 7645;/// 充值清单　void Charge(Array);*/

		//对白 
		public const int CG_REQUEST_DIALOGUE		= 7978;			// 请求对白
		/// <summary>
		/// The dialogue block starts at 7978. Only the plain dialogue request has a content reply.
		/// The battle-fail dialogue request (7980) has no GC_ id of its own.
		/// </summary>
		public const int GC_DIALOGUE_CONTENT		= 7979;			// 对白内容
		public const int CG_REQUEST_BATTLEFAIL_DIALOGUE = 7980;	    // 战败对白
	    
		//新手条
		public const int CG_FINISH_NEWBIE_STEP		= 8328;			// 完成一步
		/// <summary>
		/// CG_FINISH_NEWBIE_STEP (8328) goes with GC_FINISH_NEWBIE_STEP (8330), and the reward
		/// request (8329) goes with its result (8331). Each sits two above its request.
		/// </summary>
		public const int CG_REQUEST_NEWBIE_REWARD	= 8329;			// 请求领奖
		public const int GC_FINISH_NEWBIE_STEP		= 8330;			// 通知完成
		public const int GC_NEWBIE_REWARD_RESULT	= 8331;			// 领奖结果
        /// <summary>
        /// A second set of tutorial requests runs from 8332 to 8334, ending with the same-named
        /// pair 8334/8335.
        /// </summary>
        public const int CG_REQUEST_NEWBIE_BATTLE = 8332;			//请求新手战斗
        public const int CG_FINISH_CURRENT_NEWBIE_STEP = 8333;	//完成当前步骤
        public const int CG_REQUEST_CURRENTNEWBIE = 8334;		//请求所有步骤
        public const int GC_REQUEST_CURRENTNEWBIE = 8335;		//返回所有步骤
	    
		//活动Events
		public const int CG_ADOPT_EVENT				= 8678;			// 领取奖励
		/// <summary>
		/// The events block starts at 8678. GC_ADOPT_EVENT (8683) comes after the loyal-login ids
		/// rather than right after CG_ADOPT_EVENT (8678).
		/// </summary>
		public const int CG_REQUEST_EVENT_INFO		= 8679;			// 请求活动
		public const int GC_UPDATE_EVENT_INFO		= 8680;			// 活动更新Event
		public const int CG_GIVE_LOYAL_REWARD       = 8681;         // 领取累计登录天数奖
        public const int GC_UPDATE_LOYAL            = 8682;         // 累计登录天数更新
        public const int GC_ADOPT_EVENT             = 8683;         // 活动领取成功

        //领取时间奖励
        public const int CG_CLOCK_BONUS                 = 8731;//　领取时间段奖励时 void
        /// <summary>
        /// The clock-bonus block starts at 8731, 53 above 8678. Its draw request (8734) is followed
        /// by the content id 8735.
        /// </summary>
        public const int GC_CLOCK_BONUS_COUNT           = 8732;//　可领取的时间段奖励个数 void*
        public const int GC_CLOCK_BONUS_TIME            = 8733;//　计算出时间 
        public const int CG_DRAW_CLOCK_BONUS            = 8734;//　领取时间段的奖励 Int
        public const int GC_CLOCK_BONUS_CONTENT         = 8735;//　时间段奖励内容

		//活动动态开启
		public const int CG_ALLACTIVITY_GROUPS       =8784;//请求活动 void
		/// <summary>
		/// The activity block starts at 8784, 53 above 8731. GC_ALLACTIVITY_GROUPS (8789) goes with
		/// CG_ALLACTIVITY_GROUPS (8784) by name, five values apart.
		/// </summary>
		public const int CG_ACTIVITY_GROUPS	        =8785;//请求某个活动信息 Int
		public const int CG_ACTIVITYL_RECEIVE 		=8786;//领取货动奖励 Int
		public const int GC_ACTIVITY_GROUPS		    =8787;//活动信息更新 EventList
		public const int GC_ACTIVITYL_UPDATE		=8788;//某个活动信息变化 Event
		public const int GC_ALLACTIVITY_GROUPS		=8789;//请求活动返回 EventList
		
		public const int CG_BUY_FUND                = 8790;//买活动Event, Int
		public const int GC_FUND_INFO               = 8791;

		public const int CG_ACTIVITYL_EXCHANGE		=8792;//活动兑换 Int idx, Int num
		public const int CG_CLIENT_EVENT            =8793;//客户端活动 void
		public const int CG_SPECIAL_ACTIVITYINFO    =8794;// 拆分、扭不、显示、精彩介绍 v nil
		public const int GC_EXPAND_INFO             =8795;// 带有描述的活动
		public const int GC_NEW_GIFT                =8796;// 限时魔翅礼包列表
		public const int CG_BUY_LUCKY_MONEY         =8797;// 购买限时魔翅礼包 i小礼包序号
		public const int GC_LUCKY_MONEY             =8798;
		public const int GC_LUCKY_MONEY_UPDATE      =8799;
		public const int GC_UPDATE_INVEST_CD        =8800;

		/// <summary>
		/// Of the ids from 8801 to 8808, only 8801 and 8802 are requests. The rest are GC_
		/// notifications.
		/// </summary>
		public const int CG_SHOW_EXPEDITION_PANEL  = 8801;				// 请求远征打开/刷新面板
		public const int CG_REQUEST_SELF_COUNTRY_ACTIVITY_RANK= 8802;	// 请求国家榜单
		public const int GC_SELF_COUNTRY_ACTIVITY_RANK	= 8803;			// 国家榜单数据
		public const int GC_GET_RANK_REWARD_SUCCESS		= 8804;			// 叛军积分有领取个人榜
		public const int GC_INVEST_EXP_BONUS			= 8805;			// 开服投资减少减少时间
		public const int GC_ACTIVITY_STOP				= 8806;			// 通知活动结束
        public const int GC_ALLACTIVITY_LIMIT           = 8807;         // 功能模块列表
		public const int GC_FUNC_ACTIVITY_OPEN_STATE	= 8808;			// 精彩活动开启关闭信息

		/// <summary>
		/// The consume-activity requests at 8809, 8812 and 8814 each have their GC_ id one above.
		/// The state update (8811) and the rank update (8817) have no request.
		/// </summary>
		public const int CG_CONSUME_ACTIVITY			= 8809;			// 消费有礼
		public const int GC_CONSUME_ACTIVITY			= 8810;			// 消费有礼
		public const int GC_CONSUME_ACTIVITY_UPDATE_STATE= 8811;		// 消费有积分宝箱状态(已领取，可领取，不可领取)

		public const int CG_CONSUME_ACTIVITY_RANK		= 8812;			// 消费有礼榜单
		public const int GC_CONSUME_ACTIVITY_RANK		= 8813;			// 消费有礼榜单

		public const int CG_CONSUME_ACTIVITY_REWARD_RANK= 8814;			// 领取消费有礼榜单宝箱
		public const int GC_CONSUME_ACTIVITY_REWARD_RANK= 8815;			// 领取消费有礼榜单宝箱

		public const int GC_FUNC_ACTIVITY_LIST			= 8816;			// 开放活动
		public const int GC_CONSUME_ACTIVITY_RANK_UPDATE= 8817;			// 消费有礼榜单更新

		//Clearance 第一充值
		public const int CG_REWARD_CLEARANCE	= 9134;	// 请求领取奖励
		/// <summary>
		/// In the first-charge block, GC_CLEARANCE_PANEL (9135) has a lower value than its
		/// same-named request CG_CLEARANCE_PANEL (9136).
		/// </summary>
		public const int GC_CLEARANCE_PANEL		= 9135;	// 获取第一充值信息
		public const int CG_CLEARANCE_PANEL		= 9136;	// 每次打开重新刷新界面
		public const int GC_ADD_MONEY_NOTICE	= 9137;	// 第一充值额外奖励
		public const int CG_FIRST_CHARGE = 9138; 		// 请求第一充值信息
		public const int GC_FIRST_CHARGE_PANEL = 9139; 	// 第一充值信息
		public const int CG_FIRST_CHARGE_PRIZE = 9140; 	// 领取第一充值信息


        //基金
        public const int CG_RECEIVE_FUND = 9141;        // 请求获得可用基金id
        /// <summary>
        /// Some fund ids are not adjacent pairs. CG_FUND_BUYNUMBER (9143) goes with
        /// GC_FUND_BUYNUMBER (9146), and CG_RECEIVE_STATE (9145) with GC_RECEIVE_STATE (9147). The
        /// pairs 9148/9149 and 9151/9152 are adjacent.
        /// </summary>
        public const int GC_FUND_IDS = 9142;            // 可用基金ids
        public const int CG_FUND_BUYNUMBER = 9143;      // 请求获得基金购买数量
        public const int CG_RECEIVE_ENGAGE_REWARD = 9144;  // 请求领取基金（红包）
        public const int CG_RECEIVE_STATE = 9145;       // 请求领取基金当前状态
        public const int GC_FUND_BUYNUMBER = 9146;      // 基金购买数量
        public const int GC_RECEIVE_STATE = 9147;       // 基金领取状态
        public const int CG_RECEIVE_VIEWINFO = 9148;    // 请求基金显示信息
        public const int GC_RECEIVE_VIEWINFO = 9149;    // 基金显示信息
        public const int GC_RECEIVE_REWARD_SUCCEED = 9150;  // 领取成功
        public const int CG_RECEIVE_ENGAGE_CHOOSE_REWARD = 9151;    //选择奖励领取
        public const int GC_RECEIVE_REWARD_CHOOSE_SUCCEED = 9152;   //选择领取成功

        //新手礼包兑换码
        public const int CG_EXCHANGE_NEWGIFT   = 9153;      // 请求获得兑换码礼包
        /// <summary>
        /// The gift-code ids put the info pair at 9154/9155. The exchange (9153) and claim (9156)
        /// requests have no result ids, and the link request (9157) is followed by 9158.
        /// </summary>
        public const int CG_NEWGIFT_INFO       = 9154;      // 新手礼包信息请求
        public const int GC_NEWGIFT_INFO       = 9155;      // 新手礼包信息返回
        public const int CG_GET_NEWGIFT        = 9156;      // 请求领取礼包
        public const int CG_CLICK_OUTLINK      = 9157;      // 请求点击链接奖励
        public const int GC_OUTLINK_INFO       = 9158;      // 领取链接奖励


		//Arena 竞技场
		public const int CG_STRATEGY_LIST = 9484;			// 攻略列表
		/// <summary>
		/// The strategy list at 9484 begins a run of block starts spaced 53 apart: 9537, 9590, 9643
		/// and on up to 10279.
		/// </summary>
		public const int GC_STRATEGY_LIST = 9485;			// 攻略列表

		/// <summary>
		/// The arena and rank ids are same-named adjacent pairs (9537/9538 and 9542/9543). The ids
		/// 9541, 9544 and 9545 are GC_ ids with no request.
		/// </summary>
		public const int CG_ARENA = 9537;			// 武将切磋
		public const int GC_ARENA = 9538;			// 武将切磋
		public const int CG_ARENA_CLEAR = 9539;			// 竞技场清除冷却
		public const int GC_ARENA_CLEAR_RESULT = 9540;			// 竞技场清除冷却结果
		public const int GC_ARENA_FANPAI_RESULT = 9541;			// 竞技场翻牌奖品
		public const int CG_ARENA_RANK = 9542;			// 竞技场排行榜
		public const int GC_ARENA_RANK = 9543;			// 竞技场排行榜
		public const int GC_ARENA_RESULT = 9544;			// 竞技场结果
		public const int GC_ARENA_UPDATE_RANK = 9545;			// 竞技场排名更新

		//BLOC 军团
		public const int CG_CREATE_BLOC		= 9590;				// 创建军团
		/// <summary>
		/// Every bloc request comes first, from 9590 to 9601, and the GC_ ids follow from 9602 to
		/// 9609, so no reply is next to its request.
		/// </summary>
		public const int CG_REQUEST_BLOC	= 9591;				// 用户面板呼出军团
		public const int CG_REQUEST_PANEL	= 9592;				// 军团面板
		public const int CG_REQUEST_ADDHP	= 9593;				// 请求加血
		public const int CG_REQUEST_INSPIRE	= 9594;				// 请求鼓舞
		public const int CG_JOIN_BLOC		= 9595;				// 加入军团
		public const int CG_QUIT_BLOC		= 9596;				// 退出军团
		public const int CG_BLOC_MEMBERS	= 9597;				// 军团成员
		public const int CG_DETAIL_BLOC		= 9598;				// 军团详细信息
		public const int CG_KICK_HERO		= 9599;				// 踢出军团
		public const int CG_EXPEDITION_BATTLE = 9600;			// 开始远征战斗
		public const int CG_DISMISS_BLOC	= 9601;				// 解散军团

		public const int GC_RESPONSE_PANEL		= 9602;			// 回复面板
		public const int GC_ALL_BLOC			= 9603;			// 所有军团
		public const int GC_UPDATE_BLOC			= 9604;			// 更新军团信息
		public const int GC_BLOC_MEMBERS		= 9605;			// 军团信息
		public const int GC_DETAIL_BLOC			= 9606;			// 军团信息
		public const int GC_DISMISS_BLOC		= 9607;			// 解散军团
		public const int GC_SHOW_BLOC_BUTTON	= 9608;			// 是否在军团里面
		public const int GC_EXPEDITION_BATTLE	= 9609;			// 鼓舞后状态

		//Drill 演武台
		public const int CG_ADD_EXP		= 9643;		// 增加演武经验
		public const int CG_DRILL_PANEL		= 9644;	// 请求演武台
		public const int CG_ENHANCE_DRILL		= 9645;	// 请求演武提升, 觉醒操作包含分配
		public const int CG_MOVE_DRILL		= 9646;	// 请求挪动武将, 存在取消觉醒
		public const int CG_ACTIVATE_DRILL		= 9647;	// 请求进阶演武武将
		/// <summary>
		/// As with bloc, the drill requests from 9643 to 9647 all come before the GC_ ids from 9648
		/// to 9651.
		/// </summary>
		public const int GC_ALL_DRILL			= 9648;			// 更新演武台
		public const int GC_DRILL_ADDEXP		= 9649;			// 更新经验
		public const int GC_UPDATE_DRILL		= 9650;		// 更新单个演武
		public const int GC_DRILL_UPDATE_PANEL	= 9651;		// 更新面板


		//Intention 叛军
		public const int CG_INTENTION_PANEL	= 9696; // 请求意向状态
		/// <summary>
		/// Each intention request from 9696 to 9700 is followed by its GC_ id. The reward request
		/// (9702) has none.
		/// </summary>
		public const int GC_INTENTION_PANEL = 9697; // 收到意向状态
		public const int CG_INTENTION_GROUP = 9698; // 请求服务器组意向状态
		public const int GC_INTENTION_GROUP_OPEN_SERVER = 9699; // 所有服务器组意向状态
		public const int CG_INTENTION_OPEN_SERVER_DETAIL= 9700; // 请求服务器意向详细
		public const int GC_INTENTION_DETAIL = 9701;// 服务器意向开启详细
		public const int CG_INTENTION_REWARD = 9702;// 服务器意向开启领取

		//礼包码
		public const int CG_EXCHANGE_GIFT	= 9749;		// 兑换礼包码

		//Tower 千重楼
		public const int CG_TOWER		= 9802;	// 千重楼
		/// <summary>
		/// This tower family, from 9802 to 9811, is a separate value range from the second tower
		/// family at 10629 to 10644. CG_TOWER (9802) and CG_TOWER_ENTER (10629) are different ids.
		/// </summary>
		public const int GC_TOWER		= 9803;		// 千重楼
		public const int CG_ALTER_TOWER_FLOOR		= 9804;		// 试探千重楼第一关所需武将
		public const int CG_ALTER_TOWER_BARRIER		= 9805;		// 试探千重楼第二关所需武将
		public const int GC_TOWER_BARRIER		= 9806;			// 千重楼关卡
		public const int CG_CHALLENGE_TOWER_BARRIER	= 9807;		// 挑战千重楼关卡
		public const int CG_SWEEP_TOWER_BARRIER		= 9808;		// 扫荡千重楼关卡
		public const int GC_SWEEP_TOWER_BARRIER		= 9809;		// 扫荡千重楼关卡
		public const int CG_TOWER_PERMIT		= 9810;			// 千重楼越级请求
		public const int GC_TOWER_PERMIT		= 9811;			// 千重楼越级结果

		//PlayerCash 我的金钱和钻石
		public const int CG_LEAD_CARD_HERO = 9855;			// 请求带兵
		/// <summary>
		/// The card-hero requests, 9855 to 9859, come before the list and change ids. The skills
		/// ids are split: CG_CARD_HERO_SKILLS (9857) goes with GC_CARD_HERO_SKILLS (9863).
		/// </summary>
		public const int CG_UNLEAD_CARD_HERO = 9856;		// 用户队伍武将解放
		public const int CG_CARD_HERO_SKILLS = 9857;		// 用户队伍武将技能
		public const int CG_CHOOSE_CARD_HERO_SKILLS = 9858;	// 用户队伍武将技能选择
		public const int CG_SELL_CARD_HERO = 9859;			// 用户队伍武将出售
		public const int GC_CARD_HERO_LIST = 9860;			// 服务器队伍武将列表.
		public const int GC_CARD_HERO = 9861;				// 队伍中添加武将
		public const int GC_DELETE_CARD_HERO = 9862;		// 队伍中删除武将
		public const int GC_CARD_HERO_SKILLS = 9863;		// 服务器返回武将技能
		public const int GC_CHOOSE_CARD_HERO_SKILLS = 9864;	// 服务器返回武将技能选择
		/// <summary>
		/// The panel request (9865) goes with GC_CARD_HERO_PANEL (9867). The free-draw request
		/// (9866) sits between them and is followed by the person and world draw ids from 9868 to
		/// 9870.
		/// </summary>
		public const int CG_CARD_HERO_PANEL = 9865;			// 用户请求武将出战武将源
		public const int CG_CARD_HERO_FREE = 9866;			// 请求免费抽卡
		public const int GC_CARD_HERO_PANEL = 9867;			// 服务器返回出战武将源Id
		public const int GC_CARD_HERO_PERSON_LIST = 9868;	// 服务器返回个人抽卡列表
		public const int GC_CARD_HERO_PERSON_SINGLE = 9869;	// 服务器返回个人单次抽卡武将
		public const int GC_CARD_HERO_WORLD_SINGLE = 9870;	// 服务器返回世界单次抽卡武将
        public const int GC_CARD_HERO_GET = 9871;	// 抽卡提示文字 创角完成之后弹的界面
        public const int CG_CARDS_TOTAL_PROPS = 9872; // 请求战友属性加成显示
        public const int GC_CARDS_TOTAL_PROPS = 9873; // 返回战友属性加成显示
        public const int GC_CARD_HERO_PANEL_UPDATE = 9874; // 战友面板更新(战友召唤解锁)


		// Mainscene 主场景
		public const int GC_MAIN_CITY_INFO = 9908; // 主城信息
		/// <summary>
		/// After the single CG_ENTER_BUILDING request (9910), there are six GC_ENGER_ ids from 9911
		/// to 9916, one named for each building type.
		/// </summary>
		public const int GC_SINGLE_BUILD_INFO = 9909; // 单块建筑信息
		public const int CG_ENTER_BUILDING = 9910; // 请求进入建筑
		public const int GC_ENGER_STRONGHOLD_INFO = 9911; // 返回玩家城堡系统信息
		public const int GC_ENGER_SILVERMINE_INFO = 9912; // 返回打开银矿界面信息
		public const int GC_ENGER_SILVERLIBRARY_INFO = 9913; // 返回打开藏银院界面信息
		public const int GC_ENGER_FARMLAND_INFO = 9914; // 返回打开农田界面信息
		public const int GC_ENGER_FARMGRANARY_INFO = 9915; // 返回打开粮仓界面信息
		public const int GC_ENGER_MILITARYCAMP_INFO = 9916; // 返回打开兵营界面信息
		/// <summary>
		/// In the same way, CG_ENTER_UPDATE_PANEL (9919) is followed by seven per-building
		/// update-panel ids, from 9920 to 9926.
		/// </summary>
		public const int CG_GATHER_OUTPUT_RESOURCE = 9917; // 请求收取资源
		public const int GC_GATHER_OUTPUT_RESOURCE_RESULT = 9918; // 收取资源结果
		public const int CG_ENTER_UPDATE_PANEL = 9919; // 进入升级界面
		public const int GC_STRONGHOLD_UPDATE_PANEL = 9920; // 城堡更新
		public const int GC_SILVERMINE_UPDATE_PANEL = 9921; // 银矿更新
		public const int GC_SILVERLIBRARY_UPDATE_PANEL = 9922; // 藏银院更新
		public const int GC_FARMLAND_UPDATE_PANEL = 9923; // 农田更新
		public const int GC_FARMGRANARY_UPDATE_PANEL = 9924; // 粮仓更新
		public const int GC_MILITARYCAMP_UPDATE_PANEL = 9925; // 兵营更新
		public const int GC_DRILLFIELD_UPDATE_PANEL = 9926; // 演武台更新
		public const int CG_BEGIN_UPDATA_BUILDING = 9927; // 请求升级
		public const int GC_UPDATE_BUILDING_INFO = 9928; // 升级信息
		public const int GC_BUILDING_UPDATA_QUEUE = 9929; // 升级队列
		public const int GC_INCREASED_BUILDING_INFO = 9930; // 增长信息
		public const int CG_GRANARY_RPURCHASE_FOOD  = 9931; // 粮仓购买
		public const int GC_GRANARY_RPURCHASE_FOOD  = 9932; // 粮仓购买返回
		public const int CG_RECRUITING_SOLDIERS     = 9933; // 征兵
		public const int CG_REQUEST_BUILDING_OUTPUT = 9934; // Distinguish HomeScene from CityScene
		public const int GC_RESPONSE_BUILDING_OUTPUT = 9935;// Response distinguish result
		public const int GC_IMPERIALCOLLEGE_UPDATE_PANEL = 9936; // 太学院信息



        //Raid 关卡
        public const int CG_RAID = 9961;			    // 扫荡关卡
        /// <summary>
        /// The raid block starts at 9961. GC_RAID (9962) is separate from GC_RAID_INFO at 2609.
        /// </summary>
        public const int GC_RAID = 9962;
        public const int GC_RAID_DROP_INFO = 9963;
        public const int CG_RAID_RECEIVE_REWARDS = 9964;	// 请求领取奖励
        public const int GC_RAID_RECEIVE_REWARDS_SUCC = 9965; // 领取奖励
        public const int CG_RAID_CLEAR = 9966;			// 请求关卡清除CD
        public const int GC_RAID_CLEAR_REWARDS = 9967;		// 清除CD奖励
        public const int CG_RAID_BUY_REST_TIMES = 9968;		// 请求购买关卡剩余次数
        public const int GC_RAID_MINGJIANG_REST_TIMES = 9969;	// 请求名将府还能挑战几次
        public const int GC_RAID_UPDATE_FINISH_TIMES = 9970; //更新打关卡次数信息 e.
		public const int GC_RAID_UPDATE_STAGE_STAR = 9971; // 更新关卡星级跟数量
		public const int GC_RAID_UPDATE_BUY_TIMES = 9972; // 更新名将府购买次数
		public const int GC_RAID_UPDATE_MINGJIANG_FINISH = 9973; // 更新名将府挑战次数
		public const int GC_RAID_ENTER_FAIL = 9974; // 关卡奖励进不了
		public const int CG_RAID_RESET_NORMAL_TIMES = 9975; // 重置普通关卡次数
		public const int CG_RAID_ACTIVITY = 9976; // 请求活动关卡信息
		public const int GC_RAID_ACTIVITY = 9977; // 活动关卡信息
		public const int CG_RAID_ACTIVITY_BUY_TIMES = 9978; // 请求购买活动关卡次数
		public const int GC_RAID_ACTIVITY_UPDATE_TIMES = 9979; // 更新活动关卡信息
		public const int GC_RAID_DAILY_RESULT = 9980; // 返回关卡日式、周式结果
		public const int GC_RAID_EXTRA_REWARD = 9981; // 返回关卡的额外奖励(江湖灭火)
		public const int CG_RAID_RECEIVE_STAGE_REWARDS = 9982; // 请求领取阶段奖励
		public const int GC_RAID_RECEIVE_STAGE_REWARDS_SUCC = 9983; // 领取阶段奖励返回
		public const int GC_RAID_DROP_JIANGHUN_INFO = 9984;
		public const int CG_RAID_RANK = 9985; // 请求普通关卡伤害排行
		public const int GC_RAID_RANK = 9986; // 普通关卡伤害排行
		/// <summary>
		/// These ids from 9987 to 9996 lie inside the raid block and are separate from the destiny
		/// block at 10173, even though their comments name the same feature.
		/// </summary>
		public const int CG_REQ_UNIQUE_INFO = 9987; // 请求天命面板
		public const int GC_UNIQUE_INFO = 9988; // 返回天命面板
		public const int CG_UNIQUE_RESET = 9989; // 天命重置请求
		public const int GC_UNIQUE_RESET = 9990; //天命重置
		public const int CG_UNIQUE_CHOOSE_BUFF = 9991; // 天命选择buff
		public const int CG_UNIQUE_SWEEP = 9992; // 天命扫荡
		public const int GC_UNIQUE_COMBAT = 9993; // 天命战报
		public const int GC_RAID_NORMAL_RESET_TIMES =9994; // 普通关卡重置前端接收
		public const int GC_RAID_DOUBLE = 9995; // 江湖灭火翻倍
		public const int GC_UNIQUE_FLOOR_FINISH = 9996; // 当前天命层是否已经通关


		//team 上阵面板
		public const int CG_BATTLE_FORMATION = 10014; // 请求上阵武将阵法面板
		/// <summary>
		/// The formation ids pair each even request with the next odd reply: 10014/10015 and
		/// 10016/10017.
		/// </summary>
		public const int GC_BATTLE_FORMATION = 10015; // 上阵武将阵法面板
		public const int CG_CHANGE_BATTLE_FORMATION = 10016; // 请求更换上阵武将
		public const int GC_CHANGE_BATTLE_FORMATION_RESULT = 10017; // 更换上阵武将结果通知
		//TEAM 队伍装备
		public const int CG_TEAM = 10067;								// 请求队伍装备、时装面板信息（三套切换）
		/// <summary>
		/// From 10067 to 10076, each odd request has its reply on the next even value.
		/// CG_TEAM_EQUIP_ENHANCE_AUTO (10077) has no reply, so the final pair is 10078/10079.
		/// </summary>
		public const int GC_TEAM = 10068;								// 队伍装备、时装面板返回
		public const int CG_TEAM_CHANGE_VIEW = 10069;					// 队伍装备、时装换套装
        public const int GC_TEAM_CHANGE_VIEW_SUCC = 10070;				// 队伍装备、时装换套装成功
		public const int CG_TEAM_CHANGE_HERO = 10071;					// 队伍装备、时装武将管理
        public const int GC_TEAM_CHANGE_HERO_SUCC = 10072;				// 队伍装备、时装武将管理成功
		public const int CG_TEAM_CHANGE_EQUIP = 10073;					// 队伍装备、时装装备管理
        public const int GC_TEAM_CHANGE_EQUIP_SUCC = 10074;				// 队伍装备、时装装备管理成功
		public const int CG_TEAM_CHANGE_EQUIP_AUTO = 10075;				// 队伍装备、时装一键得到最佳装备
        public const int GC_TEAM_CHANGE_EQUIP_AUTO = 10076;				// 队伍装备、时装一键得到最佳装备返回
		public const int CG_TEAM_EQUIP_ENHANCE_AUTO = 10077;			// 队伍装备、时装自动拆卸劣质装备
		public const int CG_TEAM_CHANGE_ZHANHUN = 10078;				// 队伍武将战魂操作（装配卸载或调换)
        public const int GC_TEAM_CHANGE_ZHANHUN_SUCC = 10079;			// 队伍武将战魂操作成功

		//Reborn 重生
		public const int CG_REBORN_HERO = 10120; // 武将重生
		/// <summary>
		/// The reborn and bulk-sell requests from 10120 to 10125 come before every result from
		/// 10126 to 10133. Two more requests, at 10134 and 10135, come last.
		/// </summary>
		public const int CG_REQ_REBORN_HERO = 10121; // 武将重生获取碎片和材料
		public const int CG_REQ_REBORN_ITEM = 10122; // 装备、时装重生获取碎片与材料
		public const int CG_REQ_RESOVLE_HEROS = 10123; // 请求武将批量出售的灵气值
		public const int CG_REQ_RESOVLE_ITEMS = 10124; // 装备、时装、方晶石批量出售的灵气值
		public const int CG_RESOVLE_HEROS = 10125; // 武将批量出售
		public const int GC_REBORN_EQUIP_GETS = 10126; // 装备重生成功
		public const int GC_REBORN_RESULT = 10127; // 重生成功
		public const int GC_REBORN_TREASURE_GETS = 10128; // 方晶石重生成功
		public const int GC_RESOVLE_EQUIP_GETS = 10129; // 装备批量出售
		public const int GC_RESOVLE_RESULT = 10130; // 批量出售成功
		public const int GC_RESOVLE_TREASURE_GETS = 10131; // 方晶石批量出售成功
		public const int GC_REBORN_HERO_GETS = 10132; // 武将重生成功
		public const int GC_RESOVLE_HERO_GETS = 10133; // 武将批量出售
		public const int CG_REBORN_ITEM = 10134; // 物品重生
		public const int CG_RESOVLE_ITEMS = 10135; // 物品批量出售

		//Destiny 天命
		public const int CG_DESTINY = 10173;			//请求天命和兵法数据
		/// <summary>
		/// The destiny pairs run request then reply at 10175/10176 and 10179/10180. The ids 10174,
		/// 10177 and 10178 are notifications with no request.
		/// </summary>
		public const int GC_DESTINY = 10174;			//天命变化通知
		public const int CG_DESTINY_OPEN = 10175;		//领取当前天命
		public const int GC_DESTINY_OPEN_SUCC = 10176;	//领取当前天命成功
		public const int GC_DESTINY_CHANGE_TEMPLATE = 10177;	//天命更换
		public const int GC_DESTINY_CHOOSE_REWARD = 10178;		//天命选择奖励通知
		public const int CG_DESTINY_RECIEVE = 10179;		//请求领取当前天命奖励
		public const int GC_DESTINY_RECIEVE_SUCC = 10180;	//请求领取当前天命奖励返回


		//抽武将
		public const int CG_LOTTERY = 10226; // 请求抽取武将
		/// <summary>
		/// The lottery request (10226) and the choose request (10228) each have a reply one above
		/// them. The second-chance buy pair is at 10234/10235.
		/// </summary>
		public const int GC_LOTTERY = 10227; // 抽取武将
		public const int CG_LOTTERY_CHOOSE = 10228; // 选择确定抽到的武将
		public const int GC_LOTTERY_UPDATE_FREE_TIME = 10229; // 更新免费次数
		public const int GC_LOTTERY_UPDATE_5STAR_TIMES = 10230; // 更新5星次数
		public const int GC_LOTTERY_CHOOSE_RESULT = 10231; // 选择确定抽到的武将结果返回
		public const int GC_LOTTERY_COUNTRY_TIMES = 10232; // 各国抽取武将的次数
		public const int GC_LOTTERY_FREE_TIMES = 10233; // 各国免费抽取武将的次数
		public const int CG_LOTTERY_LUCKY_BUY = 10234; // 第二次幸运降临购买
		public const int GC_LOTTERY_LUCKY_BUY_SUCC = 10235; // 第二次幸运降临购买成功

		//战魂

		public const int CG_ZHANHUN = 10279;	// 请求战魂列表
		/// <summary>
		/// Each ZHANHUN request has a GC_ id one above it: 10279/10280, 10281/10282 and
		/// 10285/10286.
		/// </summary>
		public const int GC_ZHANHUN = 10280;	// 战魂列表
		public const int CG_ZHANHUN_LIEHUN = 10281;	// 请求猎魂抽取战魂 
		public const int GC_ZHANHUN_UPDATE_CURRENT_INDEX = 10282;	// 猎魂X股抽取比较好的显示处理
		public const int GC_ZHANHUN_ADD = 10283;	// 战魂增加通知
		public const int GC_ZHANHUN_DEL = 10284;	// 战魂删除通知
		public const int CG_ZHANHUN_LEVEL_UP = 10285;	// 请求升级战魂
		public const int GC_ZHANHUN_LEVEL_UP = 10286;	// 升级战魂成功通知
		public const int GC_ZHANHUN_UPDATE_TEAM_POSITION = 10287; //战魂状态变化通知
		public const int GC_ZHANHUN_LIEHUN_FIFTY = 10288; //战魂抽取立马出吸星大法成功

		//Tower 千重楼
		public const int CG_TOWER_ENTER = 10629; // 请求进入千重楼，帅位保存在登录信息里面
		/// <summary>
		/// The second tower range starts at 10629, 350 above 10279. Here every request is odd and
		/// its result is the next even value, up to 10644.
		/// </summary>
		public const int GC_TOWER_ENTER_RESULT = 10630; // 进入千重楼结果返回
		public const int CG_X_TOWER = 10631; // 请求进入x
		public const int GC_X_TOWER_RESULT = 10632; // 千重楼x结果返回
		public const int CG_TOWER_RANK_LIST = 10633; // 请求千重楼排行榜
		public const int GC_TOWER_RANK_LIST_RESULT = 10634; // 千重楼排行榜结果返回
		public const int CG_TOWER_RESET = 10635; // 请求重置千重楼
		public const int GC_TOWER_RESET_RESULT = 10636; // 请求重置千重楼结果返回
		public const int CG_BUY_X_FLOOR = 10637; // 请求购买x层进入
		public const int GC_BUY_X_FLOOR_RESULT = 10638; // 购买x层返回结果
		public const int CG_TOWER_SWEEP = 10639; // 请求千重楼扫荡
		public const int GC_TOWER_SWEEP_RESULT = 10640; // 千重楼扫荡结果返回
		public const int CG_BUY_COMBAT_COUNT = 10641; // 请求购买千重楼战斗次数
		public const int GC_BUY_COMBAT_COUNT_RESULT = 10642; // 请求购买千重楼战斗次数结果
		public const int CG_TOWER_COMBAT = 10643; // 请求千重楼战斗
		public const int GC_TOWER_COMBAT_RESULT = 10644; // 千重楼战报


		//好友 Friend
		public const int CG_FRIEND_LIST = 10979;			// 请求好友列表
		/// <summary>
		/// From 10979 to 10988, each odd request is followed by its even result.
		/// CG_HANDLE_INVITE_FRIEND (10989) has no result, which moves the black-list pair to
		/// 10990/10991.
		/// </summary>
		public const int GC_FRIEND_LIST_RESULT = 10980;		// 返回好友列表
		public const int CG_INVITE_FRIEND = 10981; // 请求输入好友
		public const int GC_INVITE_FRIEND_RESULT = 10982; // 返回单个请求好友
		public const int CG_DELETE_FRIEND = 10983; // 请求删除好友
		public const int GC_DELETE_FRIEND_INFO = 10984;//  删除好友返回
		public const int CG_GIVE_ENERGY = 10985; // 请求赠送精力
		public const int GC_GIVE_ENERGY_RESULT = 10986; // 赠送精力结果返回
		public const int CG_GET_ENERGY = 10987; // 领取精力
		public const int GC_GET_ENERGY_RESULT = 10988; // 所有精力领取结果
		public const int CG_HANDLE_INVITE_FRIEND = 10989; // 请求处理好友邀请,同意或者拒绝
		public const int CG_ADD_BLACK_LIST = 10990; // 请求增加黑名单
		public const int GC_ADD_BLACK_LIST_RESULT = 10991; // 增加黑名单结果返回
		public const int GC_FRIEND_ALERT = 10992; // 返回可以领取精力
		//掠夺
		public const int CG_GENERATE_TREASURE = 11329;
		/// <summary>
		/// The four plunder requests, 11329 to 11332, come before the seven GC_ ids. Only
		/// GC_REQ_PLUNDER_INFO (11335) shares its full base name with a request,
		/// CG_REQ_PLUNDER_INFO (11331).
		/// </summary>
		public const int CG_LOOT_DEBRIS = 11330;
		public const int CG_REQ_PLUNDER_INFO = 11331;
		public const int CG_START_PLUNDERING = 11332;
		public const int GC_CANLOOT_ROLELIST = 11333;
		public const int GC_GENERATE_RESULT = 11334;
		public const int GC_REQ_PLUNDER_INFO = 11335;
		public const int GC_PLUNDER_RESULT = 11336;
		public const int GC_PLUNDER_FANPAI_RESULT = 11337;
		public const int GC_PLUNDER_MORE_RESULT = 11338;
		public const int GC_CHANGE_PLUNDER_INFO = 11339;

		//攻城略地
		public const int CG_PANJUN = 11679;						//请求攻城数据
		/// <summary>
		/// The PANJUN ids start at 11679. Same-named pairs sit at 11679/11680 and 11690/11691, and
		/// the reward request (11688) has its success id at 11689.
		/// </summary>
		public const int GC_PANJUN = 11680;						//攻城数据
		public const int GC_PANJUN_UPDATE_HP = 11681;			//更新叛军血量显示
		public const int GC_PANJUN_UPDATE_STATE = 11682;		//叛军状态更新
		public const int CG_PANJUN_BATTLE = 11683;				//请求攻城战斗
		/// <summary>
		/// Declaration order and value order differ here. CG_PANJUN_RANK is 11685 and
		/// GC_PANJUN_RANK is 11684, so the reply has the lower value; refer to both by name.
		/// </summary>
		public const int CG_PANJUN_RANK = 11685;				//请求伤害排行
		public const int GC_PANJUN_RANK = 11684;				//伤害排行
		public const int GC_PANJUN_DISCOVER = 11686;			//发现叛军\反叛结束
		public const int GC_PANJUN_BATTLE_RESULT = 11687;		//战斗结果（包含战报）
		public const int CG_PANJUN_RECIEVE_REWARD = 11688;		//请求领取奖励
		public const int GC_PANJUN_RECIEVE_REWARD_SUCC = 11689;	//领取领取成功
		public const int CG_PANJUN_RECIEVE_LIST = 11690;		//请求已经领取的奖励列表
		public const int GC_PANJUN_RECIEVE_LIST = 11691;		//已经领取的奖励id列表
		public const int GC_PANJUN_ALERT_SHARE = 11692;         //通知打开分享（忘我之境）
		public const int CG_PANJUN_SHARE       = 11693;         //请求分享（忘我之境）



        // Task 任务系统
		public const int CG_REQUEST_TASK_LIST = 12029;			// 请求新手任务列表
		/// <summary>
		/// The task block has one list request (12029) and one list id (12030). The two reward
		/// requests have no result ids.
		/// </summary>
		public const int GC_TASK_INFO_LIST = 12030;				// 各个类型任务的任务列表
		public const int CG_TASK_PICK_REWARD = 12031;			// 领取任务完成奖励
		public const int CG_TASK_DAILY_PICK_REWARD = 12032;		// 领取每日任务活跃奖励

		// 签到
		public const int CG_REQUEST_SIGN_INFO		=12379;		// 请求签到信息
		/// <summary>
		/// Sign-in uses info (12379/12380) and sign (12381/12382) pairs on adjacent values. The ids
		/// 12383 and 12384 are notifications with no request.
		/// </summary>
		public const int GC_SIGN_INFO				=12380;		// 返回签到信息
		public const int CG_SIGN					=12381;		// 请求签到
		public const int GC_SIGN_RESULT				=12382;		// 签到成功
		public const int GC_SIGN_CHARGE_SYNC		=12383;		// 签到免费状态更改
		public const int GC_SIGN_LUXRXY_RANDOMS		=12384;		// 返回最近10次奢侈签到的武将名称

        /// <summary>
        /// From 12729 to 12736, each odd request is followed by its reply on the next even value.
        /// </summary>
        public const int CG_FAMOUS                  = 12729;    // 请求玩家名人台数据
        public const int GC_FAMOUS                  = 12730;    // 返回玩家名人台数据

        public const int CG_FAMOUS_RANK             = 12731;    // 请求名人排行榜
        public const int GC_FAMOUS_RANK             = 12732;    // 返回名人排行榜

        public const int CG_FAMOUS_ZAN              = 12733;    // 请求一键赞
        public const int GC_FAMOUS_ZAN_SUCC         = 12734;    // 一键赞成功

        public const int CG_FAMOUS_MODIFY_SIGN      = 12735;    // 请求修改签名
        public const int GC_FAMOUS_MODIFY_SIGN_SUCC = 12736;    // 修改签名成功

		//公告系统
		public const int CG_REQUEST_NOTICE_LIST		= 13079;	//请求公告列表
		public const int GC_NOTICE_INFO_LIST		= 13080;	//公告列表

		//领地系统
        public const int CG_LINGDI					= 13429;	// 请求打开领地面板
        /// <summary>
        /// From 13432 to 13441, each even request has its reply one above it. The first pair,
        /// 13429/13430, is odd then even because GC_LINGDI_OPEN (13431) has no request.
        /// </summary>
        public const int GC_LINGDI					= 13430;    // 领地面板
		public const int GC_LINGDI_OPEN				= 13431;	// 领地初次打开
		public const int CG_LINGDI_PATROL			= 13432;	// 请求巡逻
		public const int GC_LINGDI_PATROL			= 13433;	// 返回巡逻
		public const int CG_LINGDI_FRIENDS			= 13434;	// 请求好友
		public const int GC_LINGDI_FRIENDS			= 13435;	// 返回好友
        public const int CG_LINGDI_FRIEND			= 13436;	// 请求探索指定玩家的领地
		public const int GC_LINGDI_FRIEND			= 13437;	// 返回指定玩家的领地
		public const int CG_LINGDI_ZHENYA			= 13438;	// 请求镇压
		public const int GC_LINGDI_ZHENYA_SUCC		= 13439;	// 镇压成功
		public const int CG_LINGDI_RECIEVE_REWARD	= 13440;	// 请求领取镇压奖励
		public const int GC_LINGDI_RECIEVE_REWARD_SUCC= 13441;	// 领取成功
		public const int GC_LINGDI_REFRESH_ZHENYA_TIMES= 13442;	// 镇压次数刷新

        //财神豪礼
		public const int CG_MAMMON_INFO             = 13779;            //请求财神豪礼信息
		/// <summary>
		/// Three requests, 13779 to 13781, have results from 13782 to 13784 in matching order, each
		/// three above its request.
		/// </summary>
		public const int CG_RECEIVE_CUMULATIVE_MAMMON = 13780;          //领取累积奖励
		public const int CG_RECEIVE_MAMMON          = 13781;            //领取每日奖励
		public const int GC_MAMMON_INFO	            = 13782;            //财神豪礼信息
		public const int GC_RECEIVE_CUMULATIVE_MAMMON_SUCCESS=13783;    //领取累积奖励成功
		public const int GC_RECEIVE_MAMMON_SUCCESS  = 13784;            //领取每日奖励成功
        
		//VipActivity
		public const int CG_REQ_VIP_DAILY_INFO		= 14129; // 请求VIP每日信息
		/// <summary>
		/// The VIP daily and weekly info pairs are adjacent. The pick (14133) and buy (14134)
		/// requests have results two above them, at 14135 and 14136.
		/// </summary>
		public const int GC_VIP_DAILY_INFO			= 14130; // 返回VIP每日信息
		public const int CG_REQ_VIP_WEEK_INFO		= 14131; // 请求VIP每周信息
		public const int GC_VIP_WEEK_INFO			= 14132; // 返回VIP每周信息
		public const int CG_PICK_VIP_REWARD			= 14133; // 领取VIP奖励
		public const int CG_BUY_VIP_PACKAGE			= 14134; // 请求购买VIP新奖励
		public const int GC_PICK_VIP_REWARD			= 14135; // 领取VIP奖励成功
		public const int GC_BUY_VIP_PACKAGE			= 14136; // 购买VIP新奖励成功

		//Month_card 月卡
		public const int CG_REQ_MONTHCARD_INFO		= 14479; // 请求月卡信息
		/// <summary>
		/// GC_REQ_MONTHCARD_INFO (14480) goes with the info request by name. GC_MONTHCARD_INFO
		/// (14481) has no request, and the purchase check uses one base name for both 14484 and
		/// 14485.
		/// </summary>
		public const int GC_REQ_MONTHCARD_INFO		= 14480; // 返回月卡信息
		public const int GC_MONTHCARD_INFO			= 14481; // 通知月卡信息
		public const int CG_PICK_MONTHCARD_REWARD	= 14482; // 领取月卡奖
		public const int GC_PICK_MONTHCARD_REWARD	= 14483; // 领取月卡奖成功
		public const int CG_BUY_MONTHCARD_CHECK		= 14484; // 请求购买月卡成功与否
		public const int GC_BUY_MONTHCARD_CHECK		= 14485; // 请求购买月卡成功与否

		// RestActivity 假日活动
		public const int CG_REQ_REST_ACTIVITY_INFO	= 14829; // 请求假日活动币信息
		/// <summary>
		/// The holiday ids are two same-named adjacent pairs, 14829/14830 and 14831/14832.
		/// </summary>
		public const int GC_REQ_REST_ACTIVITY_INFO	= 14830; // 返回假日活动币信息
		public const int CG_REST					= 14831; // 假日活动兑换请求
		public const int GC_REST					= 14832; // 假日活动兑换返回

		// Carnival 全民福利
		public const int CG_ALL_GROUP_CARNIVALS		= 15179; // 活动所有
		/// <summary>
		/// The carnival requests, 15179 to 15181, come before the GC_ ids. CG_SUB_GROUP_CARNIVALS
		/// (15181) and GC_SUB_GROUP_CARNIVALS (15184) share a base name three apart.
		/// </summary>
		public const int CG_CARNIVAL_RECEIVE		= 15180; // 领取货动
		public const int CG_SUB_GROUP_CARNIVALS		= 15181; // 请求二级活动
		public const int GC_CARNIVAL_GROUP			= 15182; // 活动列表
		public const int GC_CARNIVAL_UPDATE			= 15183; // 活动行更新
		public const int GC_SUB_GROUP_CARNIVALS		= 15184; // 二级活动..


        //Guild 联盟改造
        public const int CG_OPEN_GUILD_PANEL    = 15232;        //请求联盟总界面
        /// <summary>
        /// The guild block starts at 15232, 53 above 15179. From 15232 through 15267, each even
        /// value is a request and the next odd value is its reply.
        /// </summary>
        public const int GC_OPEN_GUILD_PANEL    = 15233;        //返回联盟总界面
        public const int CG_GUILD_INFORMATION   = 15234;        //请求联盟信息
        public const int GC_GUILD_INFORMATION   = 15235;        //返回联盟信息
        public const int CG_GUILD_MEMBER_LIST   = 15236;        //请求联盟成员列表
        public const int GC_GUILD_MEMBER_LIST   = 15237;        //返回联盟成员列表
        public const int CG_GUILD_APPLICANT_LIST= 15238;        //请求联盟待批准列表
        public const int GC_GUILD_APPLICANT_LIST= 15239;        //返回联盟待批准列表
        public const int CG_CONTRIB_GOLD        = 15240;        //请求贡献铜钱
        public const int GC_CONTRIB_GOLD        = 15241;        //返回贡献铜钱
        public const int CG_GUILD_CREATE        = 15242;        //请求建立联盟
        public const int GC_GUILD_CREATE        = 15243;        //返回建立联盟
        public const int CG_GUILD_JOIN          = 15244;        //请求加入联盟
        public const int GC_GUILD_JOIN          = 15245;        //返回加入联盟
        public const int CG_GUILD_CANCEL_JOIN   = 15246;        //请求取消加入联盟申请
        public const int GC_GUILD_CANCEL_JOIN   = 15247;        //返回取消加入联盟申请
        public const int CG_GUILD_APPLY_JOIN    = 15248;        //请求批准加入联盟
        public const int GC_GUILD_APPLY_JOIN    = 15249;        //返回批准加入联盟
        public const int CG_GUILD_REJECT_JOIN   = 15250;        //请求拒绝加入联盟
        public const int GC_GUILD_REJECT_JOIN   = 15251;        //返回拒绝加入联盟
        public const int CG_GUILD_QUIT          = 15252;        //请求退出联盟
        public const int GC_GUILD_QUIT          = 15253;        //返回退出联盟
        public const int CG_GUILD_MEMBER_KICK   = 15254;        //请求联盟管理员从联盟中剔除成员
        public const int GC_GUILD_MEMBER_KICK   = 15255;        //返回联盟管理员从联盟中剔除成员
        public const int CG_GUILD_RANK_LEVELUP  = 15256;        //请求升级职位
        public const int GC_GUILD_RANK_LEVELUP  = 15257;        //返回升级职位
        public const int CG_MODIFY_GUILD_MESSAGE =15258;        //请求修改联盟简介
        public const int GC_MODIFY_GUILD_MESSAGE = 15259;       //返回修改联盟简介
        public const int CG_GUILD_TRANSFER_LEADER =15260;       //请求转让联盟长
        public const int GC_GUILD_TRANSFER_LEADER = 15261;      //返回转让联盟长
        public const int CG_GUILD_LEVELUP_BUILDING =15262;      //请求升级联盟建筑
        public const int GC_GUILD_LEVELUP_BUILDING = 15263;     //返回升级联盟建筑
        public const int CG_GUILD_BUILDING       = 15264;       //请求联盟建筑信息
        public const int GC_GUILD_GUANGONG_INFO  = 15265;       //返回关公庙副本信息
        public const int CG_GUILD_GUANGONG_WORSHIP=15266;       //请求供奉关公
        public const int GC_GUILD_GUANGONG_WORSHIP=15267;       //返回供奉关公
        /// <summary>
        /// The ids 15268 and 15269 are notifications with no request. The pairs 15270/15271 and
        /// 15272/15273 after them keep the even-request pattern.
        /// </summary>
        public const int GC_UPDATE_GUILD_PROP     =15268;       //更新联盟属性(军令)
        public const int GC_GUILD_QUESTINFO       = 15269;      //返回联盟任务列表
        public const int CG_GUILD_FINISH_QUEST    = 15270;      //请求完成联盟任务
        public const int GC_GUILD_UPDATEQUEST     = 15271;      //收到联盟任务完成化
        public const int CG_GUILD_QUEST_OPERATE   = 15272;      //请求联盟任务操作
        public const int GC_UPDATE_GUILD_QUESTINFO = 15273;     //更新联盟副本信息
        /// <summary>
        /// The name and password changes nest. The requests are 15274 (name) and 15275 (password),
        /// then the password reply is 15276 and the name reply 15277.
        /// </summary>
        public const int CG_MODIFY_GUILD_NAME     =15274;       //请求更改联盟名称
        public const int CG_MODIFY_GUILD_PASS     =15275;       //请求更改联盟密码
        public const int GC_MODIFY_GUILD_PASS     =15276;       //更改成功返回
        public const int GC_MODIFY_GUILD_NAME     =15277;       //更改成功返回
        /// <summary>
        /// Here the reply (15278) has a lower value than its same-named request (15279).
        /// </summary>
        public const int GC_GUILD_ALL_REJECT      =15278;       //返回是否可以一键加入联盟
        public const int CG_GUILD_ALL_REJECT      =15279;       //请求修改是否可以一键加入联盟
        public const int CG_GUILD_DISSOLVE        =15280;       //请求解散联盟(清空回复)
        public const int GC_GUILD_DISSOLVE        =15281;       //返回联盟解散
        public const int GC_UPDATE_GUILD_GUILDRANK =15282;      //更新联盟成员职位
        /// <summary>
        /// From 15283 to 15310, each odd request is followed by its reply on the next even value,
        /// the reverse of the parity at the start of the block.
        /// </summary>
        public const int CG_GUILD_DYNAMIC         =15283;       //请求联盟动态
        public const int GC_GUILD_DYNAMIC         =15284;       //返回联盟动态
        public const int CG_GUILD_SET_FLAG        =15285;       //请求设置联盟标识
        public const int GC_GUILD_SET_FLAG        =15286;       //返回设置联盟标识
        public const int CG_GUILD_PASSWORD_CHECK  =15287;       //请求联盟密码检测
        public const int GC_GUILD_PASSWORD_CHECK  =15288;       //返回联盟密码检测
		public const int CG_GUILD_GRANARYINFO	  =15289;       //请求军庄面板信息
		public const int GC_GUILD_GRANARYINFO	  =15290;       //返回军庄面板信息
		public const int CG_GUILD_COLLECTION	  =15291;       //请求收藏单个粮草
		public const int GC_GUILD_COLLECTION	  =15292;       //返回收藏单个粮草
		public const int CG_GUILD_COLLECTION_ALL  =15293;       //请求收藏全部粮草
		public const int GC_GUILD_COLLECTION_ALL  =15294;       //返回收藏全部粮草
		public const int CG_GUILD_COLLECTION_BUY  =15295;       //请求花费铜钱收藏
		public const int GC_GUILD_COLLECTION_BUY  =15296;       //返回花费铜钱收藏
		public const int CG_GUILD_GIVE_PROVISIONS =15297;       //请求赠送福利
		public const int GC_GUILD_GIVE_PROVISIONS =15298;       //赠送福利返回
		public const int CG_GUILD_BIG_HARVEST	  =15299;       //请求大收成
		public const int GC_GUILD_BIG_HARVEST	  =15300;       //返回大收成
		public const int CG_GUILD_SMALL_HARVEST	  =15301;       //请求小收成
		public const int GC_GUILD_SMALL_HARVEST	  =15302;       //返回小收成
		public const int CG_GUILD_GRAINFIELD_COLLECTION_INFO	=15303;       //请求政史馆信息(收藏篇)
		public const int GC_GUILD_GRAINFIELD_COLLECTION_INFO	=15304;       //返回政史馆信息(收藏篇)
		public const int CG_GUILD_GIVE_PROVISIONS_INFO			=15305;       //请求政史馆信息(赠送篇)
		public const int GC_GUILD_GIVE_PROVISIONS_INFO			=15306;       //返回政史馆信息(赠送篇)
		public const int CG_GUILD_BIG_HARVEST_LEFTTIMES			=15307;       //请求大收成剩余次数
		public const int GC_GUILD_BIG_HARVEST_LEFTTIMES			=15308;       //返回大收成剩余次数
		public const int CG_GUILD_SMALL_HARVEST_LEFTTIMES		=15309;       //请求小收成剩余次数
		public const int GC_GUILD_SMALL_HARVEST_LEFTTIMES		=15310;       //返回小收成剩余次数
		/// <summary>
		/// The ids 15311 and 15312 are notifications with no request. The skill pairs after them
		/// keep odd requests and even replies, from 15313/15314 to 15319/15320.
		/// </summary>
		public const int GC_UPDATE_GUILD_COLLECTIONTIMES		=15311;       //通知军庄剩余(收集次数)
		public const int GC_UPDATE_GUILD_PERSONAL_PROVISIONS	=15312;       //通知粮草供给
		public const int CG_GUILD_SKILL_INFOS					=15313;       //请求科技信息
		public const int GC_GUILD_SKILL_INFOS					=15314;       //返回科技信息
		public const int CG_GUILD_SKILL_LEVEL_UP				=15315;       //请求联盟科技升级
		public const int GC_GUILD_SKILL_LEVEL_UP				=15316;       //返回联盟科技升级
		public const int CG_GUILD_SKILL_RESEARCH				=15317;       //请求联盟科技研究
		public const int GC_GUILD_SKILL_RESEARCH				=15318;       //返回联盟科技研究
		public const int CG_GUILD_SKILL_RESET					=15319;       //请求联盟科技重置
		public const int GC_GUILD_SKILL_RESET					=15320;       //返回联盟科技重置
		public const int GC_UPDATE_GUILD_SKILL					=15321;       //收到联盟科技升级后的消息
		public const int CG_GUILD_IMPEACH_LEADER				=15322;       //弹劾联盟长
		public const int GC_GUILD_IMPEACH_LEADER				=15323;       //弹劾联盟长返回
		
		    //Raid 军团副本
		public const int CG_GUILD_RAID			= 15582;        // 请求军团副本面板
		/// <summary>
		/// The guild raid block starts at 15582, 350 above 15232. CG_GUILD_INSPIRE (15588) is
		/// followed by three update ids, 15589 to 15591, rather than one reply.
		/// </summary>
		public const int GC_GUILD_RAID			= 15583;
		public const int CG_GUILD_RAID_RESET			= 15584;        // 请求重置
		public const int GC_GUILD_RAID_RESET_SUCC		= 15585;        // 重置成功
		public const int CG_GUILD_RECIEVE_FIRST_REWARD	= 15586;        // 请求领取首通奖励
		public const int GC_GUILD_RECIEVE_FIRST_REWARD_SUCC = 15587;        // 领取首通奖励成功
		public const int CG_GUILD_INSPIRE				= 15588;        // 请求鼓舞
		public const int GC_GUILD_UPDATE_INSPIRE		= 15589;        // 更新鼓舞次数
		public const int GC_GUILD_UPDATE_HP				= 15590;        // 更新HP
		public const int GC_GUILD_UPDATE_INSPIRE_PROP	= 15591;        // 更新鼓舞提高的属性
		/// <summary>
		/// This purchase request (15592) has its update id, GC_GUILD_UPDATE_BUY_TIMES, at 15598,
		/// after the random-event and box ids.
		/// </summary>
		public const int CG_GUILD_BUY_TIMES				= 15592;        // 请求购买军团副本次数
		public const int GC_GUILD_UPDATE_RANDOM_EVENT	= 15593;        // 刷新随机事件
		public const int CG_GUILD_BUY_RANDOM_EVENT		= 15594;        // 请求%op%随机事件
		public const int GC_GUILD_BUY_RANDOM_EVENT_SUCC = 15595;        // %op%随机事件成功
		public const int CG_GUILD_RECIEVE_BOX			= 15596;        // 请求领取宝箱
		public const int GC_GUILD_BOX_UPDATE			= 15597;        // 更新宝箱
		public const int GC_GUILD_UPDATE_BUY_TIMES		= 15598;        // 更新购买次数
		public const int CG_GUILD_BATTLE				= 15599;        // 请求军团副本战斗
        public const int GC_GUILD_RAID_KILLER_IS_ME     = 15600;        // 当前玩家击破boss
		public const int CG_GUILD_RAID_REFRESH_PROPS    = 15601;        // 请求军团副本buff属性更新
		//World Boss 神将宴【世界BOSS】
        public const int CG_WORLD_BOSS                  = 15932;        // 请求世界boss面板
        /// <summary>
        /// The world boss block starts at 15932. Most requests here have their reply on the next
        /// value, as with 15932/15933, 15938/15939 and 15943/15944.
        /// </summary>
        public const int GC_WORLD_BOSS                  = 15933;
        public const int GC_WORLD_BOSS_FINISH           = 15934;        // 世界boss开始/结束
        public const int GC_WORLD_BOSS_UPDATE_HP        = 15935;        // 服务器广播更新血量
        public const int GC_WORLD_BOSS_UPDATE_STATE     = 15936;        // 服务器广播更新状态(被击杀)
        public const int CG_WORLD_BOSS_BATTLE           = 15937;        // 请求神将宴战斗
        public const int CG_WORLD_BOSS_RANK             = 15938;        // 请求伤害排行榜
        public const int GC_WORLD_BOSS_RANK             = 15939;
        public const int GC_WORLD_BOSS_BATTLE_RESULT	= 15940;        // 死相余派战斗结果
        public const int CG_WORLD_BOSS_SHOW_RANK_BONUS	= 15941;        // 请求展示排行榜奖励
        public const int GC_WORLD_BOSS_RANK_BONUS       = 15942;
        public const int CG_WORLD_BOSS_GAIN_RANK        = 15943;        // 请求一键领取排行榜奖励
        public const int GC_WORLD_BOSS_GAIN_RANK_SUCC   = 15944;        // 一键领取排行榜奖励成功
        public const int CG_WORLD_BOSS_GAIN_REWARD      = 15945;        // 请求单个领取排行榜奖励
        public const int GC_WORLD_BOSS_GAIN_REWARD_SUCC = 15946;        // 单个领取排行奖励成功
		public const int CG_WORLD_BOSS_RECIEVE_LIST     = 15947;        // 请求读取奖励页面
		public const int GC_WORLD_BOSS_RECIEVE_LIST     = 15948;        // 返回读取奖励页面
		/// <summary>
		/// This record request (15949) has its record id, GC_WORLD_BOSS_BATTLE_RECORD, at 15955,
		/// after the inspire, buy and exit ids.
		/// </summary>
		public const int CG_WORLD_BOSS_BATTLE_RECORD	= 15949;		// 死相属下第一次如果死前有战报，则打开战报
        public const int CG_WORLD_BOSS_INSPIRE          = 15950;        // 服务器鼓舞操作
        public const int GC_WORLD_BOSS_INSPIRE_INFO     = 15951;        // 服务器鼓舞信息
        public const int CG_WORLD_BOSS_BUY_HIT          = 15952;        // 请求魔钻购买次数
        public const int GC_WORLD_BOSS_BUY_HIT_RE       = 15953;        // 返回魔钻购买次数
        public const int CG_WORLD_BOSS_EXIT             = 15954;		// 通知退出神将宴
		public const int GC_WORLD_BOSS_BATTLE_RECORD    = 15955;		// 死相之手战报


		//Guild Battle 联盟战（龙虎堂）
		public const int CG_GUILD_BATTLE_STATE = 16282;						// 请求龙虎堂状态
		public const int GC_GUILD_BATTLE_STATE = 16283;						// 返回龙虎堂状态
		/// <summary>
		/// The info request (16284) is followed by three GC_ ids, 16285 to 16287, one for each
		/// named phase, rather than one reply.
		/// </summary>
		public const int CG_GUILD_BATTLE_INFO = 16284;						// 请求龙虎堂详细信息
		public const int GC_GUILD_BATTLE_PEACE = 16285;						// 返回龙虎堂准备数据
		public const int GC_GUILD_BATTLE_WAIT_START = 16286;						// 返回龙虎堂战争还有多少时间开始数据
		public const int GC_GUILD_BATTLE_BATTLING = 16287;						// 返回龙虎堂
		public const int CG_GUILD_BATTLE_BUY_ATTACKTIMES = 16288;						// 请求龙虎堂增加击打次数
		public const int GC_GUILD_BATTLE_BUY_ATTACKTIMES = 16289;						// 增加击打次数
		public const int GC_GUILD_BATTLE_RESULT = 16290;						// 结束增加击打次数
		public const int CG_GUILD_BATTLE_RANK = 16291;						// 请求个人排行
		public const int GC_GUILD_BATTLE_RANK = 16292;						// 返回个人排行
		public const int CG_GUILD_BATTLE_STAR_BONUS = 16293;						// 请求星星奖励
		public const int GC_GUILD_BATTLE_STAR_BONUS = 16294;						// 返回星星结果
		public const int GC_GUILD_BATTLE_IS_SHOW_ICON = 16295;						// 返回icon显示与否

        //RichMan 财神报喜，大富之家
        public const int CG_RICH_MAN            = 16632;        // 请求财神报喜面板
        public const int GC_RICH_MAN            = 16633;
        public const int GC_RICH_UPDATE_TOTAL_CYCLE = 16634;    // 服务器通知更新完成总轮数
        public const int GC_RICH_UPDATE_SCORE       = 16635;    // 服务器通知更新积分
        public const int CG_RICH_RECIEVE_CYCLE_REWARD = 16636;  // 请求领取轮数奖励
        public const int GC_RICH_RECIEVE_CYCLE_REWARD_SUCC = 16637; // 领取
        /// <summary>
        /// Both dice requests, 16638 and 16639, come before the result (16640) and the dice-count
        /// update (16641).
        /// </summary>
        public const int CG_RICH_ROLL_LUKY_DICE = 16638;        // 请求领取幸运骰子
        public const int CG_RICH_ROLL_DICE      = 16639;        // 请求投入骰子
        public const int GC_RICH_DICE_RESULT    = 16640;        // 骰子点数服务器网络消息
        public const int GC_RICH_UPDATE_TOTAL_DICE_TIMES = 16641;// 领取幸运骰子,服务器广播
        public const int GC_RICH_UPDATE_MULTI   = 16642;        // 更新乘积

        //WishTree许愿树
        public const int CG_WISH_TREE_INFO      = 16982;    //请求许愿树活动
        public const int GC_WISH_TREE_INFO      = 16983;    //返回许愿树活动
        public const int GC_WISH_TREE_INFO_RECEIVE_STATE=16984; //返回许愿树积分礼包
        public const int GC_WISH_TREE_INFO_OVER = 16985;    //许愿树活动结束
        public const int CG_WISH_TREE_PICK      = 16986;    //请求领取
        public const int GC_WISH_TREE_PICK      = 16987;    //领取成功
        /// <summary>
        /// This request (16988) has no result of its own. It sits between the single-pick pair
        /// 16986/16987 and the refresh pair 16989/16990.
        /// </summary>
        public const int CG_WISH_TREE_PICK_ALL  = 16988;    //请求一键领取
        public const int CG_WISH_TREE_REFRESH   = 16989;    //请求刷新
        public const int GC_WISH_TREE_REFRESH   = 16990;    //刷新成功
        public const int GC_WISH_TREE_PACKAGE_NUMBERS = 16991;//打包购买成功返回许愿树可领取红包
        public const int GC_WISH_TREE_STATE_CHANGED = 16992; //许愿树 状态 有可领取状态变化

         //LuckyWheel幸运转盘
        public const int CG_LUCKY_WHEEL_INFO        =17332;//活动信息
        /// <summary>
        /// The wheel block is two same-named pairs, 17332/17333 and 17334/17335, each with an even
        /// request and an odd reply.
        /// </summary>
        public const int GC_LUCKY_WHEEL_INFO        =17333;//活动信息
        public const int CG_LUCKY_WHEEL_DRAW        =17334;//抽取
        public const int GC_LUCKY_WHEEL_DRAW        =17335;//抽取结果


        //Cross Score 攻城掠地赛：
        public const int CG_CROSS_SCORE_INFO        =17682;//请求攻城掠地信息
        public const int CG_CROSS_SCORE_REFRESH     =17683;//刷新攻城掠地
        public const int GC_CROSS_SCORE_INFO        =17684;//返回攻城掠地信息
        public const int GC_CROSS_SCORE_CHALLENGE_LIST=17685;//返回挑战列表（意义不大）
        /// <summary>
        /// The win-bonus ids are adjacent (17686/17687), but the buy (17688) and challenge (17689)
        /// requests have no GC_ id named after them.
        /// </summary>
        public const int CG_CROSS_SCORE_WIN_BONUS   =17686;//请求领取胜利奖励
        public const int GC_CROSS_SCORE_WIN_BONUS   =17687;//返回领取胜利奖励的次数信息
        public const int CG_CROSS_SCORE_BUY_CHALLENGE=17688;//请求购买挑战次数
        public const int CG_CROSS_SCORE_CHALLENGE   =17689;//领取挑战
        public const int CG_CROSS_SCORE_GAIN_BONUS  =17690; // 获取宝箱奖励
        public const int GC_CROSS_SCORE_GAIN_BONUS_SUCC =17691; // 成功获取宝箱奖励
		public const int GC_CROSS_SCORE_BATTLE_RESULT   =17692; // 战斗结果
		public const int GC_CROSS_REFRESH_CHALLENGE_TIMES=17693; // 消息名変更(刷新消耗魔钻)
        public const int GC_CROSS_UPDATE_REFRESH_TIMES  =17694; // 刷新剩余次数变更消息
		/// <summary>
		/// This is the highest value in the class, 17695, so a new block placed above it cannot
		/// collide with any constant declared here.
		/// </summary>
		public const int GC_CROSS_ACTIVITY_OVER_TIME    =17695; // 活动结束时间
	}
}
