/*
 * Three notification type strings, each made of UNITY_NOTIFICATOR_ followed by an upper-case
 * suffix.
 */
namespace Assets.Scripts.Game.Constant
{
    public class SendType
    {
        public const string enegryType = "UNITY_NOTIFICATOR_ENEGRY";
        public const string enduranceType = "UNITY_NOTIFICATOR_ENDURANCE";
        public const string tongquetaiType = "UNITY_NOTIFICATOR_TONGQUETAI";
    }
}
