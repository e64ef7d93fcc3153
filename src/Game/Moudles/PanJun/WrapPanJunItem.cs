/*
 * Fills one wrapped list row with a grid of UIPanJunItem views built from a List<PanjunInfoData>,
 * and hides the row when the data is null or of any other type. Views are pooled in panJunItems.
 * Existing views are reused and shown, missing ones are created under this transform, and extras
 * are hidden. The grid is then asked to reposition.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class WrapPanJunItem : WrapItemBase
    {
        private List<UIPanJunItem> panJunItems;
        /// <summary>
        /// Looked up on the first SetData call and reused afterwards.
        /// </summary>
        private UIGrid grid;
        public WrapPanJunItem()
        {

        }
        public override void SetData(object data)
        {
            if (grid == null)
            {
                grid = GetComponent<UIGrid>();
            }

            var panjunInfoDatas = data as List<PanjunInfoData>;
            if (panjunInfoDatas == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            if (panJunItems == null)
            {
                panJunItems = new List<UIPanJunItem>();
            }

            var oldCount = panJunItems.Count;
            var newCount = panjunInfoDatas.Count;

            // With 3 pooled views and 5 entries, views 0 to 2 are reused and views 3 and 4 are
            // created; SetIndex runs only when a view is created.
            for (var i = 0; i < newCount; i++)
            {
                if (i < oldCount)
                {
                    var it = panJunItems[i];
                    it.ViewRoot.SetActive(true);
                    it.SetData(panjunInfoDatas[i]);
                } else
                {
                    var panJunItem = new UIPanJunItem(transform);
                    panJunItem.ViewRoot.name = "PanjunItem" + i;
                    var helper = panJunItem;
                    panJunItems.Add(helper);
                    helper.SetData(panjunInfoDatas[i]);
                    helper.SetIndex(i);
                }
              
            }

            // With 5 pooled views and 3 entries, views 3 and 4 are hidden but kept for later
            // reuse.
            if (newCount < oldCount)
            {
                for (var i = newCount; i < oldCount; i++)
                {
                    var it = panJunItems[i];
                    it.ViewRoot.SetActive(false);
                }
            }

            grid.repositionNow = true;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Pooled views are destroyed explicitly, hidden ones included.
            if (panJunItems != null)
            {
                for (var i = 0; i < panJunItems.Count; i++)
                {
                    var panJunItem = panJunItems[i];
                    panJunItem.Destroy();
                }
            }
        }
    }
}
