/*
 * Data model for one plunder role: role id, name, a probability description as text, level,
 * plunder count, hero ids and leader template id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using System.Security.Permissions;
namespace Assets.Scripts.Game.Message.Data
{
    public class PlunderRoleInfoData : Model
    {
        public long roleId;
        public string name;
        public string probabilityDesc;
        public int lvl;
        public int plunderCount;
        public List<int> heroIds;
        public int leaderTempateId;
        public string extraInfo;
    }
}
