/*
 * Holds a nested MonsterType enum whose members start at 1, so its default value of 0 names no
 * member.
 */
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Constant
{
    public class TowerUIType
    {
        /// <summary>
        /// 怪物类型
        /// </summary>
        public enum MonsterType  //怪物类型
        {
            Normal = 1,  //普通
            Boss = 2,
        }
    }
}
