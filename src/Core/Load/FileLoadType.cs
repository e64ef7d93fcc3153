namespace Assets.Scripts.Core.Load
{
    /// <summary>
    /// Values are explicit from 0 to 3. A new source goes after res_inOtherServer so existing
    /// numbers stay put.
    /// </summary>
    public enum FileLoadType
    {
        /** 从 game 目录读取 */
        res_inApp = 0,

        /** 优先级 cache > readOnly 刷新目录 > game dir */
        res_inCache = 1,

        /**强制从gameServer下载*/
        res_inGameServer = 2,

        res_inOtherServer = 3,
    }

    /// <summary>
    /// rest_none is 0, the value an unset field holds.
    /// </summary>
    public enum FileType
    {

        /**空*/
        rest_none = 0,
        /**文本*/
        res_text = 1,
        /**其它文件类型 assetBundle */
        res_assetBundle = 2,
        res_bytes = 3,

        res_texture2D = 4,
    };
}
