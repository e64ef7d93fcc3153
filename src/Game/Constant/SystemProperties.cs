/*
 * Integer keys for system-wide values numbered 10001 through 10004; 0x2711 is 10001, so the hex
 * and decimal literals form one sequence.
 */
namespace Assets.Scripts.Game.Constant
{
    public class SystemProperties
    {
        public const int SYSTEM_FUND_STATE = 0x2711;
        public const int SYSTEM_TOTAL_NUMBER = 0x2712;
        public const int SYSTEM_ACTIVITY_TOTAL_CHARGE_YUANBAO = 0x2713;
        public const int SYSTEM_ACTIVITY_SINGLE_MAX_CHARGE_YUANBAO = 10004;
    }
}
