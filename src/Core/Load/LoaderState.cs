namespace Assets.Scripts.Core.Load
{
    /// <summary>
    /// 加载状态
    /// </summary>
    public enum LoaderState
    {
        /// <summary>
        /// //未加载
        /// </summary>
        Nothing,
        /// <summary>
        /// Members are numbered 0 to 4 from Nothing to Finish. Adding one in the middle shifts the
        /// later ones.
        /// </summary>
        Error,
        /// <summary>
        /// 下载完成
        /// </summary>
        Loaded,
        Slow,
        /// <summary>
        /// 加载完成(包括内容转换)
        /// </summary>
        Finish
    }
}
