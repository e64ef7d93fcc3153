/*
 * Steps a transform in a straight line from srcPos to dstPos over a time, frame by frame. The
 * caller sets trans, the positions and the callbacks, calls Start, and then calls Update once per
 * frame. Update advances by Time.deltaTime, reports each position through UpdateCallBack, and
 * calls CompleteCallback once on arrival. Stop halts the move without calling CompleteCallback.
 * trans may be null; the callbacks still receive the positions.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.BattleAction
{
    /// <summary>
    /// Moves a transform in a straight line from srcPos to dstPos over a time, one step per
    /// Update call; optionally turns it to face the way it goes.
    /// </summary>
    public class MoveUtils
    {
        public Transform trans;
        public Vector3 srcPos;
        public Vector3 dstPos;
        public Action CompleteCallback;
        public Action<Vector3, Quaternion> UpdateCallBack;

        private readonly bool faceTarget;
        private float duration;
        private float elapsed;
        private bool moving;

        public MoveUtils(bool faceTarget)
        {
            this.faceTarget = faceTarget;
        }

        public void Start(float time)
        {
            duration = time;
            elapsed = 0f;
            moving = true;
            if (trans != null)
            {
                trans.localPosition = srcPos;
                // Equal positions give a zero direction, so the turn is skipped. The rotation is
                // set only here, never during Update.
                if (faceTarget && dstPos != srcPos)
                {
                    trans.localRotation = Quaternion.LookRotation(dstPos - srcPos);
                }
            }
        }

        public void Stop()
        {
            moving = false;
        }

        public void Update()
        {
            if (!moving)
            {
                return;
            }
            elapsed += Time.deltaTime;
            // A duration of zero or less finishes on the first Update. Otherwise t is the fraction
            // of the time that has passed: with a duration of 2 and 0.5 elapsed, t is 0.25, a
            // quarter of the way. The clamp makes the last step land exactly on dstPos.
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            Vector3 pos = Vector3.Lerp(srcPos, dstPos, t);
            if (trans != null)
            {
                trans.localPosition = pos;
            }
            if (UpdateCallBack != null)
            {
                UpdateCallBack(pos, trans != null ? trans.localRotation : Quaternion.identity);
            }
            if (t >= 1f)
            {
                // moving is cleared before the callback runs, so a callback that calls Start again
                // leaves the new move running.
                moving = false;
                if (CompleteCallback != null)
                {
                    CompleteCallback();
                }
            }
        }
    }
}
