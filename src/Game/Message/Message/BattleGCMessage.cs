/*
 * Decodes battle messages. GC_BATTLE_ROLE_DATA reads both sides' headers and a role snapshot for
 * each round. GC_BATTLE_RECORD reads per-round action lists plus paging fields. Each passes its
 * result to the matching static BattleHandler method. Every round holds two short-counted lists,
 * attacker first and then defender, followed by the round's extraInfo. Reads follow wire order
 * exactly, and nothing is kept between calls.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	public class BattleGCMessage : GameMessage
	{
		public BattleGCMessage()
			: base()
		{
		}

		public override void RegisterActions()
		{
			Register(MessageType.GC_BATTLE_ROLE_DATA, GC_BATTLE_ROLE_DATA);
			Register(MessageType.GC_BATTLE_RECORD, GC_BATTLE_RECORD);
		}

		public void GC_BATTLE_ROLE_DATA(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			// The header is mapId, then the attacker's template id, name and power, then the same
			// three for the defender. Each name string sits between two ints.
			int mapId = data.Body.ReadInt();
			int attackerLeaderTemplateId = data.Body.ReadInt();
			string attackerName = data.Body.ReadUTF();
			int attackerPower = data.Body.ReadInt();
			int defancerrLeaderTemplateId = data.Body.ReadInt();
			string defancerName = data.Body.ReadUTF();
			int defancerPower = data.Body.ReadInt();
			List<BattleRecordData> roundsInfo = new List<BattleRecordData>();
			numberOf0 = data.Body.ReadShort();
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				roundsInfo.Add(new BattleRecordData());
				int loop1 = 0;
				List<BattleRoleInfoData> attackBattleRoles = new List<BattleRoleInfoData>();
				// Each round reads the attacker count and roles, then reuses numberOf1 and loop1
				// for the defender count and roles. For example, counts 2 and 3 read 5 roles
				// before the round's extraInfo.
				int numberOf1 = data.Body.ReadShort();
				for (loop1 = 0; loop1 < numberOf1; ++loop1)
				{
					attackBattleRoles.Add(new BattleRoleInfoData());
					attackBattleRoles[loop1].name = data.Body.ReadUTF();
					attackBattleRoles[loop1].hp = data.Body.ReadInt();
					attackBattleRoles[loop1].hpMax = data.Body.ReadInt();
					attackBattleRoles[loop1].anger = data.Body.ReadInt();
					attackBattleRoles[loop1].templateId = data.Body.ReadInt();
					// position is a one-byte read between four ints and two more ints, which gives
					// 25 fixed bytes per role plus two strings.
					attackBattleRoles[loop1].position = data.Body.ReadByte();
					attackBattleRoles[loop1].fighterType = data.Body.ReadInt();
					attackBattleRoles[loop1].improveLevel = data.Body.ReadInt();
					attackBattleRoles[loop1].extraInfo = data.Body.ReadUTF();
				}
				roundsInfo[loop0].attackBattleRoles = attackBattleRoles;
				List<BattleRoleInfoData> defanceBattleRoles = new List<BattleRoleInfoData>();
				// The defender list uses the same role layout as the attacker list, so a layout
				// change has to be made in both loops.
				numberOf1 = data.Body.ReadShort();
				for (loop1 = 0; loop1 < numberOf1; ++loop1)
				{
					defanceBattleRoles.Add(new BattleRoleInfoData());
					defanceBattleRoles[loop1].name = data.Body.ReadUTF();
					defanceBattleRoles[loop1].hp = data.Body.ReadInt();
					defanceBattleRoles[loop1].hpMax = data.Body.ReadInt();
					defanceBattleRoles[loop1].anger = data.Body.ReadInt();
					defanceBattleRoles[loop1].templateId = data.Body.ReadInt();
					defanceBattleRoles[loop1].position = data.Body.ReadByte();
					defanceBattleRoles[loop1].fighterType = data.Body.ReadInt();
					defanceBattleRoles[loop1].improveLevel = data.Body.ReadInt();
					defanceBattleRoles[loop1].extraInfo = data.Body.ReadUTF();
				}
				roundsInfo[loop0].defanceBattleRoles = defanceBattleRoles;
				// The round's extraInfo follows both role lists, so it is read last within each
				// round.
				roundsInfo[loop0].extraInfo = data.Body.ReadUTF();
			}
			// win and result are single bytes read after all rounds, so any miscount
			// inside the rounds corrupts them.
			byte win = data.Body.ReadByte();
			byte result = data.Body.ReadByte();
			string extraInfo = data.Body.ReadUTF();

			BattleHandler.GC_BATTLE_ROLE_DATA(mapId, attackerLeaderTemplateId, attackerName, attackerPower, defancerrLeaderTemplateId, defancerName, defancerPower, roundsInfo, win, result, extraInfo);
		}
		public void GC_BATTLE_RECORD(MsgBuffer data)
		{
			int loop0 = 0;
			int numberOf0 = 0;
			List<BattleActionRecordData> roundsInfo = new List<BattleActionRecordData>();
			numberOf0 = data.Body.ReadShort();
			for (loop0 = 0; loop0 < numberOf0; ++loop0)
			{
				roundsInfo.Add(new BattleActionRecordData());
				int loop1 = 0;
				List<BattleActionData> attackHeros = new List<BattleActionData>();
				// Each action starts with three one-byte fields (position, camp, roundNum),
				// followed by skillId and two buff strings.
				int numberOf1 = data.Body.ReadShort();
				for (loop1 = 0; loop1 < numberOf1; ++loop1)
				{
					attackHeros.Add(new BattleActionData());
					attackHeros[loop1].position = data.Body.ReadByte();
					attackHeros[loop1].camp = data.Body.ReadByte();
					attackHeros[loop1].roundNum = data.Body.ReadByte();
					attackHeros[loop1].skillId = data.Body.ReadInt();
					attackHeros[loop1].addedBuffs = data.Body.ReadUTF();
					attackHeros[loop1].removeBuffs = data.Body.ReadUTF();
					// The two HP ints come before the two anger ints, and then actionType. The
					// order matters because all of these are the same width, so a swap would go
					// unnoticed by the reader.
					attackHeros[loop1].changedHp = data.Body.ReadInt();
					attackHeros[loop1].curHp = data.Body.ReadInt();
					attackHeros[loop1].changedAnger = data.Body.ReadInt();
					attackHeros[loop1].curAnger = data.Body.ReadInt();
					attackHeros[loop1].actionType = data.Body.ReadInt();
					// die and extraSkill are two boolean reads placed between actionType and the
					// action's extraInfo.
					attackHeros[loop1].die = data.Body.ReadBoolean();
					attackHeros[loop1].extraSkill = data.Body.ReadBoolean();
					attackHeros[loop1].extraInfo = data.Body.ReadUTF();
				}
				roundsInfo[loop0].attackHeros = attackHeros;
				List<BattleActionData> defenseHeros = new List<BattleActionData>();
				// numberOf1 is overwritten with the defender count. Attacker and defender actions
				// share one layout, so any change must be mirrored in both loops.
				numberOf1 = data.Body.ReadShort();
				for (loop1 = 0; loop1 < numberOf1; ++loop1)
				{
					defenseHeros.Add(new BattleActionData());
					defenseHeros[loop1].position = data.Body.ReadByte();
					defenseHeros[loop1].camp = data.Body.ReadByte();
					defenseHeros[loop1].roundNum = data.Body.ReadByte();
					defenseHeros[loop1].skillId = data.Body.ReadInt();
					defenseHeros[loop1].addedBuffs = data.Body.ReadUTF();
					defenseHeros[loop1].removeBuffs = data.Body.ReadUTF();
					defenseHeros[loop1].changedHp = data.Body.ReadInt();
					defenseHeros[loop1].curHp = data.Body.ReadInt();
					defenseHeros[loop1].changedAnger = data.Body.ReadInt();
					defenseHeros[loop1].curAnger = data.Body.ReadInt();
					defenseHeros[loop1].actionType = data.Body.ReadInt();
					defenseHeros[loop1].die = data.Body.ReadBoolean();
					defenseHeros[loop1].extraSkill = data.Body.ReadBoolean();
					defenseHeros[loop1].extraInfo = data.Body.ReadUTF();
				}
				roundsInfo[loop0].defenseHeros = defenseHeros;
				roundsInfo[loop0].extraInfo = data.Body.ReadUTF();
			}
			// page and hasMore follow the last round. hasMore is a boolean, while the
			// per-action camp is a byte.
			int page = data.Body.ReadInt();
			bool hasMore = data.Body.ReadBoolean();
			string extraInfo = data.Body.ReadUTF();

			BattleHandler.GC_BATTLE_RECORD(roundsInfo, page, hasMore, extraInfo);
		}
	}
}
