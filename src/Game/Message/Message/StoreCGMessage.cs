/*
 * Sends the store requests. Each static method resets the shared buffer, writes its int arguments
 * in parameter order and then sends them under its message type, so the server reads shopType
 * ahead of any other field.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
	// 商城客户端->服务器消息
	public class StoreCGMessage : GameMessage
	{

		public StoreCGMessage()
		{
		}
		
		// 请求商品列表
		public static void CG_GOODS_LIST(int shopType)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(shopType);
			SendPackage(MessageType.CG_GOODS_LIST, MsgBuffer);
		}
		
		// 购买商品
		public static void CG_BUY_GOODS(int shopType, int goodsId, int goodsCount)
		{
			ResetBuffer();
			// The three ints go out in this order: shop type, goods id, then count. Swapping them
			// would make the server read a different goods id or count.
			MsgBuffer.Body.WriteInt(shopType);
			MsgBuffer.Body.WriteInt(goodsId);
			MsgBuffer.Body.WriteInt(goodsCount);
			SendPackage(MessageType.CG_BUY_GOODS, MsgBuffer);
		}
		
		// 刷新X商店
		public static void CG_REFRESH_X_SHOP(int operType)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(operType);
			SendPackage(MessageType.CG_REFRESH_X_SHOP, MsgBuffer);
		}
		
		// 刷新商品
		public static void CG_REFRESH_SHOP(int shopType, int operType)
		{
			// The shop type is written before the operation type, and the order is the same as the
			// parameter list.
			ResetBuffer();
			MsgBuffer.Body.WriteInt(shopType);
			MsgBuffer.Body.WriteInt(operType);
			SendPackage(MessageType.CG_REFRESH_SHOP, MsgBuffer);
		}
		
		// 请求简易商家
		public static void CG_REQ_SIMPLE_STORE(int buyType)
		{
			ResetBuffer();
			MsgBuffer.Body.WriteInt(buyType);
			SendPackage(MessageType.CG_REQ_SIMPLE_STORE, MsgBuffer);
		}
		

	}
}
