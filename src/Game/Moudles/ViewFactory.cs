/*
 * Fills the UI registries at startup by pairing each scene, main face, top overlay and window with
 * a key, a class and a resource path string. Create is the only public entry and runs four private
 * passes, one per kind of view. None of the passes reads, returns or shares anything with another,
 * so all resulting state lives in the managers: the Instance singletons of SceneManager,
 * FaceUIManager and TopManager, and the static WindowManager. Scenes, faces and tops name their
 * class through a generic argument and their own enum key. Windows take a System.Type, an int cast
 * from WindowType or written as a literal, and sometimes a bool.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.Moudles.Destiny;
using Assets.Scripts.Game.Moudles.Fashion;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Moudles.Task;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Moudles.Formation;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Moudles.Refine;
using Assets.Scripts.Game.Moudles.Treasure;
using Assets.Scripts.Game.Moudles.Plunder;
using Assets.Scripts.Game.Moudles.Pub;
using Assets.Scripts.Game.Moudles.Famous;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Recharge;
using Assets.Scripts.Game.Moudles.SystemTip;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Moudles.Battle.Face;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Moudles.Faction;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Battle.Windows;
using Assets.Scripts.Game.Moudles.Boss;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.Moudles.Chat;
using Assets.Scripts.Game.Moudles.ConsumeActivities;
using Assets.Scripts.Game.Moudles.ActivityRaid;
using Assets.Scripts.Game.Moudles.EMail;
using Assets.Scripts.Game.Moudles.LingDiGongTao;
using Assets.Scripts.Game.Moudles.ScoreWar;
using Assets.Scripts.Game.Moudles.WishingTree;
using Assets.Scripts.Game.Moudles.Faction.FactionWar;
using Assets.Scripts.Game.Moudles.Friend;
using Assets.Scripts.Game.Moudles.Activitys;
using Assets.Scripts.Game.Moudles.Challenge;
using Assets.Scripts.Game.Moudles.Arena;
using Assets.Scripts.Game.Moudles.Unique;
using Assets.Scripts.Game.Moudles.PanJun;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Setting;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Moudles.Prizes;
using Assets.Scripts.Game.Moudles.HelpWindow;

namespace Assets.Scripts.Game.Moudles
{
    /// <summary>
    /// 注册面板
    /// </summary>
    public class ViewFactory
    {
        /// <summary>
        /// Single entry point; it has no parameters and keeps no state of its own. It calls the
        /// four passes in this order: scenes, faces, tops, windows. Calling it again repeats every
        /// registration with the same keys. What happens to a repeated key is decided inside each
        /// manager's Regist method, not here.
        /// </summary>
        public static void Create()
        {
            //场景
            RegScene();
            // Faces follow scenes. The two passes use different managers and share no data, so
            // only the call order links them.
            RegFace();
            // Top overlays go third, through the TopManager singleton.
            RegTop();
            // Windows go last and make up almost all of the file's registrations. Each one is a
            // static WindowManager.RegistWindow call rather than a call on an instance.
            RegWindow();
        }

        /// <summary>
        /// 场景注册
        /// </summary>

        private static void RegScene()
        {
            // Each scene pairs a SceneType key with the class given as the generic argument. The
            // string is a folder/name path, here under Login. When adding a scene, the key, class
            // and path must be added together in one call.
            SceneManager.Instance.RegistScene<SceneLogin>(SceneType.Scene_LOGIN, "Login/Scene_Login");

            // The home scene follows the same folder/name pattern as the login one.
            SceneManager.Instance.RegistScene<SceneHome>(SceneType.Scene_HOME, "Home/Scene_Home");

            // The battle scene is stored under the Battle folder.
            SceneManager.Instance.RegistScene<SceneBattle>(SceneType.Scene_BATTLE, "Battle/Scene_Battle");
            // The loading scene is also filed under Battle, not under a folder of its own, so its
            // path begins with Battle/ like the entry above.
            SceneManager.Instance.RegistScene<SceneLoading>(SceneType.SCENE_LOADING, "Battle/Scene_Loading");
        }

        /// <summary>
        /// 视图注册
        /// </summary>
        private static void RegFace()
        {
            // FaceUIManager.Regist takes a FaceUIType key and the class as a generic argument.
            // MAIN_FACE is paired with FaceHome at Home/Face_Home.
            FaceUIManager.Instance.Regist<FaceHome>(FaceUIType.MAIN_FACE, "Home/Face_Home");

            // Only these two faces are registered. The path name Face_Main_Battle does not match
            // the class name FaceBattle, so searching by class name will not find this resource
            // path.
            FaceUIManager.Instance.Regist<FaceBattle>(FaceUIType.BATTLE_FACE, "Battle/Face_Main_Battle");
        }

        /// <summary>
        /// 注册顶部
        /// </summary>
        private static void RegTop()
        {
            // Overlay entries all live in the Guide folder and are keyed by TopUIType.
            TopManager.Instance.RegistTop<TopGuidePoint>(TopUIType.TOP_GUIDE_POINT, "Guide/Top_GuidePoint");
            // Each top entry is a RegistTop call with a TopUIType key, a generic class and a path
            // under Guide. The talk overlay uses the same pattern as the point overlay above.
            TopManager.Instance.RegistTop<TopGuideTalk>(TopUIType.TOP_GUIDE_TALK, "Guide/Top_GuideTalk");
            // The reward overlay keeps the same key, class and path pattern.
            TopManager.Instance.RegistTop<TopGuideReward>(TopUIType.TOP_GUIDE_REWARD, "Guide/Top_GuideReward");
            // The key TOP_GUIDE_STAGELOCK pairs with the class TopStageLock and the path
            // Guide/Top_StageLock. Key, class and path do not share one stem here, so all three
            // must be copied exactly.
            TopManager.Instance.RegistTop<TopStageLock>(TopUIType.TOP_GUIDE_STAGELOCK, "Guide/Top_StageLock");
        }

        /// <summary>
        /// 注册窗口
        /// </summary>
        private static void RegWindow()
        {
            // RegistWindow takes an int key cast from a WindowType member, the class as a
            // System.Type, and the path. The cast means only the enum's numeric value reaches the
            // manager. Two WindowType members with the same number would therefore arrive here as
            // the same key.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SERVERS, typeof(WindowSelectServer), "Login/Window_SelectServer");
            // This is the first entry to pass true as the optional fourth argument. Calls that
            // leave it out get whatever default RegistWindow declares for that parameter.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CREATE_ACCOUNT, typeof(WindowReg), "Login/Window_Reg", true);
            // The role creation window is registered without the bool, like most login windows.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CREATE_ROLE, typeof(WindowCreateRole), "Login/Window_CreateRole");
            // All login window paths use the Window_ prefix with an underscore. Paths in other
            // groups do not always follow that form.
            WindowManager.RegistWindow((int)WindowType.WINDOW_OPEN_ANIM, typeof(WindowOpenAnim), "Login/Window_OpenAnim");
            // The maintenance notice closes the login group. Its class and path share the stem
            // MaintainNotice.
            WindowManager.RegistWindow((int)WindowType.WINDOW_MAINTAIN_NOTICE, typeof(WindowMaintainNotice), "Login/Window_MaintainNotice");

            //装备
            WindowManager.RegistWindow((int)WindowType.WINDOW_EQUIPMENT, typeof(WindowEquipment), "Equipment/Window_Equipment");
            // The equipment group begins one line above. Every path in it sits under the Equipment
            // folder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_EQUIPMENT_DETAIL, typeof(WindowEquipmentDetail), "Equipment/Window_EquipmentDetail");
            WindowManager.RegistWindow((int)WindowType.WINDOW_EQUIPMENT_SELECT, typeof(WindowEquipmentSelect), "Equipment/Window_EquipmentSelect");
            // The class name WindowSaleEquipment reverses the word order of the key
            // WINDOW_EQUIPMENT_SALE. The path follows the class (Window_SaleEquipment), not the
            // key.
            WindowManager.RegistWindow((int)WindowType.WINDOW_EQUIPMENT_SALE, typeof(WindowSaleEquipment), "Equipment/Window_SaleEquipment");
            WindowManager.RegistWindow((int)WindowType.WINDOW_STRENGTHEN_MASTER, typeof(WindowStrengthenMaster), "Equipment/Window_StrengthenMaster");
            // The star preview key uses EQUIP, not EQUIPMENT. It must be written exactly as the
            // enum declares it.
            WindowManager.RegistWindow((int)WindowType.WINDOW_EQUIP_STAR_PREVIEW, typeof(WindowEquipStarPreview), "Equipment/Window_EquipStarPreview");
            //背包

            WindowManager.RegistWindow((int)WindowType.WINDOW_BAG, typeof(WindowBag), "Bag/Window_Bag");
            // The bag group starts above this line. All of its paths sit under the Bag folder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ITEM_DETAIL, typeof(WindowItemDetail), "Bag/Window_ItemDetail");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_ITEM_REWARD, typeof(WindowSelectItemReward), "Bag/Window_SelectItemReward");
            // The VIP pack info window is kept in the bag group under Bag/.
            WindowManager.RegistWindow((int)WindowType.WINDOW_VIP_PACK_INFO, typeof(WindowVipPackInfo), "Bag/Window_VipPackInfo");

            // The WAKEITEM windows from here down are also filed under Bag, not under Hero.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WAKEITEM_INFO, typeof(WindowWakeItemInfo), "Bag/Window_WakeItemInfo");

            WindowManager.RegistWindow((int)WindowType.WINDOW_WAKEITEM_COMPOSE, typeof(WindowWakeItemCompose), "Bag/Window_WakeItemCompose");
            WindowManager.RegistWindow((int)WindowType.WINDOW_WAKEITEM_BREAK, typeof(WindowWakeItemBreak), "Bag/Window_WakeItemBreak");
            WindowManager.RegistWindow((int)WindowType.WINDOW_WAKEITEM_CHECK, typeof(WindowWakeItemCheck), "Bag/Window_WakeItemCheck");
            // Last of the four WAKEITEM windows registered in a row. Each has its own key, class
            // and path.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WAKEITEM_SELECT, typeof(WindowWakeItemSelect), "Bag/Window_WakeItemSelect");

            //任务
            WindowManager.RegistWindow((int)WindowType.WINDOW_TASK, typeof(WindowTask), "Task/Window_Task", true);
            // The task reward window pairs WINDOW_TASK_REWARD with the class WindowGetTaskReward.
            // Its key name is shorter than its class name. It leaves out the bool, unlike the task
            // window above it.
            WindowManager.RegistWindow((int)WindowType.WINDOW_TASK_REWARD, typeof(WindowGetTaskReward), "Task/Window_GetTaskReward");
            //商店

            WindowManager.RegistWindow((int)WindowType.WINDOW_SHOP, typeof(WindowShop), "Shop/Window_Shop");
            // The key WINDOW_SHOP_BUY pairs with the path Shop/Window_Buy. The path stem is
            // shorter than the class name WindowShopBuy.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SHOP_BUY, typeof(WindowShopBuy), "Shop/Window_Buy");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SPECIAL_SHOP, typeof(WindowSpecialShop), "Shop/Window_SpecialShop");

            // The arena and unique shops are registered in the shop group, not with their own
            // modules.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SHOP_ARENA, typeof(WindowArenaShop), "Shop/Window_ArenaShop");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SHOP_UNIQUE, typeof(WindowUniqueShop), "Shop/Window_UniqueShop");
            // The ZhanGong shop follows the same Shop/Window_ pattern as the other shops.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ZHANGONG_SHOP, typeof(WindowZhanGongShop), "Shop/Window_ZhanGongShop");

            // WINDOW_BUY_ITEM pairs with the class WindowSimpleShop and the path Window_BuyItem.
            // It is the only shop entry here that passes true.
            WindowManager.RegistWindow((int)WindowType.WINDOW_BUY_ITEM, typeof(WindowSimpleShop), "Shop/Window_BuyItem", true);

            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_SHOP, typeof(WindowFactionShop), "Shop/Window_FactionShop");
            WindowManager.RegistWindow((int)WindowType.WINDOW_GRANARY_SHOP, typeof(WindowGranaryShop), "Shop/Window_GranaryShop");
            // The treasure hole shop sits with the shops, while the other treasure hole windows
            // are under ConsumeActivities further down.
            WindowManager.RegistWindow((int)WindowType.WINDOW_TREASUREHOLE_SHOP, typeof(WindowTreasureHoleShop), "Shop/Window_TreasureHoleShop");

            //战役
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECTMAP, typeof(WindowSelectMap), "Map/WindowSelectMap");
            // Paths in this part leave out the underscore (WindowSelectMap above,
            // WindowActivityRaid here). The activity raid folder is spelled ActiveRaid, not
            // ActivityRaid.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ACTIVITYRAID, typeof(WindowActivityRaid), "ActiveRaid/WindowActivityRaid");

            //任务
            WindowManager.RegistWindow((int)WindowType.WINDOW_MISSION, typeof(WindowMission), "Mission/WindowMission");

            // The key and class say ActivityRaidDesc, but the path file is WindowActiveRaidDesc.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ACTIVITYRAIDDESC, typeof(WindowActivityRaidDesc), "ActiveRaid/WindowActiveRaidDesc");
            // As above, the path says ActiveMission while the class says ActivityMission.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ACTIVITYMISSION, typeof(WindowActivityMission), "ActiveRaid/WindowActiveMission");

            // The star ranking window is in the Map folder and passes true.
            WindowManager.RegistWindow((int)WindowType.WINDOW_STARRANKING, typeof(WindowStarRanking), "Map/WindowStarRanking", true);

            // The key WINDOWE_PIC_MISSION pairs with the class WindowEpicMission. The key must be
            // used exactly as the enum declares it.
            WindowManager.RegistWindow((int)WindowType.WINDOWE_PIC_MISSION, typeof(WindowEpicMission), "Mission/WindowEpicMission");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_MISSION, typeof(WindowSelectMission), "Mission/WindowSelectMission");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FAMOUS_HERO_MISSION, typeof(WindowFamousHeroMission), "Mission/WindowFamousHeroMission");
            // WINDOW_STAR_REWARD and the next entry, WINDOW_STAGE_REWARD, both use the path
            // Map/RaidReward. Each has a different class, so one resource path is registered for
            // two keys and two classes.
            WindowManager.RegistWindow((int)WindowType.WINDOW_STAR_REWARD, typeof(WindowStarReward), "Map/RaidReward");
            // This uses the same path as the line above, but the class is WindowStageReward.
            WindowManager.RegistWindow((int)WindowType.WINDOW_STAGE_REWARD, typeof(WindowStageReward), "Map/RaidReward");

            // Stage sweep is filed under Mission, not Map.
            WindowManager.RegistWindow((int)WindowType.WINDOW_STAGE_SWEEP, typeof(WindowStageSweep), "Mission/WindowStageSweep");

            // This Mission path uses Window_ with an underscore, unlike the other Mission paths
            // above it.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ENTERANDFINISHMISSON, typeof(WindowEnterAndFinishMisson), "Mission/Window_EnterAndFinishMisson");

            //战斗结果
            WindowManager.RegistWindow((int)WindowType.WINDOW_CHALLENGE_BATTLEWIN, typeof(WindowChallengeBattleWin),
                "Battle/Result/WindowChallengeBattleWin");
            // The challenge result windows come as a win/lose pair. Both paths sit under
            // Battle/Result.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CHALLENGE_BATTLELOSE, typeof(WindowChallengeBattleLose),
                "Battle/Result/WindowChallengeBattleLose");

            // This is the general win/lose pair, separate from the challenge pair above.
            WindowManager.RegistWindow((int)WindowType.WINDOW_BATTLEWIN, typeof(WindowBattleWin), "Battle/Result/WindowBattleWin");
            WindowManager.RegistWindow((int)WindowType.WINDOW_BATTLELOSE, typeof(WindowBattleLose), "Battle/Result/WindowBattleLose");
            // The daily battle result follows the same Battle/Result path pattern.
            WindowManager.RegistWindow((int)WindowType.WINDOW_DAILYBATTLERESULT, typeof(WindowDailyBattleResult), "Battle/Result/WindowDailyBattleResult");
            // This entry passes a literal int key instead of a cast WindowType member. Any code
            // that opens this window must use the same number. The compiler does not check that
            // the number is unused by WindowType.
            WindowManager.RegistWindow(5506, typeof(WindowPlunderBattleResult), "Battle/Result/Window_PlunderBattleResult");

            // The unique result pair is listed lose-first, the reverse of the arena pair below.
            // Order does not matter because each call only registers its own key.
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUE_BATTLELOSE, typeof(WindowUniqueBattleLose), "Battle/Result/WindowUniqueBattleLose");
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUE_BATTLEWIN, typeof(WindowUniqueBattleWin), "Battle/Result/WindowUniqueBattleWin");

            WindowManager.RegistWindow((int)WindowType.WINDOW_ARENA_BATTLEWIN, typeof(WindowArenaBattleWin), "Battle/Result/WindowArenaBattleWin");
            // The arena result windows also sit under Battle/Result, not under Arena.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ARENA_BATTLELOSE, typeof(WindowArenaBattleLose), "Battle/Result/WindowArenaBattleLose");

            // The lingdi result path uses Window_ with an underscore. The arena paths above leave
            // it out.
            WindowManager.RegistWindow((int)WindowType.WINDOW_LINGDI_BATTLE_RESULT, typeof(WindowLingdiBattleResult), "Battle/Result/Window_LingdiBattleResult");

            WindowManager.RegistWindow((int)WindowType.WINDOW_PANJUN_RESULT, typeof(WindowPanJunResult), "Battle/Result/Window_PanJunResult");

            // This window is registered with the battle result windows and sits in Battle/Result.
            WindowManager.RegistWindow((int)WindowType.WINDOW_GETSANGUOZHI, typeof(WindowGetSanGuoZhi), "Battle/Result/Window_GetSanGuoZhi");

            // The faction war battle result sits here. A separate faction battle result is
            // registered later under the Faction folder with its own key.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONWAR_BATTLE_RESULT, typeof(WindowFactionWarBattleResult), "Battle/Result/WindowFactionWarBattleResult");
            
            //阵法
            WindowManager.RegistWindow((int)WindowType.WINDOW_FORMATION, typeof(WindowFormation), "Formation/Window_Formation");
            // Two formation windows, both under Formation/Window_.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SETFORMATION, typeof(WindowSetFormation), "Formation/Window_SetFormation");
            //英雄
            WindowManager.RegistWindow((int)WindowType.WINDOW_HERO, typeof(WindowHero), "Hero/Window_Hero");
            // Everything in the hero group sits under the Hero folder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_HERO_DETAIL, typeof(WindowHeroDetail), "Hero/Window_HeroDetail");
            WindowManager.RegistWindow((int)WindowType.WINDOW_ADD_HERO_LEVEL, typeof(WindowAddHeroLevel), "Hero/Window_AddHeroLevel");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_HERO, typeof(WindowSelectHero), "Hero/Window_SelectHero");
            WindowManager.RegistWindow((int)WindowType.WINDOW_BREAK_SUCCESS, typeof(WindowBreakSuccess), "Hero/Window_BreakSuccess");
            // The "from way" window is registered in the hero group, under Hero.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FROM_WAY, typeof(WindowFromWay), "Hero/Window_FromWay");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_TRAIN_TIMES, typeof(WindowSelectTrainTimes), "Hero/Window_SelectTrainTimes");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SALE_HERO, typeof(WindowSaleHero), "Hero/Window_SaleHero");
            // WINDOW_SELECT_SALE_STAR goes with the WINDOW_SALE_HERO entry above it.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_SALE_STAR, typeof(WindowSelectSaleStar), "Hero/Window_SelectSaleStar");

            // From here to the end of the hero group, every entry passes true. The entries above
            // it leave the bool out.
            WindowManager.RegistWindow((int)WindowType.WINDOW_HERO_ATLAS, typeof(WindowHeroAtlas), "Hero/Window_HeroAtlas", true);

            // The destiny success window is registered in the hero group under Hero, not under
            // Destiny.
            WindowManager.RegistWindow((int)WindowType.WINDOW_DESTINY_SUCCESS, typeof(WindowDestinySuccess), "Hero/Window_DestinySuccess", true);

            // The wake item preview sits under Hero, while the other WAKEITEM windows are under
            // Bag.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WAKEITEM_PREVIEW, typeof(WindowWakeItemPreview), "Hero/Window_WakeItemPreview", true);

            // This key is Window_RECRUITHEROSUCCESS, with mixed case. Refer to it exactly as the
            // enum declares it.
            WindowManager.RegistWindow((int)WindowType.Window_RECRUITHEROSUCCESS, typeof(WindowRecruitHeroSuccess), "Hero/Window_RecruitHeroSuccess", true);
            // The wake success window closes the hero group. It passes true like the four entries
            // above it.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WAKE_SUCCESS, typeof(WindowWakeSuccess), "Hero/Window_WakeSuccess", true);
         
            //宝物
            WindowManager.RegistWindow((int)WindowType.WINDOW_TREASURE, typeof(WindowTreasure), "Treasure/Window_Treasure");
            WindowManager.RegistWindow((int)WindowType.WINDOW_TREASURE_DETAIL, typeof(WindowTreasureDetail), "Treasure/Window_TreasureDetail");
            // The key names a level success and the path is Window_TreasureLevelSuccess, but the
            // class is WindowTreasureRefineSuccess.
            WindowManager.RegistWindow((int)WindowType.WINDOW_TREASURE_LEVEL_SUCCESS, typeof(WindowTreasureRefineSuccess), "Treasure/Window_TreasureLevelSuccess");
            WindowManager.RegistWindow((int)WindowType.WINDOW_ADD_TREASURE_LEVEL, typeof(WindowAddTreasureLevel), "Treasure/Window_AddTreasureLevel");
            // The key spelling WINDOW_SELECT_TREATURE is the enum's own spelling. The class and
            // path use Treasure.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_TREATURE, typeof(WindowSelectTreasure), "Treasure/Window_SelectTreasure");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SALE_TREASURE, typeof(WindowSaleTreasure), "Treasure/Window_SaleTreasure");
            // Cast success closes the treasure group.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CAST_SUCCESS, typeof(WindowCastSuccess), "Treasure/Window_CastSuccess");

            //掠夺
            WindowManager.RegistWindow((int)WindowType.WINDOW_PLUNDER, typeof(WindowPlunder), "Plunder/Window_Plunder");
            // The plunder group uses the Plunder folder for everything except its last entry.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FRAG_DETAIL, typeof(WindowFragDetail), "Plunder/Window_FragDetail");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PLUNDER_LIST, typeof(WindowPlunderList), "Plunder/Window_PlunderList");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PLUNDER_RESULT, typeof(WindowPlunderResult), "Plunder/Window_PlunderResult");
            // WINDOW_PLUNDER_PROTECT pairs with the shorter class name WindowProtect and the path
            // Window_Protect.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PLUNDER_PROTECT, typeof(WindowProtect), "Plunder/Window_Protect");
            // This entry sits in the plunder group but uses the path
            // Treasure/Window_SelectTreasure. That is the same path as WINDOW_SELECT_TREATURE,
            // paired here with the class WindowSelectMeltTreasure.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_MELT_TREATURE, typeof(WindowSelectMeltTreasure), "Treasure/Window_SelectTreasure");

            //精炼
            WindowManager.RegistWindow((int)WindowType.WINDOW_REFINE, typeof(WindowRefine), "Refine/Window_Refine");
            WindowManager.RegistWindow((int)WindowType.WINDOW_ADD_REFINE_ITEM, typeof(WindowAddRefineItem), "Refine/Window_AddRefineItem");
            // Refine help is a separate window from the shared help window registered later.
            WindowManager.RegistWindow((int)WindowType.WINDOW_REFINE_HELP, typeof(WindowRefineHelp), "Refine/Window_RefineHelp");

            //命格
            WindowManager.RegistWindow((int)WindowType.WINDOW_DESTINY, typeof(WindowDestiny), "Destiny/Window_Destiny");
            // The star level success window belongs to the Destiny group.
            WindowManager.RegistWindow((int)WindowType.WINDOW_STAR_LEVEL_SUCCESS, typeof(WindowStarLevelSuccess), "Destiny/Window_StarLevelSuccess");

            //酒馆
            WindowManager.RegistWindow((int)WindowType.WINDOW_PUB, typeof(WindowPub), "Pub/Window_Pub");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PUB_INFO, typeof(WindowPubInfo), "Pub/Window_PubInfo");
            // The pub group's paths all follow Pub/Window_ plus the class stem, apart from the two
            // cases below.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PUB_CALLING, typeof(WindowPubCalling), "Pub/Window_PubCalling");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PUB_HERO_LIST, typeof(WindowPubHeroList), "Pub/Window_PubHeroList");
            // The key includes PUB_, but the class and path are just ZhenyingInfo.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PUB_ZHENYING_INFO, typeof(WindowZhenyingInfo), "Pub/Window_ZhenyingInfo");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PUB_JIANGXING, typeof(WindowJiangxing), "Pub/Window_Jiangxing");
            // WINDOW_JIANGXING_REWARD pairs with the shortened stem JXReward in both the class and
            // the path.
            WindowManager.RegistWindow((int)WindowType.WINDOW_JIANGXING_REWARD, typeof(WindowJXReward), "Pub/Window_JXReward");

            //聊天
            WindowManager.RegistWindow((int)WindowType.WINDOW_CHAT, typeof(WindowChat), "Chat/Window_Chat", true);
            // The player info window is kept in the Chat folder. Only the chat window above it
            // passes true.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PLAYER_INFO, typeof(WindowPlayerInfo), "Chat/Window_PlayerInfo");

            //好友
            WindowManager.RegistWindow((int)WindowType.WINDOW_FRIEND, typeof(WindowFriendInfo), "Friend/Window_FriendInfo", true);
            // WINDOW_FRIEND and WINDOW_FRIEND_INFO are registered with the same class, path and
            // true flag, so both keys name the same entry data.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FRIEND_INFO, typeof(WindowFriendInfo), "Friend/Window_FriendInfo", true);
            // WINDOW_RECOMMEND_FRIEND pairs with the class WindowRecommend and the path
            // Window_Recommend.
            WindowManager.RegistWindow((int)WindowType.WINDOW_RECOMMEND_FRIEND, typeof(WindowRecommend), "Friend/Window_Recommend", true);

            //玩家
            WindowManager.RegistWindow((int)WindowType.WINDOW_FEEDBACK, typeof(WindowFeedback), "Home/WindowFeedback");


            //邮件
            WindowManager.RegistWindow((int)WindowType.WINDOW_MAIL, typeof(WindowMail), "EMail/Window_Mail", true);
            // The mail content key is WINDOW_EMAIL_CONTENT while the class is WindowMailContent.
            // The path, Window_EMailContent, follows the key's spelling.
            WindowManager.RegistWindow((int)WindowType.WINDOW_EMAIL_CONTENT, typeof(WindowMailContent), "EMail/Window_EMailContent");

            //充值
            WindowManager.RegistWindow((int)WindowType.WINDOW_RECHARGE, typeof(WindowRecharge), "Recharge/Window_Recharge", true);
            // The system tip is registered in the recharge block but has its own SystemTip folder.
            // Both pass true.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SYSTEM_TIP, typeof(WindowSystemTip), "SystemTip/Window_SystemTip", true);


            //活动
            WindowManager.RegistWindow((int)WindowType.WINDOW_ACTIVITYS, typeof(WindowActivitys), "Activitys/Window_Activitys", false);

            // The activity windows pass an explicit false here. This class name keeps an
            // underscore: Window_CaiShenReward.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CAISHEN_REWARD, typeof(Window_CaiShenReward), "Activitys/Window_CaiShenReward", false);

            // The ID input window also passes false explicitly.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WRITE_ID, typeof(WindowWriteID), "Activitys/Window_WriteID", false);


            // From here, activity windows leave the bool out and fall back to the parameter's
            // default.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SPREAD_GET_SCORE, typeof(WindowSpreadGetScore), "Activitys/Window_SpreadGetScore");

            WindowManager.RegistWindow((int)WindowType.WINDOW_SPREAD_PARTNER, typeof(WindowSpreadPartner), "Activitys/Window_SpreadPartner");

            WindowManager.RegistWindow((int)WindowType.WINDOW_SHARE_GET_REWARD, typeof(WindowShareGetReward), "Activitys/Window_ShareGetReward");

            // The five star window in this block passes true.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FIVE_STAR, typeof(WindowFiveStar), "Activitys/Window_FiveStar", true);


            // The challenge windows follow with no group comment.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CHALLENGE, typeof(WindowChallenge), "Challenge/Window_Challenge");
            // The tower challenge is under the Challenge folder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CHALLENGE_TOWER, typeof(WindowChallengeTower), "Challenge/Window_ChallengeTower");

            WindowManager.RegistWindow((int)WindowType.WINDOW_ARENA, typeof(WindowArena), "Arena/Window_Arena");
            // The arena group's paths all sit under Arena/Window_.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ARENA_HELP, typeof(WindowArenaHelp), "Arena/Window_ArenaHelp");
            WindowManager.RegistWindow((int)WindowType.WINDOW_ARENA_RANK, typeof(WindowArenaRank), "Arena/Window_ArenaRank");
            WindowManager.RegistWindow((int)WindowType.WINDOW_ARENA_RECORD, typeof(WindowArenaRecord), "Arena/Window_ArenaRecord");
            // This key is written Window_ARENAPRIZES, with mixed case, and pairs with
            // WindowArenaPrizes.
            WindowManager.RegistWindow((int)WindowType.Window_ARENAPRIZES, typeof(WindowArenaPrizes), "Arena/Window_ArenaPrizes");

            // Unique classes are written with an underscore (Window_Unique), unlike most other
            // window classes.
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUE, typeof(Window_Unique), "Unique/Window_Unique");
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUEREWARDLIST, typeof(Window_UniqueRewardList), "Unique/Window_UniqueRewardList");
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUESELECTLEVEL, typeof(Window_UniqueSelectLevel), "Unique/Window_UniqueSelectLevel");
            // The buff selection follows the same Unique/Window_ path form.
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUESELECTBUFF, typeof(Window_UniqueSelectBuff), "Unique/Window_UniqueSelectBuff");
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUESTAR, typeof(Window_UniqueStar), "Unique/Window_UniqueStar");
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUEGETREWARD, typeof(Window_UniqueGetReward), "Unique/Window_UniqueGetReward");
            // Unique goods is the last of seven Unique registrations.
            WindowManager.RegistWindow((int)WindowType.WINDOW_UNIQUEGOODS, typeof(Window_UniqueGoods), "Unique/Window_UniqueGoods");

            // The PanJun group keys, classes and paths share the PanJun stem.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PANJUN, typeof(WindowPanJun), "PanJun/Window_PanJun");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PANJUN_RANK, typeof(WindowPanJunRank), "PanJun/Window_PanJunRank");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PANJUN_REWARD, typeof(WindowPanJunReward), "PanJun/Window_PanJunReward");
            WindowManager.RegistWindow((int)WindowType.WINDOW_PANJUN_MISSION, typeof(WindowPanJunMission), "PanJun/Window_PanJunMission");
            // PanJun help closes the group.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PANJUN_HELP, typeof(WindowPanJunHelp), "PanJun/Window_PanJunHelp");

            WindowManager.RegistWindow((int)WindowType.WINDOW_FAMOUS, typeof(WindowFamous), "Famous/Window_Famous");//打开
            // The famous rank window goes with the famous window above.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FAMOUS_RANK, typeof(WindowFamousRank), "Famous/Window_FamousRank");//打开排行榜
            // WINDOW_ADD_FRIEND_STYLE is filed under the Common folder, next to the famous
            // entries. It passes true.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ADD_FRIEND_STYLE, typeof(WindowAddFriendStyle), "Common/Window_AddFriendStyle", true); //头像框反馈信息

            // The level up path file is WindowPlayerLevelUp, which drops "Main" from the class
            // name.
            WindowManager.RegistWindow((int)WindowType.WINDOW_MAIN_PLAYER_LEVELUP, typeof(WindowMainPlayerLevelUp), "MainPlayer/WindowPlayerLevelUp");

            // Main player info passes true. The head change window below it does not.
            WindowManager.RegistWindow((int)WindowType.WINDOW_MAIN_PLAYER_INFO, typeof(WindowMainPlayerInfo), "MainPlayer/WindowMainPlayerInfo", true);
            WindowManager.RegistWindow((int)WindowType.WINDOW_CHANGE_CHAR_HEAD, typeof(WindowChangeCharHead), "MainPlayer/WindowChangeCharHead");

            //领地功能
            WindowManager.RegistWindow((int)WindowType.WINDOW_LINGDIGONGTAO, typeof(WindowLingDiGongTao), "LingDiGongTao/Window_LingDiGongTao");
            // The lingdi group paths sit under LingDiGongTao.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CITY_INFO, typeof(WindowCityInfo), "LingDiGongTao/Window_CityInfo");
            WindowManager.RegistWindow((int)WindowType.WINDOW_CITY_SELECT_HERO, typeof(WindowCitySelectHero), "LingDiGongTao/Window_CitySelectHero");
            // The key, class and path share the stem SelectPartolWay and must be written exactly
            // that way.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SELECT_PARTOL_WAY, typeof(WindowSelectPartolWay), "LingDiGongTao/Window_SelectPartolWay");//选择门客巡逻
            WindowManager.RegistWindow((int)WindowType.WINDOW_FRIEND_LINGDI, typeof(WindowFriendLingDi), "LingDiGongTao/Window_FriendLingDi");//好友领地界面
            // The partol reward closes the lingdi group.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PARTOL_REWARD, typeof(WindowPartolReward), "LingDiGongTao/Window_PartolReward");



            // The system setting window passes true and sits in Setting.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SYSTEMSETTING, typeof(WindowSystemSetting), "Setting/WindowSystemSetting", true);


            // Both reward tip windows pass true and sit in Reward.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PRIZE_TIP, typeof(WindowPrizeTip), "Reward/Window_PrizeTip", true);
            WindowManager.RegistWindow((int)WindowType.WINDOW_GOLD_REWARD_TIP, typeof(WindowGoldRewardTip), "Reward/Window_GoldRewardTip", true);

            WindowManager.RegistWindow((int)WindowType.WINDOW_SEVEN_DAY, typeof(WindowSevenDay), "SevenDay/Window_SevenDay");
            // The seven day help pairs the key WINDOW_SEVEN_DAY_HELP with the class and path stem
            // SevenHelp.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SEVEN_DAY_HELP, typeof(WindowSevenHelp), "SevenDay/Window_SevenHelp");
            // The prizes window, in its own Prizes folder, passes true.
            WindowManager.RegistWindow((int)WindowType.WINDOW_PRIZES, typeof(WindowPrizes), "Prizes/Window_Prizes", true);

            // The faction group, the largest single block, starts here. Everything in it is under
            // Faction.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONLIST, typeof(WindowFactionList), "Faction/Window_FactionList");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONRANK, typeof(WindowFactionRank), "Faction/Window_FactionRank");
            WindowManager.RegistWindow((int)WindowType.WINDOW_CREATEFACTION, typeof(WindowCreateFaction), "Faction/Window_CreateFaction");
            // The class and path both spell Misson, while the key is WINDOW_FACTIONMISSION.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONMISSION, typeof(WindowFactionMisson), "Faction/Window_FactionMisson");
            WindowManager.RegistWindow((int)WindowType.WINDOW_GUANGONGDIAN, typeof(WindowGuanGongDian), "Faction/Window_GuanGongDian");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONHALL, typeof(WindowFactionHall), "Faction/Window_FactionHall");
            // This class and path pair the key WINDOW_FACTIONSCENE with the class spelled
            // WindowFactiontScene. The class must be referenced exactly as declared.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONSCENE, typeof(WindowFactiontScene), "Faction/Window_FactionScene");
            // Some faction paths use lower case or extra underscores, such as
            // Window_Faction_members. They must match the resource names exactly.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_MEMBERS, typeof(WindowFactionMembers), "Faction/Window_Faction_members");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_ANNOUNCE, typeof(WindowFactionAnnounce), "Faction/Window_Faction_Announce");
            // WINDOW_FACTION_AFFAIRS pairs with the shorter class WindowAffairs.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_AFFAIRS, typeof(WindowAffairs), "Faction/Window_Affairs");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_MANAGE, typeof(WindowFactionManage), "Faction/Window_FactionManage");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_DYNAMIC, typeof(WindowFactionDynamic), "Faction/Window_Faction_dynamic");
            WindowManager.RegistWindow((int)WindowType.WINDOW_GUANGONG_REWARD, typeof(WindowGuanGongReward), "Faction/Window_GuanGongReward");
            // This path, Faction/FactionTaskReward, has no Window_ prefix.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_TASKREWARD, typeof(WindowFactionTaskReward), "Faction/FactionTaskReward");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_GRANARY, typeof(WindowFactionGranary), "Faction/Window_FactionGranary");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_PASSWORD, typeof(WindowFactionPassword), "Faction/Window_FactionPassword");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_FLAG, typeof(WindowFactionFlag), "Faction/Window_FactionFlag");
            // The key WINDOW_FACTION_C0RRECTNAME is used exactly as the enum declares it. Its
            // class and path use the stem CorrectFactionName.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_C0RRECTNAME, typeof(WindowCorrectFactionName), "Faction/Window_CorrectFactionName");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_DISSOLVE, typeof(WindowFactionDissolve), "Faction/Window_FactionDissolve");
            // The sort type window is registered in the faction group under Faction.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SORT_TYPE, typeof(WindowSortType), "Faction/Window_SortType");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONSELECTTREASURE, typeof(WindowFactionSelectTreasure), "Faction/Window_FactionSelectTreasure");
            // The key ends in SELECTEQUIP, while the class and path spell out SelectEquipment.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONSELECTEQUIP, typeof(WindowFactionSelectEquipment), "Faction/Window_FactionSelectEquipment");
            WindowManager.RegistWindow((int)WindowType.WINDOW_GRANARY_COLLECT, typeof(WindowGranaryCollect), "Faction/Window_GranaryCollect");
            WindowManager.RegistWindow((int)WindowType.WINDOW_GRANARY_DISTRIBUTE, typeof(WindowGranaryDistribute), "Faction/Window_GranaryDistribute");
            WindowManager.RegistWindow((int)WindowType.WINDOW_GRANARY_HARVEST_BIG, typeof(WindowGranaryHarvestBig), "Faction/Window_GranaryHarvestBig");
            // The big and small harvest windows are two separate keys and classes.
            WindowManager.RegistWindow((int)WindowType.WINDOW_GRANARY_HARVEST_SMALL, typeof(WindowGranaryHarvestSmall), "Faction/Window_GranaryHarvestSmall");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONSKILL, typeof(WindowFactionSkill), "Faction/Window_FactionSkill");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_SELECT_MAP, typeof(WindowFactionSelectMap), "Faction/Window_FactionSelectMap");
            // This key is written SElECT, with a lower-case l, and must be used exactly so.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_SElECT_MISSION, typeof(WindowFactionSelectMission), "Faction/Window_FactionSelectMission");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_MISSION_DETAIL, typeof(WindowFactionMissionDetail), "Faction/Window_FactionMissionDetail");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_NORMAL_REWARD, typeof(WindowFactionNormalReward), "Faction/Window_FactionNormalReward");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_MAP_RESET, typeof(WindowFactionMapReset), "Faction/Window_FactionMapReset");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_BUYEVENTITEM, typeof(WindowFactionBuyEventItem), "Faction/Window_FactionBuyEventItem");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_BOX_REWARD, typeof(WindowFactionBoxReward), "Faction/Window_FactionBoxReward");
            // The key ends in RESULET. The class and path spell Result.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTION_BATTLE_RESULET, typeof(WindowFactionBattleResult), "Faction/Window_FactionBattleResult");

            // The awake shop comes after the faction block but sits under Shop.
            WindowManager.RegistWindow((int)WindowType.WINDOW_AWAKE_SHOP, typeof(WindowAwakeShop), "Shop/Window_AwakeShop");

            WindowManager.RegistWindow((int)WindowType.WINDOW_FASHION, typeof(WindowFashion), "Fashion/Window_Fashion");
            // The four fashion windows sit under Fashion.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FASHION_DETAIL, typeof(WindowFashionDetail), "Fashion/Window_FashionDetail");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FASHION_PREVIEW, typeof(WindowFashionPreview), "Fashion/Window_FashionPreview");
            // Recast view is registered in the fashion group.
            WindowManager.RegistWindow((int)WindowType.WINDOW_RECAST_VIEW, typeof(WindowRecastView), "Fashion/Window_RecastView");

            //boss
            WindowManager.RegistWindow((int)WindowType.WINDOW_BOSS, typeof(WindowBoss), "Boss/Window_Boss");
            // The boss group sits under Boss, except the world boss result below.
            WindowManager.RegistWindow((int)WindowType.WINDOW_BOSS_RANK, typeof(WindowBossRank), "Boss/Window_BossRank");
            WindowManager.RegistWindow((int)WindowType.WINDOW_BOSS_ACHIEVE, typeof(WindowBossAchieve), "Boss/Window_BossAchieve");
            // The fighting result stays in the Boss folder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_BOSS_FIGHTINGRESULT, typeof(WindowBossFightingResult), "Boss/Window_BossFightingResult");
            WindowManager.RegistWindow((int)WindowType.WINDOW_BOSS_AWARD, typeof(WindowBossAward), "Boss/Window_BossAward");
            // Boss help is separate from the shared help window.
            WindowManager.RegistWindow((int)WindowType.WINDOW_BOSS_HELP, typeof(WindowBossHelp), "Boss/Window_BossHelp");

            // The world boss result sits under Battle/Result, not Boss.
            WindowManager.RegistWindow((int)WindowType.WINDOW_BOSS_WORLD_RESULT, typeof(WindowWorldBossResult), "Battle/Result/Window_WorldBossResult");

            //阵营战
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONWAR, typeof(WindowFactionWar), "Faction/FactionWar/Window_FactionWar");
            // The faction war windows go one folder deeper, in Faction/FactionWar.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONWAR_RANK, typeof(WindowFactionWarRank), "Faction/FactionWar/Window_FactionWarRank");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONWAR_DEFENSIVE, typeof(WindowFactionWarDefensive), "Faction/FactionWar/Window_FactionWarDefensive");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONWAR_RECORD, typeof(WindowFactionWarRecord), "Faction/FactionWar/Window_FactionWarRecord");
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONWAR_HELP, typeof(WindowFactionWarHelp), "Faction/FactionWar/Window_FactionWarHelp");
            // Faction war reward closes that subfolder group.
            WindowManager.RegistWindow((int)WindowType.WINDOW_FACTIONWAR_REWARD, typeof(WindowFactionWarReward), "Faction/FactionWar/Window_FactionWarReward");

            // The shared help window has its own HelpWindow folder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_COMMON_HELP, typeof(WindowCommonHelp), "HelpWindow/Window_CommonHelp");

            // The consume activities root window comes first. Its subfeatures sit in subfolders.
            WindowManager.RegistWindow((int)WindowType.WINDOW_CONSUMEACTIVITIES, typeof(WindowConsumeActivities), "ConsumeActivities/Window_ConsumeActivities");
            // The treasure hole windows are in ConsumeActivities/TreasureHole.
            WindowManager.RegistWindow((int)WindowType.WINDOW_TREASUREHOLE, typeof(WindowTreasureHole), "ConsumeActivities/TreasureHole/Window_TreasureHole");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SEEKINGREWARD, typeof(WindowSeekingReward), "ConsumeActivities/TreasureHole/Window_SeekingReward");
            WindowManager.RegistWindow((int)WindowType.WINDOW_ROUNDREWARD, typeof(WindowRoundReward), "ConsumeActivities/TreasureHole/Window_RoundReward");
            // The lucky dice window is also in the TreasureHole subfolder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_LUCKYDICE, typeof(WindowLuckyDice), "ConsumeActivities/TreasureHole/Window_LuckyDice");
            

            // The rotary table windows are in ConsumeActivities/RotaryTable.
            WindowManager.RegistWindow((int)WindowType.WINDOW_ROTARYTABLE, typeof(WindowRotaryTable), "ConsumeActivities/RotaryTable/Window_RotaryTable");
            WindowManager.RegistWindow((int)WindowType.WINDOW_BONUSPOOL, typeof(WindowBonusPool), "ConsumeActivities/RotaryTable/Window_BonusPool");
            WindowManager.RegistWindow((int)WindowType.WINDOW_BONUSITEMINFO, typeof(WindowBonusItemInfo), "ConsumeActivities/RotaryTable/Window_BonusItemInfo");
            WindowManager.RegistWindow((int)WindowType.WINDOW_BONUSRESULT, typeof(WindowBonusResult), "ConsumeActivities/RotaryTable/Window_BonusResult");
            // The pool reward closes the rotary table group.
            WindowManager.RegistWindow((int)WindowType.WINDOW_POOLGETREWARD, typeof(WindowPoolGetReward), "ConsumeActivities/RotaryTable/Window_PoolGetReward");

            // The wishing tree key and class say WishingTree, while the path files say WishTree.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WISHINGTREE, typeof(WindowWishingTree), "WishingTree/Window_WishTree");
            // The wishing tree rank is paired with the path
            // ConsumeActivities/TreasureHole/Window_TreasureRank, outside the WishingTree folder.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WISHINGTREERANK, typeof(WindowWishingTreeRank), "ConsumeActivities/TreasureHole/Window_TreasureRank");
            WindowManager.RegistWindow((int)WindowType.WINDOW_WISHINGTREEEXCHANGE, typeof(WindowWishingTreeExchange), "WishingTree/Window_WishTreeExchange");
            // The key ends in AWRAD, while the class is WindowWishTreeAward.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WISHINGTREEAWRAD, typeof(WindowWishTreeAward), "WishingTree/Window_WishTreeAward");
            // The path file is Window_WishTreeOneKeyWard, longer than the class stem.
            WindowManager.RegistWindow((int)WindowType.WINDOW_WISHINGTREEONEKEY, typeof(WindowWishTreeOneKey), "WishingTree/Window_WishTreeOneKeyWard");
            WindowManager.RegistWindow((int)WindowType.WINDOW_WISHINGTREESHOP, typeof(WindowWishTreeShop), "WishingTree/Window_WishTreeShop");
            

            // Hole info is registered after the wishing tree block, but its path is in
            // TreasureHole.
            WindowManager.RegistWindow((int)WindowType.WINDOW_HOLEINFO, typeof(WindowHoleInfo), "ConsumeActivities/TreasureHole/Window_HoleInfo");

            // The score war windows sit under ScoreWar.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SCOREWAR, typeof(WindowScoreWar), "ScoreWar/Window_ScoreWar");
            // WINDOW_SCOREWAR_RANK pairs with the class WindowScoreRank, while its path file is
            // Window_ScoreWarRank.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SCOREWAR_RANK, typeof(WindowScoreRank), "ScoreWar/Window_ScoreWarRank");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SCOREWAR_REWARD, typeof(WindowScoreReward), "ScoreWar/Window_ScoreReward");
            WindowManager.RegistWindow((int)WindowType.WINDOW_SCOREWAR_SHOP, typeof(WindowScoreWarShop), "ScoreWar/Window_ScoreWarShop");
            // The challenge count purchase sits under ScoreWar.
            WindowManager.RegistWindow((int)WindowType.WINDOW_BUY_CHALLENGECOUNT, typeof(WindowBuyChallengeCount), "ScoreWar/Window_BuyChallengeCount");
            // The last registration sits under Battle/Result, in the file
            // WindowScoreWarBattleResult.
            WindowManager.RegistWindow((int)WindowType.WINDOW_SCOREWAR_RESULT, typeof(WindowScoreWarResult), "Battle/Result/WindowScoreWarBattleResult");

        }

    }
}
