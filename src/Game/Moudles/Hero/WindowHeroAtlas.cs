/*
 * Shows a hero collection book in four country tabs. Each tab lists heroes by star rank from 7
 * down to 2, with a progress bar counting the matching entries in the player's template id list.
 * OnInitComponents builds every tab's data once, from the hero templates and the player's level,
 * and creates one row widget per star. It then sends a request and waits: the GC_HERO_ATLAS reply
 * sets isInited and calls OnChanged, which fills the rows for the selected tab. OnShow and
 * OnChanged share needWaitFrame, which makes SetData delay the scroll and table reset to the end
 * of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    public class WindowHeroAtlas : UIWindow
    {
        /// <summary>
        /// The star range is inclusive, so 7 down to 2 gives six rows, and heroes below 2 stars are
        /// neither listed nor counted.
        /// </summary>
        private const int MaxStar = 7;
        private const int MinStar = 2;
        private ToggleGroup menuGroup;
        /// <summary>
        /// Holds one inner list per country, with index 0 for country 1. Each inner list holds six
        /// rows ordered from 7 stars down.
        /// </summary>
        private List<List<HeroAtlasItemData>> allHeroAtlasItemDatas;
        /// <summary>
        /// For each country, the number of heroes at MinStar or above that the player's level
        /// unlocks; this is the progress bar's denominator.
        /// </summary>
        private readonly Dictionary<sbyte, int> countryHeroCounts = new Dictionary<sbyte, int>();
        private List<UIHeroAtlasItem> heroAtlasItems;
        private UITable table;
        private UIScrollView scrollView;
        /// <summary>
        /// Stays false until the server reply arrives, so tab changes before then draw nothing.
        /// </summary>
        private bool isInited = false;
        /// <summary>
        /// Set only by OnShow when it moves the tab back to the first one, and cleared at the end
        /// of every OnChanged.
        /// </summary>
        private bool needWaitFrame;
        private UIAtlasProgressBar atlasProgressBar;
        private UILabel atalasTitleLabel;
        private SimpleButton SimpleButton_1;
        private SimpleButton SimpleButton_2;
        private SimpleButton SimpleButton_3;
        private SimpleButton SimpleButton_4;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            atalasTitleLabel = FindChildComponent<UILabel>("AtalasTitle");
            SimpleButton_1 = FindChildComponent<SimpleButton>("SimpleButton_1");
            SimpleButton_2 = FindChildComponent<SimpleButton>("SimpleButton_2");
            SimpleButton_3 = FindChildComponent<SimpleButton>("SimpleButton_3");
            SimpleButton_4 = FindChildComponent<SimpleButton>("SimpleButton_4");
            SimpleButton_1.Label = Lang.GetValue(MoudleName.atlas, "SimpleButtonWei");
            SimpleButton_2.Label = Lang.GetValue(MoudleName.atlas, "SimpleButtonShu");
            SimpleButton_3.Label = Lang.GetValue(MoudleName.atlas, "SimpleButtonWu");
            SimpleButton_4.Label = Lang.GetValue(MoudleName.atlas, "SimpleButtonQunXiong");
            atalasTitleLabel.text = Lang.GetValue(MoudleName.atlas, "atlasTitle");
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnChanged;

            AddChildMouseClickEvent("Sprite_Exit", OnClose);

            table = FindChildComponent<UITable>("UITable");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");
            atlasProgressBar = new UIAtlasProgressBar(FindChild("ProgressBar"));

            NotificationManager.Instance.Subscribe("GC_HERO_ATLAS", OnHeroAtlasHandler);

            // Templates are built before the request is sent, so the reply handler can index them
            // at once. The loading state set next is cleared by OnHeroAtlasHandler.
            InitTemplates();
            SetLoading(true, 5);
            HeroCGMessage.CG_HERO_ATLAS();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_HERO_ATLAS", OnHeroAtlasHandler);
        }

        private void InitTemplates()
        {
            allHeroAtlasItemDatas = new List<List<HeroAtlasItemData>>();
            // Countries 1 to 4 map to menu indexes 0 to 3, so the order of the Add calls below
            // must follow the tab order.
            for (int i = 1; i <= 4; i++)
            {
                sbyte country = (sbyte)i;
                List<HeroTemplate> heroTemplates = HeroManager.Singleton.GetHeroTempsByCounty(country);
                int totalCount = 0;
                bool isDisplayed;
                int playerLv = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
                foreach (HeroTemplate template in heroTemplates)
                {
                    // A hero is shown only when AtlasDisplay is nonzero and not above the player's
                    // level. With AtlasDisplay 30, a level 25 player does not see it, and
                    // AtlasDisplay 0 hides it at every level.
                    isDisplayed = playerLv >= template.AtlasDisplay && template.AtlasDisplay != 0;
                    if (isDisplayed && template.Star >= MinStar)
                    {
                        totalCount++;
                    }
                }
                // Dictionary.Add throws on a key already present, so a repeated run keeps the
                // first count.
                if(!countryHeroCounts.ContainsKey(country))
                    countryHeroCounts.Add(country, totalCount);

                List<HeroAtlasItemData> itemDatas = new List<HeroAtlasItemData>() ;
                for (int star = MaxStar; star >= MinStar; star--)
                {
                    var currentStar = star;
                    // The filter matches one exact star and ToList runs it at once. A star with no
                    // heroes still adds an empty row, so each country always has six entries.
                    List<int> tempIds = heroTemplates.Where(hero =>
                    {
                        isDisplayed = hero.Star == currentStar && playerLv >= hero.AtlasDisplay && hero.AtlasDisplay != 0;
                        return isDisplayed;
                    }).Select(hero => hero.Id).ToList();
                    itemDatas.Add(new HeroAtlasItemData() { Star = star, TempIds = tempIds});
                }
                allHeroAtlasItemDatas.Add(itemDatas);
            }

            heroAtlasItems = new List<UIHeroAtlasItem>();
            // Creates one row widget per star from 7 to 2, matching the six entries per country,
            // so SetData can index both lists by the same position.
            for (int i = MaxStar; i >= MinStar; i--)
            {
                UIHeroAtlasItem item = new UIHeroAtlasItem(table.transform);
                heroAtlasItems.Add(item);
            }
        }
        

        private void OnHeroAtlasHandler(MessageObject eb)
        {
            // The reply's content is not read here. It only marks the data ready, ends the loading
            // state and draws the current tab.
            isInited = true;
            SetLoading(false, 5);
            OnChanged();
        }

        private void SetData(List<HeroAtlasItemData> itemDatas)
        {
            // Row data i goes to widget i; both run from 7 stars down.
            for (int i = 0, count = itemDatas.Count; i < count; i++)
            {
                UIHeroAtlasItem heroAtlasItem = heroAtlasItems[i];
                heroAtlasItem.SetData(itemDatas[i]);
            }

            // After OnShow has switched the tab, the reset waits for the end of the current frame
            // in DoReposition instead of running at once.
            if (needWaitFrame)
            {
                StartCoroutine(DoReposition());
            }
            else
            {
                scrollView.ResetPosition();
                table.repositionNow = true;
            }
        }

        IEnumerator DoReposition()
        {
            yield return new WaitForEndOfFrame();
            scrollView.ResetPosition();
            table.repositionNow = true;
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Returning to the first tab: needWaitFrame tells any SetData reached from this index
            // change to delay its reset by a frame.
            if (menuGroup.SelectIndex != 0)
            {
                needWaitFrame = true;
                menuGroup.SelectIndex = 0;
                scrollView.ResetPosition();
                table.repositionNow = true;
            }
            else
            {
                // Already on the first tab, so the current data is redrawn directly.
                OnChanged();
            }
        }

        private void OnChanged()
        {
            if (isInited)
            {
                scrollView.ResetPosition();
                table.repositionNow = true;
                SetData(allHeroAtlasItemDatas[menuGroup.SelectIndex]);
                // Menu index 0 to 3 gives country 1 to 4, the same keys InitTemplates stored.
                sbyte country = (sbyte)(menuGroup.SelectIndex + 1);
                atlasProgressBar.SetData(country, countryHeroCounts[country]);
            }
            needWaitFrame = false;
        }
    }

    /// <summary>
    /// Wraps the ProgressBar object. SetData counts the entries in the player's template id list
    /// that belong to the country and pass the same level and star rule as InitTemplates, then
    /// shows count/total and the fraction.
    /// </summary>
    class UIAtlasProgressBar : UIView
    {
        private UIProgressBar progressBar;
        private UILabel titleLbl;
        private UILabel countLbl;

        public UIAtlasProgressBar(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            progressBar = ViewRoot.GetComponent<UIProgressBar>();
            titleLbl = FindChildComponent<UILabel>("Title");
            countLbl = FindChildComponent<UILabel>("Count");
        }

        public void SetData(sbyte country, int totalCount)
        {
            List<int> hTempIds = PlayerModelLocator.Singleton.templateIds;
            int count = hTempIds.Count;
            int lightCount = 0;
            int playerLv = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            for (int i = 0; i < count; i++)
            {
                HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(hTempIds[i]);
                bool isDisplayed = playerLv >= heroTemplate.AtlasDisplay && heroTemplate.AtlasDisplay != 0;
                // Uses the same rule as InitTemplates, with 2 written out in place of MinStar, so
                // the numerator only counts heroes the denominator includes.
                if (heroTemplate.Country == country && isDisplayed && heroTemplate.Star >= 2)
                {
                    lightCount++;
                }
            }
            titleLbl.text = CountryType.GetCountryName(country) + Lang.GetValue(MoudleName.atlas, "jinDu");//当前进度：
            countLbl.text = lightCount + "/" + totalCount;
            // For example, 12 of 40 gives a bar value of 0.3.
            progressBar.value = lightCount / (float)totalCount;
        }
    }
}
