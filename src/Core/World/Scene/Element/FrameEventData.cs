/*
 * Holds a frame range and the FrameCommand for it; FrameEvent treats equal BeginFrame and EndFrame
 * as a single-frame event.
 */
using Assets.Scripts.Core.World.Scene.Element.Command;

namespace Assets.Scripts.Core.World.Scene.Element
{
    public class FrameEventData
    {
        public int BeginFrame { get; set; }

        public int EndFrame { get; set; }

        public FrameCommand Cmd { get; set; }
    }
}
