/*
 * String keys for UI elements, grouped by screen: every BUTTON_ value begins with btn_, every
 * MODEL_ value begins with model_, and no two constants share a value, so each string maps back to
 * exactly one name. Because these are const, the literal is copied into each caller at compile
 * time, so changing a value means rebuilding everything that reads it. A constant's name and its
 * string do not always match word for word, so search by the string value, not by the name, when
 * tracing where a key is matched.
 */
namespace Assets.Scripts.Common.Constant
{
    public class UINameType
    {
        /// <summary>
        /// Top-level buttons whose values are a single word after btn_, such as btn_bag; each name
        /// is BUTTON_ plus the same word in upper case.
        /// </summary>
        public const string BUTTON_BAG = "btn_bag";
        public const string BUTTON_HERO = "btn_hero";
        public const string BUTTON_FORMATION = "btn_formation";
        public const string BUTTON_EQUIP = "btn_equip";
        public const string BUTTON_TREASURE = "btn_treasure";
        public const string BUTTON_DESTINY = "btn_destiny";
        public const string BUTTON_TASK = "btn_task";
        public const string BUTTON_MAIL = "btn_mail";
        public const string BUTTON_SEVENDAY = "btn_sevenday";
        public const string BUTTON_PRIZE = "btn_prize";
        public const string BUTTON_RECHARGE = "btn_recharge";
        public const string BUTTON_NOTICE = "btn_notice";

        /// <summary>
        /// Screen keys use the model_ prefix instead of btn_. Several values are pinyin words that
        /// differ from the English constant name, so compare against the value.
        /// </summary>
        public const string MODEL_SHOP = "model_shop";      //商店界面
        public const string MODEL_SPECIAL = "model_yiyushangren";   //异域商人界面
        public const string MODEL_MISSION = "model_chuzheng";      //出征界面
        public const string MODEL_PUB = "model_jiuguan";             //酒馆界面
        public const string MODEL_RANK = "model_rank";               //排行榜界面
        public const string MODEL_CHALLAGE = "model_biwu";           //比武界面

        public const string MODEL_TOWER= "model_shilianta";          // 试练塔界面

        public const string MODEL_ACTIVITY = "model_activity";       //活动界面
        public const string MODEL_FACTION = "model_bangpai";         //帮派界面

        /// <summary>
        /// Values here start with btn_mission or btn_box. BUTTON_BOX_GET and BUTTON_BOX_STAR_GET
        /// drop the mission part of the prefix.
        /// </summary>
        public const string BUTTON_MISSION_CHAPTER = "btn_missionchapter";
        public const string BUTTON_MISSION_ITEM = "btn_missionitem";
        public const string BUTTON_MISSION_BOX = "btn_missionbox";
        public const string BUTTON_MISSION_REWARD_BOX = "btn_missionrewardbox";
        public const string BUTTON_BOX_GET = "btn_boxget";
        public const string BUTTON_BOX_STAR_GET = "btn_boxstarget";

        public const string BUTTON_MISSION_CHALLAGE = "btn_missionchallage";
        public const string BUTTON_MISSION_SETFORMATION = "btn_missionsetformation";
        public const string BUTTON_MISSION_CLOSE = "btn_missionclose";
        public const string BUTTON_MISSION_RETURN = "btn_missionreturn";

        public const string BUTTON_MISSION_DAILY = "btn_missiondaily";
        public const string BUTTON_MISSION_DAILYITEM = "btn_missiondailyitem";
        public const string BUTTON_DAILY_CHALLAGE = "btn_dailychallage";

        public const string BUTTON_MISSION_FAMOUS = "btn_missionfamous";
        public const string BUTTON_FAMOUS_CHALLAGE = "btn_famouschallage";

