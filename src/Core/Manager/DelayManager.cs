using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// 延时管理器
    /// </summary>
    public class DelayManager
    {
        public static DelayManager Instance
        {
            get { return SingletonProvider<DelayManager>.Instance; }
        }
        public delegate void Callback();
        private LinkedList<Timer> timerList = new LinkedList<Timer>();
        public void Reset()
        {
            timerList.Clear();
        }
        public Timer Create(Callback func)
        {
            Timer result = new Timer(func);
            timerList.AddLast(result);
            return result;
        }
        /// <summary>
        /// 创建定时器对象
        /// </summary>
        /// <param name="func">回调回数</param>
        /// <param name="autoRelease">是否自动销毁对象</param>
        /// <param name="ignoreTimeScale">对计时器采用系统倍速</param>
        public Timer Create(Callback func, bool autoRelease, bool ignoreTimeScale = false)
        {
            Timer result = new Timer(func, autoRelease, ignoreTimeScale);

            timerList.AddLast(result);
            return result;
        }
        public void Destroy(Timer timer)
        {
            timerList.Remove(timer);
        }
        public void Update()
        {
            // The next node is taken after the callback while the current one is still listed.
            // If the callback removed it, the node read before is used; if that was removed too,
            // the walk ends for this frame.
            LinkedListNode<Timer> curNode = timerList.First;
            while (curNode != null)
            {
                LinkedListNode<Timer> nextNode = curNode.Next;
                // Update returns true only after the callback fires on a timer with autoRelease
                // set; only then is the timer dropped from the list.
                bool release = curNode.Value.Update();
                if (curNode.List == timerList)
                {
                    nextNode = curNode.Next;
                    if (release)
                        timerList.Remove(curNode);
                }
                else if (nextNode != null && nextNode.List != timerList)
                {
                    nextNode = null;
                }
                curNode = nextNode;
            }
        }
    }
    /// <summary>
    /// 定时器对象
    /// </summary>
    public class Timer
    {
        private DelayManager.Callback func;
        private bool autoRelease;//自动销毁(回调后)        
        public bool IsDestory;//调用了Destroy
        /// <summary>
        /// float.MaxValue means the timer is not running, so Update never fires until Start is
        /// called.
        /// </summary>
        private float time = float.MaxValue;//触发时间
        private bool ignoreTimeScale;//是否包含系统倍速
        /// <summary>
        /// 构造一个Timer 对象
        /// </summary>
        /// <param name="func">回调函数</param>
        public Timer(DelayManager.Callback _func)
        {
            func = _func;
            autoRelease = false;
        }
        /// <summary>
        /// 构造一个Timer 对象
        /// </summary>
        /// <param name="func">回调函数</param>
        /// <param name="autoRelease">是否自动销毁对象</param>
        /// <param name="ignoreTimeScale">忽略系统倍速</param>
        public Timer(DelayManager.Callback _func, bool autoR, bool ignoreTimeScale = false)
        {
            func = _func;
            autoRelease = autoR;
            this.ignoreTimeScale = ignoreTimeScale;
        }
        /// <summary>
        /// 开始计时
        /// </summary>
        /// <param name="time">间隔时间</param>
        public void Start(float _time)
        {
            // Start can be called again to push the deadline back. The delay is counted from now
            // on the clock that was chosen.
            var curTime = this.ignoreTimeScale ? RealTime.time : Time.time;
            time = curTime + _time;
        }
        /// <summary>
        /// 停止并清除计时,
        /// </summary>
        public void Stop()
        {
            time = float.MaxValue;
        }
        /// <summary>
        /// 调用回调并清除
        /// </summary>
        public void Destory()
        {
            if (IsDestory)
            {
                return;
            }
            // The callback runs right away and only once. IsDestory is not set here, so calling
            // this again does nothing only because func is now null.
            autoRelease = true;
            if (func != null)
            {
                func();
                func = null;
            }
        }

        public bool Update()
        {
            var curTime = this.ignoreTimeScale ? RealTime.time : Time.time;
            if (curTime >= time)
            {
                // The timer is disarmed before the callback runs, so a callback that calls Start
                // again re-arms it.
                time = float.MaxValue;
                if (func != null)
                {
                    // Setting this first means a Destory call made from inside the callback
                    // returns at once and does not run func a second time.
                    IsDestory = true;
                    func();//回调之后可能执行清除动作
                    if (autoRelease)
                        func = null;
                    return autoRelease;
                }
            }
            return false;
        }

    }
}
