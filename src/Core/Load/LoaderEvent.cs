using System;
namespace Assets.Scripts.Core.Load
{
    /// <summary>
    /// 加载器事件
    /// </summary>
    public enum LoaderEvent
    {
        /// <summary>
        /// No explicit values. Complete is 0, and inserting a member renumbers the ones after it.
        /// </summary>
        Complete,
        Error,
        /// <summary>
        /// 加载进度
        /// </summary>
        Progress,
    }
}