        /// <summary>
        /// Most values in this group start with btn_formation, but btn_draghero,
        /// btn_setformationclose and btn_parneraddhero do not, so a prefix match on btn_formation
        /// misses part of the group.
        /// </summary>
        public const string BUTTON_FORMATION_ADDHERO = "btn_formationaddhero";
        public const string BUTTON_FORMATION_ADDEQUIP = "btn_formationaddequip";
        public const string BUTTON_FORMATION_RETURN = "btn_formationreturn";
        public const string BUTTON_SELECTHERO = "btn_formationselecthero";  //选择武将按钮
        public const string BUTTON_SELECTEQUIP = "btn_formationselectequip";  //选择炮台按钮
        public const string BUTTON_SELECTTREASURE = "btn_formationselecttreasure";
        public const string BUTTON_DRAG_HERO = "btn_draghero";
        public const string BUTTON_SETFORMATION_CLOSE = "btn_setformationclose";
        public const string BUTTON_FORMATION_PARNER = "btn_formationparner";
        public const string BUTTON_PARNER_ADDHERO = "btn_parneraddhero";

        /// <summary>
        /// The pub word in these names does not reach the values: btn_shenjiang, btn_callone and
        /// btn_callreturn have no pub part, and only btn_pubreturn does.
        /// </summary>
        public const string BUTTON_PUB_SHENJIANG = "btn_shenjiang";
        public const string BUTTON_PUB_CALLONE = "btn_callone";
        public const string BUTTON_PUB_CALLRETURN = "btn_callreturn";
        public const string BUTTON_PUB_RETURN = "btn_pubreturn";

        /// <summary>
        /// BUTTON_HERO_TABLEVEL is btn_tablevel and BUTTON_HERO_ADDHERO is btn_leveladdhero, so the
        /// hero word is absent from those two values.
        /// </summary>
        public const string BUTTON_HERO_UPGRADE = "btn_heroupgrade";
        public const string BUTTON_HERO_TABLEVEL = "btn_tablevel";
        public const string BUTTON_HERO_ADDHERO = "btn_leveladdhero";
        public const string BUTTON_SWALLOW_SELECTHERO = "btn_swallowhero";
        public const string BUTTON_SWALLOW_COMMIT = "btn_swallowcommit";
        public const string BUTTON_HERO_LEVELUP = "btn_herolevelup";
        public const string BUTTON_HERO_DETAILCLOSE = "btn_herodetailclose";
        public const string BUTTON_HERO_CLOSE = "btn_heroclose";

        /// <summary>
        /// The tab buttons are btn_tabtrain and btn_tabimprove, while the action buttons keep the
        /// btn_hero prefix.
        /// </summary>
        public const string BUTTON_HERO_TABTRAIN = "btn_tabtrain";
        public const string BUTTON_HERO_TRAIN = "btn_herotrain";
        public const string BUTTON_HERO_REPLACE = "btn_heroreplace";
        public const string BUTTON_HERO_BREAK = "btn_herobreak";
        public const string BUTTON_HERO_TABIMPROVE = "btn_tabimprove";
        public const string BUTTON_HERO_IMPROVE = "btn_heroimprove";

        public const string BUTTON_BAG_USE = "btn_baguse";
        public const string BUTTON_BAG_CLOSE = "btn_bagclose";

        /// <summary>
        /// Equipment keys share the btn_equip prefix. This keeps them distinct from hero keys with
        /// the same suffix, such as btn_herolevelup against btn_equiplevelup.
        /// </summary>
        public const string BUTTON_EQUIP_DETAILUPGRADE = "btn_equipdetailupgrade";
        public const string BUTTON_EQUIP_TABLEVEL = "btn_equiptablevel";
        public const string BUTTON_EQUIP_LEVELUP = "btn_equiplevelup";
        public const string BUTTON_EQUIP_DETAILCLOSE = "btn_equipdetailclose";
        public const string BUTTON_EQUIP_TABREFINE = "btn_equiptabrefine";
        public const string BUTTON_EQUIP_REFINE = "btn_equiprefine";
        /// <summary>
        /// These three sit in the equipment block but use their own prefixes: btn_arena,
        /// btn_plunder and btn_biwuclose.
        /// </summary>
        public const string BUTTON_ARENA = "btn_arena";
        public const string BUTTON_PLUNDER = "btn_plunder";
        public const string BUTTON_BIWU_CLOSE = "btn_biwuclose";

        public const string BUTTON_ARENA_ITEM = "btn_arenaitem";
        public const string BUTTON_ARENA_CLOSE = "btn_arenaclose";

