/*
 * Declares a platform that adds nothing to BasePlatform's behavior.
 */
namespace Assets.Scripts.Game.Config.Platform
{
    public class JinShanPlatform : BasePlatform
    {
    }
}
