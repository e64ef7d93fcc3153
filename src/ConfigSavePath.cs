/*
 * Builds per-account file paths for locally stored chat data by joining the root storage folder
 * from AppManager, the account uuid and a fixed database file name. Every public getter creates
 * the account folder on first request, so callers can open the returned file path directly.
 */
using Assets.Scripts.Core.Manager;
using System.IO;

public class ConfigSavePath
{
    public ConfigSavePath()
    {
    }

    /// <summary>
    /// Root and uuid are concatenated with no separator added here, so for uuid 42 the folder is
    /// SavePath followed directly by "42".
    /// </summary>
    private static string GetAccountSaveFolder(long uuid, bool create = true)
    {
        string saveFolder = SavePath + uuid;

        // With create set to false, the path is returned even when the folder does not exist.
        if (create && !Directory.Exists(saveFolder))
        {
            Directory.CreateDirectory(saveFolder);
        }

        return saveFolder;
    }

    /// <summary>
    /// 获取世界聊天本地存档路径
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public static string GetWorldChatFolder(long uuid)
    {
        return GetAccountSaveFolder(uuid) + "/WorldChat.db";
    }

    /// <summary>
    /// 获取私人聊天本地存档路径
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public static string GetPrivateChatFolder(long uuid)
    {
        return GetAccountSaveFolder(uuid) + "/PrivateChat.db";
    }

    /// <summary>
    /// 获取私聊对象存档路径
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public static string GetPrivatePlayerFolder(long uuid)
    {
        return GetAccountSaveFolder(uuid) + "/PrivatePlayer.db";
    }

    /// <summary>
    /// 获取公会聊天本地存档路径
    /// </summary>
    /// <param name="uuid"></param>
    /// <returns></returns>
    public static string GetFactionChatFolder(long uuid)
    {
        return GetAccountSaveFolder(uuid) + "/FcationChat.db";
    }

    /// <summary>
    /// 存档的根文件夹绝对路径
    /// </summary>
    public static string SavePath
    {
        get
        {
            // This is read on every access, so paths follow whatever root AppManager holds at call
            // time.
            return AppManager.Instance.ClientLoginUserStoragePath;
        }
    }

    public static char SPLIT_CHARACTER;

}
