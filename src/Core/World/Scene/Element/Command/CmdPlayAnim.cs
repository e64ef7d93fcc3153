/*
 * Holds a tag, an animation name and a delay, defaulting to "main_target", "hit" and 0.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdPlayAnim : FrameCommand
    {
        public string tag = "main_target";
        public string anim = "hit";
        public float delay = 0;

        public CmdPlayAnim()
        {
        }

        /// <summary>
        /// Needs at least two parameters, taken as tag and anim without checks; an optional third
        /// is the delay. Tag and anim are set before the delay parses, so a bad delay still changes
        /// them.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length < 2)
                return false;
            tag = paramList[0];
            anim = paramList[1];
            if (paramList.Length >= 3)
            {
                float value;
                if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return false;
                this.delay = value;
            }
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + tag + "," + anim + "," + delay;
        }
    }
}
