/*
 * Inspector fields holding preview settings: attacker position, a more-attackers flag, a skill id,
 * attacker and defender template ids, a defender action type defaulting to BE_HITED, and Loop.
 */
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.Battle.PreView
{
    public class PreViewData : MonoBehaviour
    {
        public int AttackerPos=0;
        public bool MoreAttacker=false;
        public int SkillId=0;
        public int AttackerTemplateId = 15200130;
        public int DefencerTemplateId = 10010101;
        public int DefencerActionType = BattleActionType.BE_HITED;
        public int Loop = 10;
    }
}
