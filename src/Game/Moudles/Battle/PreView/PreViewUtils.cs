/*
 * Builds a fixed battle preview scene and starts it without a server battle. Enter reads the
 * PreViewData settings from the scene's "Main" object, prepares the player property table and the
 * battle controllers, and then raises the battle start notification. The records it sends come
 * from CreateBattleRecords, which assembles attackers, defenders and one action record from those
 * settings. The settings are held in a field that Enter fills, so records can only be built after
 * Enter has run.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.Battle.PreView
{
    public class PreViewUtils
    {
        /// <summary>
        /// Filled in Enter from the "Main" object; CreateBattleRecords reads every preview setting
        /// from it.
        /// </summary>
        private PreViewData preViewData;

        public PreViewUtils()
        {

        }

        /// <summary>  
        /// 单例  
        /// </summary>  
        public static PreViewUtils Instance
        {
            get
            {
                // Every access returns the instance held by SingletonProvider rather than creating
                // a new PreViewUtils.
                return SingletonProvider<PreViewUtils>.Instance;
            }
        }

        /// <summary>
        /// 进入场景
        /// </summary>
        public void Enter()
        {
            preViewData = GameObject.Find("Main").GetComponent<PreViewData>();
            //隐藏加载中的界面
            SceneManager.Instance.HideLoading();
            // Replaces any existing property table, so only key 408 (value 100) is present when
            // the battle starts.
            PlayerModelLocator.Singleton.playerProperty = new Dictionary<int, int>();
            PlayerModelLocator.Singleton.playerProperty.Add(408, 100);

            //初始化战斗控制器
            FrameEventManager.Instance.Init();
            // The frame event and battle controllers are initialised before the notification
            // below, so they are ready when the battle start message is handled.
            BattleController.Instance.Init();

            // Both sides get zero sprite IDs and levels and fixed nicknames; the preview's content
            // comes only from CreateBattleRecords.
            int attackSide_spriteID = 0; //攻方造型编号
            int attackSide_level = 0;    //攻方等级
            string attackSide_nickname = "攻方"; //攻方昵称
            int defenceSide_spriteID = 0; //守方造型编号  
            int defenceSide_level = 0;     //守方等级  
            string defenceSide_nickname = "敌方"; //守方昵称
            int defenceSide_treasureId = 0; //守方法宝编号
            byte attackSide_quality = 1; //攻方战斗品质
            string operatorId = string.Empty; //操作者的角色编号

            NotificationManager.Instance.Notify("GC_BATTLE_START",
              attackSide_spriteID,
              attackSide_level,
              attackSide_nickname,
              defenceSide_spriteID,
              defenceSide_level,
              defenceSide_nickname,
              defenceSide_treasureId,
              CreateBattleRecords(),
              attackSide_quality,
              operatorId);
        }

        /// <summary>
        /// 离开场景
        /// </summary>
        public void Exit()
        {

        }

        /// <summary>
        /// Returns a list holding exactly one battle record, built from the PreViewData settings.
        /// </summary>
        private List<BattleRecordData> CreateBattleRecords()
        {
            List<BattleRecordData> brds = new List<BattleRecordData>();
            BattleRecordData brd = new BattleRecordData();

            List<BattleRoleInfoData> attackBattleRoles = new List<BattleRoleInfoData>();

            // With MoreAttacker set, slots 0 to 5 are all filled with the same template; otherwise
            // a single attacker sits at AttackerPos.
            if (preViewData.MoreAttacker)
            {
                //添加攻方
                for (int i = 0; i < 6; i++)
                {
                    BattleRoleInfoData attacker = new BattleRoleInfoData();
                    attacker.hp = 10000;
                    attacker.hpMax = 10000;
                    attacker.anger = 5;
                    attacker.fighterType = 1;
                    attacker.position = (byte)i;
                    attacker.templateId = preViewData.AttackerTemplateId;
                    // The attacker in the AttackerPos slot is named "自己" plus its position, and
                    // the other slots are named "攻方" plus their index.
                    if (i == (byte)preViewData.AttackerPos)
                    {
                        attacker.name = "自己" + attacker.position;
                    }
                    else
                    {
                        attacker.name = "攻方" + i;
                    }
                    attackBattleRoles.Add(attacker);
                }
            }
            else
            {
                BattleRoleInfoData attacker = new BattleRoleInfoData();
                attacker.hp = 10000;
                attacker.hpMax = 10000;
                attacker.anger = 5;
                attacker.fighterType = 1;
                attacker.position = (byte)preViewData.AttackerPos;
                attacker.templateId = preViewData.AttackerTemplateId;
                attacker.name = "攻方" + attacker.position;
                attackBattleRoles.Add(attacker);
            }

            brd.attackBattleRoles = attackBattleRoles;

            //添加防守方
            List<BattleRoleInfoData> defanceBattleRoles = new List<BattleRoleInfoData>();

            for (int i = 0; i < 6; i++)
            {
                BattleRoleInfoData defencer = new BattleRoleInfoData();
                defencer.hp = 10000;
                defencer.hpMax = 10000;
                defencer.anger = 5;
                defencer.fighterType = 2;

                // For BE_HITED, defenders take positions 6 to 11. For CURE, they take 0 to 5 on
                // the attacker's side, skipping AttackerPos. For example, AttackerPos 2 gives 0,
                // 1, 3, 4 and 5. Any other action type leaves the list empty.
                if (preViewData.DefencerActionType == BattleActionType.BE_HITED)
                {
                    defencer.position = (byte)(i + 6);
                    defanceBattleRoles.Add(defencer);
                }
                else if (preViewData.DefencerActionType == BattleActionType.CURE)
                {
                    defencer.position = (byte)(i);
                    if (i != preViewData.AttackerPos)
                            defanceBattleRoles.Add(defencer);
                }
                

                // These fields are set after the Add call, but the list holds the same object, so
                // the added defenders still get the template and name.
                defencer.templateId = preViewData.DefencerTemplateId;
                defencer.name = "敌方" + defencer.position;
            }

            brd.defanceBattleRoles = defanceBattleRoles;

            //添加一条战斗动作记录
            List<BattleActionRecordData> battleActionRecords = new List<BattleActionRecordData>();

            BattleActionRecordData bard = new BattleActionRecordData();
            Debug.Log(preViewData.Loop);
            // The same action record instance is added Loop times, so the fields set on it
            // afterwards appear in every entry. A Loop of zero or less leaves the list empty.
            for (int i = 0; i < preViewData.Loop; i++)
            {
                battleActionRecords.Add(bard);
            }
            brd.battleActionRecords = battleActionRecords;

            List<BattleActionData> attackHeros = new List<BattleActionData>();

            BattleActionData attackHero = new BattleActionData();
            attackHero.position = (byte)preViewData.AttackerPos;
            attackHero.camp = (byte)0;
            attackHero.skillId = preViewData.SkillId;
            // The single acting hero is always camp 0 at AttackerPos and uses the configured
            // SkillId.
            attackHero.actionType = (byte)0;

            attackHeros.Add(attackHero);
            bard.attackHeros = attackHeros;

            List<BattleActionData> defanceHeros = new List<BattleActionData>();

            // Each target is given the same changedHp of 10 and curHp of 9000. The target
            // positions match the defender roles built above.
            for (int i = 0; i < 6; i++)
            {
                BattleActionData defanceHero = new BattleActionData();
                defanceHero.actionType = preViewData.DefencerActionType;
                defanceHero.changedHp = 10;
                defanceHero.curHp = 9000;
                if (preViewData.DefencerActionType == BattleActionType.BE_HITED)
                {
                    defanceHero.position = (byte)(i + 6);
                    // Camp 1 marks the opposing side for hit targets. Cure targets use camp 0, the
                    // attacker's own side.
                    defanceHero.camp = 1;
                    defanceHeros.Add(defanceHero);
                }
                else if (preViewData.DefencerActionType == BattleActionType.CURE)
                {
                    defanceHero.position = (byte)(i);
                    defanceHero.camp = 0;
                    if (i != (byte)preViewData.AttackerPos)
                        defanceHeros.Add(defanceHero);
                }
            }

            bard.defenseHeros = defanceHeros;

            brds.Add(brd);
            return brds;
        }
    }
}
