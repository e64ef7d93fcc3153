/*
 * The top of a battle record: role lists for both sides, plus a list of BattleActionRecordData,
 * each of which splits BattleActionData by side.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class BattleRecordData : Model
    {
        public List<BattleRoleInfoData> attackBattleRoles;
        public List<BattleRoleInfoData> defanceBattleRoles;
        public List<BattleActionRecordData> battleActionRecords;
        public string extraInfo;
    }
}
