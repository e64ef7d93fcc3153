/*
 * Keeps a bounded set of key/value pairs and drops the ones used longest ago; a dictionary finds
 * each entry and a linked list keeps them in order of use, most recent at the front. Get and Add
 * both move the touched entry to the front. Entries are removed only during Add, and only once the
 * count passes maxSize; the cache is then cut back to capacity.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Core.Utils
{
    /// <summary>
    /// Keeps the most recently used entries: when more than maxSize are held, the least recently
    /// used are dropped until capacity remain. Get of a missing key gives default(TValue).
    /// </summary>
    public class LruCacheHelper<TKey, TValue>
    {
        private readonly int capacity;
        private readonly int maxSize;
        /// <summary>
        /// Each key maps to its own node in order, so Get and Add can find an entry and move it
        /// without searching the list.
        /// </summary>
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> map = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
        private readonly LinkedList<KeyValuePair<TKey, TValue>> order = new LinkedList<KeyValuePair<TKey, TValue>>();

        public LruCacheHelper(int capacity, int maxSize)
        {
            this.capacity = capacity;
            this.maxSize = maxSize;
        }

        public TValue Get(TKey key)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (!map.TryGetValue(key, out node))
            {
                // A stored default(TValue) and a missing key give the same result.
                return default(TValue);
            }
            order.Remove(node);
            order.AddFirst(node);
            return node.Value.Value;
        }

        public void Add(TKey key, TValue value)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (map.TryGetValue(key, out node))
            {
                // On a repeated key the old node is unlinked, and a new node with the new value
                // goes to the front; the map then points at the new node.
                order.Remove(node);
            }
            node = order.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
            map[key] = node;
            // The gap between maxSize and capacity spaces out the trimming: with capacity 3 and
            // maxSize 5, the sixth distinct key brings the count to 6, and the loop removes the
            // three oldest so 3 remain.
            if (map.Count > maxSize)
            {
                while (map.Count > capacity)
                {
                    map.Remove(order.Last.Value.Key);
                    order.RemoveLast();
                }
            }
        }

        public void Clear()
        {
            map.Clear();
            order.Clear();
        }
    }
}
