/*
 * Provides a lazily created single instance that holds no other state or behavior. Reset clears
 * the static reference, so the next Singleton access creates a new object.
 */
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.UI;
using UnityEngine;
using Assets.Scripts.Game.Message.Data;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Game.Manager
{
    public class ConsumeActivityManager
    {
        #region singleton
        private static ConsumeActivityManager instance = null;
        public static ConsumeActivityManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConsumeActivityManager();
                }
                return instance;
            }
        }
        public void Reset()
        {
            instance = null;
        }
        #endregion
    }
}
