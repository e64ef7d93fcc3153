/*
 * Wraps a Unity Animation component on a model and turns the playback of its enabled animation
 * states into the frame events that fire each tick. Bind attaches to a GameObject and puts states
 * whose names contain "attack" or "skill" on a higher layer than the rest. Play cross-fades or
 * queues a clip and, when frame events are on, asks FrameEventManager to load the matching event
 * file. Update runs per tick: it tracks each enabled state under a hashed id, builds that state's
 * FrameEvent list on first sight, and collects the events whose Trigger returns true into
 * FrameEventList. frameEventDict and frameEventFlagDict are added to and removed from together, so
 * they hold the same ids.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Core.World.Scene.Element
{
    public class Anim
    {
        /// <summary>
        /// Model name trimmed from the bound object's name; used as the folder part of frame-event
        /// file names, as in Name + "/" + trimmed clip name.
        /// </summary>
        public string Name { get; private set; }
        public UnityEngine.Animation Animation { get; private set; }
        public UnityEngine.AnimationState AnimationState { get; private set; }
        /// <summary>
        /// Clip name from the latest Play call; ReLife replays it.
        /// </summary>
        public string AnimName { get; private set; }

        /// <summary>
        /// When false, Play loads no event file and Update returns at once, leaving FrameEventList
        /// as it was.
        /// </summary>
        public bool IsFireFrameEvent { get; set; }
        /// <summary>
        /// Events that fired in the latest Update; emptied at the start of each Update and by Play
        /// and Bind, so read it before the next tick.
        /// </summary>
        public List<FrameEvent> FrameEventList { get; private set; }
        /// <summary>
        /// Appended as "_" plus this number to the event file name of attack and skill clips.
        /// </summary>
        public int FrameEventId { get; set; }
        /// <summary>
        /// Per tracked state id, the FrameEvent wrappers built from that clip's event data.
        /// </summary>
        private readonly Dictionary<int, List<FrameEvent>> frameEventDict = new Dictionary<int, List<FrameEvent>>(4);
        /// <summary>
        /// Per state id, the clip length in frames at 30 per second in the low 16 bits, plus the
        /// ANIM_TRIGGER_FLAG bits above them.
        /// </summary>
        private readonly Dictionary<int, int> frameEventFlagDict = new Dictionary<int, int>(4);
        /// <summary>
        /// Scratch list reused by Update for ids to drop, so no list is allocated per tick.
        /// </summary>
        private readonly List<int> frameEventRemoveList = new List<int>(4);

        /// <summary>
        /// Bind puts attack and skill states on ANIM_LAYER_NORMAL and the rest on ANIM_LAYER_BASE;
        /// Stop disables only the normal layer.
        /// </summary>
        public const int ANIM_LAYER_BASE = 0;
        public const int ANIM_LAYER_NORMAL = 1;

        /// <summary>
        /// Update sets INVALID on every tracked id, then clears it for each state still enabled;
        /// ids left with it are dropped. UNBROKEN is set when an id is first tracked and is not
        /// cleared afterwards, so each dropped entry gets a final Trigger pass.
        /// </summary>
        public const int ANIM_TRIGGER_FLAG_INVALID = 0x00010000;
        public const int ANIM_TRIGGER_FLAG_UNBROKEN = 0x00020000;

        /// <summary>
        /// Shared by all instances for the random start offset of looping clips in Play.
        /// </summary>
        static System.Random rand = new System.Random();

        /// <summary>
        /// Starts unbound; Play, Stop, Freeze and Update return early until Bind succeeds.
        /// </summary>
        public Anim(string name)
        {
            Name = name;
            Animation = null;
            IsFireFrameEvent = false;
            FrameEventList = new List<FrameEvent>(32);
        }

        public override string ToString()
        {
            return Name + " (" + base.ToString() + ")";
        }

        /// <summary>
        /// Drops all tracked events and references and detaches the clip from the Animation
        /// component; a later Bind sets Name and Animation again.
        /// </summary>
        public void Clear()
        {
            Name = null;
            AnimName = null;

            frameEventDict.Clear();
            frameEventFlagDict.Clear();
            frameEventRemoveList.Clear();

            if (FrameEventList != null)
            {
                FrameEventList.Clear();
            }

            if (Animation != null)
            {
                // Clearing the clip acts on the component that stays on the GameObject, not only
                // on this wrapper.
                Animation.clip = null;
                Animation = null;
            }

            if (AnimationState != null)
            {
                AnimationState = null;
            }
        }

        /// <summary>
        /// Returns false for a null object or one without an Animation component; in the second
        /// case Animation is left null, so any previous binding is lost.
        /// </summary>
        public bool Bind(UnityEngine.GameObject obj)
        {
            if (obj == null)
            {
                return false;
            }

            Animation = obj.GetComponent<UnityEngine.Animation>();
            if (Animation == null)
            {
                return false;
            }

            Name = ModelEntiy.TrimModelName(obj.name);

            // Events tracked under a previous binding are discarded.
            FrameEventList.Clear();
            frameEventDict.Clear();
            frameEventFlagDict.Clear();

            foreach (UnityEngine.AnimationState state in Animation)
            {
                string name = state.name;

                // Ordinal, case-sensitive substring test: "skill_02" and "run_attack" go to the
                // normal layer, "Attack" does not.
                if (name.IndexOf("attack", StringComparison.Ordinal) != -1 || name.IndexOf("skill", StringComparison.Ordinal) != -1)
                {
                    state.layer = ANIM_LAYER_NORMAL;
                }
                else
                {
                    state.layer = ANIM_LAYER_BASE;
                }
            }

            return true;
        }

        /// <summary>
        /// Length in seconds of the named clip's state; needs a successful Bind, and Have can check
        /// the name first.
        /// </summary>
        public float GetAnimLength(string animName)
        {
            return Animation[animName].length;
        }

        /// <summary>
        /// Plays at once with a 0.1 second cross-fade.
        /// </summary>
        public void Play(string animName, float speed = 1.0f)
        {
            Play(animName, speed, PlayModeEnum.PlayNow, 0.1f);
        }

        public void Play(string animName, float speed, PlayModeEnum playMode, float fadeTime)
        {
            if (Animation == null)
            {
                return;
            }

            // Tracked events are dropped without the final pass Update gives unbroken entries, so
            // pending events of the old clip do not fire.
            FrameEventList.Clear();
            frameEventDict.Clear();
            frameEventFlagDict.Clear();
            AnimName = animName;

            // Only the exact names "attack" and "skill" load a file here; both build Name + "/" +
            // trimmed name + "_" + FrameEventId, the same name Update later looks up with
            // GetFrameEventDataList.
            if (IsFireFrameEvent)
            {
                string fileName = string.Empty;
                if (animName == "attack")
                {
                    fileName = Name + "/" + FrameEventManager.TrimName(animName) + "_" + FrameEventId;
                }
                else if (animName == "skill")
                {
                    fileName = Name + "/" + FrameEventManager.TrimName(animName) + "_" + FrameEventId;
                }
                if (!string.IsNullOrEmpty(fileName))
                {
                    FrameEventManager.Instance.LoadFramEvent(fileName);
                }
            }

            // PlayNow maps to QueueMode.PlayNow; WaitForIdle and MemberCount both map to
            // CompleteOthers, which starts the clip once the others finish.
            AnimationState = Animation.CrossFadeQueued(animName, fadeTime, (playMode == PlayModeEnum.PlayNow) ? UnityEngine.QueueMode.PlayNow : UnityEngine.QueueMode.CompleteOthers);
            // On failure AnimationState stays null, which lets ReLife try the clip again later.
            if (AnimationState == null)
            {
                UnityEngine.Debug.Log(Name + "-----------------------------------");
                return;
            }

            AnimationState.speed = 1.0f;
            if (AnimationState.wrapMode == UnityEngine.WrapMode.Loop)
            {
                // Looping clips start at a random point in their first cycle: for a 2 second clip
                // and a draw of 37, time advances by 2 * 37 * 0.01 = 0.74 seconds.
                AnimationState.time += AnimationState.length * rand.Next(0, 100) * 0.01f;
            }
        }

        /// <summary>
        /// Replays the last clip with default speed and fade only when no state is held and a clip
        /// name is remembered, as after a Play whose CrossFadeQueued returned null; after Clear
        /// both are null and nothing happens.
        /// </summary>
        public void ReLife()
        {
            if (AnimationState != null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(AnimName))
            {
                Play(AnimName);
            }
        }

        /// <summary>
        /// Disables only normal-layer (attack and skill) states, so base-layer clips keep playing.
        /// </summary>
        public void Stop()
        {
            if (Animation == null)
            {
                return;
            }

            foreach (UnityEngine.AnimationState state in Animation)
            {
                if (state.layer == ANIM_LAYER_NORMAL)
                {
                    state.enabled = false;
                }
            }
        }

        /// <summary>
        /// Disables every state on both layers.
        /// </summary>
        public void Freeze()
        {
            if (Animation == null)
            {
                return;
            }

            foreach (UnityEngine.AnimationState state in Animation)
            {
                state.enabled = false;
            }
        }

        /// <summary>
        /// False when unbound or when the component has no state of that name.
        /// </summary>
        public bool Have(string animName)
        {
            if (Animation == null)
            {
                return false;
            }
            return Animation[animName] != null;
        }

        /// <summary>
        /// Rebuilds FrameEventList from the normalized time of every enabled state; does nothing
        /// when unbound or with frame events off.
        /// </summary>
        public void Update()
        {
            if (Animation == null)
            {
                return;
            }

            if (!IsFireFrameEvent)
            {
                return;
            }

            FrameEventList.Clear();

            // Mark all tracked ids stale; the loop below unmarks those whose state is still
            // enabled.
            foreach (KeyValuePair<int, List<FrameEvent>> pair in frameEventDict)
            {
                var id = pair.Key;
                frameEventFlagDict[id] |= ANIM_TRIGGER_FLAG_INVALID;
            }

            foreach (UnityEngine.AnimationState state in Animation)
            {
                if (state.enabled == false)
                {
                    continue;
                }

                string animName = state.name;
                // Id combines the state's hash with its name's hash by XOR.
                int id = state.GetHashCode() ^ animName.GetHashCode();

                if (!frameEventFlagDict.ContainsKey(id))
                {
                    // Rounded frame count at 30 per second: a 1.5 second clip gives 45.5, cast to
                    // 45. The ushort cast keeps it within the 16 bits below the flag bits.
                    var endFrame = (ushort) (state.length*30.0f + 0.5f);
                    frameEventFlagDict.Add(id, endFrame | ANIM_TRIGGER_FLAG_UNBROKEN);
                }
                else
                {
                    // XOR clears the INVALID bit set above, marking the state as still enabled
                    // this tick.
                    frameEventFlagDict[id] ^= ANIM_TRIGGER_FLAG_INVALID;
                }

                // First sight of this id: wrap each FrameEventData from the manager in a fresh
                // FrameEvent, so firing progress is kept per tracked state; if no data is found
                // the empty list stays and the lookup is not repeated.
                if (!frameEventDict.ContainsKey(id))
                {
                    var frameEventList = new List<FrameEvent>(128);
                    frameEventDict.Add(id, frameEventList);

                    var key = FrameEventManager.TrimName(animName);
                    var fileName = Name + "/" + key;
                    if (key == "skill" || key == "attack")
                    {
                        fileName = fileName + "_" + FrameEventId;
                    }
                    var frameEventDataList = FrameEventManager.Instance.GetFrameEventDataList(fileName);
                    if (frameEventDataList != null)
                    {
                        for (var index = 0; index < frameEventDataList.Count; ++index)
                        {
                            var frameEvent = new FrameEvent(frameEventDataList[index]);
                            frameEventList.Add(frameEvent);
                        }
                    }
                }

                List<FrameEvent> frameEventDataList2;
                int flag;

                if (frameEventDict.TryGetValue(id, out frameEventDataList2) && frameEventFlagDict.TryGetValue(id, out flag))
                {
                    // Keep only the frame count; Trigger divides frame numbers by it, so
                    // BeginFrame 9 of 45 fires at normalizedTime 0.2.
                    flag &= 0x0000ffff;
                    for (int i = 0; i < frameEventDataList2.Count; ++i)
                    {
                        if (frameEventDataList2[i].Trigger(flag, state.normalizedTime))
                        {
                            FrameEventList.Add(frameEventDataList2[i]);
                        }
                    }
                }
            }

            // Ids are collected first and removed afterward because a Dictionary cannot be changed
            // while it is enumerated.
            frameEventRemoveList.Clear();
            foreach (var pair in frameEventDict)
            {
                int flag;
                if (frameEventFlagDict.TryGetValue(pair.Key, out flag))
                {
                    if ((flag & Anim.ANIM_TRIGGER_FLAG_INVALID) != 0)
                    {
                        frameEventRemoveList.Add(pair.Key);
                    }
                }
            }

            for (var index = 0; index < frameEventRemoveList.Count; ++index)
            {
                var id = frameEventRemoveList[index];
                List<FrameEvent> frameEventDataList2;
                int flag;
                if (frameEventDict.TryGetValue(id, out frameEventDataList2) && frameEventFlagDict.TryGetValue(id, out flag))
                {
                    // Passing float.MaxValue counts every pending event as reached, so
                    // single-frame events not yet fired fire now and unfinished range events fire
                    // with Lerp 1.
                    if ((flag & Anim.ANIM_TRIGGER_FLAG_UNBROKEN) != 0)
                    {
                        flag &= 0x0000ffff;
                        for (int i = 0; i < frameEventDataList2.Count; ++i)
                        {
                            if (frameEventDataList2[i].Trigger(flag, float.MaxValue))
                            {
                                FrameEventList.Add(frameEventDataList2[i]);
                            }
                        }
                    }
                }
                // Removed from both dictionaries whether or not a final pass ran.
                frameEventDict.Remove(id);
                frameEventFlagDict.Remove(id);
            }
        }

        /// <summary>
        /// Play only tells PlayNow apart; every other value queues the clip.
        /// </summary>
        public enum PlayModeEnum
        {
            PlayNow,
            WaitForIdle,
            MemberCount
        }
    }
}
