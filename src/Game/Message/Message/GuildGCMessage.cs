/*
 * Decodes guild-related server messages into plain data objects and forwards each one to the
 * same-named static method on GuildHandler. RegisterActions pairs every MessageType with its
 * decoder, and each decoder reads its fields from data.Body one after another, so the order of
 * reads is the wire layout and must match the sender exactly. List fields arrive as a short count
 * followed by that many fixed-shape records, sometimes with lists nested inside records. Almost
 * every message ends with a trailing extraInfo string, separate from the extraInfo carried inside
 * each record. The class keeps no fields, so every decode works only on the buffer it is given.
 */
using System;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;

namespace Assets.Scripts.Game.Message.Message
{

	/// <summary>
	/// Every decoder follows one pattern: read scalars and lists strictly in wire order into
	/// locals, then make a single GuildHandler call with them. Reading one field too many or too
	/// few shifts every later read, so the handler gets wrong values without any error being raised
	/// here.
	/// </summary>
	public class GuildGCMessage : GameMessage
	{
		/// <summary>
		/// The class holds no state of its own, so construction only runs the GameMessage
		/// constructor.
		/// </summary>
		public GuildGCMessage()
			: base()
		{
		}

		/// <summary>
		/// Each entry binds a message type to the decoder method of the same name through a
		/// method-group conversion. A decoder that is written but not added here is never reached
		/// through this table, and a wrong pairing would parse one message with another's layout.
		/// </summary>
		public override void RegisterActions()
		{
			Register(MessageType.GC_OPEN_GUILD_PANEL, GC_OPEN_GUILD_PANEL);
			Register(MessageType.GC_GUILD_INFORMATION, GC_GUILD_INFORMATION);
			Register(MessageType.GC_GUILD_MEMBER_LIST, GC_GUILD_MEMBER_LIST);
			Register(MessageType.GC_GUILD_APPLICANT_LIST, GC_GUILD_APPLICANT_LIST);
			Register(MessageType.GC_CONTRIB_GOLD, GC_CONTRIB_GOLD);
			Register(MessageType.GC_GUILD_JOIN, GC_GUILD_JOIN);
			Register(MessageType.GC_GUILD_CANCEL_JOIN, GC_GUILD_CANCEL_JOIN);
			Register(MessageType.GC_GUILD_CREATE, GC_GUILD_CREATE);
			Register(MessageType.GC_GUILD_QUIT, GC_GUILD_QUIT);
			Register(MessageType.GC_GUILD_APPLY_JOIN, GC_GUILD_APPLY_JOIN);
			Register(MessageType.GC_GUILD_ALL_REJECT, GC_GUILD_ALL_REJECT);
			Register(MessageType.GC_GUILD_REJECT_JOIN, GC_GUILD_REJECT_JOIN);
			Register(MessageType.GC_GUILD_RANK_LEVELUP, GC_GUILD_RANK_LEVELUP);
			Register(MessageType.GC_GUILD_TRANSFER_LEADER, GC_GUILD_TRANSFER_LEADER);
			Register(MessageType.GC_GUILD_MEMBER_KICK, GC_GUILD_MEMBER_KICK);
			Register(MessageType.GC_MODIFY_GUILD_MESSAGE, GC_MODIFY_GUILD_MESSAGE);
			Register(MessageType.GC_MODIFY_GUILD_NAME, GC_MODIFY_GUILD_NAME);
			Register(MessageType.GC_MODIFY_GUILD_PASS, GC_MODIFY_GUILD_PASS);
			Register(MessageType.GC_GUILD_LEVELUP_BUILDING, GC_GUILD_LEVELUP_BUILDING);
			Register(MessageType.GC_GUILD_GUANGONG_INFO, GC_GUILD_GUANGONG_INFO);
			Register(MessageType.GC_GUILD_GUANGONG_WORSHIP, GC_GUILD_GUANGONG_WORSHIP);
			Register(MessageType.GC_UPDATE_GUILD_GUILDRANK, GC_UPDATE_GUILD_GUILDRANK);
			Register(MessageType.GC_UPDATE_GUILD_PROP, GC_UPDATE_GUILD_PROP);
			Register(MessageType.GC_GUILD_QUESTINFO, GC_GUILD_QUESTINFO);
			Register(MessageType.GC_GUILD_UPDATEQUEST, GC_GUILD_UPDATEQUEST);
			Register(MessageType.GC_UPDATE_GUILD_QUESTINFO, GC_UPDATE_GUILD_QUESTINFO);
			Register(MessageType.GC_GUILD_DISSOLVE, GC_GUILD_DISSOLVE);
			Register(MessageType.GC_GUILD_DYNAMIC, GC_GUILD_DYNAMIC);
			Register(MessageType.GC_GUILD_SET_FLAG, GC_GUILD_SET_FLAG);
			Register(MessageType.GC_GUILD_PASSWORD_CHECK, GC_GUILD_PASSWORD_CHECK);
			Register(MessageType.GC_GUILD_GRANARYINFO, GC_GUILD_GRANARYINFO);
            Register(MessageType.GC_GUILD_COLLECTION, GC_GUILD_COLLECTION);
			Register(MessageType.GC_GUILD_GRAINFIELD_COLLECTION_INFO, GC_GUILD_GRAINFIELD_COLLECTION_INFO);
			Register(MessageType.GC_GUILD_COLLECTION_ALL, GC_GUILD_COLLECTION_ALL);
			Register(MessageType.GC_GUILD_COLLECTION_BUY, GC_GUILD_COLLECTION_BUY);
			Register(MessageType.GC_GUILD_GIVE_PROVISIONS, GC_GUILD_GIVE_PROVISIONS);
			Register(MessageType.GC_GUILD_BIG_HARVEST, GC_GUILD_BIG_HARVEST);
			Register(MessageType.GC_GUILD_SMALL_HARVEST, GC_GUILD_SMALL_HARVEST);
			Register(MessageType.GC_GUILD_GIVE_PROVISIONS_INFO, GC_GUILD_GIVE_PROVISIONS_INFO);
			Register(MessageType.GC_GUILD_BIG_HARVEST_LEFTTIMES, GC_GUILD_BIG_HARVEST_LEFTTIMES);
			Register(MessageType.GC_GUILD_SMALL_HARVEST_LEFTTIMES, GC_GUILD_SMALL_HARVEST_LEFTTIMES);
			Register(MessageType.GC_UPDATE_GUILD_COLLECTIONTIMES, GC_UPDATE_GUILD_COLLECTIONTIMES);
			Register(MessageType.GC_UPDATE_GUILD_PERSONAL_PROVISIONS, GC_UPDATE_GUILD_PERSONAL_PROVISIONS);
			Register(MessageType.GC_GUILD_SKILL_INFOS, GC_GUILD_SKILL_INFOS);
			Register(MessageType.GC_GUILD_SKILL_LEVEL_UP, GC_GUILD_SKILL_LEVEL_UP);
			Register(MessageType.GC_GUILD_SKILL_RESEARCH, GC_GUILD_SKILL_RESEARCH);
			Register(MessageType.GC_GUILD_SKILL_RESET, GC_GUILD_SKILL_RESET);
			Register(MessageType.GC_UPDATE_GUILD_SKILL, GC_UPDATE_GUILD_SKILL);
			Register(MessageType.GC_GUILD_IMPEACH_LEADER, GC_GUILD_IMPEACH_LEADER);
		}

