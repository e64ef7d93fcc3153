/*
 * Small view for one NPC speech line. It either loads its own prefab or wraps an existing object,
 * then finds its label and image so SetTalk and SetNPCImage can update them.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Guide
{

    class UINPCTalk : UIView
    {

        private UILabel contentLabel;
        private Image npcImage;

        public UINPCTalk()
        {
            Load("Guide/UINPCTalk", null);
        }

        /// <summary>
        /// Wraps an existing object instead of loading one; that object needs the same Label_Talk
        /// and Image_NPC children that OnInitComponents looks up.
        /// </summary>
        public UINPCTalk(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            contentLabel = FindChildComponent<UILabel>("Label_Talk");
            npcImage = FindChildComponent<Image>("Image_NPC");
        }

        public void SetTalk(string talk)
        {
            contentLabel.text = talk;
        }

        public void SetNPCImage(string sourcePath)
        {
            npcImage.Source = sourcePath;
        }
    }
}
