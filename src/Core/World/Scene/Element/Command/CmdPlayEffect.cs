/*
 * Holds tag, effect and camp strings, defaulting to "targets", empty and "1".
 */
using System;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdPlayEffect : FrameCommand
    {
        public string tag = "targets";
        public string effect = string.Empty;
        public string camp = "1";

        public CmdPlayEffect()
        {
        }

        /// <summary>
        /// Needs exactly three parameters, stored in order as raw strings with no validation; camp
        /// stays text even when numeric.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 3)
                return false;
            tag = paramList[0];
            effect = paramList[1];
            camp = paramList[2];
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + tag + "," + effect + "," + camp;
        }
    }
}