        /// <summary>
        /// BUTTON_ARENASHOP_REWARD maps to btn_arenatabreward, which has tab in the value but not
        /// in the name. BUTTON_SHOP_COMMIT_BUY has no arena part and is btn_shopcommitbuy.
        /// </summary>
        public const string BUTTON_ARENA_SHOP = "btn_arenashop";
        public const string BUTTON_ARENASHOP_REWARD = "btn_arenatabreward";
        public const string BUTTON_ARENASHOP_BUY = "btn_arenashopbuy";
        public const string BUTTON_ARENASHOP_CLOSE = "btn_arenashopclose";
        public const string BUTTON_SHOP_COMMIT_BUY = "btn_shopcommitbuy";

        public const string BUTTON_REFINE_CLOSE = "btn_refineclose";
        public const string BUTTON_REFINE_ADDHERO = "btn_refineaddhero";
        public const string BUTTON_REFINE_SELECTHERO = "btn_refineselecthero";
        public const string BUTTON_REFINE_SELECTCOMMIT = "btn_refineselectcommit";
        public const string BUTTON_REFINE_COMMITBREAK = "btn_refinecommitbreak";
        /// <summary>
        /// This value reuses the pinyin word from MODEL_SPECIAL's model_yiyushangren rather than
        /// specialshop, while the close button on the next line uses btn_specialshopclose.
        /// </summary>
        public const string BUTTON_REFINE_SPECIALSHOP = "btn_refineyiyushangren";
        public const string BUTTON_SPECIALSHOP_CLOSE = "btn_specialshopclose";

        public const string BUTTON_DESTINY_LIGHT = "btn_destinylight";
        public const string BUTTON_DESTINY_CLOSE = "btn_destinyclose";
        public const string BUTTON_PLUNDER_ITEM = "btn_plunderitem";
        /// <summary>
        /// BUTTON_PLUNDER_COMPOSEITEM is btn_composeitem, without the plunder word carried by its
        /// neighbours.
        /// </summary>
        public const string BUTTON_PLUNDER_COMPOSEITEM = "btn_composeitem";
        public const string BUTTON_PLUNDER_COMPOSE = "btn_plundercompose";
        public const string BUTTON_PLUNDER_CLOSE = "btn_plunderclose";
        public const string BUTTON_PLUNDER_GO = "btn_plundergo";

        public const string BUTTON_UNIQUE = "btn_unique";
        public const string BUTTON_PANJUN = "btn_panjun";
        public const string BUTTON_LINGDI = "btn_lingdi";
        public const string BUTTON_TOWER_CLOSE = "btn_towerclose";

        public const string BUTTON_UNIQUE_ITEM = "btn_uniqueitem";
        public const string BUTTON_UNIQUE_SHOP = "btn_uniqueshop";
        /// <summary>
        /// BUTTON_UNIQUESHOP_TABREWARD is btn_uniqueshopreward, so unlike the arena shop tab key
        /// its value has no tab part.
        /// </summary>
        public const string BUTTON_UNIQUESHOP_TABREWARD = "btn_uniqueshopreward";
        public const string BUTTON_UNIQUESHOP_BUY = "btn_uniqueshopbuy";
        public const string BUTTON_UNIQUESHOP_CLOSE = "btn_uniqueshopclose";

        public const string BUTTON_PANJUN_ITEM = "btn_panjunitem";
        public const string BUTTON_PANJUN_ALLCHALLAGE = "btn_panjunallchallage";
        public const string BUTTON_PANJUN_SHOP = "btn_panjunshop";
        public const string BUTTON_PANJUNSHOP_CLOSE = "btn_panjunshopclose";

        public const string BUTTON_LINGDI_ITEM = "btn_lingdiitem";
        public const string BUTTON_LINGDI_ADDHERO = "btn_lingdiaddhero";
        public const string BUTTON_LINGDI_SELECTHERO = "btn_lingdiselecthero";
        public const string BUTTON_LINGDI_START = "btn_lingdistart";
        public const string BUTTON_DIALOG_COMMIT = "btn_dialogcoomit";

        public const string BUTTON_LEVELUP_CLOSE = "btn_levelupclose";
        /// <summary>
        /// BUTTON_LEVELUP_FUNCITEM is btn_levelupfunc, without the item part of its name.
        /// </summary>
        public const string BUTTON_LEVELUP_FUNCITEM = "btn_levelupfunc";
        public const string BUTTON_BATTLE_SPEED = "btn_battlespeed";
    }
}
