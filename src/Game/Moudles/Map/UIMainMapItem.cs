/*
 * Shows one chapter of the main raid map as a list item: it fills in the chapter label, star
 * total, lock and reminder marks from a RaidInfoData, and places itself over the chapter's
 * building. OnData reads the raid state through RaidManager and then sets the position and
 * reminder flag. LastOpen and PlayAnim choose the chapter effect. A click goes through Select,
 * which only acts on open chapters and sends the player to one of two mission windows.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Moudles.Map
{
	public class UIMainMapItem:ListItem
	{		
		private UIPlus chapterLbl;
		private UILabel starCount;
		private bool clearFlag;
		private GameObject lockSprite;
		private GameObject starSprite;
		private RaidInfoData raidInfoData;
		private int totalCount;
		private int finishedCount;//已完成数目

		private UIGrid grid;
		private BtnColorGrayControl btnColorGrayControl;
		/// <summary>
		/// World position of the chapter's building, set in OnData and projected to the screen by
		/// UpdatePosition.
		/// </summary>
		private Vector3 basePos;
		public int Chapter;
		public string BuildName;

		private UIEffect uiEffect;
		private UISprite mapRemindFlag;

		public bool IsMapOpen;
		private string guideUIName = null;

		private RaidTemplate raidTemp;
		
		public UIMainMapItem()
		{		
			// The constructor loads the item's view; child lookups happen later, in
			// OnInitComponents.
			Load("Map/UIMainMapItem", null);
		}
		
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			chapterLbl = FindChildComponent<UIPlus>("Chapter");
			starCount = FindChildComponent<UILabel>("StarCount");
			lockSprite = FindChild("Lock");
			starSprite = FindChild("Star");	
			mapRemindFlag = FindChildComponent<UISprite>("mapRemindFlag");
			// Hidden at start; only UpdateMapRemindFlagState turns it on.
			mapRemindFlag.gameObject.SetActive(false);

			uiEffect = new UIEffect(FindChild("UIEffect").transform);

			// The existing component is reused if the view already has one, so a second copy is
			// not added.
			btnColorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();
			if(btnColorGrayControl == null)
			   btnColorGrayControl = ViewRoot.AddComponent<BtnColorGrayControl>();
			OnClick += OnMapItemClicked;

        }
		
		protected override void OnData ()
		{
			base.OnData ();
			// If Data is not a RaidInfoData, the method returns and every field keeps its previous
			// value.
			raidInfoData = Data as RaidInfoData;
			if(raidInfoData == null)
				return;
			
			int currentRaidId = raidInfoData.raidTemplateId;

			IsMapOpen = RaidManager.Instance.IsRaidOpen(currentRaidId);
			// Open chapters hide the lock and show the star sprite; closed ones do the reverse and
			// gray the label.
			btnColorGrayControl.IsEnabled = IsMapOpen;
			
			if(btnColorGrayControl.IsEnabled)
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
			raidTemp = RaidManager.Instance.GetRaidTemplate(currentRaidId);
			int index = RaidManager.Instance.IndexOfRaidFromRaidStageMap(currentRaidId);
			// The index is zero-based, so the first raid in the stage map is shown as chapter 1.
			chapterLbl.Text = Lang.GetValue(MoudleName.raid,"mainChapterCount",index + 1 , raidTemp.RaidName);
			
			List<RaidStageTemplate> stageTemps = RaidManager.Instance.GetStagesByRaidId(currentRaidId);

			totalCount = 0;
			int stageTempsCount = stageTemps.Count;
			// Each stage counts for three stars, so a raid with 5 stages shows a total of 15 and a
			// label such as "7/15".
			totalCount = stageTempsCount * 3;
			finishedCount = GetFinishedStar(raidInfoData);
			starCount.text = finishedCount+"/"+ totalCount;
			
			clearFlag = RaidManager.Instance.IsRaidClear(currentRaidId);
			
			Chapter = raidTemp.Chapter;
			// Chapters below 10 are padded to two digits, so 7 becomes "07" and 12 stays "12".
			BuildName = Chapter < 10 ? "0" + Chapter : Chapter.ToString();
			basePos = BuildlingItemPos.Singleton.GetBuildingPos(raidTemp.Chapter,
			                                                    RaidConstent.SelMapType.NormalRaid);
			
			// UpdatePosition reads basePos, so it must run after the building position is set
			// above.
			UpdatePosition();
			UpdateMapRemindFlagState(raidInfoData);	
        }

		public void UpdateMapRemindFlagState(RaidInfoData raidInfo)
		{
			// This reads raidTemp, so it works only after OnData has set it. When the feature is
			// off, the flag keeps whatever state it had.
			bool isOpenFlag = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
			if (isOpenFlag)
			{
				bool isFlag = RemindFlagManager.Singleton.GetMainMapItemRemindFlag(raidInfo,(RaidConstent.PveBattleType)raidTemp.RaidType);
				mapRemindFlag.gameObject.SetActive(isFlag);
			}
		}

		public void SetUIName(int index)
		{
			// Registers the chapter label under an indexed name; activating that entry runs the
			// same handler as a normal click.
			UIModelLocator.Singleton.AddUI("btn_missionchapter" + index, new UIPointObject(chapterLbl.gameObject, 
			                                                                              (o, e) => OnMapItemClicked(o)));
		}	
		
		public void LastOpen()
		{		
			if(uiEffect != null)
			{
				// When the player returns from a cleared window, the unlock animation replaces the
				// usual effect.
				if(MissonEnterLocator.Instance.isPassWindow)
				{
					PlayAnim();
					return;
				}
				if(!clearFlag)
				{
					uiEffect.Load("eff_523_sgwsguanka",UIEffect.EffectLayerType.UI,false,0.44f);
					// An uncleared chapter gets the highlight effect; a cleared one has its effect
					// removed.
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
			if(uiEffect == null)
				return;
			uiEffect.Load("eff_553_kaisuo",UIEffect.EffectLayerType.UI,false,0.44f);
			uiEffect.Transform.localPosition = new Vector3(-80f,0,0);
			uiEffect.SetShaderRenderQueue(4000);

			// During the unlock effect the item looks closed and does not respond, until the
			// delayed callback restores the open look.
			lockSprite.SetActive(false);
			starSprite.SetActive(false);
			chapterLbl.Color = CSS.Styles.STYLE_LIGHT_GRAY_TEXT_Label;
			btnColorGrayControl.IsEnabled = false;

			DelayManager.Callback callback = new DelayManager.Callback(()=>{
				// OnDestroy sets uiEffect to null, so if the item is destroyed before the delay
				// ends, the callback does nothing.
				if(uiEffect == null)
					return;
				if(btnColorGrayControl != null)
				{
					btnColorGrayControl.IsEnabled = true;							
				}
				if(lockSprite != null)
				{
					lockSprite.SetActive(false);
				}
				if(starSprite != null)
				{
					starSprite.SetActive(true);
				}
				if(chapterLbl != null)
				{
					chapterLbl.Color = CSS.Styles.STYLE_TABDOWN1_Label;
				}
				uiEffect.Load("eff_523_sgwsguanka",UIEffect.EffectLayerType.UI,false,0.44f);
				uiEffect.Transform.localPosition = new Vector3(0f,20f,0);
				uiEffect.SetShaderRenderQueue(3050);
			}); 

			GameUtils.DelayExcute(1,callback);

		}

		private void OnMapItemClicked(object obj)
		{
			Select();
		}

		public void Select()
		{
			// Clicks on locked chapters are ignored.
			if(!IsMapOpen)
			{
				return;
			}
			
			BuildlingItemPos.LastClickMainMapItem = Chapter;

			MissonEnterLocator.Instance.isPassWindow = false;
			MissonEnterLocator.Instance.raidInfoData = raidInfoData;
			// With no earlier click and at least one star, the select window opens and isClick
			// stays false. With no click and no stars, isClick is set and the enter window opens.
			// Once isClick is true, the select window always opens.
			if(!MissonEnterLocator.Instance.isClick && finishedCount > 0)
			{
				GuideManager.Singleton.CheckStageLock();
				WindowManager.ShowWindow(Constant.WindowType.WINDOW_SELECT_MISSION, raidInfoData);	
				return;	
			}
			else if(!MissonEnterLocator.Instance.isClick)
			{
				MissonEnterLocator.Instance.isClick = true;
				WindowManager.ShowWindow(Constant.WindowType.WINDOW_ENTERANDFINISHMISSON, raidInfoData);
				return;
			}
			else
			{
				WindowManager.ShowWindow(Constant.WindowType.WINDOW_SELECT_MISSION, raidInfoData);
				return;
			}

		}
		
		private int GetFinishedStar(RaidInfoData raidInfo)
		{
			// A missing or empty stage list counts as zero stars.
			if( raidInfo == null ||
			    raidInfo.stageInfo == null || raidInfo.stageInfo.Count == 0)
			{
				return 0;
			}else
			{
				List<RaidStageInfoData> raidStageInfoList = raidInfo.stageInfo;
				int count=0;
				int listCount = raidStageInfoList.Count;
				for(int i=0;i<listCount;i++){
					count += raidStageInfoList[i].star;
				}
				return count;
			}				
		}
		
		
		public void UpdatePosition()
		{
			Vector3 target = Vector3.zero;
			

			// Without the 3D UI camera the target stays at the screen origin.
			if(LayerManager.Instance.UI3dCamera != null)
			target = LayerManager.Instance.UI3dCamera.WorldToScreenPoint(basePos);
			
			// Without a current UI camera the item is moved off screen to (-1000, -1000, -1000).
			if( UICamera.currentCamera == null ){
				ViewRoot.transform.position = new Vector3(-1000, -1000, -1000);
				return;
			}
			Vector3 convertedTarget = UICamera.currentCamera.ScreenToWorldPoint(target);
			// Depth is dropped so the item stays in the UI plane.
			convertedTarget.z = 0;
			
			if(null != ViewRoot){
				ViewRoot.transform.position = convertedTarget;
			}
		}
		
		protected override void OnDestroy ()
		{
		    base.OnDestroy();
			if(uiEffect != null)
			{
				uiEffect.Clear();
				// The reference is set to null so that any pending PlayAnim callback exits early.
				uiEffect = null;
			}
		}
	}
}
