/*
 * Drives the epic badge inside a famous-hero map item. SetData hides the badge unless the raid's
 * type is Epic, then derives NotOpen, Open or Passed from the map's open flag and whether the
 * raid's first stage is clear. The CurEpicState setter mirrors the state onto the gray control.
 * LastOpen plays an effect only in the Open state. A click, or a call to OnEpic from the parent
 * item, toggles the epic mission window with a FamousMissonData holding the map data and the
 * state.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class UIEpicItem : UIView
    {
        private RaidConstent.EpicState curEpicState;
        private FamousMapData famousMapData;

        private GameObject epicFlag;
        private UILabel epicNameLbl;
        private BtnColorGrayControl epicGrayControl;
        private UIEffect uiEffect;

        public UIEpicItem(GameObject root)
        {
            ViewRoot = root;
        }

        /// <summary>
        /// The setter disables the badge only for NotOpen; Open and Passed both enable it.
        /// </summary>
        private RaidConstent.EpicState CurEpicState
        {
            get { return curEpicState; }
            set {
                curEpicState = value;
                switch (curEpicState)
                {
                    case RaidConstent.EpicState.NotOpen:
                        epicGrayControl.IsEnabled = false;
                        break;
                    case RaidConstent.EpicState.Open:
                        epicGrayControl.IsEnabled = true;
                        break;
                    case RaidConstent.EpicState.Passed:
                        epicGrayControl.IsEnabled = true;
                        break;
                }
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            epicGrayControl = FindChildComponent<BtnColorGrayControl>("Epic");
            epicNameLbl = FindChildComponent<UILabel>("EpicName");
            uiEffect = new UIEffect(FindChild("EpicUIEffect").transform);
            AddMouseClickEvent(ViewRoot, OnClick);
        }

        public void SetData(FamousMapData famousData)
        {
            famousMapData = famousData;
            RaidTemplate raidInfo = famousMapData.Raid;
            bool isEpic = raidInfo.RaidType == (int) RaidConstent.PveBattleType.Epic;
            if (!isEpic)
            {
                ViewRoot.SetActive(false);
                return;
            }
            ViewRoot.SetActive(true);

            // The epic raid's first stage supplies both the clear check and the displayed name.
            RaidStageTemplate rsTemplate = RaidManager.Instance.GetStagesByRaidId(raidInfo.Id)[0];
            bool isClear = RaidManager.Instance.IsStageClear(rsTemplate);
            if (!famousMapData.IsOpen)
            {
                CurEpicState = RaidConstent.EpicState.NotOpen;
                // The grey label style is applied only when the map is not open.
                StyleManager.Singleton.ResetLabelStyle(CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label, epicNameLbl);
            }
            else
            {
                // When the map is open, a cleared first stage means Passed and an uncleared one
                // means Open.
                CurEpicState = isClear ? RaidConstent.EpicState.Passed : RaidConstent.EpicState.Open;
            }
            epicNameLbl.text = rsTemplate.StageName;
        }

        public void LastOpen()
        {
            if (uiEffect != null)
            {
                if (CurEpicState == RaidConstent.EpicState.Open)
                {
                    uiEffect.Load("eff_562_meirenji", UIEffect.EffectLayerType.UI, false);
                    uiEffect.SetShaderRenderQueue(3050);
                }
                else
                {
                    uiEffect.Clear();
                }
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // Clicks are ignored while the epic window is open, since OnEpic toggles that window.
            if (WindowManager.IsOpen((int)(WindowType.WINDOWE_PIC_MISSION)))
            {
                return;
            }
            OnEpic();
        }

        /// <summary>
        /// Public so UIFamousHeroMapItem.Select can open the epic window through this item; that
        /// path skips the open-window check.
        /// </summary>
        public void OnEpic()
        {
            FamousMissonData data = new FamousMissonData();
            data.MapData = famousMapData;
            data.EpicState = CurEpicState;
            WindowManager.ToggleView((int)(WindowType.WINDOWE_PIC_MISSION), data);
        }
    }
}
