/*
 * Splits a list of PanjunInfoData into pages of three for a SwapController and keeps the arrow
 * buttons in step with the page shown. SetData rebuilds every page but reuses curIndex, so a
 * refresh stays on the page the controller last reported. Arrow clicks move the controller, and
 * its spring-start event reports the new index back.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Map;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UIPanjunSwapList : UIView
    {
        private const int ItemPerPage = 3;
        private ArrowsItem arrowsItem;
        private SwapController swapController;
        private int curIndex;
        private int total;

        public UIPanjunSwapList(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            arrowsItem = new ArrowsItem(FindChild("Arrows"), ArrowsItem.ArrowType.Gray);
            swapController = this.FindChildComponent<SwapController>("SwapController");
            arrowsItem.OnArrow += OnArrowClicked;
            swapController.OnSpringStarted += OnSpringStart;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            swapController.OnDestroy();
        }

        public void SetData(List<PanjunInfoData> panjunInfoDatas)
        {
            int count = panjunInfoDatas.Count;
            // Example: 7 entries give total 3 and the pages [0,1,2], [3,4,5] and [6]. The last
            // page may be short, and an empty list yields no pages.
            total = Mathf.CeilToInt((float) count/ItemPerPage);
            List<List<PanjunInfoData>> datas = new List<List<PanjunInfoData>>();
            int index = 0;
            for (int i = 0; i < total; i++)
            {
                List<PanjunInfoData> list = new List<PanjunInfoData>();
                for (int j = 0; j < ItemPerPage; j++)
                {
                    if (index < count)
                    {
                        list.Add(panjunInfoDatas[index]);
                        index++;
                    }
                }
                datas.Add(list);
            }
            swapController.Init(curIndex, datas,true);
            arrowsItem.RefreshArrows(curIndex, total);
        }

        /// <summary>
        /// curIndex is taken from the controller here rather than in OnArrowClicked, so swipes and
        /// arrow clicks both update it through the same path.
        /// </summary>
        private void OnSpringStart()
        {
            curIndex = swapController.CurIndex;
            arrowsItem.RefreshArrows(curIndex, total);
        }

        private void OnArrowClicked(bool isnext)
        {
            swapController.NextPage(isnext);
        }
    }
}
