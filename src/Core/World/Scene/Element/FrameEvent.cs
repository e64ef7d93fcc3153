/*
 * Tracks how far one FrameEventData has progressed during a clip's playback. Trigger turns the
 * data's frame numbers into normalized times by dividing them by the clip's frame count. State
 * moves from 0 (waiting) to 2 (inside a range) to 1 (done), or straight from 0 to 1 for a
 * single-frame event, and Lerp gives progress through a range from 0 to 1. Anim creates one per
 * event data for each tracked animation state and calls Trigger on each every tick.
 */
using Assets.Scripts.Core.World.Scene.Element.Command;

namespace Assets.Scripts.Core.World.Scene.Element
{
    public class FrameEvent
    {
        public float Lerp { get; private set; }
        public int State { get; private set; }

        public FrameEventData Data { get; set; }

        public FrameEvent(FrameEventData _data)
        {
            Data = _data;

            Lerp = 0;
            State = 0;
        }

        /// <summary>
        /// Returns true once when a single-frame event is reached, and on every call while a range
        /// is active, including the call that reaches its end; null Data gives false. With
        /// BeginFrame 15, EndFrame 30 and frame 60, the range runs from time 0.25 to 0.5: time
        /// 0.375 gives Lerp 0.5, time 0.5 gives Lerp 1 and State 1, and later calls return false.
        /// </summary>
        public bool Trigger(int frame, float time)
        {
            if (Data == null)
            {
                return false;
            }

            if (Data.BeginFrame == Data.EndFrame)
            {
                if (State == 0)
                {
                    var beginTime = (float) Data.BeginFrame/(float) frame;
                    if (time >= beginTime)
                    {
                        Lerp = 1.0f;
                        State = 1;
                        return true;
                    }
                }
            }
            else
            {
                if (State == 0)
                {
                    var beginTime = (float) Data.BeginFrame/(float) frame;
                    if (time >= beginTime)
                    {
                        State = 2;
                    }
                }

                if (State == 2)
                {
                    var beginTime = (float) Data.BeginFrame/(float) frame;
                    var endTime = (float) Data.EndFrame/(float) frame;
                    if (time >= endTime)
                    {
                        State = 1;
                    }

                    // Clamping covers a time that skipped past the end in one tick, or the
                    // float.MaxValue of Anim's final pass, both giving 1.
                    Lerp = (time - beginTime)/(endTime - beginTime);
                    if (Lerp < 0)
                    {
                        Lerp = 0;
                    }
                    if (Lerp > 1)
                    {
                        Lerp = 1;
                    }

                    return true;
                }
            }

            return false;
        }
    }
}
