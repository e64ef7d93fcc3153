/*
 * A window for picking the player's portrait from hero templates. On first init it builds one row
 * per country and filters the templates by player level into headDatas. It then subscribes to
 * GC_HERO_ATLAS, shows a loading state and sends CG_HERO_ATLAS. When that notification arrives,
 * the rows are filled from headDatas. The selected portrait is kept in the static
 * CurCharImageItem, which both this window and UICountyHeadItems write. OK sends its template id
 * with CG_SET_ICON. Scrolling switches row items on or off by whether they fall inside the clip
 * area.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.MainPlayer
{
    public class WindowChangeCharHead : UIWindow
    {
        /// <summary>
        /// Country ids run from 1 to CountryCount; they are used as (i + 1) for template lookup and
        /// for the "Heads1".."Heads4" child names.
        /// </summary>
        private const int CountryCount = 4;
        /// <summary>
        /// Holds one inner list per country at index i for country i + 1. It is built only in
        /// OnInitComponents, so templates that unlock later do not appear until the window is
        /// initialised again.
        /// </summary>
        private List<List<UICharImageItem.ChangeHeadData>> headDatas;
        private UITable table;
        private UIScrollView scrollView;
        /// <summary>
        /// Becomes true once the atlas response has arrived. From then on, OnShow can refill the
        /// rows right away without waiting.
        /// </summary>
        private bool isInit;

        private Transform mainCharParent;
        private UICharImageItem mainCharImageItem;
        private readonly List<UICountyHeadItems> countyHeadItemses = new List<UICountyHeadItems>();
        /// <summary>
        /// Static, so it is shared with UICountyHeadItems, which assigns it while filling rows.
        /// Null means nothing is selected.
        /// </summary>
        public static UICharImageItem CurCharImageItem;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.mainCharParent = this.FindChild("MainCharParent").transform;
            this.table = this.FindChildComponent<UITable>("Table");
            this.scrollView = this.FindChildComponent<UIScrollView>("Scroll View");
            AddChildMouseClickEvent("OkBtn", OnOk);
            var okBtn = this.FindChildComponent<SimpleButton>("OkBtn");
            okBtn.Label = Lang.GetValue(MoudleName.common, "confirm");
            AddChildMouseClickEvent("Close", OnClose);
            this.mainCharImageItem = new UICharImageItem(this.mainCharParent,"Main");
            this.mainCharImageItem.OnCallback += OnImageClicked;
            
            for (int i = 0; i < WindowChangeCharHead.CountryCount; i++)
            {
                var headParent = this.FindChild("Heads" + (i + 1));
                var countyHeadItems = new UICountyHeadItems(headParent);
                countyHeadItems.OnCallback += this.OnImageClicked;
                this.countyHeadItemses.Add(countyHeadItems);    
            }

            // The subscription is made before the request goes out at CG_HERO_ATLAS, so the
            // handler is already in place when the response comes.
            NotificationManager.Instance.Subscribe("GC_HERO_ATLAS", OnHeroAtlasHandler);
            SetLoading(true, 5);
            InitHeadDatas();
            HeroCGMessage.CG_HERO_ATLAS();
            // Every clip movement of the scroll panel is passed to each country row for visibility
            // culling.
            this.scrollView.panel.onClipMove = OnMovePanel;
        }

        private void OnMovePanel(UIPanel panel)
        {
            foreach (var countyHeadItemse in this.countyHeadItemses)
            {
                countyHeadItemse.MovePanel(panel);
            }
        }
        /// <summary>
        /// Removes the subscription made in OnInitComponents so the handler does not run after the
        /// window is gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_HERO_ATLAS", OnHeroAtlasHandler);
        }

        /// <summary>
        /// Runs when the atlas response arrives. It clears the loading state and fills the rows for
        /// the first time.
        /// </summary>
        private void OnHeroAtlasHandler(MessageObject eb)
        {
            this.isInit = true;
            SetLoading(false, 5);
            SetDatas();
        }

        /// <summary>
        /// The main item shows the hero in the first team slot, so teamHeroUuids needs at least one
        /// entry. The selection is first set to the main item or cleared. Country rows filled
        /// afterwards can take it over. Example: if the icon is 101 and both the first team hero
        /// and a country entry have template 101, the country item ends up selected because it is
        /// assigned last.
        /// </summary>
        private void SetDatas()
        {
            int curIconId = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ICON);

            int heroId = HeroManager.Singleton.GetHerosById(PlayerModelLocator.Singleton.teamHeroUuids[0]).templateId;
            var isSel = curIconId == heroId;
            CurCharImageItem = isSel ? this.mainCharImageItem : null;
            mainCharImageItem.SetData(new UICharImageItem.ChangeHeadData()
            {
                TemplateId = heroId,
                IsSel = isSel,
            });
            
            // Relies on headDatas holding one list per country; a country with no templates adds
            // an empty list.
            for (int i = 0; i < WindowChangeCharHead.CountryCount; i++)
            {
                // Indexes headDatas by the same i, so both lists must have CountryCount entries in
                // matching country order.
                var countyHeadItems = this.countyHeadItemses[i];
                countyHeadItems.SetData(this.headDatas[i]);
            }
            // Row heights can change when data is filled, so the scroll position and the table
            // layout are reset afterwards.
            this.scrollView.ResetPosition();

            this.table.repositionNow = true;
        }

        /// <summary>
        /// An item that cannot be selected only shows a bubble. Clicking a different item hides the
        /// old item's selection icon and makes the clicked item current. Clicking the current item
        /// again clears the selection.
        /// </summary>
        private void OnImageClicked(UICharImageItem imageItem)
        {
            if (!imageItem.CanSel)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.system,"canNotUseHero"));
                return;
            }
            if (imageItem != CurCharImageItem)
            {
                if (CurCharImageItem != null)
                {
                    CurCharImageItem.ShowSelIcon(false);
                }

                CurCharImageItem = imageItem;
            }
            else
            {
                CurCharImageItem = null;
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (this.isInit)
            {
                SetDatas();
            }
        }
    

        /// <summary>
        /// Needs a selection. It sends the chosen template id and hides the window right away,
        /// without waiting for a reply.
        /// </summary>
        private void OnOk(object sender, System.EventArgs e)
        {
            if (CurCharImageItem != null)
            {
                CharacterCGMessage.CG_SET_ICON(CurCharImageItem.Data.TemplateId);
                Hide();
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.system,"selectHeadImg"));
            }
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Clears and rebuilds headDatas with CountryCount lists. A template is kept only when the
        /// player's level is at least its AtlasDisplay; for example, level 20 drops a template
        /// whose AtlasDisplay is 25. A country whose templates are all filtered out also ends up
        /// with an empty list.
        /// </summary>
        private void InitHeadDatas()
        {
            if (this.headDatas == null)
            {
                this.headDatas = new List<List<UICharImageItem.ChangeHeadData>>();
            }
            this.headDatas.Clear();
            var level = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
            int curIconId = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ICON);
            for (int i = 0; i < WindowChangeCharHead.CountryCount; i++)
            {
                var heroTempsByCounty = HeroManager.Singleton.GetHeroTempsByCounty((sbyte) (i + 1));
                var count = heroTempsByCounty.Count;
                // Empty countries get an empty list, so headDatas always has CountryCount
                // entries.
                if (count > 0)
                {
                    var items = new List<UICharImageItem.ChangeHeadData>();
                    for (var j = 0; j < count; j++)
                    {
                        HeroTemplate heroTemplate = heroTempsByCounty[j];
                        UICharImageItem.ChangeHeadData headData = new UICharImageItem.ChangeHeadData()
                        {
                            TemplateId=heroTemplate.Id,
                            IsSel = curIconId== heroTemplate.Id,
                        };

                        bool enough = level >= heroTemplate.AtlasDisplay;
                        if (enough)
                        {
                            items.Add(headData);
                        }
                    }
                    this.headDatas.Add(items);
                }
                else
                {
                    this.headDatas.Add(new List<UICharImageItem.ChangeHeadData>());
                }
            }
        }
    }

    /// <summary>
    /// One country's row of portraits. It keeps a pool of UICharImageItem objects that grows as
    /// needed and is reused across SetData calls, and it forwards clicks to OnCallback.
    /// </summary>
    internal class UICountyHeadItems : UIView
    {
        private UIGrid grid;
        private List<UICharImageItem>imageItems;
        public System.Action<UICharImageItem> OnCallback;
        private UISprite headItemsSprite;

        public UICountyHeadItems(GameObject viewRoot)
        {
            this.ViewRoot = viewRoot;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.headItemsSprite = this.FindChildComponent<UISprite>("HeadItemsBg");
            this.grid = this.FindChildComponent<UIGrid>("HeadItems");
        }

        /// <summary>
        /// Reuses pooled items for the first cachedCount entries and creates new ones beyond that.
        /// Surplus pooled items are deactivated rather than destroyed. With null or empty data
        /// nothing is changed, so items from an earlier call keep their state and the background
        /// keeps its height.
        /// </summary>
        public void SetData(List<UICharImageItem.ChangeHeadData> datas)
        {
            if (this.imageItems == null)
            {
                this.imageItems = new List<UICharImageItem>();
            }
            var cachedCount = this.imageItems.Count;

            if (datas != null && datas.Count > 0)
            {
                var dataCount = datas.Count;
                for (var i = 0; i < dataCount; i++)
                {
                    UICharImageItem imageItem;
                    if (i < cachedCount)
                    {
                        imageItem = this.imageItems[i];
                        imageItem.IsActive = true;
                    }
                    else
                    {
                        imageItem = new UICharImageItem(grid.transform,"head"+i);
                        imageItem.OnCallback += OnImageClicked;
                        this.imageItems.Add(imageItem);
                    }
                    UICharImageItem.ChangeHeadData headData = datas[i];
                    // A match against the current icon makes this item the window's shared
                    // selection; the last match in fill order wins.
                    headData.IsSel = headData.TemplateId== PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ICON);
                    if ( headData.IsSel)
                    {
                        WindowChangeCharHead.CurCharImageItem = imageItem;
                    }
                    imageItem.SetData(datas[i]);
                }

                if (dataCount < cachedCount)
                {
                    for (var i = dataCount; i < cachedCount; i++)
                    {
                        UICharImageItem imageItem = this.imageItems[i];
                        imageItem.IsActive = false;
                    }
                }
                this.grid.Reposition();
                // Background height is the number of grid rows times cellHeight, plus a 40-unit
                // margin. Example: 7 items, maxPerLine 4 and cellHeight 100 give ceil(1.75) = 2
                // rows, so 2 × 100 + 40 = 240.
                this.headItemsSprite.height = (int) (this.grid.cellHeight*Mathf.CeilToInt(dataCount/(float) this.grid.maxPerLine)) + 40;
            }
        }

        private void OnImageClicked(UICharImageItem obj)
        {
            if (this.OnCallback != null)
            {
                this.OnCallback(obj);
            }
        }

        /// <summary>
        /// Does nothing before the first SetData. It converts the panel's world corners into the
        /// grid's local space and uses the midpoint of corners 0 and 2 as the centre. An item stays
        /// active only while its local y lies strictly within the centre ± half the panel height ±
        /// 40. Example: centre y -300 and height 400 give the range -540 to -60.
        /// </summary>
        public void MovePanel(UIPanel panel)
        {
            if (this.imageItems == null)
            {
                return;
            }
            Vector3[] wCorners = panel.worldCorners;
            for (var i = 0; i < 4; i++)
            {
                Vector3 v = wCorners[i];
                v = this.grid.transform.InverseTransformPoint(v);
                wCorners[i] = v;
            }

            Vector3 center = Vector3.Lerp(wCorners[0], wCorners[2], 0.5f);
            float extents = center.y + panel.height*0.5f + 40;
            float extendsMin = center.y - panel.height*0.5f - 40;
            foreach (var imageItem in this.imageItems)
            {
                var pos = imageItem.ViewRoot.transform.localPosition;
                bool isActive = pos.y < extents && pos.y > extendsMin;
                imageItem.IsActive = isActive;
            }
        }
    }
}
