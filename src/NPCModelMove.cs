/*
 * Moves an NPC along the paths waypoints with iTween, playing "run" while moving. Without Events
 * it follows the whole path with the chosen loop type. With Events it walks segment by segment:
 * each event moves up to its stopIndex, then completeCallback crossfades to the event's animation
 * and calls StartMove again after stopTime. Once all events are used, the rest of the path is
 * walked and the counters reset; in loop or pingPong mode the cycle then starts over through
 * StartMove.
 */
using UnityEngine;
using System.Collections;


public class NPCModelMove : MonoBehaviour
{

    public iTween.LoopType LoopType = iTween.LoopType.loop;

    public Vector3[] paths;
    public float speed = 1.0f;
    public MoveEvent[] Events;
    /// <summary>
    /// Index of the next event to run; advanced in completeCallback after that event's animation
    /// starts.
    /// </summary>
    private int eventIndex = 0;

    // Use this for initialization
    void Start()
    {
        StartMove();
    }

    /// <summary>
    /// First path index of the next segment; set to the last stopIndex reached.
    /// </summary>
    private int step = 0;

    private void StartMove()
    {
        if (paths == null || paths.Length == 0)
        {
            return;
        }

        switch (LoopType)
        {
            case iTween.LoopType.none:
                if (Events != null && Events.Length > 0)
                {
                    if (eventIndex >= Events.Length)
                    {
                        // Remaining path from the last stop to the end: with 6 points and a last
                        // stop of 4, this walks points 4 and 5.
                        Vector3[] subPaths = new Vector3[paths.Length - step];
                        for (int i = step; i < paths.Length; ++i)
                        {
                            subPaths[i - step] = paths[i];
                        }
                        eventIndex = 0;
                        step = 0;
                        MoveTo(subPaths, LoopType);
                    }
                    else
                    {
                        RunEvent(Events[eventIndex]);
                    }
                }
                else
                {
                    MoveTo(paths, LoopType);
                }
                break;
            case iTween.LoopType.loop:
            case iTween.LoopType.pingPong:
                if (Events != null && Events.Length > 0)
                {
                    if (eventIndex >= Events.Length)
                    {
                        Vector3[] subPaths = new Vector3[paths.Length - step];
                        for (int i = step; i < paths.Length; ++i)
                        {
                            subPaths[i - step] = paths[i];
                        }
                        eventIndex = 0;
                        step = 0;
                        // In loop modes the final segment runs once and then calls StartMove to
                        // restart from the first event; since step is reset, the next segment
                        // begins at path index 0.
                        MoveTo(subPaths, iTween.LoopType.none, "StartMove");
                    }
                    else
                    {
                        RunEvent(Events[eventIndex]);
                    }
                }
                else
                {
                    MoveTo(paths, LoopType);
                }
                break;
        }
    }

    private void RunEvent(MoveEvent moveEvent)
    {
        // With step 0 and stopIndex 3 the segment is points 0 to 2, and step then becomes 3 so the
        // next segment starts at point 3; stopIndex values must increase and stay within
        // paths.Length.
        Vector3[] subPaths = new Vector3[moveEvent.stopIndex - step];
        for (int i = step; i < moveEvent.stopIndex; ++i)
        {
            subPaths[i - step] = paths[i];
        }
        MoveTo(subPaths, iTween.LoopType.none, "completeCallback");
        step = moveEvent.stopIndex;
    }

    private void completeCallback()
    {
        // Uses Events[eventIndex] before incrementing it, so the animation and wait belong to the
        // event whose segment just finished.
        this.gameObject.GetComponent<Animation>().CrossFade(Events[eventIndex].animationName);
        this.Invoke("StartMove", Events[eventIndex].stopTime);
        eventIndex++;
    }

    private void MoveTo(Vector3[] paths, iTween.LoopType loopType, string completeCallback = null)
    {
        // Requires an Animation component with a clip named "run".
        this.gameObject.GetComponent<Animation>().CrossFade("run");
        Hashtable ht = new Hashtable();
        ht.Add("path", paths);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("movetopath", true);
        // Turns the NPC to face along the path as it moves.
        ht.Add("orienttopath", true);
        ht.Add("speed", speed);
        ht.Add("looptype", loopType);
        if (completeCallback != null)
        {
            // iTween calls the named method on this GameObject when the movement ends.
            ht.Add("oncompletetarget", this.gameObject);
            ht.Add("oncomplete", completeCallback);
        }
        iTween.MoveTo(this.gameObject, ht);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// One stop along the path: where to stop, how long to wait there and which animation to play.
/// </summary>
[System.Serializable]
public class MoveEvent
{
    /// <summary>
    /// Path index where the NPC stops; the segment before it ends at stopIndex - 1.
    /// </summary>
    public int stopIndex;
    public float stopTime;
    public string animationName;
}
