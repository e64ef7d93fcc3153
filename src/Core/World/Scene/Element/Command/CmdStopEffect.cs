/*
 * Holds one tag string read from a single parameter.
 */
using System;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdStopEffect : FrameCommand
    {
        public string tag;

        public CmdStopEffect()
        {
        }

        /// <summary>
        /// Needs exactly one parameter; tag stays null until a Parse succeeds.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 1)
                return false;
            tag = paramList[0];
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + tag;
        }
    }
}