		/// <summary>
		/// Layout: a bool for whether the player has a guild, a short count, that many 13-field
		/// guild records, then one trailing string. For example, a count of 2 reads two full
		/// records and then the trailing extraInfo.
		/// </summary>
		public void GC_OPEN_GUILD_PANEL(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			bool _hasGuild = data.Body.ReadBoolean();
			// A count of zero or less skips the loop, leaving the list empty, so the next read is
			// the trailing extraInfo. Because the count is a short, at most 32767 records can be
			// announced.
			System.Collections.Generic.List<GuildData> _guildList = new System.Collections.Generic.List<GuildData>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				// Each pass appends exactly one element, so the new element's index always equals
				// _currentIndex, which the following assignments rely on.
				_guildList.Add(new GuildData());
				_guildList[_currentIndex].uuid = data.Body.ReadLong();
				_guildList[_currentIndex].sn = data.Body.ReadInt();
				_guildList[_currentIndex].name = data.Body.ReadUTF();
				_guildList[_currentIndex].level = data.Body.ReadShort();
				_guildList[_currentIndex].totalContrib = data.Body.ReadInt();
				_guildList[_currentIndex].leaderName = data.Body.ReadUTF();
				_guildList[_currentIndex].curMemberNum = data.Body.ReadShort();
				_guildList[_currentIndex].curMemberCapacity = data.Body.ReadShort();
				_guildList[_currentIndex].manifesto = data.Body.ReadUTF();
				_guildList[_currentIndex].totalZhanli = data.Body.ReadLong();
				_guildList[_currentIndex].leaderLevel = data.Body.ReadInt();
				_guildList[_currentIndex].flagId = data.Body.ReadInt();
				_guildList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			// This string belongs to the whole message. Each guild record has already consumed its
			// own extraInfo inside the loop.
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_OPEN_GUILD_PANEL(_hasGuild, _guildList, _extraInfo);
		}

