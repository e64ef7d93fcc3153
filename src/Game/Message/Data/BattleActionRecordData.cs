/*
 * Data model that splits the BattleActionData entries of one record into an attacking list and a
 * defending list.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class BattleActionRecordData : Model
    {
        public List<BattleActionData> attackHeros;
        public List<BattleActionData> defenseHeros;
        public string extraInfo;
    }
}
