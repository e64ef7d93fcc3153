using Assets.Scripts.Game.Net;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    /// <summary>
    /// Decodes wish-tree replies. Several begin with the same common block, which must be read
    /// field by field in the same order each time.
    /// </summary>
    public class WishtreeGCMessage : GameMessage
    {
        public WishtreeGCMessage()
        { }
        public override void RegisterActions()
        {
            Register(MessageType.GC_WISH_TREE_INFO, GC_WISH_TREE_INFO);
            Register(MessageType.GC_WISH_TREE_INFO_RECEIVE_STATE, GC_WISH_TREE_INFO_RECEIVE_STATE);
            Register(MessageType.GC_WISH_TREE_INFO_OVER, GC_WISH_TREE_INFO_OVER);
            Register(MessageType.GC_WISH_TREE_PICK, GC_WISH_TREE_PICK);
            Register(MessageType.GC_WISH_TREE_REFRESH, GC_WISH_TREE_REFRESH);
            Register(MessageType.GC_WISH_TREE_PACKAGE_NUMBERS, GC_WISH_TREE_PACKAGE_NUMBERS);
            Register(MessageType.GC_WISH_TREE_STATE_CHANGED, GC_WISH_TREE_STATE_CHANGED);
        }

        /// <summary>
        /// Layout: common block, counted package list, then template id, gold cost, refresh cost,
        /// over state and result.
        /// </summary>
        public void GC_WISH_TREE_INFO(MsgBuffer data)
        {
            int i = 0;
            int anInt16Arg = 0;

            // Common block order: long remaining time, then the point, rank, gold, red and blue
            // counts as ints, then extra info.
            WishTreeCommonData wishTreeCommonData = new WishTreeCommonData();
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
                arrayPackages[i].packageId = data.Body.ReadInt();
                arrayPackages[i].packageState = data.Body.ReadInt();
                arrayPackages[i].extraInfo = data.Body.ReadUTF();
            }

            int templateId = data.Body.ReadInt();
            int goldCost = data.Body.ReadInt();
            int refreshCost = data.Body.ReadInt();
            int stateOver = data.Body.ReadInt();
            string result = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_INFO(wishTreeCommonData, arrayPackages, templateId, goldCost, refreshCost, stateOver, result);
        }

        /// <summary>
        /// This reply follows the common block with ranking entries instead of packages.
        /// </summary>
        public void GC_WISH_TREE_INFO_RECEIVE_STATE(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;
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
                // Each ranking entry carries its own counted int list before its extra info, so
                // the inner count has to be read inside the loop.
                rankInfos.Add(new ConsumeActivityRankInfoData());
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
                rankInfos[anInt32Arg].extraInfo = data.Body.ReadUTF();
            }
            string result = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_INFO_RECEIVE_STATE(wishTreeCommonData,rankInfos, result);
        }

        public void GC_WISH_TREE_INFO_OVER(MsgBuffer data)
        {
            string result = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_INFO_OVER(result);
        }

        /// <summary>
        /// The picked package id arrives as a single byte here, while package ids in the package
        /// lists are ints.
        /// </summary>
        public void GC_WISH_TREE_PICK(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;
            // The material list comes before the common block in this reply.
            byte packageId = data.Body.ReadByte();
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

            int templateId = data.Body.ReadInt();
            int goldCost = data.Body.ReadInt();
            int refreshCost = data.Body.ReadInt();
            int stateOver = data.Body.ReadInt();
            string result = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_PICK(packageId, materials, wishTreeCommonData, templateId, goldCost, refreshCost, stateOver, result);
        }

        /// <summary>
        /// Refresh sends the template id as a byte, unlike the int in the info and pick replies,
        /// and adds one more int before the result.
        /// </summary>
        public void GC_WISH_TREE_REFRESH(MsgBuffer data)
        {
            int anInt32Arg = 0;
            int anInt16Arg = 0;
            byte templateId = data.Body.ReadByte();
            List<WishTreePackageData> arrayPackages = new List<WishTreePackageData>();
            anInt16Arg = data.Body.ReadShort();
            for (anInt32Arg = 0; anInt32Arg < anInt16Arg; anInt32Arg++)
            {
                arrayPackages.Add(new WishTreePackageData());
                arrayPackages[anInt32Arg].packageId = data.Body.ReadInt();
                arrayPackages[anInt32Arg].packageState = data.Body.ReadInt();
                arrayPackages[anInt32Arg].extraInfo = data.Body.ReadUTF();
            }
            int goldCost = data.Body.ReadInt();
            int refreshCost = data.Body.ReadInt();
            int stateOver = data.Body.ReadInt();
            int extraValue = data.Body.ReadInt();
            string result = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_REFRESH(templateId, arrayPackages, goldCost, refreshCost, stateOver, extraValue, result);
        }

        /// <summary>
        /// This reply carries only the gold package count, the refresh cost and the result, without
        /// the common block.
        /// </summary>
        public void GC_WISH_TREE_PACKAGE_NUMBERS(MsgBuffer data)
        {
            int goldPackageNum = data.Body.ReadInt();
            int refreshCost = data.Body.ReadInt();
            string result = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_PACKAGE_NUMBERS(goldPackageNum, refreshCost, result);
        }

        public void GC_WISH_TREE_STATE_CHANGED(MsgBuffer data)
        {
            string result = data.Body.ReadUTF();
            Handler.WishtreeHandler.GC_WISH_TREE_STATE_CHANGED(result);
        }
    }
}
