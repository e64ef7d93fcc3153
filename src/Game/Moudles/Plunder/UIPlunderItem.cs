/*
 * Renders one treasure entry in the plunder list: its icon, its star frame and a compose marker
 * when PlunderManager says it can be composed. OnState drives a selection highlight, and a
 * 3.5-second effect plays when the entry's id equals the manager's melt id.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.Widget;

    internal class UIPlunderItem : ListItem
    {
        private Image imageItem;
        private UISprite selectSprite;
        private UISprite composeSprite;
        private UISprite frameSprite;
        private UISprite effcetSprite;
        private TreasureItemTemplate itemTemplate;
        /// <summary>
        /// Pending delay that hides the effect; it is destroyed when data is reassigned or the item
        /// is destroyed.
        /// </summary>
        private Timer timer;

        public UIPlunderItem()
        {
            Load("Plunder/UIPlunderItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            imageItem = FindChildComponent<Image>("Image_Icon");
            selectSprite = FindChildComponent<UISprite>("Sprite_Select");
            composeSprite = FindChildComponent<UISprite>("Sprite_Compose");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            effcetSprite = FindChildComponent<UISprite>("Sprite_Effect");
            effcetSprite.gameObject.SetActive(false);
        }

        protected override void OnData()
        {
            base.OnData();

            if (Data == null)
            {
                return;
            }
            itemTemplate = Data as TreasureItemTemplate;

            imageItem.Source = ResourcePath.GetItemImage(itemTemplate.IconId.ToString());
            frameSprite.spriteName = ColorType.GetFrameByStar(itemTemplate.Star);

            var isCanCompose = PlunderManager.Singleton.IsCanCompose(itemTemplate);
            composeSprite.gameObject.SetActive(isCanCompose);
            
            // The effect is reset and any earlier hide timer cancelled first, because a reused
            // item may still carry the previous entry's effect.
            this.effcetSprite.gameObject.SetActive(false);
            if (timer != null)
            {
                DelayManager.Instance.Destroy(timer);
            }
            // WindowPlunder sets GetMeltId back to 0 on a selection change and in the plunder
            // branch, so the effect plays only while the manager still holds this id.
            if (PlunderManager.Singleton.GetMeltId == itemTemplate.Id)
            {
                this.effcetSprite.gameObject.SetActive(true);
                timer = GameUtils.DelayExcute(3.5f, () =>
                    {
                        this.effcetSprite.gameObject.SetActive(false);
                    });
            }

        }

        protected override void OnState()
        {
            base.OnState();

            selectSprite.gameObject.SetActive(IsSelected);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Cancels the pending hide so that its callback does not touch the sprite after the
            // item is gone.
            if (timer != null)
            {
                DelayManager.Instance.Destroy(timer);
            }
        }
    }
}
