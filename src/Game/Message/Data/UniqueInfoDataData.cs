/*
 * Data model for one progress snapshot. Beyond its scalar fields, addAttrs and choseAttrs share
 * the UniquePropertysData element type, and curLevelGetStars lists UniqueStageGetStarData entries.
 * refreshTime is a long value, while resetCount is an int.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Message.Data
{
    public class UniqueInfoDataData : Model
    {
        public int curStageId; //当前关卡
        public int topStarNum; //历史星数最高
        public int totalStarNum; //总星数
        public int curStarNum; //当前关卡星数
        public int treasureGoodsId; //异宝商品id
        public int treasurePrePrice; //原价
        public int treasureCurPrice; //现价
        public int treasureItemCount; //异宝那个物品的数量
        public bool treasureBuyOrNot; //是否购买过异宝
        public bool isCompleteAll; //是否全部通关
        public int resetCount;//已重置次数
        public long refreshTime;//重置次数刷新时间戳
        public List<UniquePropertysData> addAttrs; //已加的属性列表
        public List<UniquePropertysData> choseAttrs; //可加属性值
        public List<UniqueStageGetStarData> curLevelGetStars;  //当前关卡的星级信息
        public string extraInfo;
    }
}
