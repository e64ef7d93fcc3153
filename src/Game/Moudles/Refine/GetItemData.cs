/*
 * One gained entry for the refine gain list: its type, template id and count.
 */
using System;

namespace Assets.Scripts.Game.Moudles.Refine
{
    public class GetItemData
    {
        public GetItemType Type;    //物品类型
        public int TemplateId;      //物品或者伙伴模板ID
        public int Num;             //物品数量
    }
}