		/// <summary>
		/// The guild record here uses the same 13 fields in the same order as a GC_OPEN_GUILD_PANEL
		/// entry, but it is preceded by a messageInfo string. Any shared record reader would have
		/// to read that leading string first.
		/// </summary>
		public void GC_GUILD_INFORMATION(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			GuildData _guildData = new GuildData();
			_guildData.messageInfo = data.Body.ReadUTF();
			_guildData.uuid = data.Body.ReadLong();
			_guildData.sn = data.Body.ReadInt();
			_guildData.name = data.Body.ReadUTF();
			_guildData.level = data.Body.ReadShort();
			_guildData.totalContrib = data.Body.ReadInt();
			_guildData.leaderName = data.Body.ReadUTF();
			_guildData.curMemberNum = data.Body.ReadShort();
			_guildData.curMemberCapacity = data.Body.ReadShort();
			_guildData.manifesto = data.Body.ReadUTF();
			_guildData.totalZhanli = data.Body.ReadLong();
			_guildData.leaderLevel = data.Body.ReadInt();
			_guildData.flagId = data.Body.ReadInt();
			_guildData.extraInfo = data.Body.ReadUTF();
			// The player's own contribution and contribution rank come after the guild record and
			// before the building list. Moving these reads would misalign the building count.
			int _curContrib = data.Body.ReadInt();
			int _contribRank = data.Body.ReadInt();
			System.Collections.Generic.List<GuildBuildingData> _guildBldList = new System.Collections.Generic.List<GuildBuildingData>();
			// Building ids and levels are shorts here, while GC_GUILD_LEVELUP_BUILDING sends a
			// building id as an int.
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_guildBldList.Add(new GuildBuildingData());
				_guildBldList[_currentIndex].buildingId = data.Body.ReadShort();
				_guildBldList[_currentIndex].buildingLevel = data.Body.ReadShort();
				_guildBldList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_INFORMATION(_guildData, _curContrib, _contribRank, _guildBldList, _extraInfo);
		}

		/// <summary>
		/// Each member record has 14 fields, including an online flag, a long power value, an
		/// offline-time string and three last-contribution fields. The trailing extraInfo follows
		/// the last record.
		/// </summary>
		public void GC_GUILD_MEMBER_LIST(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			System.Collections.Generic.List<GuildMemberData> _memberList = new System.Collections.Generic.List<GuildMemberData>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_memberList.Add(new GuildMemberData());
				_memberList[_currentIndex].roleUUID = data.Body.ReadLong();
				_memberList[_currentIndex].name = data.Body.ReadUTF();
				_memberList[_currentIndex].level = data.Body.ReadShort();
				_memberList[_currentIndex].icon = data.Body.ReadInt();
				_memberList[_currentIndex].leaderTempateId = data.Body.ReadInt();
				_memberList[_currentIndex].guildName = data.Body.ReadUTF();
				_memberList[_currentIndex].curContrib = data.Body.ReadInt();
				// In member entries the contribution comes before the guild rank. Applicant
				// entries in GC_GUILD_APPLICANT_LIST use the reverse order, so copying one loop to
				// the other misreads both fields.
				_memberList[_currentIndex].guildRank = data.Body.ReadInt();
				_memberList[_currentIndex].contribRank = data.Body.ReadInt();
				_memberList[_currentIndex].isOnline = data.Body.ReadBoolean();
				_memberList[_currentIndex].zhanli = data.Body.ReadLong();
				_memberList[_currentIndex].offlineTimeStr = data.Body.ReadUTF();
				_memberList[_currentIndex].contriType = data.Body.ReadInt();
				_memberList[_currentIndex].contriNumber = data.Body.ReadInt();
				_memberList[_currentIndex].lastContriTime = data.Body.ReadLong();
				_memberList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_MEMBER_LIST(_memberList, _extraInfo);
		}

		/// <summary>
		/// Applicant records share their first five fields with member records, then continue with
		/// guildRank, curContrib, zhanli, applyTime, arenaRank and extraInfo. Two of those fields
		/// come in the opposite order to the member layout.
		/// </summary>
		public void GC_GUILD_APPLICANT_LIST(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			System.Collections.Generic.List<GuildApplicantData> _applicantList = new System.Collections.Generic.List<GuildApplicantData>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_applicantList.Add(new GuildApplicantData());
				_applicantList[_currentIndex].roleUUID = data.Body.ReadLong();
				_applicantList[_currentIndex].name = data.Body.ReadUTF();
				_applicantList[_currentIndex].level = data.Body.ReadShort();
				_applicantList[_currentIndex].icon = data.Body.ReadInt();
				_applicantList[_currentIndex].leaderTempateId = data.Body.ReadInt();
				_applicantList[_currentIndex].guildRank = data.Body.ReadInt();
				_applicantList[_currentIndex].curContrib = data.Body.ReadInt();
				_applicantList[_currentIndex].zhanli = data.Body.ReadLong();
				_applicantList[_currentIndex].applyTime = data.Body.ReadLong();
				_applicantList[_currentIndex].arenaRank = data.Body.ReadInt();
				_applicantList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_APPLICANT_LIST(_applicantList, _extraInfo);
		}

