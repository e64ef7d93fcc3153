/*
 * Data model listing equipment by string uuid and zhanhun by long uuid, the same types as
 * CommonItemData.uuid and zhanhunId.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class TeamMemberEquipData : Model
    {
        public List<string> equipUuid;
        public List<long> zhanhunUuid;
        public string extraInfo;
    }
}
