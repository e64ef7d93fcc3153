/*
 * Adds nothing to BasePlatform, so it keeps the base log-only behavior.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Config.Platform
{
    public class AnyPlatform:BasePlatform
    {
        
    }
}