		/// <summary>
		/// The byte result, memo string and extraInfo string shape recurs across many action
		/// replies in this class. Each of those decoders reads exactly these three values and
		/// passes them on unchanged.
		/// </summary>
		public void GC_CONTRIB_GOLD(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_CONTRIB_GOLD(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_JOIN(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_JOIN(_result, _memo, _extraInfo);
		}

		/// <summary>
		/// Unlike the neighbouring replies, this layout has no memo: the string right after the
		/// result byte is the trailing extraInfo.
		/// </summary>
		public void GC_GUILD_CANCEL_JOIN(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_CANCEL_JOIN(_result, _extraInfo);
		}

		public void GC_GUILD_CREATE(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_CREATE(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_QUIT(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_QUIT(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_APPLY_JOIN(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_APPLY_JOIN(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_ALL_REJECT(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_ALL_REJECT(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_REJECT_JOIN(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_REJECT_JOIN(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_RANK_LEVELUP(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_RANK_LEVELUP(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_TRANSFER_LEADER(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_TRANSFER_LEADER(_result, _memo, _extraInfo);
		}

		public void GC_GUILD_MEMBER_KICK(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_MEMBER_KICK(_result, _memo, _extraInfo);
		}

		/// <summary>
		/// A type byte comes before the result byte, and both are forwarded. Swapping the two reads
		/// would pass the type as the result.
		/// </summary>
		public void GC_MODIFY_GUILD_MESSAGE(MsgBuffer data)
		{
			byte _type = data.Body.ReadByte();
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_MODIFY_GUILD_MESSAGE(_type, _result, _memo, _extraInfo);
		}

		public void GC_MODIFY_GUILD_NAME(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_MODIFY_GUILD_NAME(_result, _memo, _extraInfo);
		}

		public void GC_MODIFY_GUILD_PASS(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_MODIFY_GUILD_PASS(_result, _memo, _extraInfo);
		}

		/// <summary>
		/// The result and memo come first, then the building id as an int, a target byte and the
		/// trailing string, so the building fields sit between the two strings.
		/// </summary>
		public void GC_GUILD_LEVELUP_BUILDING(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			int _buildingId = data.Body.ReadInt();
			byte _buildingTarget = data.Body.ReadByte();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_LEVELUP_BUILDING(_result, _memo, _buildingId, _buildingTarget, _extraInfo);
		}

		/// <summary>
		/// No result byte here: three ints, then the trailing string.
		/// </summary>
		public void GC_GUILD_GUANGONG_INFO(MsgBuffer data)
		{
			int _nextRefreshTime = data.Body.ReadInt();
			int _needGongxun = data.Body.ReadInt();
			int _needTenDrawCount = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_GUANGONG_INFO(_nextRefreshTime, _needGongxun, _needTenDrawCount, _extraInfo);
		}

		public void GC_GUILD_GUANGONG_WORSHIP(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_GUANGONG_WORSHIP(_result, _memo, _extraInfo);
		}

		/// <summary>
		/// A single int rank followed by the trailing string.
		/// </summary>
		public void GC_UPDATE_GUILD_GUILDRANK(MsgBuffer data)
		{
			int _guildRank = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_UPDATE_GUILD_GUILDRANK(_guildRank, _extraInfo);
		}

		/// <summary>
		/// Two int contribution values in fixed order, master then vice, then the trailing string.
		/// </summary>
		public void GC_UPDATE_GUILD_PROP(MsgBuffer data)
		{
			int _masterContrib = data.Body.ReadInt();
			int _vice1Contrib = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_UPDATE_GUILD_PROP(_masterContrib, _vice1Contrib, _extraInfo);
		}

		/// <summary>
		/// Each quest record contains two nested lists. For example, a record with 2 destination
		/// entries and 0 drops reads 8 header fields, two 6-field destination entries, a short 0,
		/// and then the quest's own extraInfo, before moving on to the next quest.
		/// </summary>
		public void GC_GUILD_QUESTINFO(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			int _nextRefreshTime = data.Body.ReadInt();
			System.Collections.Generic.List<GuildQuestInfoMsg> _guildQuestList = new System.Collections.Generic.List<GuildQuestInfoMsg>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_guildQuestList.Add(new GuildQuestInfoMsg());
				// _innerIndex is shared by both inner loops and is reset before each, so the drop
				// loop starts at index 0 again after the destination loop.
				int _innerIndex = 0;
				_guildQuestList[_currentIndex].id = data.Body.ReadInt();
				_guildQuestList[_currentIndex].status = data.Body.ReadInt();
				_guildQuestList[_currentIndex].refreshNeedGold = data.Body.ReadInt();
				_guildQuestList[_currentIndex].modelId = data.Body.ReadUTF();
				_guildQuestList[_currentIndex].iconId = data.Body.ReadInt();
				_guildQuestList[_currentIndex].star = data.Body.ReadInt();
				_guildQuestList[_currentIndex].name = data.Body.ReadUTF();
				_guildQuestList[_currentIndex].dialogue = data.Body.ReadUTF();
				System.Collections.Generic.List<CarnivalDestInfo> _destList = new System.Collections.Generic.List<CarnivalDestInfo>();
				// Each inner list carries its own short count, read only after the quest header
				// fields, so a quest with no destinations still costs one short on the wire.
				int _count2 = data.Body.ReadShort();
				_innerIndex = 0;
				while (_innerIndex < _count2)
				{
					_destList.Add(new CarnivalDestInfo());
					_destList[_innerIndex].destType = data.Body.ReadShort();
					_destList[_innerIndex].destDesc = data.Body.ReadUTF();
					_destList[_innerIndex].destReqNum = data.Body.ReadLong();
					_destList[_innerIndex].destGotNum = data.Body.ReadLong();
					_destList[_innerIndex].intParam = data.Body.ReadInt();
					_destList[_innerIndex].extraInfo = data.Body.ReadUTF();
					_innerIndex++;
				}
				// The destination list is attached only after it has been fully read. Each quest
				// gets its own new list instance.
				_guildQuestList[_currentIndex].destInfos = _destList;
				System.Collections.Generic.List<DropInfoData> _dropInfoList = new System.Collections.Generic.List<DropInfoData>();
				int _count3 = data.Body.ReadShort();
				_innerIndex = 0;
				while (_innerIndex < _count3)
				{
					_dropInfoList.Add(new DropInfoData());
					_dropInfoList[_innerIndex].dropType = data.Body.ReadInt();
					_dropInfoList[_innerIndex].dropTemplateId = data.Body.ReadInt();
					_dropInfoList[_innerIndex].dropCount = data.Body.ReadInt();
					_dropInfoList[_innerIndex].extraInfo = data.Body.ReadUTF();
					_innerIndex++;
				}
				_guildQuestList[_currentIndex].dropInfos = _dropInfoList;
				// The per-quest extraInfo comes after both nested lists, not with the header
				// fields.
				_guildQuestList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_QUESTINFO(_nextRefreshTime, _guildQuestList, _extraInfo);
		}

		/// <summary>
		/// All four values are ints here, including the result, while most replies in this class
		/// send their result as a byte.
		/// </summary>
		public void GC_GUILD_UPDATEQUEST(MsgBuffer data)
		{
			int _questRank = data.Body.ReadInt();
			int _questId = data.Body.ReadInt();
			int _result = data.Body.ReadInt();
			int _status = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_UPDATEQUEST(_questRank, _questId, _result, _status, _extraInfo);
		}

		/// <summary>
		/// The quest body uses the same layout as one entry of GC_GUILD_QUESTINFO, preceded by an
		/// int rank and an int result. Both inner lists reuse _currentIndex, which is reset to 0
		/// before each loop.
		/// </summary>
		public void GC_UPDATE_GUILD_QUESTINFO(MsgBuffer data)
		{
			int _questRank = data.Body.ReadInt();
			int _result = data.Body.ReadInt();
			GuildQuestInfoMsg _guildQuest = new GuildQuestInfoMsg();
			_guildQuest.id = data.Body.ReadInt();
			_guildQuest.status = data.Body.ReadInt();
			_guildQuest.refreshNeedGold = data.Body.ReadInt();
			_guildQuest.modelId = data.Body.ReadUTF();
			_guildQuest.iconId = data.Body.ReadInt();
			_guildQuest.star = data.Body.ReadInt();
			_guildQuest.name = data.Body.ReadUTF();
			_guildQuest.dialogue = data.Body.ReadUTF();
			int _currentIndex;
			System.Collections.Generic.List<CarnivalDestInfo> _destList = new System.Collections.Generic.List<CarnivalDestInfo>();
			int _count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_destList.Add(new CarnivalDestInfo());
				_destList[_currentIndex].destType = data.Body.ReadShort();
				_destList[_currentIndex].destDesc = data.Body.ReadUTF();
				_destList[_currentIndex].destReqNum = data.Body.ReadLong();
				_destList[_currentIndex].destGotNum = data.Body.ReadLong();
				_destList[_currentIndex].intParam = data.Body.ReadInt();
				_destList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}
			_guildQuest.destInfos = _destList;
			System.Collections.Generic.List<DropInfoData> _dropInfoList = new System.Collections.Generic.List<DropInfoData>();
			// The drop count comes right after the last destination entry. Like every count here,
			// it is a short, even though it is stored in an int.
			int _count2 = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count2)
			{
				_dropInfoList.Add(new DropInfoData());
				_dropInfoList[_currentIndex].dropType = data.Body.ReadInt();
				_dropInfoList[_currentIndex].dropTemplateId = data.Body.ReadInt();
				_dropInfoList[_currentIndex].dropCount = data.Body.ReadInt();
				_dropInfoList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}
			_guildQuest.dropInfos = _dropInfoList;
			// Two strings are read back to back: the first belongs to the quest, and the second is
			// the message's trailing extraInfo.
			_guildQuest.extraInfo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_UPDATE_GUILD_QUESTINFO(_questRank, _result, _guildQuest, _extraInfo);
		}

		public void GC_GUILD_DISSOLVE(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_DISSOLVE(_result, _memo, _extraInfo);
		}

		/// <summary>
		/// Each record carries an int type, a long creation time, a variable-length list of string
		/// parameters, and its own extraInfo.
		/// </summary>
		public void GC_GUILD_DYNAMIC(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			System.Collections.Generic.List<GuildRecordInfo> _recordList = new System.Collections.Generic.List<GuildRecordInfo>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_recordList.Add(new GuildRecordInfo());
				int _innerIndex = 0;
				_recordList[_currentIndex].recordType = data.Body.ReadInt();
				_recordList[_currentIndex].createTime = data.Body.ReadLong();
				System.Collections.Generic.List<System.String> _guildRecordParamsList = new System.Collections.Generic.List<System.String>();
				// The parameter count is read per record, so records in one message can have
				// different numbers of parameters. A count of zero or less gives an empty list.
				int _count2 = data.Body.ReadShort();
				_innerIndex = 0;
				while (_innerIndex < _count2)
				{
					_guildRecordParamsList.Add(data.Body.ReadUTF());
					_innerIndex++;
				}
				_recordList[_currentIndex].guildRecordParams = _guildRecordParamsList;
				_recordList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_DYNAMIC(_recordList, _extraInfo);
		}

		/// <summary>
		/// The flag presence is sent as a bool rather than a result byte, followed by the int flag
		/// id.
		/// </summary>
		public void GC_GUILD_SET_FLAG(MsgBuffer data)
		{
			bool _hasFlag = data.Body.ReadBoolean();
			int _flagId = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_SET_FLAG(_hasFlag, _flagId, _extraInfo);
		}

		/// <summary>
		/// The outcome arrives as a bool, not a byte, so it is read with ReadBoolean and forwarded
		/// as is.
		/// </summary>
		public void GC_GUILD_PASSWORD_CHECK(MsgBuffer data)
		{
			bool _flag = data.Body.ReadBoolean();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_PASSWORD_CHECK(_flag, _memo, _extraInfo);
		}

		/// <summary>
		/// Three int header values come before the grainfield list, and three more values come
		/// after it.
		/// </summary>
		public void GC_GUILD_GRANARYINFO(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			int _nextRefreshTime = data.Body.ReadInt();
			int _refreshCost = data.Body.ReadInt();
			int _consumeType = data.Body.ReadInt();
			System.Collections.Generic.List<GrainfieldInfo> _grainfieldList = new System.Collections.Generic.List<GrainfieldInfo>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				// Each grainfield record has five ints followed by its own extraInfo.
				// GC_GUILD_COLLECTION and GC_GUILD_COLLECTION_ALL use the same record shape.
				_grainfieldList.Add(new GrainfieldInfo());
				_grainfieldList[_currentIndex].id = data.Body.ReadInt();
				_grainfieldList[_currentIndex].level = data.Body.ReadInt();
				_grainfieldList[_currentIndex].levelMax = data.Body.ReadInt();
				_grainfieldList[_currentIndex].collectionTimes = data.Body.ReadInt();
				_grainfieldList[_currentIndex].exp = data.Body.ReadInt();
				_grainfieldList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			// These fields follow the list on the wire, so they can only be read after the loop
			// has consumed every grainfield record.
			int _collectionTime = data.Body.ReadInt();
			bool _isOpen = data.Body.ReadBoolean();
			long _provisionsNumber = data.Body.ReadLong();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_GRANARYINFO(_nextRefreshTime, _refreshCost, _consumeType, _grainfieldList, _collectionTime, _isOpen, _provisionsNumber, _extraInfo);
		}

		/// <summary>
		/// A state byte, then a single grainfield record, a content string, five int drop amounts
		/// in fixed order, and the trailing string.
		/// </summary>
		public void GC_GUILD_COLLECTION(MsgBuffer data)
		{
		    int _currentIndex = 0;
		    int _count = 0;
		    byte _collectionState = data.Body.ReadByte();
			GrainfieldInfo _grainfieldInfo = new GrainfieldInfo();
			_grainfieldInfo.id = data.Body.ReadInt();
			_grainfieldInfo.level = data.Body.ReadInt();
			_grainfieldInfo.levelMax = data.Body.ReadInt();
			_grainfieldInfo.collectionTimes = data.Body.ReadInt();
			_grainfieldInfo.exp = data.Body.ReadInt();
			_grainfieldInfo.extraInfo = data.Body.ReadUTF();
			string _collectionContent = data.Body.ReadUTF();
			int _dropCoin = data.Body.ReadInt();
			int _dropWood = data.Body.ReadInt();
			int _dropGold = data.Body.ReadInt();
			int _dropPersonalCon = data.Body.ReadInt();
			int _dropGuildCon = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_COLLECTION(_collectionState, _grainfieldInfo, _collectionContent, _dropCoin, _dropWood, _dropGold, _dropPersonalCon, _dropGuildCon, _extraInfo);
		}

		/// <summary>
		/// Each entry pairs a long time and a name string with three int amounts and its own
		/// extraInfo.
		/// </summary>
		public void GC_GUILD_GRAINFIELD_COLLECTION_INFO(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			System.Collections.Generic.List<GrainfieldCollectionInfo> _grainList = new System.Collections.Generic.List<GrainfieldCollectionInfo>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_grainList.Add(new GrainfieldCollectionInfo());
				_grainList[_currentIndex].time = data.Body.ReadLong();
				_grainList[_currentIndex].name = data.Body.ReadUTF();
				_grainList[_currentIndex].collectionTimes = data.Body.ReadInt();
				_grainList[_currentIndex].guildProvisions = data.Body.ReadInt();
				_grainList[_currentIndex].grainfieldexp = data.Body.ReadInt();
				_grainList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_GRAINFIELD_COLLECTION_INFO(_grainList, _extraInfo);
		}

		/// <summary>
		/// This layout has two lists, separated by the memo and three int amounts. _count and
		/// _currentIndex are reused for the second list, so both are reassigned before its loop.
		/// </summary>
		public void GC_GUILD_COLLECTION_ALL(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			byte _result = data.Body.ReadByte();
			System.Collections.Generic.List<GrainfieldInfo> _grainfieldList = new System.Collections.Generic.List<GrainfieldInfo>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_grainfieldList.Add(new GrainfieldInfo());
				_grainfieldList[_currentIndex].id = data.Body.ReadInt();
				_grainfieldList[_currentIndex].level = data.Body.ReadInt();
				_grainfieldList[_currentIndex].levelMax = data.Body.ReadInt();
				_grainfieldList[_currentIndex].collectionTimes = data.Body.ReadInt();
				_grainfieldList[_currentIndex].exp = data.Body.ReadInt();
				_grainfieldList[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}
			string _memo = data.Body.ReadUTF();
			int _coin = data.Body.ReadInt();
			int _wood = data.Body.ReadInt();
			int _gold = data.Body.ReadInt();
			// The second list holds bare ints, one per entry, with no per-entry extraInfo.
			System.Collections.Generic.List<int> _personalCon = new System.Collections.Generic.List<int>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_personalCon.Add(data.Body.ReadInt());
				_currentIndex++;
			}
			// The guild contribution and provisions ints follow the int list, then the trailing
			// string.
			int _guildCon = data.Body.ReadInt();
			int _provisions = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_COLLECTION_ALL(_result, _grainfieldList, _memo, _coin, _wood, _gold, _personalCon, _guildCon, _provisions, _extraInfo);
		}

		/// <summary>
		/// The result byte, a short-counted list of int ids, an int gold amount, then memo and
		/// extraInfo, in that order.
		/// </summary>
		public void GC_GUILD_COLLECTION_BUY(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			byte _result = data.Body.ReadByte();
			System.Collections.Generic.List<int> _ids = new System.Collections.Generic.List<int>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_ids.Add(data.Body.ReadInt());
				_currentIndex++;
			}
			int _gold = data.Body.ReadInt();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_COLLECTION_BUY(_result, _ids, _gold, _memo, _extraInfo);
		}

		/// <summary>
		/// The first field is a state byte, read like the result byte in other replies.
		/// </summary>
		public void GC_GUILD_GIVE_PROVISIONS(MsgBuffer data)
		{
			byte _state = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_GIVE_PROVISIONS(_state, _memo, _extraInfo);
		}

		/// <summary>
		/// GC_GUILD_SMALL_HARVEST uses this same layout: state byte, memo, an int provisions
		/// amount, then the trailing string.
		/// </summary>
		public void GC_GUILD_BIG_HARVEST(MsgBuffer data)
		{
			byte _state = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			int _dropProvisions = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_BIG_HARVEST(_state, _memo, _dropProvisions, _extraInfo);
		}

		public void GC_GUILD_SMALL_HARVEST(MsgBuffer data)
		{
			byte _state = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();
			int _dropProvisions = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_SMALL_HARVEST(_state, _memo, _dropProvisions, _extraInfo);
		}

		/// <summary>
		/// Each entry has three ints followed by its own extraInfo. rankName is read as an int, not
		/// as a string.
		/// </summary>
		public void GC_GUILD_GIVE_PROVISIONS_INFO(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			System.Collections.Generic.List<GiveProvisionsInfo> _provisionInfo = new System.Collections.Generic.List<GiveProvisionsInfo>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_provisionInfo.Add(new GiveProvisionsInfo());
				_provisionInfo[_currentIndex].rankName = data.Body.ReadInt();
				_provisionInfo[_currentIndex].rankProvisions = data.Body.ReadInt();
				_provisionInfo[_currentIndex].rankNumbers = data.Body.ReadInt();
				_provisionInfo[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_GIVE_PROVISIONS_INFO(_provisionInfo, _extraInfo);
		}

		/// <summary>
		/// A single int count, then the trailing string. The small-harvest counterpart below has
		/// the same shape.
		/// </summary>
		public void GC_GUILD_BIG_HARVEST_LEFTTIMES(MsgBuffer data)
		{
			int _bigHarvestLeftTimes = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_BIG_HARVEST_LEFTTIMES(_bigHarvestLeftTimes, _extraInfo);
		}

		public void GC_GUILD_SMALL_HARVEST_LEFTTIMES(MsgBuffer data)
		{
			int _smallHarvestLeftTimes = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_SMALL_HARVEST_LEFTTIMES(_smallHarvestLeftTimes, _extraInfo);
		}

		/// <summary>
		/// A short-counted list of bare int ids, then the trailing string.
		/// </summary>
		public void GC_UPDATE_GUILD_COLLECTIONTIMES(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			System.Collections.Generic.List<int> _grainIds = new System.Collections.Generic.List<int>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_grainIds.Add(data.Body.ReadInt());
				_currentIndex++;
			}
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_UPDATE_GUILD_COLLECTIONTIMES(_grainIds, _extraInfo);
		}

		/// <summary>
		/// Three int amounts in fixed order, then the trailing string.
		/// </summary>
		public void GC_UPDATE_GUILD_PERSONAL_PROVISIONS(MsgBuffer data)
		{
			int _updateGuildProvisions = data.Body.ReadInt();
			int _upaatePersonalProvisions = data.Body.ReadInt();
			int _upaateAllProvisions = data.Body.ReadInt();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_UPDATE_GUILD_PERSONAL_PROVISIONS(_updateGuildProvisions, _upaatePersonalProvisions, _upaateAllProvisions, _extraInfo);
		}

		/// <summary>
		/// Each skill record has five ints followed by its own extraInfo. isOpen is read as an int,
		/// not a bool.
		/// </summary>
		public void GC_GUILD_SKILL_INFOS(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			System.Collections.Generic.List<GuildSkillInfo> _skilllist = new System.Collections.Generic.List<GuildSkillInfo>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_skilllist.Add(new GuildSkillInfo());
				_skilllist[_currentIndex].skillId = data.Body.ReadInt();
				_skilllist[_currentIndex].isOpen = data.Body.ReadInt();
				_skilllist[_currentIndex].personalSkillLv = data.Body.ReadInt();
				_skilllist[_currentIndex].guildSkillLv = data.Body.ReadInt();
				_skilllist[_currentIndex].guildSkillLvMax = data.Body.ReadInt();
				_skilllist[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}

			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_SKILL_INFOS(_skilllist, _extraInfo);
		}

		/// <summary>
		/// A state byte, then one skill record in the same six-field layout used by
		/// GC_GUILD_SKILL_INFOS.
		/// </summary>
		public void GC_GUILD_SKILL_LEVEL_UP(MsgBuffer data)
		{
			byte _state = data.Body.ReadByte();
			GuildSkillInfo _skillInfo = new GuildSkillInfo();
			_skillInfo.skillId = data.Body.ReadInt();
			_skillInfo.isOpen = data.Body.ReadInt();
			_skillInfo.personalSkillLv = data.Body.ReadInt();
			_skillInfo.guildSkillLv = data.Body.ReadInt();
			_skillInfo.guildSkillLvMax = data.Body.ReadInt();
			_skillInfo.extraInfo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_SKILL_LEVEL_UP(_state, _skillInfo, _extraInfo);
		}

		/// <summary>
		/// Only a state byte and the trailing string.
		/// </summary>
		public void GC_GUILD_SKILL_RESEARCH(MsgBuffer data)
		{
			byte _state = data.Body.ReadByte();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_SKILL_RESEARCH(_state, _extraInfo);
		}

		/// <summary>
		/// A state byte, then a short-counted list of skill records in the GC_GUILD_SKILL_INFOS
		/// layout, then the trailing string.
		/// </summary>
		public void GC_GUILD_SKILL_RESET(MsgBuffer data)
		{
			int _currentIndex = 0;
			int _count = 0;

			byte _state = data.Body.ReadByte();
			System.Collections.Generic.List<GuildSkillInfo> _skilllist = new System.Collections.Generic.List<GuildSkillInfo>();
			_count = data.Body.ReadShort();
			_currentIndex = 0;
			while (_currentIndex < _count)
			{
				_skilllist.Add(new GuildSkillInfo());
				_skilllist[_currentIndex].skillId = data.Body.ReadInt();
				_skilllist[_currentIndex].isOpen = data.Body.ReadInt();
				_skilllist[_currentIndex].personalSkillLv = data.Body.ReadInt();
				_skilllist[_currentIndex].guildSkillLv = data.Body.ReadInt();
				_skilllist[_currentIndex].guildSkillLvMax = data.Body.ReadInt();
				_skilllist[_currentIndex].extraInfo = data.Body.ReadUTF();
				_currentIndex++;
			}
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_SKILL_RESET(_state, _skilllist, _extraInfo);
		}

		/// <summary>
		/// A single skill record with no leading state byte, followed by the trailing string.
		/// </summary>
		public void GC_UPDATE_GUILD_SKILL(MsgBuffer data)
		{
			GuildSkillInfo _skillInfo = new GuildSkillInfo();
			_skillInfo.skillId = data.Body.ReadInt();
			_skillInfo.isOpen = data.Body.ReadInt();
			_skillInfo.personalSkillLv = data.Body.ReadInt();
			_skillInfo.guildSkillLv = data.Body.ReadInt();
			_skillInfo.guildSkillLvMax = data.Body.ReadInt();
			_skillInfo.extraInfo = data.Body.ReadUTF();
			string _extraInfo = data.Body.ReadUTF();

			GuildHandler.GC_UPDATE_GUILD_SKILL(_skillInfo, _extraInfo);
		}

		/// <summary>
		/// Reads only a result byte and a memo string. No trailing extraInfo is read, so the
		/// handler call takes just these two values.
		/// </summary>
		public void GC_GUILD_IMPEACH_LEADER(MsgBuffer data)
		{
			byte _result = data.Body.ReadByte();
			string _memo = data.Body.ReadUTF();

			GuildHandler.GC_GUILD_IMPEACH_LEADER(_result, _memo);
		}
	}
}
