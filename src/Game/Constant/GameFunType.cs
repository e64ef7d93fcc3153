/*
 * Integer feature ids from 56 to 60, each labeled by the comment above it; no lower ids are
 * defined here.
 */
namespace Assets.Scripts.Game.Constant
{
    class GameFunType
    {
        //侠客-觉醒
        public const int HERO_AWAKE = 56;

        //觉醒商店
        public const int AWAKE_SHOP = 57;

        //世界Boss
        public const int WORLD_BOSS = 58;
        
		//名将本尊共享
		public const int AVATAR = 59;

		//名将本尊共享商店
		public const int AVATAR_SHOP = 60;
    }
}
