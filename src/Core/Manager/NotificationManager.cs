using System.Collections.Generic;
using System.Threading;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Notices by name: a notice raised under a name reaches every subscriber of that name. A notice
    /// raised on the main thread is delivered at once; one raised on another thread (socket, ping or
    /// reconnect timer) waits in a queue until the next Update on the main thread.
    /// </summary>
    public class NotificationManager : BaseManager
    {
        public delegate void MsgCallback(MessageObject eb);

        public static NotificationManager Instance
        {
            get { return SingletonProvider<NotificationManager>.Instance; }
        }

        private readonly Dictionary<string, MsgCallback> subscribers = new Dictionary<string, MsgCallback>();
        private readonly Queue<KeyValuePair<string, MessageObject>> pending = new Queue<KeyValuePair<string, MessageObject>>();
        private int mainThreadId = Thread.CurrentThread.ManagedThreadId;

        public override void Init()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// The same callback subscribed twice is called twice per notice.
        /// </summary>
        public void Subscribe(string name, MsgCallback callback)
        {
            MsgCallback current;
            subscribers.TryGetValue(name, out current);
            subscribers[name] = current + callback;
        }

        /// <summary>
        /// Removes one subscription of callback; one not subscribed is ignored.
        /// </summary>
        public void UnSubscribe(string name, MsgCallback callback)
        {
            MsgCallback current;
            if (subscribers.TryGetValue(name, out current))
            {
                current -= callback;
                if (current == null)
                {
                    subscribers.Remove(name);
                }
                else
                {
                    subscribers[name] = current;
                }
            }
        }

        /// <summary>
        /// One value is passed on as MsgValue itself; none gives null; more give the object[] (an
        /// array passed alone in place of the values, e.g. new object[] { a, b }, is that object[]).
        /// </summary>
        public void Notify(string name, params object[] args)
        {
            object value = null;
            if (args != null)
            {
                // A typed array (string[], int[]...) bound to args is one value, not a list of values.
                value = args.GetType() != typeof(object[]) ? args : args.Length == 0 ? null : args.Length == 1 ? args[0] : args;
            }
            MessageObject msg = new MessageObject(value);
            if (Thread.CurrentThread.ManagedThreadId != mainThreadId)
            {
                lock (pending)
                {
                    pending.Enqueue(new KeyValuePair<string, MessageObject>(name, msg));
                }
                return;
            }
            Dispatch(name, msg);
        }

        private void Dispatch(string name, MessageObject msg)
        {
            MsgCallback callback;
            if (name != null && subscribers.TryGetValue(name, out callback))
            {
                callback(msg);
            }
        }

        /// <summary>
        /// Delivers the notices raised off the main thread since the last frame, in the order raised.
        /// </summary>
        public override void Update()
        {
            while (true)
            {
                KeyValuePair<string, MessageObject> item;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        return;
                    }
                    item = pending.Dequeue();
                }
                Dispatch(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Drops the queued notices; subscriptions stay (UIBind relies on that after a logout).
        /// </summary>
        public override void Reset()
        {
            lock (pending)
            {
                pending.Clear();
            }
        }

        public override void Destroy()
        {
            Reset();
            subscribers.Clear();
        }
    }
}
