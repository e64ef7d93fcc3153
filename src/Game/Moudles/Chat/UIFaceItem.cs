/*
 * A list cell that plays one animated emoticon whose frames share the name prefix given as its
 * data.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Game.Widget;

    internal class UIFaceItem : ListItem
    {
        private UISprite faceSprite;
        private UISpriteAnimation animation;

        public UIFaceItem()
        {
            Load("Chat/UIFaceItem", null);
        }

        protected override void OnData()
        {
            base.OnData();
            string data = (string) base.Data;
            this.faceSprite.spriteName = data;
            // The animation component is added once and kept; when the cell gets new data, only
            // its prefix changes.
            if (this.animation == null)
            {
                this.animation = this.faceSprite.gameObject.AddComponent<UISpriteAnimation>();
            }
            // Plays the sprites whose names start with the prefix, at 12 frames per second.
            this.animation.framesPerSecond = 12;
            this.animation.namePrefix = data;
            this.animation.Play();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.faceSprite = base.FindChildComponent<UISprite>("Sprite_Face");
        }
    }
}
