/*
 * Drives one ResItem's download through a WWW request that is polled every frame. LoadStart opens
 * the request. Loading reports progress and, when done, hands bytes or an AssetBundle to the item.
 * Parse then lets the item build its result, fires completion and releases everything once the
 * item returns Finish. Loading needs LoadStart to have run, and Parse is meant for after Loading
 * returns Loaded.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game.Config.App;

namespace Assets.Scripts.Core.Load
{
    public class Loader
    {
        private ResItem mResItem;
        private WWW www;
        private float mTimer;
        private float mProgress;

        public Loader(ResItem mItem)
        {
            mResItem = mItem;
        }

        public ResItem ResItem
        {
            get { return mResItem; }
        }

        public void LoadStart()
        {
            string tmp_loadpath = mResItem.fullLoadUrl.Contains("://") ? mResItem.fullLoadUrl : string.Format("file:///{0}", mResItem.fullLoadUrl);
            // Server loads and text files use a plain WWW so their bytes can be read. Other items
            // go through Unity's bundle cache keyed by GetVersion, so a changed version number
            // forces a fresh download.
            if (this.ResItem.LoadType == FileLoadType.res_inGameServer || this.ResItem.LoadType == FileLoadType.res_inOtherServer
                 ||
                this.ResItem.FileType == FileType.res_text)
            {
                www = new WWW(tmp_loadpath);
            }
            else
            {
                www = WWW.LoadFromCacheOrDownload(tmp_loadpath, this.ResItem.GetVersion());
            }
            mTimer = 0;
        }

        public LoaderState Loading()
        {
            // Progress is reported only when it moves forward, plus once more on completion.
            if (www.isDone || www.progress > mProgress)
            {
                mProgress = www.progress;
                mResItem.ProgressHandler(mProgress);
            }

            if (www.isDone)
            {
                if (!string.IsNullOrEmpty(www.error))
                {                  
                    mResItem.LoadErrorHandler(www.error);                   
                    return LoaderState.Error;
                }

                if (this.ResItem.LoadType == FileLoadType.res_inGameServer || this.ResItem.LoadType == FileLoadType.res_inOtherServer
                 ||
                this.ResItem.FileType == FileType.res_text)
                {              
                    mResItem.SetResData(www.bytes);
                }
                else
                {
                    mResItem.SetAssetBundleData(www.assetBundle);
                }
                return LoaderState.Loaded;
            }

            // Timeout counts accumulated frame time: 180 seconds, or 1800 with extend packages. On
            // timeout the request restarts, which also resets the timer, and an error is reported
            // while loading carries on.
            var maxtime = AppSetting.IsLoadExtendsPackage ? LoadConfig.DEADTH_LINK_TIME * 10 : LoadConfig.DEADTH_LINK_TIME;
            if (mTimer >= maxtime)
            {
                LoadStart();//超时再次重新加载
                mResItem.LoadErrorHandler("load time out");
            }

            mTimer += Time.deltaTime;
            return LoaderState.Nothing;
        }

        /// <summary>
        /// Returns Nothing while the item is not ready, such as a bundle whose data is still null,
        /// so callers repeat it. After Finish the loader holds no item, and ResItem returns null.
        /// </summary>
        public LoaderState Parse()
        {    
            LoaderState result = mResItem.PraseHandler();
            if (result == LoaderState.Finish)
            {             
                mResItem.CompleteHandler();
                Clear();
            }
            return result;
        }

        /// <summary>
        /// Also empties the item's callback list, so the item sends no further events.
        /// </summary>
        public void Clear()
        {
            if (mResItem != null)
            {
                mResItem.Clear();
                mResItem = null;
            }

            if (www != null)
            {
                www.Dispose();
                www = null;
            }
            mTimer = 0;
            mProgress = 0;
        }
    }
}
