/*
 * Holds a music name and a delay parsed from two text parameters.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdPlayMusic : FrameCommand
    {
        public string musicName = string.Empty;
        public float delay = 0;

        public CmdPlayMusic()
        {
        }

        /// <summary>
        /// Needs exactly two parameters; musicName is set before the delay parses, so a bad delay
        /// still changes the name.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 2)
                return false;
            musicName = paramList[0];
            float value;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return false;
            this.delay = value;
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + musicName + "," + delay;
        }
    }
}
