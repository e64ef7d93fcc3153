/*
 * Runs a circular list of item views over a fixed set of slot positions. SetDataProvider creates
 * or reuses one MoveItem per entry in paths, binds the first data entries to them and places each
 * at its slot with the matching scale. Move rotates every item one slot per step, wrapping at both
 * ends. Active items are animated with iTween, each step is waited out before the next, and the
 * completion callback runs at the end. Depth is a slot's distance from the middle slot, and scales
 * needs at least as many entries as paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    class RoundList : MonoBehaviour
    {
        /// <summary>
        /// 路径
        /// </summary>
        public Vector3[] paths;

        /// <summary>
        /// 缩放比率
        /// </summary>
        public Vector3[] scales;


        public List<MoveItem> ItemList
        {
            get { return itemList; }
        }

        /// <summary>
        /// Number of slots, taken from paths.Length in SetDataProvider.
        /// </summary>
        private int visableSize;
        private int currentMoveIndex;
        /// <summary>
        /// 动态移动数据结构
        /// </summary>
        private List<MoveItem> itemList = new List<MoveItem>();
        /// <summary>
        /// Data for each slot, null where the source list is shorter than paths.
        /// </summary>
        private List<object> data = new List<object>();

        public void SetDataProvider<T, T1>(List<T> sourceData) where T1 : MoveItem, new()
        {
            data.Clear();
            // With no paths, the data is cleared but the existing items are left as they were.
            if (paths == null)
            {
                return;
            }

            //根据位置数量生成数据
            visableSize = paths.Length;

            int i = 0;
            for (; i < visableSize; i++)
            {
                // With 5 paths and 3 source entries, slots 3 and 4 get null data but stay active.
                data.Add(i < sourceData.Count ? (object)sourceData[i] : null);
                MoveItem moveItem;
                if (i >= itemList.Count)
                {
                    moveItem = (MoveItem)Activator.CreateInstance<T1>();
                    moveItem.Show(this.transform);
                    itemList.Add(moveItem);
                }
                else
                {
                    moveItem = itemList[i];
                }

                moveItem.IsActive = true;
                moveItem.ItemIndex = i;
                moveItem.Pos = i;
                moveItem.Depth = GetDepth(moveItem.Pos);
                moveItem.LocalPostion = paths[i];
                // The slot scale is multiplied by each item's own ScaleFactor.
                moveItem.ViewRoot.transform.localScale = scales[i] * moveItem.ScaleFactor;
                if (i < sourceData.Count)
                {
                    moveItem.Data = data[i];
                }
                else
                {
                    moveItem.Data = null;
                }
            }

            //隐藏剩余item
            for (; i < itemList.Count; i++)
            {
                itemList[i].IsActive = false;
            }
        }

        /// <param name="count">大于0向右滑动,小于0向左滑动</param>
        public void Move(int count, Action MoveComplete = null)
        {
            StartCoroutine(MoveStart(count, MoveComplete));
        }

        IEnumerator MoveStart(int count, Action MoveComplete = null)
        {
            var isRight = count > 0;
            var theTime = 0.2f;
            // One pass per step: with count -2 every item moves back one slot twice, 0.2 seconds
            // apart.
            for (int j = 0; j < Math.Abs(count); ++j)
            {
                for (int i = 0; i < visableSize; ++i)
                {
                    var item = itemList[i];
                    //修改当前位置
                    item.Pos += isRight ? 1 : -1;
                    if (item.Pos >= visableSize)
                    {
                        // With 5 slots, an item at slot 4 moving right goes to 0, and one at 0
                        // moving left goes to 4.
                        item.Pos = 0;
                    }
                    else if (item.Pos < 0)
                    {
                        item.Pos = visableSize - 1;
                    }

                    //修改Depth
                    item.Depth = GetDepth(item.Pos);

                    //停止tween
                    var tweens = item.ViewRoot.GetComponents<iTween>();
                    if (tweens != null)
                    {
                        // Removing iTween components left from an unfinished step means only the
                        // new tween drives the item, starting from wherever it currently is.
                        for (int index = tweens.Length - 1; index >= 0; --index)
                        {
                            Destroy(tweens[index]);
                        }
                    }

                    if (item.IsActive)
                    {
                        //移动到新位置
                        MoveTo(item, paths[item.Pos], scales[item.Pos] * item.ScaleFactor, theTime);
                    }
                    else
                    {
                        // Inactive items are placed at the new slot at once, without animation.
                        item.LocalPostion = paths[item.Pos];
                        item.ViewRoot.transform.localScale = scales[item.Pos] * item.ScaleFactor;
                    }
                }
                // The wait equals the tween time, so each step finishes before the next begins.
                yield return new WaitForSeconds(theTime);
            }
            if (MoveComplete != null)
            {
                MoveComplete();
            }
        }

        /// <summary>
        /// 运动过程
        /// </summary>
        private void MoveTo(MoveItem targetItem, Vector3 targetPos, Vector3 targetScale, float theTime)
        {
            // Position moves linearly in local space while scale eases in and out, both over the
            // same duration.
            var moveArgs = new Hashtable();
            //设置移动信息
            moveArgs.Add("position", targetPos);
            moveArgs.Add("easeType", iTween.EaseType.linear);
            moveArgs.Add("movetopath", true);
            moveArgs.Add("time", theTime);
            moveArgs.Add("looptype", iTween.LoopType.none);
            moveArgs.Add("isLocal", true);

            iTween.MoveTo(targetItem.ViewRoot, moveArgs);

            //设置缩放信息
            var scaleArgs = new Hashtable();
            scaleArgs.Add("scale", targetScale);
            scaleArgs.Add("easeType", iTween.EaseType.easeInOutQuad);
            scaleArgs.Add("time", theTime);
            scaleArgs.Add("isLocal", true);

            iTween.ScaleTo(targetItem.ViewRoot, scaleArgs);
        }

        /// <summary>
        /// 获取层级
        /// </summary>
        /// <returns></returns>
        private int GetDepth(int pos)
        {
            // With 5 slots the middle is 2, giving depths 2, 1, 0, 1, 2 from the first slot to the
            // last; how the value is used is up to OnDepth in a subclass.
            var middlePos = visableSize / 2;
            return Math.Abs(pos - middlePos);
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            foreach (var item in itemList)
            {
                // Running moves are stopped before the views are destroyed; the pool is then
                // emptied, while data and visableSize are kept.
                StopAllCoroutines();
                item.Destroy();
            }
            itemList.Clear();
        }
    }

    /// <summary>
    /// Base class for RoundList items: setting Data, Depth or Pos stores the value and then calls
    /// the matching virtual hook, so subclasses react to each change.
    /// </summary>
    class MoveItem : UIView
    {
        /// <summary>
        /// The slot the item was given in SetDataProvider; Pos changes as the item moves, while
        /// ItemIndex stays the same.
        /// </summary>
        public int ItemIndex;

        private int pos;

        public float ScaleFactor = 1f;

        private object mData;

        private int depth;

        public object Data
        {
            get { return this.mData; }
            set { this.mData = value; OnData(); }
        }

        public int Depth
        {
            get { return depth; }
            set { depth = value; OnDepth(); }
        }

        public int Pos
        {
            get { return pos; }
            set { pos = value; OnPos(); }
        }

        protected virtual void OnData()
        {
        }

        protected virtual void OnDepth()
        {
        }

        protected virtual void OnPos()
        {
        }
    }
}
