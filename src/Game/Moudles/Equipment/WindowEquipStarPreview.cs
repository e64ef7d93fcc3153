/*
 * Popup that lists an item's star-up levels. Data must hold the equipment template id as an int.
 * OnShow fetches the matching star-up templates, sorts them with EquipManager.EquipStarCompare,
 * drops a level-0 entry and hands the rest to a list of UIEquipStarItem rows.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class WindowEquipStarPreview : Core.World.UI.UIWindow
    {
        private UIList list; 
        public WindowEquipStarPreview()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            var title = FindChildComponent<UILabel>("Label_Title"); 
            title.text = Lang.GetValue(MoudleName.equipWindow, "starUpPreviewTitle"); 
            list = FindChildComponent<UIList>("List");
            list.Initialize<UIEquipStarItem>(5);
            AddChildMouseClickEvent("IconButton_Close", OnClose); 
        }

        protected override void OnShow()
        {
            base.OnShow();
            int tempId = (int)Data;
            var templates = ItemManager.Singleton.GetEquipStarListByTempId(tempId); 
            templates.Sort(EquipManager.EquipStarCompare);
            // Only the first Level 0 entry is removed. The break is required because removing from
            // a List while enumerating it with foreach would throw on the next step.
            foreach (EquipStarUpTemplate temp in templates)
            {
                if (temp.Level == 0)
                {
                    templates.Remove(temp); 
                    break;
                }
            }
            // The list is sorted and trimmed in place before it is given to the UI list.
            list.SetDataProvider(templates, true, true); 
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            // Closing only hides the window, so the list it built stays in place for the next
            // show.
            Hide(); 
        }
    }
}
