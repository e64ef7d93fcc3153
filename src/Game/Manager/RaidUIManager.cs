using Assets.Scripts.Core.Base;
using System;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Follow-up work held while a battle result or the level-up popup is on screen: the windows
    /// that start a battle call Init, and the level-up popup runs what was held when it closes.
    /// </summary>
    public class RaidUIManager
    {
        public static RaidUIManager Instance
        {
            get { return SingletonProvider<RaidUIManager>.Instance; }
        }

        /// <summary>
        /// Run once when the level-up popup closes (for example the next sweep request).
        /// </summary>
        public Action PanjunCancelAction;

        public void Reset()
        {
            SingletonProvider<RaidUIManager>.Clear();
        }

        /// <summary>
        /// Drops anything held from an earlier battle.
        /// </summary>
        public void Init()
        {
            PanjunCancelAction = null;
        }

        public void ShowCachedMsgWindow()
        {
            Action action = PanjunCancelAction;
            PanjunCancelAction = null;
            if (action != null)
            {
                action();
            }
        }

        /// <summary>
        /// Called after a raid win: opens the win window. Nothing in the client hands this manager a
        /// chronicle reward, which WindowGetSanGuoZhi would show first before opening the same window.
        /// </summary>
        public void OpenSanGuoZhi()
        {
            Assets.Scripts.Core.World.WindowManager.ShowWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_BATTLEWIN, null, null, 0);
        }

        /// <summary>
        /// Called when the rebel battle result closes. Nothing hands this manager share data, so
        /// there is nothing to open.
        /// </summary>
        public void OpenPanJunShare()
        {
        }
    }
}
