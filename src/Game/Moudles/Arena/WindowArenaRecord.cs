/*
 * Runs a sequence of up to five arena clear requests and lists their results. OnData stores the
 * character uuid, and OnShow resets the counters and sends the first CG_ARENA_CLEAR. Each
 * GC_ARENA_CLEAR_RESULT reply adds a record and, while fewer than five replies have arrived,
 * schedules the next request after half a second. OnHide sets isCanceled so later replies are
 * ignored. The two close handlers empty the record list.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.MainPlayer;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class WindowArenaRecord : UIWindow
    {
        private const int FiveTimes = 5;
        private const float IntervalTime = 0.5f;
        private UILabel Label_Title;
        private UIScrollView scrollView;
        private UIGrid grid;
        private UIList recordList;
        private SimpleButton ButtonFightFinish;
        /// <summary>
        /// Created once on the first OnShow. Only OnClose and OnClearFinished empty it, so hiding
        /// the window another way keeps old records.
        /// </summary>
        private List<ArenaClearData> arenaClearDatas;
        private BtnColorGrayControl finishedGrayControl;
        /// <summary>
        /// Replies handled since the last OnShow, which decides whether another request is sent.
        /// </summary>
        private int clearCount;
        private long charUuid;
        /// <summary>
        /// Set in OnHide and cleared in OnShow, so replies arriving after a hide only turn off
        /// loading.
        /// </summary>
        private bool isCanceled;

        public WindowArenaRecord()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.Label_Title = base.FindChildComponent<UILabel>("Label_Title", null);
            this.Label_Title.text = Lang.GetValue(MoudleName.arena, "arenaFightRecord", new object[0]);
            this.ButtonFightFinish = base.FindChildComponent<SimpleButton>("ButtonFightFinish", null);
            this.ButtonFightFinish.Label = Lang.GetValue(MoudleName.arena, "arenaFightFinish", new object[0]);
            base.AddChildMouseClickEvent("Sprite_Exit", new EventHandler<EventArgs>(this.OnClose));
            this.recordList = base.FindChildComponent<UIList>("RecordList", null);
            // The list uses UIArenaClearRecordItem as its row type.
            this.recordList.Initialize<UIArenaClearRecordItem>(5);
            this.scrollView = this.recordList.GetComponentInChildren<UIScrollView>();
            this.grid = this.recordList.GetComponentInChildren<UIGrid>();
            NotificationManager.Instance.Subscribe(NotificationType.GC_ARENA_CLEAR_RESULT, new NotificationManager.MsgCallback(this.OnGCArenaClearHander));
            this.finishedGrayControl = base.FindChildComponent<BtnColorGrayControl>("ButtonFightFinish", null);
            UIView.AddMouseClickEvent(this.finishedGrayControl.gameObject, new EventHandler<EventArgs>(this.OnClearFinished));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ARENA_CLEAR_RESULT, new NotificationManager.MsgCallback(this.OnGCArenaClearHander));
        }

        /// <summary>
        /// The boxed payload values must match the cast types exactly: a byte for Win and ints for
        /// Exp, Silver and Honor. Otherwise unboxing throws InvalidCastException.
        /// </summary>
        private void OnGCArenaClearHander(MessageObject eb)
        {
            base.SetLoading(false, 5, true, false);
            if (!this.isCanceled)
            {
                object[] msgValue = (object[]) eb.MsgValue;
                // CurIndex is the count before adding, so records are numbered from 0.
                ArenaClearData clearData = new ArenaClearData {
                    Win = (byte) msgValue[0],
                    Exp = (int) msgValue[1],
                    Silver = (int) msgValue[2],
                    Honor = (int) msgValue[3],
                    DropInfo = (DropInfoData) msgValue[4],
                    CurIndex = this.arenaClearDatas.Count
                };
                this.AddNewDataToList(clearData);
                // The finish button is enabled once five records exist or CHARACTER_ENDURANCE is
                // below 2.
                this.finishedGrayControl.IsEnabled = (this.arenaClearDatas.Count == 5) || (PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENDURANCE) < 2);
                this.clearCount++;
                // Example: after the third reply clearCount is 3, so the next request goes out 0.5
                // s later. After the fifth reply clearCount is 5 and nothing more is sent.
                if (this.clearCount < 5)
                {
                    // Stopping running coroutines first keeps at most one pending request.
                    base.StopAllCoroutines();
                    base.StartCoroutine(this.DoSendClear());
                }
            }
        }

        private void AddNewDataToList(ArenaClearData clearData)
        {
            if (this.arenaClearDatas.Count == 0)
            {
                base.SetLoading(false, 5, true, false);
            }
            this.arenaClearDatas.Add(clearData);
            // With one or two records the content is pinned to the top. After that it is pinned to
            // the bottom, which keeps the newest rows in view.
            this.scrollView.contentPivot = (this.arenaClearDatas.Count <= 2) ? UIWidget.Pivot.Top : UIWidget.Pivot.Bottom;
            this.recordList.transform.gameObject.SetActive(true);
            this.recordList.SetDataProvider<ArenaClearData>(this.arenaClearDatas, false, true);
            // NGUI applies repositionNow on a later update, so the scroll position is reset now
            // and once more 0.1 s later.
            this.grid.repositionNow = true;
            this.scrollView.ResetPosition();
            GameUtils.DelayExcute(0.1f, delegate {
                this.scrollView.ResetPosition();
            });
        }

        private IEnumerator DoSendClear()
        {
            yield return new WaitForSeconds(0.5f);
            ArenaCGMessage.CG_ARENA_CLEAR(this.charUuid);
        }

        /// <summary>
        /// StartCacheData here pairs with ShowLevelUp in OnHide.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            WindowMainPlayerLevelUp.StartCacheData();
            this.isCanceled = false;
            if (this.arenaClearDatas == null)
            {
                this.arenaClearDatas = new List<ArenaClearData>();
            }
            this.clearCount = 0;
            base.SetLoading(true, 5, true, false);
            // The first request is sent at once. Later ones come from DoSendClear.
            ArenaCGMessage.CG_ARENA_CLEAR(this.charUuid);
        }

        protected override void OnHide()
        {
            base.OnHide();
            this.isCanceled = true;
            WindowMainPlayerLevelUp.ShowLevelUp(true, null);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data must be a boxed long. Any other type makes this unboxing throw.
            this.charUuid = (long) base.Data;
        }

        /// <summary>
        /// Both handlers empty the records and hide the list before hiding, so the next show starts
        /// empty.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            this.arenaClearDatas.Clear();
            this.recordList.transform.gameObject.SetActive(false);
            base.Hide();
        }

        private void OnClearFinished(object sender, EventArgs e)
        {
            this.arenaClearDatas.Clear();
            this.recordList.transform.gameObject.SetActive(false);
            base.Hide();
        }
    }
}
