/*
 * Decodes the store replies. RegisterActions maps four message types to readers, each of which
 * reads data.Body in wire order and forwards the values to the same-named StoreHandler static
 * method. Goods records have a fixed mix of ints, longs, one float and a closing string. The
 * goods-list reply and the X-shop refresh reply read this same per-item layout, so any change to
 * it has to be made in both loops together.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Message
{
	// 商城服务器->客户端消息
	public class StoreGCMessage : GameMessage
	{

		public StoreGCMessage()
		{
		}
		
		public override void RegisterActions()
		{
			Register(MessageType.GC_GOODS_LIST_RESULT, GC_GOODS_LIST_RESULT); // 请求商品列表的返回消息
			Register(MessageType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT); // 购买商品的反馈
			Register(MessageType.GC_REFRESH_X_SHOP_RESULT, GC_REFRESH_X_SHOP_RESULT); // 刷新X商店的返回
			Register(MessageType.GC_REFRESH_SIMPLE_STORE, GC_REFRESH_SIMPLE_STORE); // 简易商家的返回消息
		}
		
		
		// 请求商品列表的返回消息
		public void GC_GOODS_LIST_RESULT(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			int param1;
			List<GoodsItemData> param2 = new List<GoodsItemData>();
			string param3;
			
			// The shop-type int comes before the goods count, whereas the X-shop reply begins
			// directly with its count.
			param1 = data.Body.ReadInt();
			// A short count sizes the goods list, and a count of zero goes straight on to the
			// trailing string.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				// The item is appended first so that param2[iter1] addresses it while its fields
				// are filled.
				param2.Add(new GoodsItemData());
				param2[iter1].goodsId = data.Body.ReadInt();
				param2[iter1].buyCount = data.Body.ReadInt();
				// lastBuyTime and the four sale and discount times below are longs, while the
				// other numeric fields are ints. Each read must use the matching width, or every
				// later field is misaligned.
				param2[iter1].lastBuyTime = data.Body.ReadLong();
				param2[iter1].itemCount = data.Body.ReadInt();
				param2[iter1].primPrice = data.Body.ReadInt();
				param2[iter1].curPrice = data.Body.ReadInt();
				param2[iter1].minLevel = data.Body.ReadInt();
				param2[iter1].minVipLevel = data.Body.ReadInt();
				param2[iter1].salePos = data.Body.ReadInt();
				param2[iter1].buyLimitType = data.Body.ReadInt();
				param2[iter1].buyLimitCount = data.Body.ReadInt();
				param2[iter1].saleStat = data.Body.ReadInt();
				param2[iter1].discountStartTime = data.Body.ReadLong();
				param2[iter1].discountEndTime = data.Body.ReadLong();
				param2[iter1].saleStartTime = data.Body.ReadLong();
				param2[iter1].saleEndTime = data.Body.ReadLong();
				param2[iter1].needStar = data.Body.ReadInt();
				param2[iter1].minRank = data.Body.ReadInt();
				param2[iter1].costItemId = data.Body.ReadInt();
				param2[iter1].costItemCount = data.Body.ReadInt();
				// The discount is the only float in the record, and it is read just before the
				// item's extraInfo string.
				param2[iter1].discount = data.Body.ReadFloat();
				param2[iter1].extraInfo = data.Body.ReadUTF();
			}
			// The reply's own trailing string comes after all the goods records.
			param3 = data.Body.ReadUTF();
			
			StoreHandler.GC_GOODS_LIST_RESULT(param1, param2, param3);
		}
		
		
		// 购买商品的反馈
		public void GC_BUY_GOODS_RESULT(MsgBuffer data)
		{
			int param1;
			int param2;
			int param3;
			int param4;
			int param5;
			int param6;
			string param7;
			
			// Six ints are read in order and passed on positionally to
			// StoreHandler.GC_BUY_GOODS_RESULT.
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadInt();
			param3 = data.Body.ReadInt();
			param4 = data.Body.ReadInt();
			param5 = data.Body.ReadInt();
			param6 = data.Body.ReadInt();
			param7 = data.Body.ReadUTF();
			
			StoreHandler.GC_BUY_GOODS_RESULT(param1, param2, param3, param4, param5, param6, param7);
		}
		
		
		// 刷新X商店的返回
		public void GC_REFRESH_X_SHOP_RESULT(MsgBuffer data)
		{
			int iter1 = 0;
			int iter2 = 0;
			List<GoodsItemData> param1 = new List<GoodsItemData>();
			int param2;
			long param3;
			long param4;
			string param5;
			
			// Here the goods count is the very first field, with no leading int before it.
			iter2 = data.Body.ReadShort();
			for (iter1 = 0; iter1 < iter2; ++iter1)
			{
				// The per-item reads below mirror GC_GOODS_LIST_RESULT field for field.
				param1.Add(new GoodsItemData());
				param1[iter1].goodsId = data.Body.ReadInt();
				param1[iter1].buyCount = data.Body.ReadInt();
				param1[iter1].lastBuyTime = data.Body.ReadLong();
				param1[iter1].itemCount = data.Body.ReadInt();
				param1[iter1].primPrice = data.Body.ReadInt();
				param1[iter1].curPrice = data.Body.ReadInt();
				param1[iter1].minLevel = data.Body.ReadInt();
				param1[iter1].minVipLevel = data.Body.ReadInt();
				param1[iter1].salePos = data.Body.ReadInt();
				param1[iter1].buyLimitType = data.Body.ReadInt();
				param1[iter1].buyLimitCount = data.Body.ReadInt();
				param1[iter1].saleStat = data.Body.ReadInt();
				param1[iter1].discountStartTime = data.Body.ReadLong();
				param1[iter1].discountEndTime = data.Body.ReadLong();
				param1[iter1].saleStartTime = data.Body.ReadLong();
				param1[iter1].saleEndTime = data.Body.ReadLong();
				param1[iter1].needStar = data.Body.ReadInt();
				param1[iter1].minRank = data.Body.ReadInt();
				param1[iter1].costItemId = data.Body.ReadInt();
				param1[iter1].costItemCount = data.Body.ReadInt();
				param1[iter1].discount = data.Body.ReadFloat();
				param1[iter1].extraInfo = data.Body.ReadUTF();
			}
			// After the list come one int, two longs and the closing string.
			param2 = data.Body.ReadInt();
			param3 = data.Body.ReadLong();
			param4 = data.Body.ReadLong();
			param5 = data.Body.ReadUTF();
			
			StoreHandler.GC_REFRESH_X_SHOP_RESULT(param1, param2, param3, param4, param5);
		}
		
		
		// 简易商家的返回消息
		public void GC_REFRESH_SIMPLE_STORE(MsgBuffer data)
		{
			int param1;
			int param2;
			string param3;
			
			// Two ints and a string make up the whole simple-store reply.
			param1 = data.Body.ReadInt();
			param2 = data.Body.ReadInt();
			param3 = data.Body.ReadUTF();
			
			StoreHandler.GC_REFRESH_SIMPLE_STORE(param1, param2, param3);
		}
		

	}
}
