/*
 * Loads game resources through a three-stage pipeline that Update drives once per frame. Requests
 * from LoadRes and LoadWebUrl become Loader objects in waitList. Loaders then move into downList
 * while downloading, with at most four at once, and into parseList once loaded, where they are
 * parsed one at a time. LoadRes remembers each item it creates in mResItemDic by path, so later
 * requests for the same path reuse the existing ResItem instead of queuing again. Init must run
 * before any load call, because it creates the collections and sets the in-app and cache roots
 * that the cache file helpers combine paths with.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using static CSS;



namespace Assets.Scripts.Core.Load
{

    //==========================================================================
    /// <summary>
    /// 文件管理器
    /// </summary>
    public class ResourceManager : BaseManager
    {


        /// <summary>
        /// 文件词典 key:fileName
        /// </summary>
        Dictionary<string, ResItem> mResItemDic;

        /// <summary>
        /// 下载队列
        /// </summary>
        Queue<Loader> waitList;

        /// <summary>
        /// 正在下载队列
        /// </summary>
        List<Loader> downList;

        /// <summary>
        /// 文件解析
        /// </summary>
        List<Loader> parseList;


        //单例 文件管理器
        public static ResourceManager Instance
        {
            get { return SingletonProvider<ResourceManager>.Instance; }
        }

        /// <summary>
        /// Each collection is created only when it is null, so calling Init again keeps queued
        /// loaders and remembered items; the URL roots are reassigned every time.
        /// </summary>
        public override void Init()
        {
            if (mResItemDic == null)
            {
                mResItemDic = new Dictionary<string, ResItem>();
            }

            if (waitList == null)
            {
                waitList = new Queue<Loader>();
            }

            if (downList == null)
            {
                downList = new List<Loader>();
            }

            if (parseList == null)
            {
                parseList = new List<Loader>();
            }

            LoadConfig.InAppUrl = Application.streamingAssetsPath;
            // Cached files live in the "sgvercache" folder under the persistent data path;
            // SaveToCache, SaveTextToCache and DeleteCache resolve their relative paths against
            // this root.
            LoadConfig.CacheUrl = Path.Combine(Application.persistentDataPath, "sgvercache");
            Debug.Log(LoadConfig.InAppUrl + "--" + LoadConfig.CacheUrl + "--" + Caching.maximumAvailableDiskSpace);
        }


        //主循环
        public override void Update()
        {
            // Guards against Update running before Init has created the collections.
            if (downList == null || waitList == null || parseList == null)
            {
                return;
            }

            //下载文件
            if (downList.Count < 4 && waitList.Count > 0)
            {
                // At most one loader is started per frame, and only while fewer than four are
                // downloading, so a burst of requests ramps up over several frames.
                Loader loader = waitList.Dequeue();
                loader.LoadStart();
                downList.Add(loader);
            }
            //监听下载
            List<Loader> finishList = new List<Loader>();
            // Finished and failed loaders are collected first and removed afterwards, because
            // removing from downList while enumerating it would throw.
            foreach (Loader loader in downList)
            {
                LoaderState state = loader.Loading();
                if (state == LoaderState.Loaded)
                {
                    finishList.Add(loader);
                    parseList.Add(loader);
                }
                else if (state == LoaderState.Error) //出现错误,加载失败,移除
                {
                    // A failed loader leaves downList without entering parseList, so it is never
                    // parsed.
                    finishList.Add(loader);

                }

            }
            //清理已完成的下载,,加载失败的清理
            foreach (Loader loader in finishList)
            {
                downList.Remove(loader);
            }


            //解析队列
            finishList = new List<Loader>();
            // Parsing walks parseList in order and stops at the first loader that reports Slow or
            // Finish, so at most one loader completes per frame; any other state lets the walk
            // continue to the next loader.
            foreach (Loader loader in parseList)
            {
                LoaderState state = loader.Parse();
                //一次处理太多可能掉帧
                if (state == LoaderState.Slow)
                {
                    break;
                }
                else if (state == LoaderState.Finish)
                {
                    finishList.Add(loader);
                    break;
                }
            }

            foreach (Loader loader in finishList)
            {
                parseList.Remove(loader);
            }

        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override void Destroy()
        {
            // Only the contents are cleared and the collections are kept, so Update keeps running
            // over empty lists and new loads can be requested without calling Init again.
            if (mResItemDic != null)
            {
                mResItemDic.Clear();
            }

            if (waitList != null)
            {
                waitList.Clear();
            }

            if (downList != null)
            {
                downList.Clear();
            }

            if (parseList != null)
            {
                parseList.Clear();
            }
        }

        #region 加载
        /// <summary>
        /// 文件加载
        /// </summary>
		/// <param name="path"> file name(not url) </param>
        /// <param name="fileType">文件类型</param>
        /// <param name="callBack">call back</param>
        /// <param name="isParse">对于crunch类型的Text文件或者Json文件，isParse默认设置为true</param>
        /// <param name="isInApp">是否加载本地文件</param>
        public void LoadRes(string path, FileType fileType, Action<string, LoaderEvent, object> callBack, bool isParse = true, bool isInApp = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            //是否加载过
            ResItem resItem = null;

            // A path already in the dictionary, whether still loading or finished, gets the new
            // callback appended and CompleteHandler invoked at once instead of being queued again.
            if (mResItemDic.TryGetValue(path, out resItem))
            {
                resItem.AddCallBack(callBack);
                resItem.CompleteHandler();
                return;
            }

            //创建,有些资源会从缓存中读取，需要处理
            resItem = ResItem.GetResItem(fileType, path, callBack, true, isInApp);
            if (resItem == null)
            {
                return;
            }

            resItem.IsParse = isParse;
            // The item is registered before its download starts, so duplicate requests made while
            // it is still in flight take the branch above; that lookup also keeps Add from ever
            // seeing the same path twice.
            mResItemDic.Add(path, resItem);
            // Only the in-app, in-cache and game-server load types enqueue a Loader; an item with
            // any other LoadType stays in the dictionary without one.
            switch (resItem.LoadType)
            {
                case FileLoadType.res_inApp:
                case FileLoadType.res_inCache:
                    waitList.Enqueue(new Loader(resItem));
                    break;
                case FileLoadType.res_inGameServer:
                    waitList.Enqueue(new Loader(resItem));
                    break;
            }

        }


        /// <summary>
        /// /// <param name="callBack">call back</param>
        /// </summary>
        /// <param name="path">full web url</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="callBack">call back</param>
        /// <param name="isParse">对于crunch类型的Text文件或者Json文件，isParse默认设置为true</param>
        public void LoadWebUrl(string path, FileType fileType, Action<string, LoaderEvent, object> callBack, bool isCache = false, bool isParse = true)
        {
            Assets.Scripts.Core.Utils.Logger.Log(path);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Web URLs are not stored in mResItemDic, so a request merges with an earlier one only
            // while that one is waiting, downloading or parsing; once it has left parseList, the
            // same URL is fetched again.
            if (!IsNotFinished(path, callBack))
            {
                ResItem item = new ResItem(fileType, path, callBack, isCache);
                item.LoadType = FileLoadType.res_inOtherServer;
                item.loadUrl = path;
                // The query suffix is the local time in yyyyMMddHHmmss format, so requests made in
                // different seconds get distinct full URLs, while loadUrl keeps the bare path.
                item.fullLoadUrl = path + "?v=" + DateTime.Now.ToString("yyyyMMddHHmmss");
                item.IsParse = isParse;
                waitList.Enqueue(new Loader(item));
            }
        }

        /// <summary>
        /// Searches waitList, then downList, then parseList for a loader with the same path; the
        /// first match gets the callback appended, and true means the request is already in
        /// progress.
        /// </summary>
        private bool IsNotFinished(string path, Action<string, LoaderEvent, object> callBack)
        {
            foreach (Loader loader in this.waitList)
            {
                if (loader.ResItem.path.Equals(path))
                {
                    loader.ResItem.AddCallBack(callBack);
                    return true;
                }
            }

            foreach (Loader loader in this.downList)
            {
                if (loader.ResItem.path.Equals(path))
                {
                    loader.ResItem.AddCallBack(callBack);
                    return true;
                }
            }

            foreach (Loader loader in this.parseList)
            {
                if (loader.ResItem.path.Equals(path))
                {
                    loader.ResItem.AddCallBack(callBack);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 删除已经加载的元素（缓存）
        /// </summary>
        /// <param name="path">全地址</param>
        public void DeleteCacheItem(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Only the in-memory entry is removed, so the next LoadRes for this path creates and
            // queues a new item; cache files on disk and loaders already in the queues are left as
            // they are.
            if (mResItemDic.ContainsKey(path))
            {
                mResItemDic.Remove(path);
            }
        }

        #endregion


        //文件系统
        #region 文件加载

        /// <summary>
        /// 文件系统,,需要解密时,重写Decrypt方法
        /// </summary>
        /// <param name="loadType"></param>
        /// <param name="loadUrl"></param>
        /// <returns></returns>
        public byte[] LoadFromLocalOrCache(FileLoadType loadType, string loadUrl)
        {

            // The whole file is read into one array sized from the stream length and passed
            // through Decrypt before it is returned.
            using (Stream s = File.OpenRead(loadUrl))
            {
                byte[] b = new byte[s.Length];
                s.Read(b, 0, (int)s.Length);
                this.Decrypt(b);
                return b;
            }
        }

        /// <summary>
        /// 解密,,这里暂空
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private byte[] Decrypt(byte[] b)
        {
            return b;
        }

        #endregion




        public void SaveToCache(string loadUrl, byte[] data)
        {
			// When the app ships with full resources, nothing is written to the cache folder.
			if (AppManager.Instance.AppSetting.IsFullResApp)
				return;

            // loadUrl is treated as a path relative to the cache root set in Init, and missing
            // parent folders are created before writing.
            string path = Path.Combine(LoadConfig.CacheUrl, loadUrl);

            string dicPath = Path.GetDirectoryName(path);

            try
            {
                if (null != dicPath && !Directory.Exists(dicPath))
                {
                    Directory.CreateDirectory(dicPath);
                }

                // File.Create truncates an existing file, so a re-saved resource replaces the old
                // cached copy.
                using (FileStream fs = File.Create(path))
                {
                    fs.Write(data, 0, data.Length);
                }
            }
            catch (Exception)
            {
                // Any exception, not only a full disk, shows the same "Disk Full!" bubble and
                // abandons the write.
                TipManager.Instance.Bubble("Disk Full!", null, Styles.STYLE_GREEN_TIP_Label, null);
            }
        }

        public void SaveTextToCache(string loadUrl, string content)
        {
			if (AppManager.Instance.AppSetting.IsFullResApp)
				return;

            string path = Path.Combine(LoadConfig.CacheUrl, loadUrl);

            string dicPath = Path.GetDirectoryName(path);

            try
            {
                if (null != dicPath && !Directory.Exists(dicPath))
                {
                    Directory.CreateDirectory(dicPath);
                }

                // Text is written as UTF-8 and overwrites any existing file at that path.
                File.WriteAllText(path, content, Encoding.UTF8);
            }
            catch (Exception)
            {
                TipManager.Instance.Bubble("Disk Full!", null, Styles.STYLE_GREEN_TIP_Label, null);
            }
        }

        public void DeleteCache(string loadUrl)
        {
			if (AppManager.Instance.AppSetting.IsFullResApp)
				return;

            try
            {
                string path = Path.Combine(LoadConfig.CacheUrl, loadUrl);
                // The same relative path may name a folder or a file; a folder is deleted with all
                // its contents, and both checks run so either kind is removed.
                if (Directory.Exists(path))
                {
                    Debug.Log("DeleteCache Dir:" + path);
                    Directory.Delete(path, true);
                }
                if (File.Exists(path))
                {
                    Debug.Log("DeleteCache File:" + path);
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
                // Failures are only logged, so callers get no sign that the delete did not happen.
                Debug.Log("delete Error");
            }
        }

    }


}
