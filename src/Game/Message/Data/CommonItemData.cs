/*
 * Data model for one item, keyed by a string uuid. It carries count, level and exp, refine and
 * wash progress, wear index and lock status as bytes, and three attribute lists built from
 * AttrDescBaseData, AttrDescSpecData and WashEffectPropertyData.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class CommonItemData : Model
    {
        public string uuid;
        public short index;
        public int templateId;
        public byte itemType;
        public short count;
        public short level;
        public int curExp;
        public short refineLevel;
        public int refineExp;
        public int enhanceTotalCost;
        public short washLevel;
        public byte wearIndex;
        public byte lockStatus;
        public List<AttrDescBaseData> baseAttrs;
        public List<AttrDescSpecData> specAttrs;
        public List<WashEffectPropertyData> washAttrs;
        public string extraInfo;
    }
}
