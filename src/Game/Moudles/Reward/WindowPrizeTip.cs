/*
 * Shows a short-lived prize tip on the tip layer. OpenPrizeTip packs the data into a DataParam,
 * hides the previous tip it created and shows a new window instance; hiding destroys a tip, so
 * each instance is used once. OnShow fills the labels, restarts the auto-hide timer and replays
 * the slide tween. Only when the tween finishes does it build the prize tiles, from a reward id
 * and index pair, a reward list, or a value handed to DropInfosDisplay.Data.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Reward
{
    public class WindowPrizeTip : UIWindow
    {
        private DropInfosDisplay prizes;
        private UILabel titleLbl;
        private UILabel descLbl;
        private TweenPosition tweenPosition;
        private float autoHideTime = 2f;
        private UIWidget dragArea;
        /// <summary>
        /// The most recent tip opened through OpenPrizeTip, hidden before the next one is created
        /// so a new call replaces it.
        /// </summary>
        private static WindowPrizeTip lasTip;

        public WindowPrizeTip()
        {
            base.Load("Reward/Window_PrizeTip", null);
        }

        public static void OpenPrizeTip(object mdata, string title = "", string desc = null)
        {
            if (desc == null)
            {
                // A null desc falls back to the common "getRewards" text; an empty string is kept
                // as given.
                desc = Lang.GetValue(MoudleName.common, "getRewards");
            }
            DataParam param = new DataParam {
                WData = mdata,
                Desc = desc,
                Title = title
            };
            if (lasTip != null)
            {
                lasTip.Hide();
            }
            WindowPrizeTip tip = new WindowPrizeTip();
            tip.Show(LayerManager.Instance.GetLayerContainer(GameLayerType.TipLayer), param, null, null);
            tip.Layer = GameLayerType.TipLayer;
            lasTip = tip;
        }

        protected override void OnHide()
        {
            base.OnHide();
            StopAllCoroutines();
            // Hiding also destroys the window, which is why OpenPrizeTip builds a fresh instance
            // every time.
            Destroy();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ClearLabelContent();
            // Tiles here are built with isEnable false, so their colliders are off and the tiles
            // take no clicks.
            prizes = new DropInfosDisplay(FindChild("Prizes"), true, true, RewardStyle.Normal, 0x6c, true, false);
            titleLbl = FindChildComponent<UILabel>("Label_Title");
            descLbl = FindChildComponent<UILabel>("Label_Desc");
            dragArea = FindChildComponent<UIWidget>("DragArea");
            AddChildMouseClickEvent("IconButton_Exit", new EventHandler<EventArgs>(OnClose));
            AddMouseClickEvent(ViewRoot, new EventHandler<EventArgs>(OnClose));
            tweenPosition = FindChildComponent<TweenPosition>("Tweener");
        }

        public void SetAutoHide(float time)
        {
            autoHideTime = time;
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data != null)
            {
                tweenPosition.ResetToBeginning();
                tweenPosition.PlayForward();
                StopAllCoroutines();
                StartCoroutine(DoAutoHide());
                DataParam param = Data as DataParam;
                titleLbl.text = param.Title;
                descLbl.text = param.Desc;
                object wData = param.WData;
                int[] args = wData as int[];
                prizes.Clear();
                // prizes.Clear runs before this, so the grid stays empty while the tween plays and
                // the tiles appear only once it finishes. Data that is neither int[] nor a reward
                // list goes to Data, which takes a DropInfoData list or a boxed reward id.
                EventDelegate @delegate = new EventDelegate(delegate {
                    if (args != null)
                    {
                        // An int[] is read as {reward template id, index into that template's
                        // Rewards}; for example {id, 2} shows only the third reward.
                        int rewardId = args[0];
                        int index = args[1];
                        List<RewardInfo> rewards = RewardManager.Instance.GetRewardTemplateById(rewardId).Rewards;
                        RewardInfo item = rewards[index];
                        prizes.ShowDrops(new List<RewardInfo> { item });
                    }
                    else if (wData is List<RewardInfo>)
                    {
                        List<RewardInfo> rewards = wData as List<RewardInfo>;
                        prizes.ShowDrops(rewards);
                    }
                    else
                    {
                        prizes.Data = wData;
                    }
                    int tileCount = prizes.Grid.transform.childCount;
                    // The drag area turns on once the grid holds four or more children. This reads
                    // Grid, so the "Prizes" object needs a UIGrid rather than a UITable.
                    dragArea.gameObject.SetActive(tileCount >= 4);
                });
                tweenPosition.SetOnFinished(@delegate);
            }
        }

        private IEnumerator DoAutoHide()
        {
            yield return new WaitForSeconds(autoHideTime);
            Hide();
        }

        public class DataParam
        {
            public string Title;
            public string Desc;
            public object WData;
        }
    }
}
