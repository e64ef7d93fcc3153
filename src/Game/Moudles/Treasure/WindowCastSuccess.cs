/*
 * Shows a treasure's before-and-after stats once its level or refine level has changed. The static
 * ShowResult stores the old and new template id, level and refine level in static fields, then
 * toggles the window. Because those values are static, they must be set before OnShow reads them.
 * OnShow fills six fixed rows: row 0 is the level, rows 1–2 are the first two level attributes,
 * row 3 is the refine level, and rows 4–5 are the first two refine attributes. Each attribute row
 * shows its old value from the old template and its new value from the new template. A click on
 * the background closes the window, but that handler is only attached after a delay.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Treasure
{
    class WindowCastSuccess : UIWindow
    {
        Assets.Scripts.Game.UI.UIPlus equipNameLabel;
        UILabel equipTypeLabel;
        Image iconImage;
        List<WakeSuccessItem> attrItems;
        Image bgImage;
        private UIEffect uiEffect1;
        private UIEffect uiEffect2;

        /// <summary>
        /// Static so that ShowResult can set them without an instance; every instance's OnShow
        /// reads the same values.
        /// </summary>
        static int LastId;
        static int LastLevel;
        static int LastRefine;

        static int CurrentId;
        static int CurrentLevel;
        static int CurrentRefine;

        public WindowCastSuccess()
        {

        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            equipNameLabel = FindChildComponent<UIPlus>("Label_EquipName");
            equipTypeLabel = FindChildComponent<UILabel>("Label_EquipType");
            iconImage = FindChildComponent<Image>("Image_Icon");
            attrItems = new List<WakeSuccessItem>();
            // The layout must contain children named Attr0 to Attr5; the indexes 0–5 map to the
            // rows described for OnShow.
            for (int i = 0; i < 6; i++)
            {
                WakeSuccessItem item = new WakeSuccessItem(FindChild("Attr" + i));
                attrItems.Add(item);
            }
            bgImage = FindChildComponent<Image>("Image_Bg");

            // Both effects are placed under the same UIEffect child. The queues 4800 and 4801 make
            // uiEffect2 render after uiEffect1, so it draws on top.
            uiEffect1 = new UIEffect(FindChild("UIEffect").transform);
            uiEffect2 = new UIEffect(FindChild("UIEffect").transform);
            uiEffect1.Load("eff_510_wjjinjiecg-hou", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect2.Load("eff_510_wjjinjiecg-qian", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

            uiEffect1.SetShaderRenderQueue(4800);
            uiEffect2.SetShaderRenderQueue(4801);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The old and new template ids can differ, so each side's attributes are computed from
            // its own template.
            TreasureItemTemplate lasttreasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(LastId);
            TreasureItemTemplate treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(CurrentId);
            equipNameLabel.Text = treasureItemTemplate.Name;
            equipNameLabel.Color = ColorType.GetColorByStar(treasureItemTemplate.Star);
            // The subtype name is shown wrapped in 【】 brackets.
            equipTypeLabel.text = string.Format("【{0}】",EquipType.GetEquipNameBySubType(treasureItemTemplate.SubType));
            iconImage.Source = ResourcePath.GetItemImage(treasureItemTemplate.IconId.ToString());

            attrItems[0].Title = Lang.GetValue(MoudleName.equipWindow,"upTitle");
            attrItems[0].Current = LastLevel;
            attrItems[0].Target = CurrentLevel;

            // Both calls return dictionaries keyed by attribute id. Only the keys of lastAttrs are
            // walked, and each key is looked up in currentAttrs, so the new level's dictionary
            // must contain every key of the old one.
            Dictionary<int, double> lastAttrs = TreasureManager.Singleton.GetTreasureLevelAttrs(LastLevel, lasttreasureItemTemplate);
            Dictionary<int, double> currentAttrs = TreasureManager.Singleton.GetTreasureLevelAttrs(CurrentLevel, treasureItemTemplate);

            int attrIndex = 0;
            // Only the first two entries, in the dictionary's enumeration order, are displayed.
            // Later entries only advance attrIndex.
            foreach (var kv in lastAttrs)
            {
                int key = kv.Key;
                if (attrIndex == 0)
                {
                    attrItems[1].Title = PropertiesType.GetNameByKey(key);
                    // The true argument is passed the same way for both the old and new value, so
                    // the two columns are formatted alike.
                    attrItems[1].Current = PropertiesType.GetAttrValue(key, kv.Value,true);
                    attrItems[1].Target = PropertiesType.GetAttrValue(key, currentAttrs[key], true);
                }
                else if (attrIndex == 1)
                {
                    attrItems[2].Title = PropertiesType.GetNameByKey(key);
                    attrItems[2].Current = PropertiesType.GetAttrValue(key, kv.Value, true);
                    attrItems[2].Target = PropertiesType.GetAttrValue(key, currentAttrs[key], true);
                }
                attrIndex++;
            }

            attrItems[3].Title = Lang.GetValue(MoudleName.equipWindow,"refineLevelTitle"); 
            attrItems[3].Current = LastRefine;
            attrItems[3].Target = CurrentRefine;

            // The same two-entry scheme repeats for refine attributes, filling rows 4 and 5 and
            // leaving the loop after the second entry.
            lastAttrs = TreasureManager.Singleton.GetTreasureRefineAttrs(LastRefine, lasttreasureItemTemplate);
            currentAttrs = TreasureManager.Singleton.GetTreasureRefineAttrs(CurrentRefine, treasureItemTemplate);

            attrIndex = 0;
            foreach (var kv in lastAttrs)
            {
                int key = kv.Key;
                if (attrIndex == 0)
                {
                    attrItems[4].Title = PropertiesType.GetNameByKey(key);
                    attrItems[4].Current = PropertiesType.GetAttrValue(key, kv.Value, true);
                    attrItems[4].Target = PropertiesType.GetAttrValue(key, currentAttrs[key], true);
                }
                else if (attrIndex == 1)
                {
                    attrItems[5].Title = PropertiesType.GetNameByKey(key);
                    attrItems[5].Current = PropertiesType.GetAttrValue(key, kv.Value, true);
                    attrItems[5].Target = PropertiesType.GetAttrValue(key, currentAttrs[key], true);
                    break;
                }
                attrIndex++;
            }
            // The handler is removed before it is re-added after the GameUtils.DelayExcute delay
            // of 2. A click during that delay cannot close the window, and repeated shows do not
            // stack duplicate handlers.
            RemoveMouseClickEvent(bgImage.gameObject, OnClose);
            GameUtils.DelayExcute(2, () =>
            {
                AddMouseClickEvent(bgImage.gameObject, OnClose);
            });
        }

        void OnClose(object sender, EventArgs e)
        {
            // The handler is detached on close, so the next OnShow starts without it until its own
            // delay runs.
            RemoveMouseClickEvent(bgImage.gameObject, OnClose);
            Hide();
        }

        /// <summary>
        /// Entry point for callers. All six values must be stored before ToggleView, because the
        /// window's OnShow reads them.
        /// </summary>
        static internal void ShowResult(int lastId,int lastLevel,int lastRefine,int currentId,int currentLevel,int currentRefine)
        {
            LastId = lastId;
            LastLevel = lastLevel;
            LastRefine = lastRefine;

            CurrentId = currentId;
            CurrentLevel = currentLevel;
            CurrentRefine = currentRefine;

            WindowManager.ToggleView(WindowType.WINDOW_CAST_SUCCESS, null);
        }
    }
}
