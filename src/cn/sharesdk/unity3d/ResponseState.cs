namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        /// <summary>
        /// Begin is 0, so an unset state reads as Begin, not Success.
        /// </summary>
        Begin = 0,///< 操作开始
        Success = 1,///< 返回成功
        Fail = 2,///< 返回失败
        Cancel = 3///< 取消操作
    }
}
