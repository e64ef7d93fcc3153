/*
 * Holds a delay, 0 by default, parsed from a single float parameter.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdCommitEnd : FrameCommand
    {
        public float delay = 0;

        public CmdCommitEnd()
        {
        }

        /// <summary>
        /// Needs exactly one invariant-culture float; on failure delay is unchanged.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 1)
                return false;
            float value;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return false;
            this.delay = value;
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + delay;
        }
    }
}
