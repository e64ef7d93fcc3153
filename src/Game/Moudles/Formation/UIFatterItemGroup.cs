/*
 * One titled group of fetter entries for a single hero, loaded from the
 * "Formation/UIFetterItemGroup" prefab and moved under the given parent once it loads. SetData
 * colours the title by star and fills pooled UIForamtionFatterItem entries from a list of fetter
 * ids. Each entry is marked as hit from the hero's bit mask. Surplus entries are hidden, the table
 * is laid out, and the background height is fitted to the content.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Object = UnityEngine.Object;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class UIFatterItemGroup : UIView
    {
        private UIPlus titleLbl;
        private UITable table;
        private readonly List<UIForamtionFatterItem> foramtionFatterItems = new List<UIForamtionFatterItem>();
        private UISprite bg;

        public UIFatterItemGroup(Transform parnet):base()
        {
            Load("Formation/UIFetterItemGroup", o =>
            {
                GameUtils.MoveToParent(parnet, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLbl = FindChildComponent<UIPlus>("TitleLbl");
            table = FindChildComponent<UITable>("Table");
            bg = ViewRoot.transform.Find("Item_Bg").GetComponent<UISprite>();
        }

        /// <summary>
        /// A null or empty id list hides every entry and deactivates the whole group, so the
        /// caller's SetActive(true) is undone.
        /// </summary>
        public void SetData(string title, List<int> fatterIds, int heroFatter, int star = 1)
        {
            titleLbl.Text = title;
            titleLbl.Color = ColorType.GetColorByStar(star);
            int length = foramtionFatterItems.Count;
            if (fatterIds == null || fatterIds.Count == 0)
            {
                for(int i = 0; i < length; i++)
                {
                    UIForamtionFatterItem item = foramtionFatterItems[i];
                    item.Hide();
                }
                ViewRoot.gameObject.SetActive(false);
                return;
            }
            int fetterByteInfo = 1;
            int count = 0;
            int fatterLength = fatterIds.Count;
            for (int j = 0; j < fatterLength; j++)
            {
                int fatterId = fatterIds[j];
                // Bit j of heroFatter belongs to fatterIds[j]. Example: heroFatter 6 (binary 110)
                // marks the second and third ids as hit and the first as not hit.
                fetterByteInfo = count != 0 ? fetterByteInfo << 1 : 1;
                bool hit = (fetterByteInfo & heroFatter) != 0;
                HeroFettersTemplate _tmpl = HeroManager.Singleton.GetHeroFettersTemplate(fatterId);
                // Stops at the first id with no template, so no later ids are shown.
                if (_tmpl == null) break;
                UIForamtionFatterItem item;
                    
                // Entries are pooled by index. Existing ones are reactivated and new ones are
                // added to the table.
                if (j < length)
                {
                    item = foramtionFatterItems[j];
                    item.ViewRoot.SetActive(true);
                }
                else
                {
                    item = new UIForamtionFatterItem(table.transform);
                    foramtionFatterItems.Add(item);
                }
                // The last argument is true for every entry except the last.
                item.SetData(_tmpl, hit, j < fatterLength - 1);
                count++;
            }

            if (length > fatterLength)
            {
                for (int i = fatterLength; i < length; i++)
                {
                    UIForamtionFatterItem item = foramtionFatterItems[i];
                    item.Hide();
                }
            }

            table.Reposition();
            UpdateBgSize();
            // Measures again 0.1 s later to catch layout changes that happen after this call.
            GameUtils.DelayExcute(0.1f, () =>
            {
                UpdateBgSize();
            });
        }

        protected virtual void UpdateBgSize()
        {
            // Height follows the bounds of the other widgets under the group, measured with the
            // background disabled so its own old height is left out; width is left unchanged.
            bg.enabled = false;
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(ViewRoot.transform);
            bg.enabled = true;
            bg.height = (int)b.size.y;
        }
    }
}
