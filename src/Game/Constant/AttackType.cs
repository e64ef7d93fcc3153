/*
 * Defines four hero attack kinds with three lookups each: a localized label, the same label
 * wrapped in a hex color tag, and a sprite name. Every lookup returns an empty string for codes
 * outside 1 to 4.
 */
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Constant
{
    class AttackType
    {
        public const int PHY_ATK = 1;

        public const int MAGIC_ATK = 2;

        public const int DEFENSE = 3;

        public const int RECOVERY = 4;

        public static string GetHeroType(int atkType)
        {
            switch (atkType)
            {
                case PHY_ATK:
                    return Lang.GetValue(MoudleName.heroWindow, "phyAtkType");
                case MAGIC_ATK:
                    return Lang.GetValue(MoudleName.heroWindow, "magicAtkType");
                case DEFENSE:
                    return Lang.GetValue(MoudleName.heroWindow, "defenseType");
                case RECOVERY:
                    // RECOVERY reads the "assistType" text key.
                    return Lang.GetValue(MoudleName.heroWindow, "assistType");
                default:
                    return string.Empty;
            }
        }

		/// <summary>
		/// Each kind gets its own tag color; for example, PHY_ATK gives "[ff6a01]" plus the label
		/// plus "[-]". The label is looked up again on every call.
		/// </summary>
		public static string GetRecruitHeroSuccessType(int atkType)
		{
			switch (atkType)
			{
			case PHY_ATK:
				return "[ff6a01]" + Lang.GetValue(MoudleName.heroWindow, "phyAtkType") + "[-]";
			case MAGIC_ATK:
				return "[fba1fc]" + Lang.GetValue(MoudleName.heroWindow, "magicAtkType") + "[-]";
			case DEFENSE:
				return "[97f9ff]" + Lang.GetValue(MoudleName.heroWindow, "defenseType") + "[-]";
			case RECOVERY:
				return "[d0ff14]" + Lang.GetValue(MoudleName.heroWindow, "assistType") + "[-]";
			default:
				return string.Empty;
			}
		}

        public static string GetHeroTypeSpriteName(int atkType)
        {
            switch (atkType)
            {
                case PHY_ATK:
                    return "label_wu";
                case MAGIC_ATK:
                    return "label_fa";
                case DEFENSE:
                    return "label_fang";
                case RECOVERY:
                    return "label_fu";
                default:
                    return string.Empty;
            }
        }
    }
}
