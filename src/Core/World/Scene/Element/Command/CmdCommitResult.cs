/*
 * Holds a cur/total pair and an optional delay read from text parameters, defaulting to 1, 1 and
 * 0.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdCommitResult : FrameCommand
    {
        public float delay = 0;
        public int cur = 1;
        public int total = 1;

        public CmdCommitResult()
        {
        }

        /// <summary>
        /// Needs two integers and accepts a third float delay, ignoring anything after it:
        /// "2","3","0.5" gives cur 2, total 3, delay 0.5. Each field is set as soon as it parses,
        /// so a bad total leaves cur already changed.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length < 2)
                return false;
            int parsedCur;
            if (!Int32.TryParse(paramList[0], out parsedCur))
                return false;
            cur = parsedCur;
            int parsedTotal;
            if (!Int32.TryParse(paramList[1], out parsedTotal))
                return false;
            total = parsedTotal;
            if (paramList.Length >= 3)
            {
                float parsedDelay;
                if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out parsedDelay))
                    return false;
                this.delay = parsedDelay;
            }
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + cur + " ," + total + " ," + delay;
        }
    }
}
