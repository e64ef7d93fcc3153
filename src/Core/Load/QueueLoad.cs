/*
 * Loads a list of asset-bundle paths as one batch through ResourceManager. It merges their
 * per-file events into an overall progress value and a single completion call. AddCallBack comes
 * first because it also creates the lists, then SetLoadList, then Load. While a batch is working,
 * the list cannot change and Load does nothing. The final completion reports Error if any file
 * failed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Utils;

namespace Assets.Scripts.Core.Load
{
    public class QueueLoad
    {
        private List<string> downList;       //下载队列
        private Action<string, LoaderEvent, object> singleCallBack;
        private Action<LoaderEvent> commpleteCallBack;
        private Action<float> progressCallBack;

        private int curLoadedNum;    //当前已经下载数
        private int loadedTotal;   //需要下载总数
        private bool isWorking;
        private bool hasError;
        /// <summary>
        /// Paths already counted in the current batch.
        /// </summary>
        private HashSet<string> doneList = new HashSet<string>();

        /// <summary>
        /// Latest progress per path, summed to give overall progress.
        /// </summary>
        private Dictionary<string, float> progressList;

        public QueueLoad()
        {
        }

        /// <summary>
        /// Replaces any earlier callbacks and resets the list to empty, so it must come before
        /// SetLoadList.
        /// </summary>
        public void AddCallBack(Action<string, LoaderEvent, object> singleCallBack, Action<LoaderEvent> commpleteCallBack, Action<float> progressCallBack)
        {
            this.singleCallBack = singleCallBack;
            this.commpleteCallBack = commpleteCallBack;
            this.progressCallBack = progressCallBack;
            downList = new List<string>();
            progressList = new Dictionary<string, float>();
        }

        /// <summary>
        /// isLocal chooses ResourceManager.LoadRes or LoadWebUrl. With an empty list the complete
        /// callback fires at once and no batch starts.
        /// </summary>
        public void Load(bool isParse = true, bool isInApp = false, bool isLocal = true)
        {
            if (isWorking)
            {
                return;
            }
            if (downList.Count == 0)
            {
                if (commpleteCallBack != null)
                {
                    commpleteCallBack(LoaderEvent.Complete);
                }
                return;
            }
            hasError = false;
            doneList.Clear();
            isWorking = true;
            foreach (var mPath in downList)
            {             
                if (isLocal)
                {
                    ResourceManager.Instance.LoadRes(mPath, FileType.res_assetBundle, LoadCallBack, isParse, isInApp);
                }
                else
                {
                    ResourceManager.Instance.LoadWebUrl(mPath, FileType.res_assetBundle, LoadCallBack, true, isParse);
                }
            }
        }

        //加载结束回调
        private void LoadCallBack(string path, LoaderEvent eventType, object data)
        {
            if (singleCallBack != null)
            {
                singleCallBack(path, eventType, data);
            }

            if (eventType == LoaderEvent.Progress)
            {
                if (progressCallBack != null)
                {
                    if (progressList.ContainsKey(path))
                    {
                        progressList[path] = (float)data;
                    }
                    else
                    {
                        progressList.Add(path, (float)data);
                    }

                    float sum = 0;
                    foreach (var item in progressList)
                    {
                        // Each file adds its share of a 0-100 scale. With 4 files at 0.5, 1, 0 and
                        // 0.25, the sum is 12.5 + 25 + 0 + 6.25 = 43.75.
                        sum += item.Value / loadedTotal * 100;
                    }
                    progressCallBack(sum);
                }
            }
            else if (eventType == LoaderEvent.Complete || eventType == LoaderEvent.Error)
            {
                // A file counts once: a timeout reports Error and retries, so more events for the
                // same path may follow.
                if (!doneList.Add(path))
                {
                    return;
                }
                if (eventType == LoaderEvent.Error)
                {
                    hasError = true;
                }
                curLoadedNum++;
                if (progressCallBack != null)
                {
                    // Complete progress uses the same 0-100 scale as Progress events.
                    progressCallBack((float)curLoadedNum / (float)loadedTotal * 100);
                }
                Logger.Log(curLoadedNum + ":" + loadedTotal);
                // Working clears once every file has completed or failed.
                if (curLoadedNum == loadedTotal)
                {
                    if (commpleteCallBack != null)
                    {
                        commpleteCallBack(hasError ? LoaderEvent.Error : LoaderEvent.Complete);
                    }
                    isWorking = false;
                }
            }
        }

        //设置加载列表
        public void SetLoadList(List<string> list)
        {
            // Ignored while working and for a null list.
            if (isWorking)
            {
                return;
            }

            if (list != null)
            {
                // The counters reset here and not in Load, so call this before each new batch. The
                // caller's list object is kept, not copied.
                curLoadedNum = 0;
                loadedTotal = list.Count;
                downList = list;
            }
        }
    }
}
