/*
 * Applies the server's confirmations of team changes to the player model shared through
 * PlayerModelLocator.Singleton, then sends notices so listeners can react. GC_TEAM stores the
 * three team lists (hero uuids, member equipment, view order) and registers each with
 * SetBindListValue. The other handlers change those same lists in place by index, so they depend
 * on GC_TEAM having filled them first and on the server's indices being in range. Equipment and
 * zhanhun moves first clear the item from the member who holds it, then write it into the target
 * slot. Every notice is sent after the model has been updated.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Handler
{
	public class TeamHandler : Property
	{
		/// <summary>
		/// Moves a zhanhun by uuid. The members are scanned in order, and the first slot holding
		/// the uuid is reset to -1, which marks an empty slot. The uuid is then written into the
		/// target member's slot. Example: uuid 77 held in member 0 slot 2 and sent to member 1 slot
		/// 0 ends with member0[2] = -1 and member1[0] = 77. If no slot holds the uuid, nothing is
		/// cleared.
		/// </summary>
		public static void GC_TEAM_CHANGE_ZHANHUN_SUCC(byte teamMemberIndex, byte bagIndex, long zhanhunUuid, string extraInfo)
		{
			List<TeamMemberEquipData> equips = PlayerModelLocator.Singleton.equips;
			int count = equips.Count;
			for (int i = 0; i < count; i++)
			{
				TeamMemberEquipData teamMemberEquipData = equips[i];
				List<long> memberZhanhunUuids = teamMemberEquipData.zhanhunUuid;
				int slotIndex = memberZhanhunUuids.IndexOf(zhanhunUuid);
				if (slotIndex != -1)
				{
					memberZhanhunUuids[slotIndex] = -1L;
					// Stops at the first match, so only one earlier slot is cleared.
					break;
				}
			}
			// Done after the clear, so a move back into the same slot clears it and then refills
			// it. An index out of range throws from the List indexer.
			TeamMemberEquipData targetMemberEquip = PlayerModelLocator.Singleton.equips[(int)teamMemberIndex];
			targetMemberEquip.zhanhunUuid[(int)bagIndex] = zhanhunUuid;
			NotificationManager.Instance.Notify(NotificationType.GC_TEAM_CHANGE_ZHANHUN_SUCC, new object[]
			{
				teamMemberIndex,
				bagIndex,
				zhanhunUuid,
				extraInfo
			});
		}

		/// <summary>
		/// Assigns the received lists directly as the model's lists. SetBindListValue then receives
		/// each list under its property name.
		/// </summary>
		public static void GC_TEAM(List<long> heros, List<TeamMemberEquipData> equip, List<byte> teamView, string extraInfo)
		{
			PlayerModelLocator.Singleton.teamHeroUuids = heros;
			PlayerModelLocator.Singleton.SetBindListValue<long>("teamHeroUuids", PlayerModelLocator.Singleton.teamHeroUuids);
			PlayerModelLocator.Singleton.equips = equip;
			PlayerModelLocator.Singleton.SetBindListValue<TeamMemberEquipData>("equips", PlayerModelLocator.Singleton.equips);
			PlayerModelLocator.Singleton.teamView = teamView;
			PlayerModelLocator.Singleton.SetBindListValue<byte>("teamView", PlayerModelLocator.Singleton.teamView);
		}

		/// <summary>
		/// Swaps two view entries in place; no notice is sent. Example: [3,1,2] with from 0 and to
		/// 2 becomes [2,1,3]. Equal indices leave the list unchanged.
		/// </summary>
		public static void GC_TEAM_CHANGE_VIEW_SUCC(byte fromIndex, byte toIndex, string extraInfo)
		{
			byte fromView = PlayerModelLocator.Singleton.teamView[(int)fromIndex];
			PlayerModelLocator.Singleton.teamView[(int)fromIndex] = PlayerModelLocator.Singleton.teamView[(int)toIndex];
			PlayerModelLocator.Singleton.teamView[(int)toIndex] = fromView;
		}

		/// <summary>
		/// The hero leaving the slot gets teamPosition byte.MaxValue (255), and the new hero gets
		/// positionIndex. The old hero is reset before the new one is set, so if heroUuid is
		/// already in that slot, the hero ends up with positionIndex rather than 255. A uuid
		/// missing from heros skips only that hero's update.
		/// </summary>
		public static void GC_TEAM_CHANGE_HERO_SUCC(byte positionIndex, long heroUuid, string extraInfo)
		{
			List<long> teamHeroUuids = PlayerModelLocator.Singleton.teamHeroUuids;
			List<HeroData> heros = PlayerModelLocator.Singleton.heros;
			long oldUuid = teamHeroUuids[(int)positionIndex];
			HeroData oldHero = heros.Find((HeroData hero) => hero.uuid == oldUuid);
			if (oldHero != null)
			{
				oldHero.teamPosition = byte.MaxValue;
			}
			HeroData newHero = heros.Find((HeroData hero) => hero.uuid == heroUuid);
			if (newHero != null)
			{
				newHero.teamPosition = positionIndex;
			}
			teamHeroUuids[(int)positionIndex] = heroUuid;
			NotificationManager.Instance.Notify("GC_TEAM_CHANGE_HERO_SUCC", new object[]
			{
				positionIndex,
				heroUuid
			});
			// Two flag notices with no arguments follow the hero notice.
			NotificationManager.Instance.Notify("GC_HOMEFORMATION_FLAG_CHANGE", new object[0]);
			NotificationManager.Instance.Notify("GC_HERO_BREAK_FLAG_CHANGE", new object[0]);
		}

		/// <summary>
		/// Same clear-then-place order as the zhanhun move, but equipment slots hold strings, and
		/// string.Empty marks a cleared slot.
		/// </summary>
		public static void GC_TEAM_CHANGE_EQUIP_SUCC(byte teamMemberIndex, byte bagIndex, string equipUuid, string extraInfo)
		{
			List<TeamMemberEquipData> equips = PlayerModelLocator.Singleton.equips;
			int count = equips.Count;
			for (int i = 0; i < count; i++)
			{
				TeamMemberEquipData teamMemberEquipData = equips[i];
				List<string> memberEquipUuids = teamMemberEquipData.equipUuid;
				int slotIndex = memberEquipUuids.IndexOf(equipUuid);
				if (slotIndex != -1)
				{
					memberEquipUuids[slotIndex] = string.Empty;
					break;
				}
			}
			TeamMemberEquipData targetMemberEquip = PlayerModelLocator.Singleton.equips[(int)teamMemberIndex];
			targetMemberEquip.equipUuid[(int)bagIndex] = equipUuid;
			NotificationManager.Instance.Notify("GC_TEAM_CHANGE_EQUIP_SUCC", new object[]
			{
				teamMemberIndex,
				bagIndex,
				equipUuid
			});
			// GetFormationFlags runs before GC_HOMEFORMATION_FLAG_CHANGE is sent, so whatever it
			// updates is in place when listeners get that notice.
			RemindFlagManager.Singleton.GetFormationFlags();
			NotificationManager.Instance.Notify("GC_HOMEFORMATION_FLAG_CHANGE", new object[0]);
		}

		/// <summary>
		/// Replaces the whole entry for one member. Unlike the single-slot change, no other
		/// member's slots are searched or cleared.
		/// </summary>
		public static void GC_TEAM_CHANGE_EQUIP_AUTO(byte teamMemberIndex, TeamMemberEquipData equip, string extraInfo)
		{
			// The slot is replaced before the notice, so listeners read the new equipment.
			PlayerModelLocator.Singleton.equips[(int)teamMemberIndex] = equip;
			NotificationManager.Instance.Notify("GC_TEAM_CHANGE_EQUIP_AUTO", new object[]
			{
				teamMemberIndex,
				equip
			});
			RemindFlagManager.Singleton.GetFormationFlags();
			NotificationManager.Instance.Notify("GC_HOMEFORMATION_FLAG_CHANGE", new object[0]);
		}
	}
}
