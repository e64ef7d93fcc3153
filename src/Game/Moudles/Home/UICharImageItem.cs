/*
 * Shows one hero head in a selectable grid. The constructor loads the item prefab and can rename
 * and reparent it. OnInitComponents finds the flag sprite, image and gray control and hooks the
 * click. SetData then fills the head, the selection flag and selectability from a ChangeHeadData.
 * A click toggles the selection only for selectable heads, and OnCallback lets the owning list
 * react.
 */
using System;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
namespace Assets.Scripts.Game.Moudles.Home
{
    public class UICharImageItem : UIView
    {
        private UISprite selSp;
        private Image image;
        private ChangeHeadData changeHeadData;
        private BtnColorGrayControl colorGrayControl;

        public Action<UICharImageItem> OnCallback;
        
        public UICharImageItem(Transform parent = null, string viewName = "")
        {

            Load("MainPlayer/UICharImageItem", delegate(GameObject o)
            {
                // An empty viewName keeps the prefab's own object name.
                if (viewName != string.Empty)
                {
                    ViewRoot.name = viewName;
                }
                if (parent != null)
                {
                    GameUtils.MoveToParent(parent,ViewRoot.transform);
                }
            });
        }

        public bool CanSel
        {
            get
            {
                // Selectability is stored on the gray control itself, and SetData is what sets it.
                return this.colorGrayControl.IsEnabled;
            }
        }

        public ChangeHeadData Data
        {
            get { return changeHeadData; }
        }

        /// <summary>
        /// Needs OnInitComponents to have run. The data object is kept by reference, so selection
        /// changes also show in the caller's copy.
        /// </summary>
        public void SetData(ChangeHeadData data)
        {
            changeHeadData = data;
            int templateId = data.TemplateId;
            image.Source = ResourcePath.GetCharHead(HeroManager.Singleton.GetHeroTemplate(templateId).Icon.ToString());
            ShowSelIcon(changeHeadData.IsSel);

            var myTemplateId = HeroManager.Singleton.GetPlayerHero().templateId;

            // A head is selectable when its template id is in the player's owned template list or
            // is the player's current hero template.
            colorGrayControl.IsEnabled = PlayerModelLocator.Singleton.templateIds.Contains(templateId)
                                         || templateId == myTemplateId;
        }

        public void ShowSelIcon(bool show)
        {
            selSp.enabled = show;
            changeHeadData.IsSel = show;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            selSp = this.FindChildComponent<UISprite>("SelFlag");
            image = this.FindChildComponent<Image>("Image");
            colorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();

            AddMouseClickEvent(colorGrayControl.gameObject, OnImageClicked);
        }


        private void OnImageClicked(object sender, EventArgs e)
        {
            if (CanSel)
            {
                // Unselectable heads keep their state, but OnCallback below still fires for them,
                // so listeners should check CanSel or Data.
                changeHeadData.IsSel = !changeHeadData.IsSel;
                ShowSelIcon(changeHeadData.IsSel);
            }
            if (OnCallback!=null)
            {
                OnCallback(this);
            }
        }

        public void SetImage(bool show)
        {
            image.IsActive = show;
        }

        public class ChangeHeadData
        {
            public int TemplateId;
            public bool IsSel;
        }
    }
}
