/*
 * Declares an empty public class in the mail module's namespace.
 */
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Moudles.EMail
{
    public class MailConstant
    {
    }
}
