/*
 * Scrolling list of arena fighters that reuses a fixed pool of items. OnInitComponents builds
 * ARENA_FIGHTERS_NUM items stacked 180 units apart. SetData activates one item per fighter, hides
 * the rest, sets the scroll limit and jumps to the player's row. The player's item is remembered
 * so the ARENA_PLAY_REPLACE_ANIM notification can animate it.
 */
using Assets.Scripts.Game.Message.Data;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;


namespace Assets.Scripts.Game.Moudles.Arena
{
    public class ArenaFightList : UIWindow
    {
        private UIPanel panel;
        private UIScrollView scrollView;
        private float maxPosY;
        private Transform itemsParent;

        private List<UIArenaItem> arenaItems;

        private const int itemHeight = 180;

        private UIArenaItem mineUiArenaItem;

        public ArenaFightList(GameObject root)
        {
			ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            scrollView = FindChildComponent<UIScrollView>("ArenaScrollView");
			scrollView.CheckBound = true;
            itemsParent = FindChild("Items").transform;

            panel = scrollView.panel;
            panel.clipping = UIDrawCall.Clipping.None;
            
            arenaItems = new List<UIArenaItem>();
            for (int i = 0; i < ArenaConstent.ARENA_FIGHTERS_NUM; i++ )
            {
                UIArenaItem arenaItem = new UIArenaItem();
                arenaItem.scrollView = scrollView;
                arenaItem.Show(itemsParent);
                arenaItem.LocalPostion = new Vector3(0, -i * itemHeight, 0);

                arenaItems.Add(arenaItem);
            }

            NotificationManager.Instance.Subscribe(NotificationType.ARENA_PLAY_REPLACE_ANIM, PlayReplaceAnim);
        }

        private void ScrollScreenToShowMyself(int myselfIndex)
        {
            // Scrolls so the row above the player's sits at the top, clamped to 0..maxPosY; index
            // 5 gives y 720, and index 0 or 1 gives 0. SetData sets maxPosY before calling this.
            Vector3 top = itemHeight * (myselfIndex - 1) * Vector3.up;
            top.y = Mathf.Clamp(top.y, 0, maxPosY);
            panel.transform.localPosition = top;
        }

        public void SetData(List<ArenaFighterData> datas, int myselfIndex)
        {
            int len = datas.Count;
            // h is 90% of the screen height minus the screen width scaled by 720/1280. A 1280x720
            // screen gives 648 - 720 = -72, so 22 fighters give maxPosY 180*19 + 72 = 3492.
            float h = Screen.height * 0.90f - Screen.width * 720 / 1280f;
            maxPosY = itemHeight * (len - 3) - h;
            ScrollScreenToShowMyself(myselfIndex);
            scrollView.SetRange(0, (int)maxPosY);

            // Reset first so that, if no item reports IsMine, the replace animation plays on
            // nothing.
            mineUiArenaItem = null;
            for (int i = 0; i < ArenaConstent.ARENA_FIGHTERS_NUM; i++)
            {
                var arenaItem = arenaItems[i];
                // Fighters beyond the pool size are not shown.
                if (i < len)
                {
                    arenaItem.IsActive = true;
                    arenaItem.SetData(datas[i], i, (int)maxPosY);
                    if (arenaItem.IsMine)
                        mineUiArenaItem = arenaItem;
                }
                else
                {
                    arenaItem.IsActive = false;
                }
            }
        }

        private void PlayReplaceAnim(MessageObject eb)
        {
            if (mineUiArenaItem != null) mineUiArenaItem.ShowReplaceAnim();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            mineUiArenaItem = null;
            NotificationManager.Instance.UnSubscribe(NotificationType.ARENA_PLAY_REPLACE_ANIM, PlayReplaceAnim);
        }
    }
}
