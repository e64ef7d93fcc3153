/*
 * Decodes server-to-client team replies and passes the fields to Handler.TeamHandler.
 * RegisterActions binds each MessageType to one decoder here. The reads take no offsets, so their
 * order is the layout, and a skipped or reordered read shifts every later field. Lists arrive as a
 * short count followed by that many items, and every reply here ends with an extraInfo string.
 */
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    public class TeamGCMessage : GameMessage
    {
        public TeamGCMessage()
        { }

        public override void RegisterActions()
        {
            // Each registered type must be bound to the decoder whose layout fits it, because a
            // mismatch would parse one message with another's field order.
            Register(MessageType.GC_TEAM_CHANGE_VIEW_SUCC, GC_TEAM_CHANGE_VIEW_SUCC);
            Register(MessageType.GC_TEAM_CHANGE_HERO_SUCC, GC_TEAM_CHANGE_HERO_SUCC);
            Register(MessageType.GC_TEAM_CHANGE_EQUIP_SUCC, GC_TEAM_CHANGE_EQUIP_SUCC);
            Register(MessageType.GC_TEAM_CHANGE_EQUIP_AUTO, GC_TEAM_CHANGE_EQUIP_AUTO);
            Register(MessageType.GC_TEAM, GC_TEAM);
            Register(MessageType.GC_TEAM_CHANGE_ZHANHUN_SUCC, GC_TEAM_CHANGE_ZHANHUN_SUCC);
        }

        public void GC_TEAM_CHANGE_VIEW_SUCC(MsgBuffer data)
        {
            // Reads the same index pair that CG_TEAM_CHANGE_VIEW writes, in the same order,
            // followed by extraInfo.
            byte fromIndex = data.Body.ReadByte();
            byte toIndex = data.Body.ReadByte();
            string extraInfo = data.Body.ReadUTF();
            Handler.TeamHandler.GC_TEAM_CHANGE_VIEW_SUCC(fromIndex, toIndex, extraInfo);
        }

        public void GC_TEAM_CHANGE_HERO_SUCC(MsgBuffer data)
        {
            byte positionIndex = data.Body.ReadByte();
            long heroUuid = data.Body.ReadLong();
            string extraInfo = data.Body.ReadUTF();
            Handler.TeamHandler.GC_TEAM_CHANGE_HERO_SUCC(positionIndex, heroUuid, extraInfo);
        }

        public void GC_TEAM_CHANGE_EQUIP_SUCC(MsgBuffer data)
        {
            byte teamMemberIndex = data.Body.ReadByte();
            byte bagIndex = data.Body.ReadByte();
            // The equipment id is a UTF string here, matching the string written by
            // CG_TEAM_CHANGE_EQUIP, and it is read before the separate extraInfo.
            string equipUuid = data.Body.ReadUTF();
            string extraInfo = data.Body.ReadUTF();
            Handler.TeamHandler.GC_TEAM_CHANGE_EQUIP_SUCC(teamMemberIndex, bagIndex, equipUuid, extraInfo);
        }

        /// <summary>
        /// The extra info belongs to the equip data, and the message extraInfo follows it, so these two
        /// reads cannot be swapped.
        /// </summary>
        public void GC_TEAM_CHANGE_EQUIP_AUTO(MsgBuffer data)
        {
            byte teamMemberIndex = data.Body.ReadByte();
            var teamMemberEquipData = new TeamMemberEquipData();

            int anInt32Arg = 0;
            int anInt16Arg = 0;
            List<string> arrayEquipUuid = new List<string>();
            // A count of 0 leaves equipUuid an empty list, not null, and the loop reads no
            // strings.
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                arrayEquipUuid.Add(data.Body.ReadUTF());
            }
            teamMemberEquipData.equipUuid = arrayEquipUuid;
            teamMemberEquipData.extraInfo = data.Body.ReadUTF();

            string extraInfo = data.Body.ReadUTF();
            Handler.TeamHandler.GC_TEAM_CHANGE_EQUIP_AUTO(teamMemberIndex, teamMemberEquipData, extraInfo);
        }

        /// <summary>
        /// Snapshot layout: hero ids, then per-member gear blocks, then checked indexes, then the
        /// extraInfo string.
        /// </summary>
        public void GC_TEAM(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;

            List<long> arrayHeros = new List<long>();
            // Hero ids come first as a counted list of longs. For example, a count of 3 consumes
            // the two-byte count plus three longs before the gear blocks begin.
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                arrayHeros.Add(data.Body.ReadLong());
            }

            List<TeamMemberEquipData> arrayTeamMemberEquipDatas = new List<TeamMemberEquipData>();
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                // The new element is added before its fields are filled, so index anInt32Arg
                // always names the entry just appended.
                arrayTeamMemberEquipDatas.Add(new TeamMemberEquipData());
                var anInt32Arg_5 = 0;
                var array_equipUuid = new List<string>();
                // Each member block holds its own counted equipment ids, then counted zhanhun ids,
                // then a per-member extraInfo. Each inner loop resets anInt32Arg_5 to 0, so the
                // two lists do not interfere.
                var anInt16Arg_equipUuid = data.Body.ReadShort();
                for (anInt32Arg_5 = 0; anInt32Arg_5 < anInt16Arg_equipUuid; anInt32Arg_5++)
                {
                    array_equipUuid.Add(data.Body.ReadUTF());
                }
                arrayTeamMemberEquipDatas[anInt32Arg].equipUuid = array_equipUuid;

                var array_zhanhunUuid = new List<long>();
                var anInt16Arg_zhanhunUuid = data.Body.ReadShort();
                for (anInt32Arg_5 = 0; anInt32Arg_5 < anInt16Arg_zhanhunUuid; anInt32Arg_5++)
                {
                    array_zhanhunUuid.Add(data.Body.ReadLong());
                }
                arrayTeamMemberEquipDatas[anInt32Arg].zhanhunUuid = array_zhanhunUuid;

                arrayTeamMemberEquipDatas[anInt32Arg].extraInfo = data.Body.ReadUTF();
            }

            List<byte> arrayACheckedHeroIndexes = new List<byte>();
            // Checked indexes are single bytes, so a count of 2 here consumes the count and just
            // two more bytes.
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                arrayACheckedHeroIndexes.Add(data.Body.ReadByte());
            }

            string extraInfo = data.Body.ReadUTF();
            Handler.TeamHandler.GC_TEAM(arrayHeros, arrayTeamMemberEquipDatas, arrayACheckedHeroIndexes, extraInfo);
        }

        public void GC_TEAM_CHANGE_ZHANHUN_SUCC(MsgBuffer data)
        {
            byte teamMemberIndex = data.Body.ReadByte();
            byte bagIndex = data.Body.ReadByte();
            // Unlike the equipment reply, the zhanhun id is read as a long, matching the long
            // written by CG_TEAM_CHANGE_ZHANHUN.
            long zhanhunUuid = data.Body.ReadLong();
            string extraInfo = data.Body.ReadUTF();
            Handler.TeamHandler.GC_TEAM_CHANGE_ZHANHUN_SUCC(teamMemberIndex, bagIndex, zhanhunUuid, extraInfo);
        }
    }
}
