/*
 * Shows the player's team one slot at a time. Picking a slot in the head list refreshes the base
 * info, the equipment table and the property panel. The last entry in that list shows the partner
 * panel instead, but only when the Troops function is open. When the window data is a
 * ViewFriendInfoData, it shows that friend's team, with the action buttons inactive and the
 * set-formation button disabled. UIPartnerTable lays out head items for the partner slots, which
 * follow the six main team slots. It updates them when the team, strengthen and improve
 * notifications arrive. Both classes subscribe in OnInitComponents and unsubscribe in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
	public class UIPartnerTable : UIView
	{
		private UIGrid table;
		private List<HeadItem> headItems;
		private bool isInit;
		private List<HeadItem.HeadItemData> headItemDatas;
		/// <summary>
		/// Partner head index i matches team position i + 6 in the click and notification handlers,
		/// e.g. position 8 is head 2.
		/// </summary>
		private const int TeamPosOffset = 6;

		public UIPartnerTable(GameObject viewRoot)
		{
			ViewRoot = viewRoot;
		}

		/// <summary>
		/// The first non-null call builds one HeadItem per entry. Later calls reuse those items and
		/// only rebind Data. A null list returns at once and leaves the current items as they are.
		/// </summary>
		public void SetData(List<HeadItem.HeadItemData> datas)
		{
			headItemDatas = datas;
			if (headItemDatas == null)
				return;
			int count = headItemDatas.Count;
			if (!isInit)
			{
				headItems = new List<HeadItem>();
				for (int i = 0; i < count; i++)
				{
					HeadItem headItem = new HeadItem
					{
						ViewRoot = { name = "Partner" + i },
						Data = headItemDatas[i]
					};
					headItem.InitTeamPos(i + TeamPosOffset + 1); // partner positions start from 7
					AddMouseClickEvent(headItem.ViewRoot, OnSelHero);
					GameUtils.MoveToParent(ViewRoot.transform, headItem.ViewRoot.transform);
					headItems.Add(headItem);
				}
                
				// table is assigned in OnInitComponents, which must run before the first SetData.
				table.Reposition();
				isInit = true;
			}
			for (int i = 0; i < count; i++)
				headItems[i].Data = headItemDatas[i];

		}

		/// <summary>
		/// The message carries an object array with the hero uuid at [0]. Only a matching hero that
		/// is also a partner refreshes its head.
		/// </summary>
		void GC_HERO_STRENGTH_SUCC(MessageObject eb)
		{
			object[] objs = (object[])eb.MsgValue;
			if (objs == null)
				return;
			List<HeroData> heros = PlayerModelLocator.Singleton.heros;
			foreach (HeroData heroData in heros)
			{
				if (heroData.uuid == (long)objs[0] && HeroManager.Singleton.IsPartner(heroData))
				{
					headItems[heroData.teamPosition - TeamPosOffset].RefreshGayHeadInfo(heroData);
					break;
				}
			}
		}

		/// <summary>
		/// Unlike the strengthen message, the value here is the boxed uuid itself.
		/// </summary>
		void GC_HERO_IMPROVE_SUCC(MessageObject eb)
		{
			if(eb.MsgValue == null)
				return;
			long uid = (long)eb.MsgValue;
			List<HeroData> heros = PlayerModelLocator.Singleton.heros;
			foreach (HeroData heroData in heros)
			{
				if (heroData.uuid == uid && HeroManager.Singleton.IsPartner(heroData))
				{
					headItems[heroData.teamPosition - TeamPosOffset].RefreshGayHeadInfo(heroData);
					break;
				}
			}
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			table = ViewRoot.GetComponent<UIGrid>();
			NotificationManager.Instance.Subscribe(Constant.NotificationType.GC_TEAM_CHANGE_HERO_SUCC, TeamChangeHeroSuccHandler);
			NotificationManager.Instance.Subscribe(Constant.NotificationType.GC_HERO_STRENGTH_SUCC, GC_HERO_STRENGTH_SUCC);
			NotificationManager.Instance.Subscribe(Constant.NotificationType.GC_HERO_IMPROVE_SUCC, GC_HERO_IMPROVE_SUCC);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe(Constant.NotificationType.GC_TEAM_CHANGE_HERO_SUCC, TeamChangeHeroSuccHandler);
			NotificationManager.Instance.UnSubscribe(Constant.NotificationType.GC_HERO_STRENGTH_SUCC, GC_HERO_STRENGTH_SUCC);
			NotificationManager.Instance.UnSubscribe(Constant.NotificationType.GC_HERO_IMPROVE_SUCC, GC_HERO_IMPROVE_SUCC);
		}

		/// <summary>
		/// objs holds the byte position at [0] and the hero uuid at [1]. Positions below 6 belong
		/// to the main team and are handled by WindowFormation.
		/// </summary>
		private void TeamChangeHeroSuccHandler(MessageObject eb)
		{
			object[] objs = (object[])eb.MsgValue;
			byte pos = (byte)objs[0];
			long uuid = (long)objs[1];
			HeroData heroData = PlayerModelLocator.Singleton.heros.Find(hero => hero.uuid == uuid);
			if (pos >= TeamPosOffset)
			{
				int index = pos - TeamPosOffset;
				headItemDatas[index] = new HeadItem.HeadItemData { HeroData = heroData, ShowName = true };
				headItems[index].Data = headItemDatas[index];
			}
		}

		/// <summary>
		/// For example, "Partner3" gives index 3 and position 9. Locked heads ignore clicks.
		/// PositionIndex is set before either branch so that the select-hero window or the hero
		/// detail knows the target slot.
		/// </summary>
		private void OnSelHero(object sender, EventArgs e)
		{
            string obj_name = (sender as GameObject).name;
		    int index = obj_name[obj_name.Length - 1] - '0';
            
			HeadItem.HeadItemData data = headItemDatas[index];
			byte pos = (byte)(index + TeamPosOffset);
			if (headItems[index] != null && headItems[index].IsLock)
				return;
			Hero.WindowSelectHero.PositionIndex = pos;
			if (data != null && data.HeroData != null)
			{
				HeroDetailManager.Singleton.OpenHeroDetail(data.HeroData);
			}
			else
			{
				WindowManager.ShowWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_SELECT_HERO, 2);
			}
		}
	}

	public class WindowFormation : UIWindow
	{
		private FriendManager.ViewFriendInfoData viewFriendInfoData;
		private FormationHeadListAndSwap formationHeadListAndSwap;

		public static int PositionIndex = 0;

		/// <summary>
		/// Main slots are teamHeroUuids[0..5] and partners are [6..11].
		/// </summary>
		public const int MaxTeamMemCount = 6;
		public const int ParterCount = 6;
		/// <summary>
		/// A teamPosition of 255 means the hero is in no slot.
		/// </summary>
		private const int MaxFormationIndex = 255;
		private HeroPropInfo heroPropInfo;
		private FormationHeroBaseInfo formationHeroBaseInfo;
		private FormationEquipTable formationEquipTable;
		private FormationBtnControl formationBtnCtr;
		private FormationPartner formationParter;
		private BtnColorGrayControl setFormationGrayCtr;


		/// <summary>
		/// Both values are read live from the head list control, which owns the slot list and the
		/// current selection.
		/// </summary>
		private List<HeadItem.HeadItemData> HeroDatas { get { return formationHeadListAndSwap.HeroDatas; } }
		private int CurIndex { get { return formationHeadListAndSwap.SwapIndex; } }

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			formationParter = new FormationPartner(FindChild("Layer-Fatters"));
			formationHeadListAndSwap = new FormationHeadListAndSwap(FindChild("FormationHeadListAndSwap"));
			formationHeadListAndSwap.SwapPageOrIndexChanged += OnSwapPageOrIndexChanged;
			GameObject closeButton = FindChild("Btn-Close");
			AddMouseClickEvent(closeButton, OnClose);
			setFormationGrayCtr = this.FindChildComponent<BtnColorGrayControl>("Btn-SetFormation");
			AddMouseClickEvent(setFormationGrayCtr.gameObject, OnSetFormation);
			heroPropInfo = new HeroPropInfo(FindChild("HeroPropInfo"));
			formationBtnCtr = new FormationBtnControl(FindChild("LayerButtons"));
			formationHeroBaseInfo = new FormationHeroBaseInfo(FindChild("FormationBaseInfo"));
			formationEquipTable = new FormationEquipTable(FindChild("FormationEquipTable"));
			NotificationManager.Instance.Subscribe(Constant.NotificationType.GC_TEAM_CHANGE_HERO_SUCC, TeamChangeHeroSuccHandler);
			/*------------------下方代码为外部UI点对点注册信息----------------------*/
			UIModelLocator.Singleton.AddUI(Assets.Scripts.Common.Constant.UINameType.BUTTON_FORMATION_RETURN, new UIPointObject(closeButton, OnClose));
			/*------------------上方代码为外部UI点对点注册信息----------------------*/
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (formationParter != null)
			    formationParter.Destroy();
			if (formationHeadListAndSwap != null)
			    formationHeadListAndSwap.Destroy();
			if (heroPropInfo != null)
				heroPropInfo.Destroy();
			if (formationBtnCtr != null)
				formationBtnCtr.Destroy();
			if (formationHeroBaseInfo != null)
				formationHeroBaseInfo.Destroy();
			if (formationEquipTable != null)
				formationEquipTable.Destroy();
			NotificationManager.Instance.UnSubscribe(Constant.NotificationType.GC_TEAM_CHANGE_HERO_SUCC, TeamChangeHeroSuccHandler);
		}

		/// <summary>
		/// Only main slots (pos below 6) are handled here. The refresh runs only when pos is less
		/// than the number of non -1 uuids in teamHeroUuids. With 3 filled entries, a change at pos
		/// 4 is ignored.
		/// </summary>
		private void TeamChangeHeroSuccHandler(MessageObject eb)
		{
			object[] objs = (object[])eb.MsgValue;
			byte pos = (byte)objs[0];
			long uuid = (long)objs[1];
			List<HeroData> heroDatas = PlayerModelLocator.Singleton.teamHeroUuids.Where(id => id != -1).Select(id => HeroManager.Singleton.GetHerosById(id)).ToList();
			if (pos >= MaxTeamMemCount)
			{
				return;
			}
			bool contaisnHero = pos < heroDatas.Count;
			if (contaisnHero)
			{
				HeroData hData = HeroManager.Singleton.GetHerosById(uuid);
				RefreshInfo(hData, pos, true);
			}
		}
        
		/// <summary>
		/// Button callbacks are wired while the window is attached and cleared on detach, so clicks
		/// never reach a detached window.
		/// </summary>
		protected override void OnAttachEvent()
		{
			base.OnAttachEvent();
			formationBtnCtr.LvlUpCallback = OnLevelUp;
			formationBtnCtr.StrengthCallback = OnStrength;
			formationBtnCtr.OneKeyCallback = OnOneKey;
			formationBtnCtr.SelHeroCallback = OnSelHero;
			formationBtnCtr.FashionCallback = OnFashion;
		}

		protected override void OnDetachEvent()
		{
			base.OnDetachEvent();
			formationBtnCtr.LvlUpCallback = null;
			formationBtnCtr.StrengthCallback = null;
			formationBtnCtr.OneKeyCallback = null;
			formationBtnCtr.SelHeroCallback = null;
			formationBtnCtr.FashionCallback = null;
		}

		/// <summary>
		/// The index currently shown. OnSwapPageOrIndexChanged skips the refresh when the new index
		/// equals it and falls back to it when the partner page is refused.
		/// </summary>
		int lastIndex;

		/// <summary>
		/// The isFromFormation flag is set even when Data is null, and Hide clears it. With data,
		/// the partner panel is hidden and the head list reset before either the friend view or the
		/// own-team view renders slot 0.
		/// </summary>
		protected override void OnData()
		{
			base.OnData();
			PlayerModelLocator.Singleton.isFromFormation = true;
			if (Data == null)
				return;
			IsRenderUIByOnShow = true;
			IsDisableRenderUIByOnHide = false;
			ShowPartners(false);
			formationHeadListAndSwap.Reset();
			viewFriendInfoData = Data as FriendManager.ViewFriendInfoData;
			bool contaisnHero = viewFriendInfoData != null;
			formationBtnCtr.IsActive = !contaisnHero;
			setFormationGrayCtr.IsEnabled = !contaisnHero;
			if (contaisnHero)
			{
				formationHeadListAndSwap.SetData(viewFriendInfoData);
				RefreshFriendInfo(0);
			}
			else
			{
			    formationHeadListAndSwap.SetData(HeroDatas);
                RefreshInfo(0);
            }
		}

        public override void Hide()
        {
            base.Hide();
            PlayerModelLocator.Singleton.isFromFormation = false;
            heroPropInfo.Hide();
        }

		/// <summary>
		/// Used after a team change. index goes to the equipment table, and isChangeHero goes on to
		/// the property panel.
		/// </summary>
		private void RefreshInfo(HeroData hData, int index, bool isChangeHero = false)
		{
			HeroData data = hData;
			formationHeroBaseInfo.Refresh(data);
			// A hero in no team position shows slot 0's equipment; the shared HeroData is not changed.
			int teamPosition = data.teamPosition;
			if (teamPosition == MaxFormationIndex)
			{
				teamPosition = 0;
			}
			TeamMemberEquipData temData = PlayerModelLocator.Singleton.equips[teamPosition];
			formationEquipTable.SetData(temData, index, data);
			heroPropInfo.Refresh(data, isChangeHero);
		}

		/// <summary>
		/// Reads the hero from the head list's slot. Equipment comes from equips[teamPosition],
		/// with 255 mapped to slot 0 as in the other overload.
		/// </summary>
		private void RefreshInfo(int index)
		{
			HeroData data = HeroDatas[index].HeroData;
			formationHeroBaseInfo.Refresh(data);
			int teamPosition = data.teamPosition;
			if (teamPosition == MaxFormationIndex)
			{
				teamPosition = 0;
			}
			TeamMemberEquipData temData = PlayerModelLocator.Singleton.equips[teamPosition];
			formationEquipTable.SetData(temData, index, data);
			heroPropInfo.Refresh(data);
		}

		/// <summary>
		/// Everything shown comes from the friend data; no player equipment or hero lists are read.
		/// </summary>
		private void RefreshFriendInfo(int index)
		{
			TeamHeroInfoData hData = viewFriendInfoData.Heros[index];
			string charName = viewFriendInfoData.CharName;
			formationHeroBaseInfo.Refresh(hData, charName, index);
			formationEquipTable.SetData(hData.equips, index);
			heroPropInfo.Refresh(hData.hp, hData.atk, hData.phyDef, hData.magicDef, hData.fetters, hData.templateId);
		}

		/// <summary>
		/// The last list entry is the partner page; with 7 entries, index 6 shows partners. If
		/// Troops is not open, the index falls back to lastIndex. The select-hero button is off at
		/// index 0. The friend view never shows partners and calls RefreshFriendInfo for any new
		/// index.
		/// </summary>
		private void OnSwapPageOrIndexChanged(int index)
		{
			bool showParter = HeroDatas.Count - 1 == index;

			if (showParter && !FuncOpenManager.Instance.CheckFun((int)Assets.Scripts.Game.Manager.FuncType.Troops))
			{
				showParter = false;
				index = lastIndex;
			}
			formationBtnCtr.EnableSelHeroBtn(index != 0);
			if (lastIndex == index)
				return;
			lastIndex = index;
			if (viewFriendInfoData != null)
			{
				RefreshFriendInfo(index);
			}
			else
			{
				ShowPartners(showParter);
				if (!showParter)
				    RefreshInfo(index);
			}
		}

		/// <summary>
		/// Partners and the single-hero panels are mutually exclusive. A partner uuid with no
		/// matching hero yields Find's default value in its slot.
		/// </summary>
		private void ShowPartners(bool show)
		{
			formationParter.IsActive = show;
			heroPropInfo.IsActive = !show;
			formationBtnCtr.IsActive = !show;
			formationEquipTable.IsActive = !show;
			formationHeroBaseInfo.IsActive = !show;
			formationHeadListAndSwap.ShowSwapControl(!show);
			if (show)
			{
				List<long> teamHerouuids = PlayerModelLocator.Singleton.teamHeroUuids;
				List<long> parters = teamHerouuids.GetRange(MaxTeamMemCount, ParterCount);
				List<HeroData> heros = PlayerModelLocator.Singleton.heros;
				List<HeroData> parterHeroDatas = parters.Select(id => heros.Find(hero => hero.uuid == id)).ToList();
				formationParter.SetData(parterHeroDatas);
			}
		}

		/// <summary>
		/// True when the current slot has at least one equipment uuid that is not an empty string.
		/// </summary>
		private bool CheckLvlUpValid()
		{
			List<string> uuids = PlayerModelLocator.Singleton.equips[CurIndex].equipUuid;
			int len = uuids.Count;
			for (int i = 0; i < len; i++)
			{
				if (uuids[i] != string.Empty)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Model resources are cleared only when no other window is active and the hero detail
		/// window is closed.
		/// </summary>
		private void OnClose(object sender, EventArgs e)
		{
			Hide();
			SceneManager.Instance.CurMain3DScene.SetEnable(true);
            if (!WindowManager.Instance.IsHasActiveWindow() && !WindowManager.IsActive(Constant.WindowType.WINDOW_HERO_DETAIL))
                GameUtils.ClearModelResource();
		}

		private void OnSetFormation(object sender, EventArgs e)
		{
		    WindowManager.CurrentWindow = Assets.Scripts.Game.Constant.WindowType.WINDOW_SETFORMATION;
		}

		private void OnStrength()
		{
			WindowStrengthenMaster.OpenMaster(CurIndex);
		}

		private void OnOneKey()
		{
			TeamCGMessage.CG_TEAM_CHANGE_EQUIP_AUTO((byte)CurIndex);
		}

		private void OnSelHero()
		{
			Hero.WindowSelectHero.PositionIndex = (byte)CurIndex;
			WindowManager.ShowWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_SELECT_HERO, 2);
		}

		/// <summary>
		/// A tip appears when the slot has no equipment, but the enhance request is sent in both
		/// cases.
		/// </summary>
		private void OnLevelUp()
		{
			if (!CheckLvlUpValid())
			{
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.formation, "heroNoEquips"));
			}
			TeamCGMessage.CG_TEAM_EQUIP_ENHANCE_AUTO((byte)CurIndex);
		}

		/// <summary>
		/// Opens only when the Avatar function is open; otherwise the click does nothing.
		/// </summary>
		private void OnFashion()
        {
            if (FuncOpenManager.Instance.CheckFun((int)Assets.Scripts.Game.Manager.FuncType.Avatar))
            {
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_FASHION);
            }
        }
	}
}
