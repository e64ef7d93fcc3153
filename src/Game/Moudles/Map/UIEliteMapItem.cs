/*
 * List entry for one elite-raid chapter on the map. OnData takes a RaidInfoData, enables or greys
 * the item from RaidManager's open check, labels it with the chapter index and name, shows earned
 * stars against stages times three, and places the item by projecting the chapter's building
 * position from the 3D UI camera into NGUI's UI camera. LastOpen chooses an effect: a one-off
 * unlock animation when MissonEnterLocator.isPassWindowElite is set, otherwise a highlight while
 * the chapter is uncleared. A click goes through Select, which acts only for open chapters,
 * records the chapter and opens the enter-mission window with this item's data.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;

namespace Assets.Scripts.Game.Moudles.Map
{
    public class UIEliteMapItem : ListItem
    {
        private UIPlus chapterLbl;
        private UILabel starCount;

        /// <summary>
        /// Set in OnData; LastOpen reads it to choose between the highlight and no effect.
        /// </summary>
        private bool clearFlag;

        private GameObject lockSprite;
        private GameObject starSprite;

        private RaidInfoData raidInfoData;
        /// <summary>
        /// Maximum stars for the chapter, three per stage.
        /// </summary>
        private int totalCount;
        private int finishedCount;
        private UIGrid grid;
        private BtnColorGrayControl btnColorGrayControl;
        /// <summary>
        /// World position of the chapter's building; UpdatePosition projects it onto the UI each
        /// time it is called.
        /// </summary>
        private Vector3 basePos;

        public int Chapter;
        /// <summary>
        /// Chapter number zero-padded to two digits.
        /// </summary>
        public string BuildName;

        private UIEffect uiEffect;
        private UISprite mapRemindFlag;

        /// <summary>
        /// Gates Select; set from RaidManager in OnData.
        /// </summary>
        public bool IsMapOpen;

        private string guideUIName;

        public UIEliteMapItem()
        {
            // Loads the item's prefab from the Map/UIEliteMapItem path.
            Load("Map/UIEliteMapItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            chapterLbl = FindChildComponent<UIPlus>("Chapter");
            starCount = FindChildComponent<UILabel>("StarCount");
            lockSprite = FindChild("Lock"); 
            starSprite = FindChild("Star");

			mapRemindFlag = FindChildComponent<UISprite>("mapRemindFlag");
            // Hidden until UpdateMapRemindFlagState decides otherwise.
            mapRemindFlag.gameObject.SetActive(false);

            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            btnColorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();
            // Adds the control when the prefab root lacks one, so later IsEnabled writes always
            // have a target.
            if (btnColorGrayControl == null)
            {
                btnColorGrayControl = ViewRoot.AddComponent<BtnColorGrayControl>();
            }
            OnClick += OnMapItemClicked;
        }

        protected override void OnData()
        {
            base.OnData();
            // Data of any other type leaves the item as it was.
            raidInfoData = Data as RaidInfoData;
            if (raidInfoData == null)
			{
				return;
			}
            int raidTempId = raidInfoData.raidTemplateId;
            IsMapOpen = RaidManager.Instance.IsRaidOpen(raidTempId);
            btnColorGrayControl.IsEnabled = IsMapOpen;

            if (btnColorGrayControl.IsEnabled)
            {
                lockSprite.SetActive(false);
                starSprite.SetActive(true);
                chapterLbl.Color = CSS.Styles.STYLE_TABDOWN1_Label;
            }
            else
            {
                lockSprite.SetActive(true);
                starSprite.SetActive(false);
                chapterLbl.Color = CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label;
            }
            RaidTemplate raidInfo = RaidManager.Instance.GetRaidTemplate(raidTempId);
            // The index is zero-based, so the first raid in the map is shown as chapter 1.
            int chapterInde = RaidManager.Instance.IndexOfRaidFromRaidStageMap(raidTempId);
            chapterLbl.Text = Lang.GetValue(MoudleName.raid, "mainChapterCount", chapterInde + 1, raidInfo.RaidName);

            List<RaidStageTemplate> rsTemplateList = RaidManager.Instance.GetStagesByRaidId(raidTempId);
            totalCount = 0;
            int count = rsTemplateList.Count;
			// Each stage is worth up to three stars; for example 8 stages give a total of 24.
			totalCount = count * 3;
            finishedCount = GetFinishedStar(raidInfoData);

			starCount.text = finishedCount + "/" + totalCount;

            clearFlag = RaidManager.Instance.IsRaidClear(raidTempId);

            Chapter = raidInfo.Chapter;
            // For example chapter 7 gives "07" and chapter 12 gives "12".
            BuildName = Chapter < 10 ? ("0" + Chapter) : Chapter.ToString();

            // basePos must be set before UpdatePosition, which reads it.
            basePos = BuildlingItemPos.Singleton.GetBuildingPos(raidInfo.Chapter, RaidConstent.SelMapType.NormalRaid);
            UpdatePosition();
            UpdateMapRemindFlagState(raidInfoData);
        }

        public void UpdateMapRemindFlagState(RaidInfoData raidInfo)
		{
            // The flag is only touched when the remind feature is on; otherwise it keeps its
            // current state, which is hidden after init.
            bool isOpen = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
			if (isOpen)
			{
				bool showRemind = RemindFlagManager.Singleton.GetMainMapItemRemindFlag(raidInfo,RaidConstent.PveBattleType.Elite);
				mapRemindFlag.gameObject.SetActive(showRemind);
			}
        }

        public void LastOpen()
        {
            if (uiEffect != null)
            {
                // The flag is cleared after use, so the unlock animation plays once.
                if (MissonEnterLocator.Instance.isPassWindowElite == true)
                {
                    PlayAnim();
                    MissonEnterLocator.Instance.isPassWindowElite = false;
                }
                else if (!clearFlag)
                {
                    uiEffect.Load("eff_523_sgwsguanka", UIEffect.EffectLayerType.UI, false);
					uiEffect.SetShaderRenderQueue(2950);
                }
                else
                {
                    uiEffect.Clear();
                }
            }
        }

        private void PlayAnim()
        {
            if (uiEffect == null)
            {
                return;
            }
            // The unlock effect plays offset to the left while the item shows a greyed, disabled
            // look.
            uiEffect.Load("eff_553_kaisuo", UIEffect.EffectLayerType.UI, false);
            uiEffect.Transform.localPosition = new Vector3(-80f, 0, 0);
            uiEffect.SetShaderRenderQueue(4000);
            lockSprite.SetActive(false);
            starSprite.SetActive(false);
            chapterLbl.Color = CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label;
            btnColorGrayControl.IsEnabled = false;

            // After one second this restores the open look and swaps in the highlight effect.
            // OnDestroy nulls uiEffect, so a destroyed item skips the restore.
            DelayManager.Callback UpdateCall = delegate()
            {
                if (uiEffect != null)
                {
                    if (btnColorGrayControl != null)
                    {
                        btnColorGrayControl.IsEnabled = true;
                    }
                    if (lockSprite != null)
                    {
                        lockSprite.SetActive(false);
                    }
                    if (starSprite != null)
                    {
                        starSprite.SetActive(true);
                    }
                    if (chapterLbl != null)
                    {
                        chapterLbl.Color = CSS.Styles.STYLE_TABDOWN1_Label;
                    }
                    uiEffect.Load("eff_523_sgwsguanka", UIEffect.EffectLayerType.UI, false);
                    uiEffect.Transform.localPosition = new Vector3(0, 20f, 0);
                    uiEffect.SetShaderRenderQueue(3050);
                }
            };
            GameUtils.DelayExcute(1f, UpdateCall);
        }

        private void OnMapItemClicked(object obj)
        {
            Select();
        }

        public void Select()
        {
            if (!IsMapOpen)
            {
                return;
            }
			// Records which elite chapter was clicked last.
			BuildlingItemPos.LastClickEliteHeroItem = Chapter;
			MissonEnterLocator.Instance.isPassWindowElite = false;
            MissonEnterLocator.Instance.raidInfoData = raidInfoData;
            if (!MissonEnterLocator.Instance.isClick && finishedCount > 0)
            {
                // 去打当前最大关卡，进入关卡页面
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_ENTERANDFINISHMISSON, raidInfoData);
            }
            else
            {
                // 首次打开
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_ENTERANDFINISHMISSON, raidInfoData);
            }
        }

		private int GetFinishedStar(RaidInfoData raidInfo)
		{
			// Missing or empty stage info counts as zero stars.
			if (raidInfo == null || raidInfo.stageInfo == null || raidInfo.stageInfo.Count == 0)
			{
				return 0;
			}
			List<RaidStageInfoData> stageDatas = raidInfo.stageInfo;
			int star = 0;
            // Earned stars are the sum of each stage's star value.
            for (int i = 0, count = stageDatas.Count; i < count; i++)
			{
				star += stageDatas[i].star;
			}
			return star;
		}

        public void UpdatePosition()
        {
            Vector3 uiScreenPos = Vector3.zero;
            // Without the 3D UI camera the screen position stays at the origin.
            if (LayerManager.Instance.UI3dCamera != null)
            {
                uiScreenPos = LayerManager.Instance.UI3dCamera.WorldToScreenPoint(basePos);
            }
            if (UICamera.currentCamera == null)
            {
                // With no current UI camera the item is parked far off-screen.
                ViewRoot.transform.position = new Vector3(-1000, -1000, -1000);
                return;
            }

            Vector3 uiWorldPos = UICamera.currentCamera.ScreenToWorldPoint(uiScreenPos);
            // Flattens the item onto the UI plane.
            uiWorldPos.z = 0;
            if (null != ViewRoot)
                ViewRoot.transform.position = uiWorldPos;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (uiEffect != null)
            {
                uiEffect.Clear();
                // Nulled so a pending unlock callback does nothing.
                uiEffect = null;
            }
        }

    }
}
