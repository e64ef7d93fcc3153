/*
 * Mail categories numbered 1 to 3; a value of zero names no category.
 */
namespace Assets.Scripts.Game.Moudles.EMail
{
   public enum MailType
    {
        MAIL_TYPE_SNS=1,
        MAIL_TYPE_BATTLE=2,
        MAIL_TYPE_SYSTEM=3
    }
}
