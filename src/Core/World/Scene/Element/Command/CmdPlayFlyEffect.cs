/*
 * Holds an effect name, a duration and a tag, which defaults to "targets".
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdPlayFlyEffect : FrameCommand
    {
        public string effect = string.Empty;
        public float duration;
        public string tag = "targets";

        public CmdPlayFlyEffect()
        {
        }

        /// <summary>
        /// Needs at least two parameters: effect name, then an invariant-culture float duration; an
        /// optional third replaces tag. Effect is set before duration parses, so a bad duration
        /// still changes it.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length < 2)
                return false;
            effect = paramList[0];
            float value;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return false;
            duration = value;
            if (paramList.Length >= 3)
            {
                tag = paramList[2];
            }
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + effect + "," + duration + "," + tag;
        }
    }
}
