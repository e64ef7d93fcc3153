/*
 * Decodes wish tree replies and forwards them to Handler.WishtreeHandler, with RegisterActions
 * binding seven reply types. The info, receive-state and pick decoders each read a common block
 * inline in the same order: a long leftTime, five ints (point, rank, gold, red and blue package)
 * and a UTF extraInfo. Lists arrive as a short count followed by their items. Each decoder ends by
 * reading the message-level extraInfo, which comes after any nested extraInfo strings.
 */
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    public class WishtreeGCMessage : GameMessage
    {
        public WishtreeGCMessage()
        { }
        public override void RegisterActions()
        {
            // Registration is by MessageType, so a type bound to the wrong decoder would be parsed
            // with another message's field layout.
            Register(MessageType.GC_WISH_TREE_INFO, GC_WISH_TREE_INFO);
            Register(MessageType.GC_WISH_TREE_INFO_RECEIVE_STATE, GC_WISH_TREE_INFO_RECEIVE_STATE);
            Register(MessageType.GC_WISH_TREE_INFO_OVER, GC_WISH_TREE_INFO_OVER);
            Register(MessageType.GC_WISH_TREE_PICK, GC_WISH_TREE_PICK);
            Register(MessageType.GC_WISH_TREE_REFRESH, GC_WISH_TREE_REFRESH);
            Register(MessageType.GC_WISH_TREE_PACKAGE_NUMBERS, GC_WISH_TREE_PACKAGE_NUMBERS);
            Register(MessageType.GC_WISH_TREE_STATE_CHANGED, GC_WISH_TREE_STATE_CHANGED);
        }

        /// <summary>
        /// Layout: common block, counted package list, then pick cost, refreshes left, refresh cost,
        /// pick-all cost and extraInfo.
        /// </summary>
        public void GC_WISH_TREE_INFO(MsgBuffer data)
        {
            // i serves as both the loop counter and the list index, so arrayPackages[i] is always
            // the package just added.
            int i = 0;
            int anInt16Arg = 0;

            WishTreeCommonData wishTreeCommonData = new WishTreeCommonData();
            // The seven common-block reads must stay in this order; a long read as an int would
            // shift every later field by four bytes.
            wishTreeCommonData.leftTime = data.Body.ReadLong();
            wishTreeCommonData.point = data.Body.ReadInt();
            wishTreeCommonData.rank = data.Body.ReadInt();
            wishTreeCommonData.goldPackage = data.Body.ReadInt();
            wishTreeCommonData.redPackage = data.Body.ReadInt();
            wishTreeCommonData.bluePackage = data.Body.ReadInt();
            wishTreeCommonData.extraInfo = data.Body.ReadUTF();

            List<WishTreePackageData> arrayPackages = new List<WishTreePackageData>();
            anInt16Arg = data.Body.ReadShort();
            for (i = 0; i < anInt16Arg; i++)
            {
                arrayPackages.Add(new WishTreePackageData());
                // Each package is two ints and its own extraInfo. For example, a count of 2
                // consumes the count, then int, int and string twice.
                arrayPackages[i].packageId = data.Body.ReadInt();
                arrayPackages[i].packageState = data.Body.ReadInt();
                arrayPackages[i].extraInfo = data.Body.ReadUTF();
            }

            // These four ints follow the package list here, and the pick and refresh replies also
            // end with them in the same order.
            int pickNeedGold = data.Body.ReadInt();
            int leftRefreshTimes = data.Body.ReadInt();
            int refreshNeedGold = data.Body.ReadInt();
            int pickAllNeedGold = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_INFO(wishTreeCommonData, arrayPackages, pickNeedGold, leftRefreshTimes, refreshNeedGold, pickAllNeedGold, extraInfo);
        }

        public void GC_WISH_TREE_INFO_RECEIVE_STATE(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;
            // The receive-state reply begins with the same common block as the info reply, then
            // carries a rank list instead of packages.
            WishTreeCommonData wishTreeCommonData = new WishTreeCommonData();
            wishTreeCommonData.leftTime = data.Body.ReadLong();
            wishTreeCommonData.point = data.Body.ReadInt();
            wishTreeCommonData.rank = data.Body.ReadInt();
            wishTreeCommonData.goldPackage = data.Body.ReadInt();
            wishTreeCommonData.redPackage = data.Body.ReadInt();
            wishTreeCommonData.bluePackage = data.Body.ReadInt();
            wishTreeCommonData.extraInfo = data.Body.ReadUTF();
            List<ConsumeActivityRankInfoData> rankInfos = new List<ConsumeActivityRankInfoData>();
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                rankInfos.Add(new ConsumeActivityRankInfoData());
                // Each rank entry reads rank, name, level, point, icon and template id, then its
                // own counted otherVal list. anInt32Arg_8 starts at 0 for every entry, so each
                // otherVal list is read from its own count.
                int anInt32Arg_8 = 0;
                rankInfos[anInt32Arg].rank = data.Body.ReadInt();
                rankInfos[anInt32Arg].name = data.Body.ReadUTF();
                rankInfos[anInt32Arg].level = data.Body.ReadInt();
                rankInfos[anInt32Arg].point = data.Body.ReadInt();
                rankInfos[anInt32Arg].Icon = data.Body.ReadInt();
                rankInfos[anInt32Arg].leaderTempateId = data.Body.ReadInt();
                var arrayOtherVal = new List<int>();
                var anInt16Arg_otherVal = data.Body.ReadShort();
                for (anInt32Arg_8 = 0; anInt32Arg_8 < anInt16Arg_otherVal; anInt32Arg_8++)
                {
                    arrayOtherVal.Add(data.Body.ReadInt());
                }
                rankInfos[anInt32Arg].otherVal = arrayOtherVal;
                // The entry's extraInfo comes after otherVal, and the message extraInfo is read
                // only after all entries.
                rankInfos[anInt32Arg].extraInfo = data.Body.ReadUTF();
            }
            string extraInfo = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_INFO_RECEIVE_STATE(wishTreeCommonData,rankInfos, extraInfo);
        }

        public void GC_WISH_TREE_INFO_OVER(MsgBuffer data)
        {
            // Only a string is carried, and the handler receives extraInfo alone.
            string extraInfo = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_INFO_OVER(extraInfo);
        }

        public void GC_WISH_TREE_PICK(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;
            // Pick starts with a byte result and a counted list of int materials, and only then
            // the common block. It carries no package list.
            byte result = data.Body.ReadByte();
            List<int> materials = new List<int>();
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                materials.Add(data.Body.ReadInt());
            }
            WishTreeCommonData wishTreeCommonData = new WishTreeCommonData();
            wishTreeCommonData.leftTime = data.Body.ReadLong();
            wishTreeCommonData.point = data.Body.ReadInt();
            wishTreeCommonData.rank = data.Body.ReadInt();
            wishTreeCommonData.goldPackage = data.Body.ReadInt();
            wishTreeCommonData.redPackage = data.Body.ReadInt();
            wishTreeCommonData.bluePackage = data.Body.ReadInt();
            wishTreeCommonData.extraInfo = data.Body.ReadUTF();

            // The four cost and counter ints follow the common block directly, in the same order
            // as in the info reply.
            int pickNeedGold = data.Body.ReadInt();
            int leftRefreshTimes = data.Body.ReadInt();
            int refreshNeedGold = data.Body.ReadInt();
            int pickAllNeedGold = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_PICK(result, materials, wishTreeCommonData, pickNeedGold, leftRefreshTimes, refreshNeedGold, pickAllNeedGold, extraInfo);
        }

        /// <summary>
        /// Refresh starts with a byte result instead of the common block, then the package list,
        /// the same four ints as the info reply and extraInfo.
        /// </summary>
        public void GC_WISH_TREE_REFRESH(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;
            byte result = data.Body.ReadByte();
            List<WishTreePackageData> arrayPackages = new List<WishTreePackageData>();
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                arrayPackages.Add(new WishTreePackageData());
                arrayPackages[anInt32Arg].packageId = data.Body.ReadInt();
                arrayPackages[anInt32Arg].packageState = data.Body.ReadInt();
                arrayPackages[anInt32Arg].extraInfo = data.Body.ReadUTF();
            }
            // Even with a zero package count, the four ints and extraInfo remain in the body, so
            // they are read unconditionally after the loop.
            int pickNeedGold = data.Body.ReadInt();
            int leftRefreshTimes = data.Body.ReadInt();
            int refreshNeedGold = data.Body.ReadInt();
            int pickAllNeedGold = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_REFRESH(result, arrayPackages, pickNeedGold, leftRefreshTimes, refreshNeedGold, pickAllNeedGold, extraInfo);
        }

        /// <summary>
        /// This reply carries only the package colour, its package count and extraInfo, without
        /// the common block.
        /// </summary>
        public void GC_WISH_TREE_PACKAGE_NUMBERS(MsgBuffer data)
        {
            int packageColor = data.Body.ReadInt();
            int packageNumber = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_PACKAGE_NUMBERS(packageColor, packageNumber, extraInfo);
        }

        public void GC_WISH_TREE_STATE_CHANGED(MsgBuffer data)
        {
            // Like the over reply, this carries only extraInfo, so the handler gets no state
            // values from it.
            string extraInfo = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_STATE_CHANGED(extraInfo);
        }
    }
}
