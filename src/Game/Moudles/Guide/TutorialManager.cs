/*
 * Declares an empty model type deriving from Model, adding no members.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class TutorialManager : Model
    {
    }
}
