/*
 * Draws one consumable slot on the treasure level-up page. A slot is either empty, showing an add
 * marker, or filled with a treasure's icon and star frame. The page sets each slot through SetData
 * with an item index and a shown flag. On a successful upgrade the page calls PlayEffect, which
 * animates only filled slots. Clicking a filled slot hands its index back to
 * TreasureDetailManager; clicking an empty one switches the current window to the treasure detail
 * window type.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Treasure
{
    public class UITreatureCostItem : UIView
    {
        private Image itemImage;
        private UISprite addSprite;

        /// <summary>
        /// Item index from the player's treasure store. It is meaningful only while isShow is true;
        /// empty slots are set to 0.
        /// </summary>
        private short index;
        private bool isShow;

        private UISprite bgSprite;
        private UIEffect uiEffect;

        public UITreatureCostItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemImage = this.FindChildComponent<Image>("Sprite_Icon");
            addSprite = this.FindChildComponent<UISprite>("Sprite_Add");
            bgSprite = this.FindChildComponent<UISprite>("Sprite_Bg");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            AddMouseClickEvent(ViewRoot, OnClickItemHandler);
        }

        public void SetData(short index, bool isShow)
        {
            this.index = index;
            this.isShow = isShow;
            if (!isShow)
            {
                addSprite.gameObject.SetActive(true);
                itemImage.gameObject.SetActive(false);
                bgSprite.spriteName = "icon_bg";
            }
            else
            {
                addSprite.gameObject.SetActive(false);
                itemImage.gameObject.SetActive(true);
                // The record is looked up by index and its template by templateId, so a filled
                // slot needs an index that resolves in ItemManager.
                CommonItemData data = ItemManager.Singleton.GetTreasureDataByIndex(index);
                TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(data.templateId);
                itemImage.Source = ResourcePath.GetItemImage(template.IconId.ToString());
                bgSprite.spriteName = ColorType.GetFrameByStar(template.Star);
            }
        }

        public void PlayEffect(float time)
        {
            // Empty slots have nothing to animate, so the effect is skipped for them.
            if (!isShow)
                return;
            uiEffect.IsActive = true;
            // The effect is reset to the slot's origin before each play, because the previous
            // tween left it at its end point.
            uiEffect.Transform.localPosition = Vector3.zero;
            uiEffect.Load("eff_508_wjshengji_gb", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect.SetShaderRenderQueue(4800, false);
            // Moves the effect to local (-1, -0.1) over the given time, then hides it when the
            // tween finishes.
            TweenPosition tp = TweenPosition.Begin(uiEffect.Transform.gameObject, time, new Vector3(-1f, -0.1f), true);
            tp.AddOnFinished(delegate()
            {
                uiEffect.IsActive = false;
            });
        }

        private void OnClickItemHandler(object sender, System.EventArgs e)
        {
            if (isShow)
            {
                // A filled slot passes its index with false to the manager's selection handler.
                TreasureDetailManager.Singleton.SetSelectHandler(index, false);
            }
            else
            {
                WindowManager.CurrentWindow = Constant.WindowType.WINDOW_TREASURE_DETAIL;
            }
        }
    }
}
