/*
 * Per-type static pool of widgets, reused last-in first-out and capped at ten. CreateObj calls
 * Init on every object it returns, whether pooled or new.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.World.UI
{
    public sealed class IPoolWidget<T> where T : IWidget,new()
    {
        static LinkedList<T> m_pool = new LinkedList<T>();
        static int m_maxPoolCount = 10;

        public static T CreateObj()
        {
            T obj;
            if (m_pool.Count > 0)
            {
                obj = m_pool.Last.Value;
                m_pool.RemoveLast();
            }
            else
            {
                obj = new T();
            }
            obj.Init();
            return obj;
        }




        public static void ReleaseObj(T obj)
        {
            // A full pool, or an object already in it, leads to Destroy instead of a duplicate
            // entry.
            if (m_pool.Count < m_maxPoolCount && !m_pool.Contains(obj))
            {
                m_pool.AddLast(obj);
            }
            else
            {
                obj.Destroy();
            }
        }
    }
}
