/*
 * Describes one requested file and carries it from location lookup to a parsed result. GetResItem
 * picks the cache, the app or the game server as the source. Loader then pushes raw bytes or an
 * AssetBundle into the item, and PraseHandler turns the bytes into the object for its FileType.
 * The handlers pass progress, error and completion to every registered callback, and completion
 * drops the list once it has been sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Assets.Scripts.Core.Utils;
using System.Text;
using Assets.Scripts.Game.Config;

namespace Assets.Scripts.Core.Load
{
    public class ResItem
    {
        /// <summary>
        /// When false, PraseHandler finishes at once and CompleteHandler sends mData as it is,
        /// possibly null.
        /// </summary>
        public bool IsParse = true;
        FileLoadType loadType;
        FileType fileType;
        public string loadUrl;
        /// <summary>
        /// Raw bytes held between download and parse; set to null after parsing.
        /// </summary>
        byte[] mContentData;
        /// <summary>
        /// Decides whether downloaded bytes are written to the cache and whether the server URL
        /// skips the timestamp query.
        /// </summary>
        bool mIsCache = false;
        List<Action<string, LoaderEvent, object>> mCallBackList;
        object mData;
        public string path
        {
            get;
            private set;
        }
        public string fullLoadUrl
        {
            get;
            set;
        }

        public FileType FileType
        {
            get { return fileType; }
        }

        public FileLoadType LoadType
        {
            get { return loadType; }
            set { loadType = value; }
        }

        public ResItem(FileType fileType, string path, Action<string, LoaderEvent, object> callBack, bool mIsCache)
        {
            this.fileType = fileType;
            this.path = path;
            this.mIsCache = mIsCache;
            AddCallBack(callBack);
        }

        public override string ToString()
        {
            return string.Format("loadUrl:{0} fullLoadUrl:{1} loadType:{2}", loadUrl, fullLoadUrl, loadType);
        }

        public static ResItem GetResItem(FileType fileType, string path, Action<string, LoaderEvent, object> callBack, bool isCache, bool isInApp)
        {
            ResItem item = new ResItem(fileType, path, callBack, isCache);
            string assetPath = path;
            // Order of sources: a file in the cache, then a file in the app, then the game server.
            // isInApp forces the app source even when the file is absent there.
            string cacheLocalUrl = Path.Combine(LoadConfig.CacheUrl, assetPath);
            if (File.Exists(cacheLocalUrl))
            {
                item.loadType = FileLoadType.res_inCache;
                item.loadUrl = assetPath;
                item.fullLoadUrl = cacheLocalUrl;
                return item;
            }

            cacheLocalUrl = Path.Combine(LoadConfig.InAppUrl, assetPath);
            if (File.Exists(cacheLocalUrl) || isInApp)
            {
                item.loadType = FileLoadType.res_inApp;
                item.loadUrl = assetPath;
                item.fullLoadUrl = cacheLocalUrl;
                return item;
            }
            item.loadType = FileLoadType.res_inGameServer;
            item.loadUrl = assetPath;
            if (!isCache)  //版本控制
            {
                // The timestamp, to the second, makes each uncached request a distinct URL, e.g.
                // "a.ab" becomes "a.ab?v=" followed by the current time.
                assetPath = assetPath + "?v=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            item.fullLoadUrl = LoadConfig.RemoteUrl + "/" + assetPath;
            return item;
        }

        public void AddCallBack(Action<string, LoaderEvent, object> callBack)
        {
            if (mCallBackList == null)
            {
                mCallBackList = new List<Action<string, LoaderEvent, object>>();
            }
            // A delegate already in the list is not added again, so each callback is told once.
            if (callBack != null && !mCallBackList.Contains(callBack))
            {
                mCallBackList.Add(callBack);
            }
        }

        public void RemoveCallback(Action<string, LoaderEvent, object> callBack)
        {
            if (callBack != null && mCallBackList != null && mCallBackList.Contains(callBack))
            {
                mCallBackList.Remove(callBack);
            }
        }

        public void SetResData(byte[] bytes)
        {
            mContentData = bytes;

            if (mIsCache && bytes.Length > 0)
            {
                // Saved under the file name alone, e.g. loadUrl "ui/a.ab" is stored as "a.ab".
                string resName = Path.GetFileName(this.loadUrl);
                ResourceManager.Instance.SaveToCache(resName, bytes);
            }
        }

        public void SetAssetBundleData(object data)
        {
            mData = data;
        }

        /// <summary>
        /// Server downloads use the bytes from WWW; local text, bytes and textures are reread from
        /// disk unless the URL is inside a jar, where the WWW bytes already set are kept.
        /// </summary>
        private byte[] GetResData()
        {
            byte[] bytes = null;
            if (this.loadType == FileLoadType.res_inGameServer || this.loadType == FileLoadType.res_inOtherServer)
            {
                bytes = mContentData;
            }
            else if (this.fileType == FileType.res_text || this.fileType == FileType.res_bytes || this.fileType == FileType.res_texture2D)
            {
                if (fullLoadUrl.IndexOf("jar:", StringComparison.Ordinal) == -1)
                {
                    mContentData = ResourceManager.Instance.LoadFromLocalOrCache(this.loadType, fullLoadUrl);
                }
                bytes = mContentData;
            }
            return bytes;
        }

        public void ProgressHandler(float mProgress)
        {
            if (mCallBackList == null)
            {
                return;
            }

            foreach (Action<string, LoaderEvent, object> callBack in mCallBackList)
            {
                callBack(this.path, LoaderEvent.Progress, mProgress);
            }
        }

        public void LoadErrorHandler(string err)
        {
            if (mCallBackList == null)
            {
                return;
            }

            foreach (Action<string, LoaderEvent, object> callBack in mCallBackList)
            {
                callBack(this.path, LoaderEvent.Error, err);
            }
        }

        /// <summary>
        /// Local bundles get null bytes here; their data comes from SetAssetBundleData.
        /// </summary>
        public LoaderState PraseHandler()
        {
            if (!IsParse)
            {
                return LoaderState.Finish;
            }

            byte[] mBytes = GetResData();
            if (this.fileType == FileType.res_bytes)
            {
                mData = mBytes;
                mContentData = null;
                return LoaderState.Finish;
            }
            else if (this.fileType == FileType.res_text)
            {
                string content = Encoding.UTF8.GetString(mBytes, 0, mBytes.Length);
                // 65279 is U+FEFF, the byte order mark; it is dropped so the text starts with its
                // first real character.
                if (content.Length > 0 && content[0] == 65279)
                {
                    content = content.Substring(1);
                }
                mData = content;
                mContentData = null;
                return LoaderState.Finish;
            }
            else if (this.fileType == FileType.res_texture2D)
            {
                // The 1x1 size is only a start; LoadImage resizes the texture to the decoded PNG
                // or JPG.
                Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                texture.LoadImage(mBytes);
                mData = texture;
                mContentData = null;
                return LoaderState.Finish;
            }
            else if (this.fileType == FileType.res_assetBundle && mData != null)
            {
                mContentData = null;
                return LoaderState.Finish;
            }

            return LoaderState.Nothing;
        }

        public void CompleteHandler()
        {
            if (mCallBackList == null)
            {
                return;
            }

            // With IsParse set and no data, no callback is told and the list is kept, so a later
            // call can still complete. After a send the list is null, so repeat calls send
            // nothing.
            if (IsParse && mData == null)
            {
                return;
            }

            foreach (Action<string, LoaderEvent, object> callBack in mCallBackList)
            {
                callBack(this.path, LoaderEvent.Complete, mData);
            }
            mCallBackList = null;
        }

        /// <summary>
        /// Looks the file up by name in the local version info. Returns 0 when there is no info or
        /// no entry for the file, and that 0 becomes the version given to LoadFromCacheOrDownload.
        /// </summary>
        public int GetVersion()
        {
            int version = 0;
            UpdateManager.VerInfo info = UpdateManager.Instance.LocalInfo;

            if (info != null && info.FileMd5Lists != null)
            {
                string fileName = Path.GetFileName(this.loadUrl);
                if (fileName != null)
                {
                    ResInfo resInfo = null;
                    info.FileMd5Lists.TryGetValue(fileName, out resInfo);
                    if (resInfo != null)
                    {
                        version = resInfo.Md5;
                    }
                }
            }
            return version;
        }

        /// <summary>
        /// Drops the raw bytes and every callback, but leaves mData in place.
        /// </summary>
        public void Clear()
        {
            mContentData = null;
            if (mCallBackList != null)
            {
                mCallBackList.Clear();
                mCallBackList = null;
            }
        }
    }
}
