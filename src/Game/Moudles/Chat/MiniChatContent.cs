/*
 * A compact chat content view that loads the Mini_Chat prefab and sets maxLine to 1.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    internal class MiniChatContent : BaseChatContent
    {
        public MiniChatContent()
        {
            Load("Chat/Mini_Chat", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.maxLine = 1;
        }
    }
}
