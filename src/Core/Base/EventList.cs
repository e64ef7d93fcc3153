/*
 * List that sends Add, Insert, Clear and indexer writes through a change hook, and can post itself
 * as a window-open notification.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Core.Base
{
    /*能够触发事件的List*/
    public class EventList<T> : List<T>
    {
        public EventList() : base()
        {
        }
        private void ExcuteChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Declared with new, so calls made through a List&lt;T&gt; reference reach the base method
        /// and skip the hook.
        /// </summary>
        public new void Add(T value)
        {
            base.Add(value);
            this.ExcuteChanged(EventArgs.Empty);
        }

        public void Insert(T value, int index)
        {
            base.Insert(index, value);
            this.ExcuteChanged(EventArgs.Empty);
        }

        public new void Clear()
        {
            base.Clear();
            this.ExcuteChanged(EventArgs.Empty);
        }

        public new T this[int index]
        {
            set
            {
                base[index] = value;
                this.ExcuteChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// For example, id 12 posts "WindowOpen_12" with this list as payload.
        /// </summary>
        public void Notify(int groupWindowId)
        {
            NotificationManager.Instance.Notify("WindowOpen_" + groupWindowId, this);
        }
    }
}
