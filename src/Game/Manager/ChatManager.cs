/*
 * Keeps the client's chat history in memory and persists it per player as text files. The history
 * covers world and system messages, faction messages, private conversations keyed by the other
 * player's uuid, and a recent-contacts list. Load prunes old per-player folders and reads three
 * files; Reset writes them back only if Load ran, then discards the instance. AddChatMessage is
 * the single entry for new messages: it drops blacklisted parties, files each message by scope,
 * caps each list and notifies listeners, while AddPrivatePlayer does the conversation and contact
 * bookkeeping. Each file row holds fields joined by SPLIT_CHARACTER, and each loader reads them by
 * position in the order its saver writes them.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using HTMLEngine;
using UnityEngine;

using System.IO;

namespace Assets.Scripts.Game.Manager
{
    public class ChatManager
    {
        #region singleton
        private static ChatManager instance;
        public static ChatManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new ChatManager();
                }
                return instance;
            }
        }
        /// <summary>
        /// Registers the NGUI device and link hover color once per isInit cycle. Reset clears
        /// isInit, so the next call registers again.
        /// </summary>
        public static void InitHtml()
        {
            if (!isInit)
            {
                isInit = true;
                HtEngine.RegisterDevice(new HTMLEngine.NGUI.NGUIDevice());
                HtEngine.LinkHoverColor = HtColor.Parse("#0000FF");
            }
        }
        private static bool isInit;
        #endregion

        #region 存储
        /// <summary>
        /// Field separator for every saved row. Lines are split on this exact token, so fields are
        /// found by position only.
        /// </summary>
        private static string SPLIT_CHARACTER = "--split--";

        /// <summary>
        /// Clears the cached uuid first so that PlayerUUID re-reads the current character. If more
        /// than five folders exist, it deletes folders from the last listed one downward, skipping
        /// the one named after the current uuid, until five remain. Example: with seven folders and
        /// the current one at index 6, it keeps 6, deletes 5 and 4, and stops. The loop ends before
        /// index 0, so the first listed folder is not deleted.
        /// </summary>
        public void Load()
        {
            wasLoad = true;
            mPlayerUuid = 0;

            var path = ConfigSavePath.SavePath;
            // When the root save folder is absent nothing is read, but wasLoad is already true, so
            // Reset will still save.
            if (!System.IO.Directory.Exists(path))
            {
                return;
            }

            List<string> dirs = new List<string>(System.IO.Directory.GetDirectories(path));
            int folderCount = dirs.Count;
            if (folderCount > 5)
            {
                for (int index = folderCount - 1; index > 0; --index)
                {
                    string folder = Path.GetFileName(dirs[index]);
                    if (folder != PlayerUUID.ToString())
                    {
                        --folderCount;
                        Directory.Delete(dirs[index], true);
                        if (folderCount <= 5)
                        {
                            break;
                        }
                    }
                }
            }
            LoadWorldChatMsgs();
            LoadPrivateChatMsgs();
            LoadPrivatePlayers();
        }

        /// <summary>
        /// Saving goes through PlayerUUID, so it writes into the folder of the uuid cached since
        /// Load. Clearing mPlayerUuid afterwards forces a fresh read, and nulling instance means
        /// the next Singleton call starts with empty lists and no cached atlases.
        /// </summary>
        public void Reset()
        {
            if (wasLoad)
            {
                SaveWorldChatMsgs();
                SavePrivateChatMsgs();
                SavePrivatePlayers();
                mPlayerUuid = 0;
                wasLoad = false;
            }

            instance = null;
            isInit = false;
            faceAtlas = null;
        }

        private bool wasLoad;
        private long mPlayerUuid;
        /// <summary>
        /// Cached lazily from PlayerModelLocator. Zero means not yet read, so a character whose
        /// roleUUID is 0 is looked up again on every access.
        /// </summary>
        private long PlayerUUID
        {
            get
            {
                if (mPlayerUuid == 0)
                {
                    mPlayerUuid = PlayerModelLocator.Singleton.character.roleUUID;
                }
                return mPlayerUuid;
            }
        }

        #region 存储数据
        /// <summary>
        /// Reads one message per line, in the 13-field order written by SaveWorldChatMsgs, and
        /// appends it after anything already in worldMsgList. A row with too few fields or a bad
        /// number throws; the empty catch then ends reading, and the rows added before it stay.
        /// </summary>
        public void LoadWorldChatMsgs()
        {
            string path = ConfigSavePath.GetWorldChatFolder(PlayerUUID);
            if (!System.IO.File.Exists(path))
            {
                return;
            }

            try
            {
                System.IO.StreamReader objReader = System.IO.File.OpenText(path);
                string sLine = string.Empty;
                while ((sLine = objReader.ReadLine()) != null)
                {
                    int index = 0;
                    var arrText = sLine.Split(new string[] { SPLIT_CHARACTER }, StringSplitOptions.None);
                    ChatMessageData data = new ChatMessageData();
                    data.Content = arrText[index++];
                    data.FromRoleName = arrText[index++];
                    data.FromRoleUuid = long.Parse(arrText[index++]);
                    data.FromRoleIcon = int.Parse(arrText[index++]);
                    data.FromRoleVIP = long.Parse(arrText[index++]);
                    data.Scope = int.Parse(arrText[index++]);
                    data.ToRoleName = arrText[index++];
                    data.ToRoleUuid = long.Parse(arrText[index++]);
                    data.VoiceUUID = long.Parse(arrText[index++]);
                    data.VoiceSeconds = int.Parse(arrText[index++]);
                    data.Time = arrText[index++];
                    // Saved as 1 for read and 0 otherwise; any other number loads as unread.
                    data.IsRead = int.Parse(arrText[index++]) == 1 ? true : false;
                    data.FromRoleTemplateId = int.Parse(arrText[index++]);
                    worldMsgList.Add(data);
                }
                objReader.Close();
            }
            catch (Exception exp)
            {
            }
        }
        /// <summary>
        /// Unlike the world loader, this first groups rows in tmp by the other party. A row sent by
        /// this player is keyed by ToRoleUuid, any other by FromRoleUuid, so rows from 7 to me and
        /// from me to 7 both land under key 7.
        /// </summary>
        public void LoadPrivateChatMsgs()
        {
            string path = ConfigSavePath.GetPrivateChatFolder(PlayerUUID);
            if (!System.IO.File.Exists(path))
            {
                return;
            }

            try
            {
                System.IO.StreamReader objReader = System.IO.File.OpenText(path);
                string sLine = string.Empty;

                Dictionary<long, List<ChatMessageData>> tmp = new Dictionary<long, List<ChatMessageData>>();

                while ((sLine = objReader.ReadLine()) != null)
                {
                    int index = 0;
                    var arrText = sLine.Split(new string[] { SPLIT_CHARACTER }, StringSplitOptions.None);
                    ChatMessageData data = new ChatMessageData();
                    data.Content = arrText[index++];
                    data.FromRoleName = arrText[index++];
                    data.FromRoleUuid = long.Parse(arrText[index++]);
                    data.FromRoleIcon = int.Parse(arrText[index++]);
                    data.FromRoleVIP = long.Parse(arrText[index++]);
                    data.Scope = int.Parse(arrText[index++]);
                    data.ToRoleName = arrText[index++];
                    data.ToRoleUuid = long.Parse(arrText[index++]);
                    data.VoiceUUID = long.Parse(arrText[index++]);
                    data.VoiceSeconds = int.Parse(arrText[index++]);
                    data.Time = arrText[index++];
                    data.IsRead = int.Parse(arrText[index++]) == 1 ? true : false;
                    data.FromRoleTemplateId = int.Parse(arrText[index++]);

                    // 处理一下PRIVATE LIST
                    bool isFromRole = data.FromRoleUuid == PlayerUUID;
                    long roleUuid = isFromRole ? data.ToRoleUuid : data.FromRoleUuid;
                    if (tmp.ContainsKey(roleUuid))
                    {
                        tmp[roleUuid].Add(data);
                    }
                    else
                    {
                        tmp.Add(roleUuid, new List<ChatMessageData>() { data });
                    }
                }
                objReader.Close();

                // Loaded history is inserted before messages already held for that player, so
                // messages that arrived before Load stay at the end. A failure while reading
                // discards all of tmp, because merging starts only after the whole file is read.
                foreach (long key in tmp.Keys)
                {
                    if (privateMsgDict.ContainsKey(key))
                    {
                        privateMsgDict[key].InsertRange(0, tmp[key]);
                    }
                    else
                    {
                        privateMsgDict.Add(key, tmp[key]);
                    }
                }
            }
            catch (Exception exp)
            {
            }
        }
        /// <summary>
        /// Rows hold roleUUID, name, templateId and icon in that order and are appended after any
        /// entries already in CharacterList. loginTime and extraInfo are not part of the row.
        /// </summary>
        public void LoadPrivatePlayers()
        {
            string path = ConfigSavePath.GetPrivatePlayerFolder(PlayerUUID);
            if (!System.IO.File.Exists(path))
            {
                return;
            }

            try
            {
                System.IO.StreamReader objReader = System.IO.File.OpenText(path);
                string sLine = string.Empty;
                while ((sLine = objReader.ReadLine()) != null)
                {
                    int index = 0;
                    var arrText = sLine.Split(new string[] { SPLIT_CHARACTER }, StringSplitOptions.None);
                    ChatPrivatePlayer data = new ChatPrivatePlayer();
                    data.roleUUID = long.Parse(arrText[index++]);
                    data.name = arrText[index++];
                    data.templateId = int.Parse(arrText[index++]);
                    data.icon = int.Parse(arrText[index++]);
                    CharacterList.Add(data);
                }
                objReader.Close();
            }
            catch (Exception exp)
            {
            }
        }

        /// <summary>
        /// The old file is deleted before the empty check, so an empty list leaves no file and the
        /// next load reads nothing.
        /// </summary>
        public void SaveWorldChatMsgs()
        {
            string path = ConfigSavePath.GetWorldChatFolder(PlayerUUID);
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
            if (worldMsgList.Count == 0)
            {
                return;
            }

            // Fields are written in the exact order LoadWorldChatMsgs reads them. Adding or moving
            // a field needs the same change in each loader and saver, since saved files are read
            // by position.
            System.IO.StreamWriter sw = System.IO.File.CreateText(path);
            foreach (ChatMessageData data in worldMsgList)
            {
                string projectString = data.Content.ToString() + SPLIT_CHARACTER;
                projectString += data.FromRoleName.ToString() + SPLIT_CHARACTER;
                projectString += data.FromRoleUuid.ToString() + SPLIT_CHARACTER;
                projectString += data.FromRoleIcon.ToString() + SPLIT_CHARACTER;
                projectString += data.FromRoleVIP.ToString() + SPLIT_CHARACTER;
                projectString += data.Scope.ToString() + SPLIT_CHARACTER;
                projectString += data.ToRoleName + SPLIT_CHARACTER;
                projectString += data.ToRoleUuid.ToString() + SPLIT_CHARACTER;
                projectString += data.VoiceUUID.ToString() + SPLIT_CHARACTER;
                projectString += data.VoiceSeconds.ToString() + SPLIT_CHARACTER;
                projectString += data.Time.ToString() + SPLIT_CHARACTER;
                projectString += (data.IsRead ? 1 : 0).ToString() + SPLIT_CHARACTER;
                projectString += data.FromRoleTemplateId.ToString();

                sw.WriteLine(projectString);
            }
            sw.Flush();
            sw.Close();
        }
        /// <summary>
        /// All conversations go into one file, one row per message, with no per-conversation
        /// marker. LoadPrivateChatMsgs regroups the rows by sender and receiver uuid, and a null or
        /// empty conversation list writes no rows.
        /// </summary>
        public void SavePrivateChatMsgs()
        {
            string path = ConfigSavePath.GetPrivateChatFolder(PlayerUUID);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (privateMsgDict.Count == 0)
            {
                return;
            }

            StreamWriter sw = File.CreateText(path);
            foreach (long key in privateMsgDict.Keys)
            {
                List<ChatMessageData> list = privateMsgDict[key];
                if (list == null || list.Count == 0)
                {
                    continue;
                }

                foreach (ChatMessageData data in list)
                {
                    string projectString = data.Content.ToString() + SPLIT_CHARACTER;
                    projectString += data.FromRoleName.ToString() + SPLIT_CHARACTER;
                    projectString += data.FromRoleUuid.ToString() + SPLIT_CHARACTER;
                    projectString += data.FromRoleIcon.ToString() + SPLIT_CHARACTER;
                    projectString += data.FromRoleVIP.ToString() + SPLIT_CHARACTER;
                    projectString += data.Scope.ToString() + SPLIT_CHARACTER;
                    projectString += data.ToRoleName.ToString() + SPLIT_CHARACTER;
                    projectString += data.ToRoleUuid.ToString() + SPLIT_CHARACTER;
                    projectString += data.VoiceUUID.ToString() + SPLIT_CHARACTER;
                    projectString += data.VoiceSeconds.ToString() + SPLIT_CHARACTER;
                    projectString += data.Time.ToString() + SPLIT_CHARACTER;
                    projectString += (data.IsRead ? 1 : 0).ToString() + SPLIT_CHARACTER;
                    projectString += data.FromRoleTemplateId.ToString();

                    sw.WriteLine(projectString);
                }
            }
            sw.Flush();
            sw.Close();
        }
        /// <summary>
        /// Written in CharacterList order, most recent contact first, and read back in that same
        /// order by LoadPrivatePlayers.
        /// </summary>
        public void SavePrivatePlayers()
        {
            string path = ConfigSavePath.GetPrivatePlayerFolder(PlayerUUID);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (CharacterList.Count == 0)
            {
                return;
            }

            StreamWriter sw = File.CreateText(path);
            foreach (ChatPrivatePlayer data in CharacterList)
            {
                string projectString = data.roleUUID.ToString() + SPLIT_CHARACTER;
                projectString += data.name + SPLIT_CHARACTER;
                projectString += data.templateId.ToString() + SPLIT_CHARACTER;
                projectString += data.icon.ToString();

                sw.WriteLine(projectString);
            }
            sw.Flush();
            sw.Close();
        }
        #endregion
        #endregion

        /// <summary>
        ///  World chat 数量上限
        /// </summary>
        public int MAX_WORLD_LINE = 50;
        /// <summary>
        ///  每个Private chat 数量上限
        /// </summary>
        public int MAX_PRIVATE_lINE = 20;

        /// <summary>
        /// Cap on CharacterList: AddPrivatePlayer drops the last entry once a seventh contact is
        /// inserted.
        /// </summary>
        public int MAX_PRIVATE_PLAYER_COUNT = 6;

        /// <summary>
        /// Distinct scope values, matched by equality in the switches of this class.
        /// </summary>
        public const int CHAT_SCOPE_PRIVATE = 1;
        public const int CHAT_SCOPE_FACTION = 2;
        public const int CHAT_SCOPE_WORLD = 4;
        public const int CHAT_SCOPE_SYSTEM = 8;
        public const int CHAT_SCOPE_FACTIONSYSTEM = 16;

        /// <summary>
        /// Holds both world and system scope messages, capped together at MAX_WORLD_LINE.
        /// </summary>
        public List<ChatMessageData> worldMsgList = new List<ChatMessageData>();
        public List<ChatMessageData> factionMsgList = new List<ChatMessageData>();
        public List<ChatMessageData> systemMsgList = new List<ChatMessageData>();

        public Dictionary<long, List<ChatMessageData>> privateMsgDict = new Dictionary<long, List<ChatMessageData>>();
        /// <summary>
        /// Only incoming private messages are added here, keyed by sender uuid.
        /// </summary>
        public Dictionary<long, List<ChatMessageData>> newPrivateMsgDict = new Dictionary<long, List<ChatMessageData>>();
        public List<ChatPrivatePlayer> CharacterList = new List<ChatPrivatePlayer>();

        /// <summary>
        /// Routes a system line through AddChatMessage with uuid 0 as both sender and receiver and
        /// 0 voice seconds, so the message starts as read. The line is dropped if FriendManager
        /// reports uuid 0 as blacklisted.
        /// </summary>
        public void AddSystem(string content, int scope)
        {
            AddChatMessage(content, string.Empty, 0, 0, 0, scope,
                null, 0, 0, 0, TimeUtils.GetServerTimeStampNow, 0);
        }

        /// <summary>
        /// Builds the message with its time formatted by TimeUtils.GET_H_M_S and picks the target
        /// list by scope. It appends the message, trims one entry from the front if the list is
        /// over its cap, and posts GC_CHAT_MSG.
        /// </summary>
        public void AddChatMessage(string content, string fromRoleName, long fromRoleUuid, int fromRoleIcon, int fromRoleVIP, int scope, string toRoleName, long toRoleUuid, long voiceUUID, int voiceSeconds, long time, int fromRoleTempateId)
        {
            if (FriendManager.Singleton.IsBlack(fromRoleUuid) || FriendManager.Singleton.IsBlack(toRoleUuid))
            {
                return;
            }

            string _timeStr = TimeUtils.GET_H_M_S(time);

            ChatMessageData data = new ChatMessageData(content, fromRoleName, fromRoleUuid, fromRoleIcon, fromRoleVIP, scope, toRoleName, toRoleUuid, voiceUUID, voiceSeconds, _timeStr, fromRoleTempateId);

            List<ChatMessageData> list;
            // The world cap is the default, and only the private branch lowers it to
            // MAX_PRIVATE_lINE.
            int maxLine = MAX_WORLD_LINE;

            switch (scope)
            {
                case CHAT_SCOPE_WORLD:
                case CHAT_SCOPE_SYSTEM:
                    list = worldMsgList;
                    break;
                case CHAT_SCOPE_PRIVATE:
                    {
                        ChatPrivatePlayer characterData = new ChatPrivatePlayer();
                        // For an outgoing message only the receiver's uuid is set, so the contact
                        // entry carries no name, icon or template id. If that player is not yet in
                        // CharacterList, the entry is inserted with those fields empty.
                        if (fromRoleUuid == PlayerUUID)
                        {
                            characterData.roleUUID = toRoleUuid;
                        }
                        else
                        {
                            characterData.roleUUID = fromRoleUuid;
                            characterData.name = fromRoleName;
                            characterData.icon = fromRoleIcon;
                            characterData.templateId = fromRoleTempateId;

                            // Incoming messages are also queued in newPrivateMsgDict and announced
                            // with GC_PRIVATE_NEW_MSG before the general notification.
                            if (newPrivateMsgDict.ContainsKey(characterData.roleUUID))
                            {
                                newPrivateMsgDict[characterData.roleUUID].Add(data);
                            }
                            else
                            {
                                newPrivateMsgDict.Add(characterData.roleUUID, new List<ChatMessageData>() { data });
                            }
            NotificationManager.Instance.Notify(NotificationType.GC_PRIVATE_NEW_MSG, characterData.roleUUID, true);
                        }
                        AddPrivatePlayer(characterData);

                        // AddPrivatePlayer has just made sure this key exists, and its eviction
                        // only removes a different key, so the indexer finds a list.
                        list = privateMsgDict[characterData.roleUUID];
                        maxLine = MAX_PRIVATE_lINE;
                    }
                    break;
                case CHAT_SCOPE_FACTION:
                case CHAT_SCOPE_FACTIONSYSTEM:
                    list = factionMsgList;
                    break;
                default:
                    // Unknown scopes get a throwaway list: the message is not kept, yet
                    // GC_CHAT_MSG is still sent.
                    list = new List<ChatMessageData>();
                    break;
            }

            list.Add(data);
            // Removes one message per add, so a full list stays at its cap: the 51st world message
            // pushes out the oldest.
            if (list.Count > maxLine)
            {
                list.RemoveAt(0);
            }
            NotificationManager.Instance.Notify(NotificationType.GC_CHAT_MSG, data);
        }

        /// <summary>
        /// Copies the byte list into an array and hands it to VoiceManager under the voice uuid.
        /// </summary>
        public void AddVoiceMessage(long voiceUUID, List<byte> voiceBytes)
        {
            byte[] bytes = voiceBytes.ToArray();
            VoiceManager.Instance.SaveVoice(voiceUUID, bytes);
        }

        /// <summary>
        /// Marks only the first message with the given voice uuid as read, then returns, and uuid 0
        /// is ignored. The world case also covers system messages, which share worldMsgList; other
        /// scopes change nothing.
        /// </summary>
        public void SetVoiceReadState(int scope, long voiceUUid)
        {
            if (voiceUUid == 0)
            {
                return;
            }

            switch (scope)
            {
                case CHAT_SCOPE_WORLD:
                    foreach (ChatMessageData data in worldMsgList)
                    {
                        if (data.VoiceUUID == voiceUUid)
                        {
                            data.IsRead = true;
                            return;
                        }
                    }
                    break;
                case CHAT_SCOPE_PRIVATE:
                    foreach (List<ChatMessageData> listMsg in privateMsgDict.Values)
                    {
                        foreach (ChatMessageData data in listMsg)
                        {
                            if (data.VoiceUUID == voiceUUid)
                            {
                                data.IsRead = true;
                                return;
                            }
                        }
                    }
                    break;
                case CHAT_SCOPE_FACTION:
                    foreach (ChatMessageData data in factionMsgList)
                    {
                        if (data.VoiceUUID == voiceUUid)
                        {
                            data.IsRead = true;
                            return;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Returns the cached face atlas at once. Otherwise it loads the atlas and caches it in the
        /// callback, so each call made before the first load completes starts its own load.
        /// </summary>
        public void GetFaceAtlas(Action<UIAtlas> action)
        {
            if (faceAtlas != null)
            {
                action(faceAtlas);
                return;
            }

            AssetsManager.Instance.LoadUiAtlas("ChatFace/ChatFaceAtlas", (UIAtlas obj) =>
            {
                faceAtlas = obj;
                action(faceAtlas);
            }, AssetsManager.COMMON);
        }

        /// <summary>
        /// Same pattern for the common atlas. Reset does not clear this field directly, but it is
        /// dropped with the discarded instance.
        /// </summary>
        public void GetFillAtlas(Action<UIAtlas> action)
        {
            if (commonAtlas != null)
            {
                action(commonAtlas);
                return;
            }

            AssetsManager.Instance.LoadUiAtlas("Common/CommonAtlas", (UIAtlas obj) =>
            {
                commonAtlas = obj;
                action(commonAtlas);
            }, AssetsManager.COMMON);
        }

        private UIAtlas faceAtlas;
        private UIAtlas commonAtlas;

        /// <summary>
        /// Makes sure a message list exists for the player and moves that player to the front of
        /// CharacterList. When a new list pushes the number of conversations above MAX_PRIVATE_lINE
        /// (20), the first key the dictionary enumerates other than the new one is removed along
        /// with its history.
        /// </summary>
        public void AddPrivatePlayer(ChatPrivatePlayer data)
        {
            long key = data.roleUUID;

            // 新玩家, 新增一个PrivateMessage队列
            if (!privateMsgDict.ContainsKey(key))
            {
                privateMsgDict.Add(key, new List<ChatMessageData>());
                if (privateMsgDict.Count > MAX_PRIVATE_lINE)
                {
                    // 删掉第一个Key对应的
                    long firstKey = 0;
                    foreach (long roleKey in privateMsgDict.Keys)
                    {
                        if (roleKey != key)
                        {
                            firstKey = roleKey;
                            break;
                        }
                    }
                    privateMsgDict.Remove(firstKey);
                }
            }

            bool inList = false;
            // An existing contact is moved to the front and keeps its stored fields rather than
            // taking those in data.
            for (int i = CharacterList.Count - 1; i >= 0; --i)
            {
                ChatPrivatePlayer temp = CharacterList[i];
                if (temp.roleUUID == key)
                {
                    CharacterList.RemoveAt(i);
                    CharacterList.Insert(0, temp);
                    inList = true;
                    break;
                }
            }
            if (!inList)
            {
                CharacterList.Insert(0, data);
            }

            // Trims only one entry, which is enough because each call adds at most one.
            if (CharacterList.Count > MAX_PRIVATE_PLAYER_COUNT)
            {
                CharacterList.RemoveAt(CharacterList.Count - 1);
            }
        }
    }
}
