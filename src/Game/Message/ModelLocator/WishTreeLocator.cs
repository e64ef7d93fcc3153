/*
 * Holds wish-tree activity state: the active and UI-selected activity types (both start at 1),
 * counts of three apple shop items and shared point data, behind a SingletonProvider instance
 * whose Clear Reset calls.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class WishTreeLocator: Model
    {
        public int openActvityType = 1; //当前选择的活动类型

        public int selectType = 1;//ui选择的活动类型
        //商店道具数量
        //红苹果
        public int redApple;
        //金苹果
        public int goldApple;
        //铜苹果
        public int copperApple;
        public WishTreeCommonData wishTreePoint;
        public static WishTreeLocator Instance
        {
            get
            {
                return SingletonProvider<WishTreeLocator>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<WishTreeLocator>.Clear();
        }
    }
}
