/*
 * Shows one hero's four stats (HP, attack, physical defence, magic defence) and its fetter list in
 * a formation panel. Refresh(object) feeds a HeroData into RefreshUi. Refresh(int…) fills the same
 * labels from plain numbers for a friend's lineup and plays no animation. When the same hero
 * template is refreshed again from the formation screen, each changed stat shows a floating bubble
 * with the difference, and after a delay the label counts up or down to the new value. The panel
 * subscribes to GC_HERO_PROPERTY_CHANGED in OnInitComponents and unsubscribes in OnDestroy. The
 * handler reloads the shown hero and runs RefreshUi again. lastHeroTempId, friendFormationShow and
 * lastFetter carry state from one call to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using UnityEngine;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class HeroPropInfo : UIWindow
    {
        /// <summary>
        /// The hero on display. It is null before the first Refresh(object) and after a
        /// friend-lineup Refresh. While it is null, clicking the fetter area does nothing and
        /// property-change messages are ignored.
        /// </summary>
        private HeroData heroData = null;
        private UIGrid fatterTextGrid;
        private UIScrollView scrollView;

        /// <summary>
        /// Stat rows that also parent the bubble views. ClearAllBubbles treats every child after
        /// the first two of a row as a bubble.
        /// </summary>
        private Transform hpObj;
        private Transform atkObj;
        private Transform phyObj;
        private Transform magicObj;

        private UILabel labelAtkValue;
        private UILabel labelHpValue;
        private UILabel labelPhyDefValue;
        private UILabel labelMagicDefValue;

        private UILabel labelAtkTitle;
        private UILabel labelHpTitle;
        private UILabel labelPhyDefTitle;
        private UILabel labelMagicDefLabel;

        private UIPropertyTextBubble bubbleItem;

        private UILabel labelBaseInfo;
        private UILabel labelFatters;

        /// <summary>
        /// Keyed by hero template id. Each entry is replaced on every RefreshUi with a dictionary
        /// holding the HP label value read before the labels are overwritten.
        /// </summary>
        Dictionary<int, Dictionary<int, int>> heroPro = new Dictionary<int, Dictionary<int, int>>();
        public HeroPropInfo(GameObject go)
        {
            ViewRoot = go;
        }

        protected override void OnInitComponents()
        {
            Transform table = ViewRoot.transform.Find("Layer-Properties");
            hpObj = table.transform.Find("Hp");
            atkObj = table.transform.Find("Atk");
            phyObj = table.transform.Find("PhyDef");
            magicObj = table.transform.Find("MagicDef");
            fatterTextGrid = FindChildComponent<UIGrid>("FatterGrid");
            scrollView = FindChildComponent<UIScrollView>("Scroll View");

            labelAtkValue = FindChildComponent<UILabel>("AtkValue");
            labelHpValue = FindChildComponent<UILabel>("HpValue");
            labelPhyDefValue = FindChildComponent<UILabel>("PhyDefValue");
            labelMagicDefValue = FindChildComponent<UILabel>("MagicDefValue");

            labelAtkTitle = FindChildComponent<UILabel>("AtkTitle");
            labelHpTitle = FindChildComponent<UILabel>("HpTitle");
            labelPhyDefTitle = FindChildComponent<UILabel>("PhyDefTitle");
            labelMagicDefLabel = FindChildComponent<UILabel>("MagicDefTitle");

            // Titles are localised once, at init. The value labels are filled later by RefreshUi.
            labelAtkTitle.text = Lang.GetValue(MoudleName.formation, "AtackLabel");
            labelHpTitle.text = Lang.GetValue(MoudleName.formation, "HpLabel");
            labelPhyDefTitle.text = Lang.GetValue(MoudleName.formation, "DefLabel");
            labelMagicDefLabel.text = Lang.GetValue(MoudleName.formation, "MagicDefLabel");

            labelBaseInfo = FindChildComponent<UILabel>("PropInfoTitle");
            labelFatters = FindChildComponent<UILabel>("FattersTitle");

            labelBaseInfo.text = Lang.GetValue(MoudleName.formation, "layerPropInfoLabel");
            labelFatters.text = Lang.GetValue(MoudleName.formation, "layerFettersLabel");

            GameObject fatterInerBg = FindChild("FatterInerBg");
            AddMouseClickEvent(fatterInerBg, OnFatterClicked);

            // Pairs with the UnSubscribe in OnDestroy, which passes the same method so the handler
            // is removed.
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED", RefrshProperty);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED", RefrshProperty);
        }
        private void OnFatterClicked(object sender, EventArgs e)
        {
            if (heroData != null)
            {
                HeroDetailManager.Singleton.OpenHeroDetail(heroData, 0, 0, true, true, false);
            }
        }

        /// <summary>
        /// MsgValue is cast to long and compared with the shown hero's uuid. Only that hero, and
        /// only while its team-position property is not -1, is reloaded by uuid and redrawn.
        /// Because isChangeHero is false here, the animated path then also needs the same template
        /// and the formation flags.
        /// </summary>
        private void RefrshProperty(MessageObject messageObject)
        {
            int tigormaId = HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_TEAM_POSITION);
            if (heroData != null && heroData.uuid == (long)messageObject.MsgValue && tigormaId != -1)
            {
                heroData = HeroManager.Singleton.GetHerosById(heroData.uuid);
                RefreshUi(heroData);
            }
        }

        /// <summary>
        /// Each row is walked from its last child down to index 2, keeping the first two. Example:
        /// childCount 5 destroys children 4, 3 and 2. Unity's Object.Destroy is deferred to the end
        /// of the frame, so new bubbles added in the same RefreshUi coexist briefly with the ones
        /// being removed.
        /// </summary>
        private void ClearAllBubbles()
        {
            int hpCount = hpObj.transform.childCount;
            int atkCount = atkObj.transform.childCount;
            int phyDefCount = phyObj.transform.childCount;
            int magicDefCount = magicObj.transform.childCount;
            if (hpCount > 2)
            {
                for (var hp = hpCount; hp-- > 2;)
                {
                    UnityEngine.Object.Destroy(hpObj.GetChild(hp).gameObject);
                }
            }
            if (atkCount > 2)
            {
                for (var atk = atkCount; atk-- > 2;)
                {
                    UnityEngine.Object.Destroy(atkObj.GetChild(atk).gameObject);
                }
            }
            if (phyDefCount > 2)
            {
                for (var phyDef = phyDefCount; phyDef-- > 2;)
                {
                    UnityEngine.Object.Destroy(phyObj.GetChild(phyDef).gameObject);
                }
            }
            if (magicDefCount > 2)
            {
                for (var magicDef = magicDefCount; magicDef-- > 2;)
                {
                    UnityEngine.Object.Destroy(magicObj.GetChild(magicDef).gameObject);
                }
            }
        }
        /// <summary>
        /// -1 means there is no previous hero to compare against. The friend-lineup Refresh resets
        /// it to -1, so the next hero is shown without animation.
        /// </summary>
        private int lastHeroTempId = -1;

        /// <summary>
        /// Does nothing when hero is null or its team-position property is -1. isChangeHero forces
        /// the animated stat path and the fetter highlight effect.
        /// </summary>
        private void RefreshUi(HeroData hero, bool isChangeHero = false)
        {
            bool isHeadChange = false;
            int tigormaId = HeroManager.Singleton.GetHeroProperty(hero, Constant.RoleProperties.HERO_TEAM_POSITION);
            if (hero != null && tigormaId != -1)
            {
                // Reads the HP label before it is overwritten. int.Parse throws FormatException if
                // the label text is not an integer, and the stat-difference code below relies on
                // the same rule.
                Dictionary<int, int> tempDictio = new Dictionary<int, int>();
                if (!tempDictio.ContainsKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP))
                {
                    tempDictio.Add(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP, int.Parse(labelHpValue.text));
                }
                else
                {
                    tempDictio[Assets.Scripts.Game.Constant.RoleProperties.HERO_HP] = int.Parse(labelHpValue.text);
                }

                if (!heroPro.ContainsKey(hero.templateId))
                {
                    heroPro.Add(hero.templateId, tempDictio);
                }
                else
                {
                    heroPro[hero.templateId] = tempDictio;
                }
                
                // Taken before lastHeroTempId is updated at the end of this method. It is true
                // whenever the template differs from the previous call.
                isHeadChange = lastHeroTempId != hero.templateId;

                int hpAttr = HeroManager.Singleton.GetHeroProperty(hero, Assets.Scripts.Game.Constant.RoleProperties.HERO_HP); 
                int atkAttr = HeroManager.Singleton.GetHeroProperty(hero, Assets.Scripts.Game.Constant.RoleProperties.HERO_SKILL_ATK);
                int phyDefAttr = HeroManager.Singleton.GetHeroProperty(hero, Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE);
                int magicDefAttr = HeroManager.Singleton.GetHeroProperty(hero, Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE);

                // Removes bubbles from the previous refresh before any new ones are created below.
                ClearAllBubbles();
                // && binds tighter than ||, so this reads as (same non-initial template and not a
                // friend view and opened from formation) || isChangeHero.
                if (lastHeroTempId != -1 && lastHeroTempId == hero.templateId && !friendFormationShow &&
                    PlayerModelLocator.Singleton.isFromFormation || isChangeHero)
                {
                    // Each difference is the new value minus what the label shows now. Example:
                    // the label shows 1200 and hpAttr is 1350, so hpSubValue is 150, a green
                    // "+150" bubble appears, and 0.7 s later the label tweens to 1350 over 0.5 s.
                    int hpSubValue = hpAttr - int.Parse(labelHpValue.text);
                    int atkSubValue = atkAttr - int.Parse(labelAtkValue.text);
                    int phyDefSubValue = phyDefAttr - int.Parse(labelPhyDefValue.text);
                    int magicDefSubValue = magicDefAttr - int.Parse(labelMagicDefValue.text);
                    if (hpSubValue != 0)
                    {
                        // The lambda parses the label text when it runs, 0.7 s later, not when it
                        // is created.
                        DelayManager.Callback CBHp = () =>
                        {
                            TweenLabelIntValueChange(labelHpValue.gameObject, 0.5f, int.Parse(labelHpValue.text), hpAttr);
                        };
                        GameUtils.DelayExcute(0.7f, CBHp);
                        // The field keeps only the most recently created bubble, and Hide acts on
                        // that one alone.
                        bubbleItem = new UIPropertyTextBubble(hpObj.transform);
                        bubbleItem.SetData(hpSubValue, new Vector3(-500, -204, 0), labelHpValue.transform.localPosition);
                    }
                    else
                    {
                        // With no change, the label is set directly and no bubble is shown.
                        labelHpValue.text = hpAttr.ToString();
                    }
                    if (atkSubValue != 0)
                    {
                        DelayManager.Callback CBAtk = () =>
                        {
                            TweenLabelIntValueChange(labelAtkValue.gameObject, 0.5f, int.Parse(labelAtkValue.text), atkAttr);
                        };
                        GameUtils.DelayExcute(0.7f, CBAtk);
                        bubbleItem = new UIPropertyTextBubble(atkObj.transform);
                        bubbleItem.SetData(atkSubValue, new Vector3(-500, -204, 0), labelAtkValue.transform.localPosition);
                    }
                    else
                    {
                        labelAtkValue.text = atkAttr.ToString();
                    }
                    if (phyDefSubValue != 0)
                    {
                        DelayManager.Callback CBPhyDef = () =>
                        {
                            TweenLabelIntValueChange(labelPhyDefValue.gameObject, 0.5f, int.Parse(labelPhyDefValue.text), phyDefAttr);
                        };
                        GameUtils.DelayExcute(0.7f, CBPhyDef);
                        bubbleItem = new UIPropertyTextBubble(phyObj.transform);
                        bubbleItem.SetData(phyDefSubValue, new Vector3(-500, -204, 0), labelPhyDefValue.transform.localPosition);
                    }
                    else
                    {
                        labelPhyDefValue.text = phyDefAttr.ToString();
                    }
                    if (magicDefSubValue != 0)
                    {
                        DelayManager.Callback CBMagicDef = () =>
                        {
                            TweenLabelIntValueChange(labelMagicDefValue.gameObject, 0.5f, int.Parse(labelMagicDefValue.text), magicDefAttr);
                        };
                        GameUtils.DelayExcute(0.7f, CBMagicDef);
                        bubbleItem = new UIPropertyTextBubble(magicObj.transform);
                        bubbleItem.SetData(magicDefSubValue, new Vector3(-500, -204, 0), labelMagicDefValue.transform.localPosition);
                    }
                    else
                    {
                        labelMagicDefValue.text = magicDefAttr.ToString();
                    }
                }
                else
                {
                    // First show, a different template, a previous friend view, or not opened from
                    // formation: all four labels are set at once.
                    labelAtkValue.text = atkAttr.ToString();
                    labelHpValue.text = hpAttr.ToString();
                    labelPhyDefValue.text = phyDefAttr.ToString();
                    labelMagicDefValue.text = magicDefAttr.ToString();
                }

                // Set only after the comparisons above, so the next call compares against this
                // hero.
                lastHeroTempId = hero.templateId;
                // heroData and hero are the same object on both paths that reach this line,
                // Refresh(object) and RefrshProperty.
                int tFetters = HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_FETTERS);
                // isHeadChange becomes isHeadClick, which suppresses the fetter effect when the
                // template changed, unless isChangeHero overrides it.
                RefreshFatterText(hero.templateId, tFetters, isChangeHero,isHeadChange);
            }
        }

        private void TweenLabelIntValueChange(GameObject go, float duration, int from, int to)
        {
            TweenLabelIntValue.Begin(go, duration, from, to);
        }
        /// <summary>
        /// Friend-lineup path. It writes the labels directly and clears no bubbles. The fetter list
        /// gets default flags, so no highlight effect plays.
        /// </summary>
        private void RefreshUi(int hp, int atk, int phyDef, int magicDef, int fetters, int tempId)
        {
            labelAtkValue.text = atk.ToString();
            labelHpValue.text = hp.ToString();
            labelPhyDefValue.text = phyDef.ToString();
            labelMagicDefValue.text = magicDef.ToString();

            RefreshFatterText(tempId, fetters);
        }

        /// <summary>
        /// The fetter bit mask from the last RefreshFatterText that drew at least one fetter. It is
        /// compared with the next mask.
        /// </summary>
        private int lastFetter;

        /// <summary>
        /// Rebuilds the fetter text list from the template's fetter ids. Bit i of fetter lights
        /// allFetters[i]. Lit fetters are listed first, then unlit ones, keeping template order
        /// within each group.
        /// </summary>
        private void RefreshFatterText(int tempId, int fetter, bool isChangeHero = false, bool isHeadClick = true)
        {
            // A hero change always allows the effect, even when the template changed.
            if (isChangeHero)
            {
                isHeadClick = false;
            }
            if (fatterTextGrid.transform.childCount > 0)
            {
                // Destroys old entries from the last index down.
                for (var i = fatterTextGrid.transform.childCount; i-- > 0;)
                {
                    UnityEngine.Object.Destroy(fatterTextGrid.GetChild(i).gameObject);
                }
            }
            List<UIFormationFatterTextItem> items = new List<UIFormationFatterTextItem>();

            int count = 0;

            int fetterByteInfo = 1;
            // items is created empty just above, so itemIndex is 0 and every fetter gets a new
            // item named Item0, Item1 and so on.
            int itemIndex = items.Count;
            HeroTemplate tem = HeroManager.Singleton.GetHeroTemplate(tempId);
            List<int> allFetters = tem.Fetters;
            bool hasFatter = HasFatter(allFetters);
            // The grid is hidden when the template lists no non-zero fetter id.
            fatterTextGrid.gameObject.SetActive(hasFatter);
            if (hasFatter)
            {
                var lightList = new List<int>();
                var grayList = new List<int>();

                List<int> foramtionFetters = new List<int>();
                foreach (int fetterId in allFetters)
                {
                    // The first pass uses mask 1, and each later pass shifts it left by one.
                    // Example: allFetters [11, 12, 13] with fetter 5 (binary 101) lights 11 and 13
                    // and grays 12, so the display order is 11, 13, 12.
                    fetterByteInfo = count != 0 ? fetterByteInfo << 1 : 1;
                    bool hit = (fetterByteInfo & fetter) != 0;
                    if (hit)
                    {
                        lightList.Add(fetterId);
                    }
                    else
                    {
                        grayList.Add(fetterId);
                    }
                    count++;
                }
                foramtionFetters.AddRange(lightList);
                foramtionFetters.AddRange(grayList);
                // The absolute difference between the previous and the new mask. Below, it is
                // tested against fetterByteInfo as the first loop left it.
                int tFatter = Mathf.Abs(lastFetter - fetter);
                count = 0;
                foreach (var fetterId in foramtionFetters)
                {
                    bool isEffect = false;
                    HeroFettersTemplate _tmpl = HeroManager.Singleton.GetHeroFettersTemplate(fetterId);
                    // A fetter id with no template is skipped without advancing count.
                    if(_tmpl == null)continue;
                    // The first lightList.Count entries drawn are highlighted, since lit ids were
                    // queued first.
                    bool highLight = count < lightList.Count;
                    if (isChangeHero)
                    {
                        isEffect = true;
                    }
                    if (tFatter != 0 && (tFatter & fetterByteInfo) != 0)
                    {
                        isEffect = true;
                    }
                    // Whatever set it, the effect is cancelled when isHeadClick is true.
                    isEffect = isEffect && !isHeadClick;

                    lastFetter = fetter;
                    UIFormationFatterTextItem item;
                    if (count < itemIndex)
                    {
                        item = items[count];
                    }
                    else
                    {
                        item = new UIFormationFatterTextItem(fatterTextGrid.transform);
                        item.ViewRoot.name = "Item" + items.Count;
                        items.Add(item);
                    }
                    item.SetText(_tmpl.Name);
                    item.SetHightLight(highLight,isEffect);
                    count++;
                }
            }

            // Asks the grid to lay out again on its next update and returns the scroll view to its
            // start.
            fatterTextGrid.repositionNow = true;
            scrollView.ResetPosition();
        }

        /// <summary>
        /// RefreshUi reads this before Refresh sets it, so during a call it reflects the previous
        /// Refresh. A friend view right before therefore blocks the animation once.
        /// </summary>
        bool friendFormationShow = false;//朋友阵容显示

        /// <summary>
        /// Ignores anything that is not a HeroData. The flag is cleared after drawing, so the next
        /// call may animate.
        /// </summary>
        public void Refresh(object data, bool isChangeHero = false)
        {
            heroData = data as HeroData;
            if (heroData == null) return;
            RefreshUi(heroData, isChangeHero);
            friendFormationShow = false;
        }
        /// <summary>
        /// Clears the hero and its template history so a later Refresh(object) draws without
        /// animation, then marks the panel as showing a friend's lineup.
        /// </summary>
        public void Refresh(int hp, int atk, int phyDef, int magicDef, int fetters,int tempId)
        {
            lastHeroTempId = -1;
            heroData = null;
            RefreshUi(hp, atk, phyDef, magicDef, fetters, tempId);
            friendFormationShow = true;
        }

        /// <summary>
        /// False for null. Otherwise true when any id is non-zero, so a list of only zeros counts
        /// as having no fetters.
        /// </summary>
        private bool HasFatter(IEnumerable<int> fetters)
        {
            if (fetters == null) return false;
            return fetters.Any(fetter => fetter != 0);
        }

        /// <summary>
        /// Removes only the most recent stat bubble.
        /// </summary>
        public override void Hide()
        {
            if (bubbleItem != null) bubbleItem.Destroy();
        }
    }
}
