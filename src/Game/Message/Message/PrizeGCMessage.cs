/*
 * Decodes three server-to-client prize messages and passes the results to the matching static
 * PrizeHandler methods. RegisterActions binds each MessageType to its decoder. Each decoder reads
 * MsgBuffer.Body strictly in wire order, building PrizeMsgInfoData and DropInfoData objects from
 * short-prefixed lists, and reads a message-level extraInfo string last. Reads are sequential, so
 * a change to any field's order or width shifts every later field.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
	public class PrizeGCMessage : GameMessage
	{
		public PrizeGCMessage()
		{
		}
		
		public override void RegisterActions()
		{
			Register(MessageType.GC_PRIZES, new Action<MsgBuffer>(GC_PRIZES));
			Register(MessageType.GC_RECIEVE_PRIZE_SUCC, new Action<MsgBuffer>(GC_RECIEVE_PRIZE_SUCC));
			Register(MessageType.GC_ADD_PRIZE, new Action<MsgBuffer>(GC_ADD_PRIZE));
		}
		/// <summary>
		/// Layout: a short prize count; then, for each prize, a long id, an int type, two UTF
		/// strings, a long sendTime, a short-prefixed drop list and the prize's own extraInfo; then
		/// one trailing UTF. Example: one prize with two drops reads long, int, UTF, UTF, long,
		/// short(2), then int, int, int, UTF twice, then UTF, UTF.
		/// </summary>
		public void GC_PRIZES(MsgBuffer data)
		{
			int i = 0;
			int j = 0;
			
			List<PrizeMsgInfoData> prizes  = new List<Data.PrizeMsgInfoData>();
			j = (int)data.Body.ReadShort();
			for (i = 0; i < j; ++i)
			{
				// Indexing prizes[i] right after Add works because the list starts empty, so the
				// new element sits at index i.
				prizes.Add(new PrizeMsgInfoData());
				
				int k = 0;
				prizes[i].id = data.Body.ReadLong();
				prizes[i].prizeType = data.Body.ReadInt();
				prizes[i].title = data.Body.ReadUTF();
				prizes[i].prizeDesc = data.Body.ReadUTF();
				prizes[i].sendTime = data.Body.ReadLong();
				
				List<DropInfoData> prize  = new List<Data.DropInfoData>();
				int l  = (int)data.Body.ReadShort();
				for (k = 0; k < l; ++k)
				{
					prize.Add(new DropInfoData());
					prize[k].dropType = data.Body.ReadInt();
					prize[k].dropTemplateId = data.Body.ReadInt();
					prize[k].dropCount = data.Body.ReadInt();
					prize[k].extraInfo = data.Body.ReadUTF();
				}
				prizes[i].prize = prize;
				prizes[i].extraInfo = data.Body.ReadUTF();
			}
			string extraInfo = data.Body.ReadUTF();
			PrizeHandler.GC_PRIZES(prizes, extraInfo);
		}
		public void GC_RECIEVE_PRIZE_SUCC(MsgBuffer data)
		{
			long prizeId = data.Body.ReadLong();
			string extraInfo = data.Body.ReadUTF();
			PrizeHandler.GC_RECIEVE_PRIZE_SUCC(prizeId, extraInfo);
		}
		public void GC_ADD_PRIZE(MsgBuffer data)
		{
			PrizeMsgInfoData prizeInfo = new PrizeMsgInfoData();
			prizeInfo.id = data.Body.ReadLong();
			prizeInfo.prizeType = data.Body.ReadInt();
			prizeInfo.title = data.Body.ReadUTF();
			prizeInfo.prizeDesc = data.Body.ReadUTF();
			prizeInfo.sendTime = data.Body.ReadLong();
			
			List<DropInfoData> prize  = new List<Data.DropInfoData>();
			int t = data.Body.ReadShort();
			for (int i = 0; i < t; ++i)
			{
				prize.Add(new DropInfoData());
				prize[i].dropType = data.Body.ReadInt();
				prize[i].dropTemplateId = data.Body.ReadInt();
				prize[i].dropCount = data.Body.ReadInt();
				prize[i].extraInfo = data.Body.ReadUTF();
			}
			prizeInfo.prize = prize;
			// Two UTF reads in a row: the first closes the prize entry, the second is the
			// message-level extraInfo passed separately.
			prizeInfo.extraInfo = data.Body.ReadUTF();
			string extraInfo = data.Body.ReadUTF();
			PrizeHandler.GC_ADD_PRIZE(prizeInfo, extraInfo);
		}
	}
}
