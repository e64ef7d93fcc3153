/*
 * Computes the red-dot reminder flags for the home screen, the team, the PVE raid maps, plunder,
 * destiny and a once-per-day GM activity marker. Most checks are pull-style: a method reads
 * player, raid, item and hero state from the model locators and managers and returns a bool or
 * pushes it to an open UI element. The team and awake checks are push-style: Init subscribes
 * HeroAwakeFlag to item, awake and hero notifications, and HeroAwakeFlag stores its results in
 * FlagDict and announces them through ON_CHANGE_FLAG notifications. IsRemindFlag reads FlagDict
 * later. Init must run before those stored flags hold anything.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Activitys;
using Assets.Scripts.Game.Moudles.Faction;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.awake;
using Assets.Scripts.Game.Template.Destiny;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.World.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Game.Manager
{
	public class RemindFlagManager : Model
	{
		#region 单例
		/// <summary>
		/// 私有成员
		/// </summary>
		private static RemindFlagManager instance = null;

		/// <summary>
		/// 共有单例
		/// </summary>
		public static RemindFlagManager Singleton
		{
			get
			{
				// Created lazily on first access, so every caller shares one instance and its
				// FlagDict until Reset runs.
				if (instance == null)
					instance = new RemindFlagManager();
				return instance;
			}
		}

		/// <summary>
		/// 重置单例
		/// </summary>
		public void Reset()
		{
			// Only the static reference is cleared, so the next Singleton access builds a fresh
			// instance with empty dictionaries and default field values.
			instance = null;
		}

		#endregion

		/// <summary>
		/// Read by DestinyFlagChange as the current destiny template id; the code here never writes
		/// it.
		/// </summary>
		public int DestinyCurrentId;
		public int EquipBagListCount;
		public int BagListCount;
		public bool ActivityTaskRecvBtnDown = false;
		public bool GMflagShow = false;

		/// <summary>
		/// Keyed by "FLAG_TEAM_ITEM"+position, "FLAG_TEAM_AWAKE_ITEM"+position and
		/// "FLAG_FORMATION"; only HeroAwakeFlag writes it and only IsRemindFlag reads it.
		/// </summary>
		private Dictionary<string, bool> FlagDict = new Dictionary<string, bool>();
		public Dictionary<int,int> ActivityDic = new Dictionary<int, int>();
		/// <summary>
		/// Maps an index in the player's equips list to the per-slot comparison result from
		/// ItemManager.
		/// </summary>
		public Dictionary<int, List<bool>> FormationFlags = new Dictionary<int, List<bool>>();
		public List<int> GMactivityIds = new List<int> ();
		public void Init()
		{
			// Every one of these events, plus the property change below and the hero-list binding,
			// reruns the same full recomputation in HeroAwakeFlag.
			NotificationManager.Instance.Subscribe(NotificationType.GC_AWAKE_ITEM_UPDATE, HeroAwakeFlag);
			NotificationManager.Instance.Subscribe(NotificationType.GC_AWAKE_ITEM_REMOVE, HeroAwakeFlag);
			NotificationManager.Instance.Subscribe(NotificationType.GC_AWAKE_ITEM_ADD, HeroAwakeFlag);
			NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_AWAKE_INFO, HeroAwakeFlag);
			NotificationManager.Instance.Subscribe(NotificationType.GC_TEAM_CHANGE_HERO_SUCC, HeroAwakeFlag);
			NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, HeroAwakeFlag);
			NotificationManager.Instance.Subscribe(NotificationType.GC_REMOVE_ITEM, HeroAwakeFlag);
			// Adding the property key to the base notification type gives the event for a change
			// to that single character property.
			NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + 412, HeroAwakeFlag);

			// The binding fires whenever the "heros" list in the player model changes, so adding
			// or removing heroes also refreshes the flags.
			BindArgs bindArgs = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetBindListArg(
				"heros", (BindArgs param) => {
					HeroAwakeFlag();
				});
			UIBind.Singleton.Bind(bindArgs);

			// Running once here fills FlagDict right away instead of waiting for the first
			// notification.
			HeroAwakeFlag();
		}

		public void OnChangeHomeFuncFlagState(int propId,bool state)
		{
			// When the player has reminders switched off, nothing is pushed, and the home icon
			// keeps whatever state it had.
			bool isOpenRemindFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.OpenRemindFlagFunc();
			if(!isOpenRemindFlag)
			{
				return;
			}

			// The home face may not be built yet; in that case the update is simply dropped.
			FaceHome faceHome = FaceUIManager.Instance.GetUIElement (FaceUIType.MAIN_FACE) as FaceHome;
			if (faceHome != null) 
			{
				faceHome.SetHomeFuncFlagState (propId, state);
			}
		}

		/// <summary>
		/// 命运开启红点
		/// </summary>
		public void DestinyFlagChange()
		{
			// A closed feature returns without touching the flag, so an icon left on from earlier
			// stays on.
			bool show = FuncOpenManager.Instance.IsFuncOpen(FuncType.Destiny);
			if(!show)
			{
				return;
			}

			int currentId = Singleton.DestinyCurrentId;
			DestinyBaseTemplate baseTemp = DestinyManager.Singleton.GetDestinyBaseTemplate;
			DestinyTemplate curTemp = DestinyManager.Singleton.GetDestinyTemplate(currentId);
			bool isCurTempNull = (curTemp == null);
			// With no template for the current id, the chain starts at the base template's
			// BeginDestinyId; otherwise it moves to curTemp.NextId.
			DestinyTemplate NextTemp = DestinyManager.Singleton.GetDestinyTemplate(isCurTempNull ? baseTemp.BeginDestinyId : curTemp.NextId);
			bool isNextTempNull = (NextTemp == null);
			// No next template means the chain is finished, so the icon for prop 0 is turned off.
			if(isNextTempNull)
			{
				OnChangeHomeFuncFlagState(0,false);
				return;
			}


			int ownCount = ItemManager.Singleton.GetItemCountByTemplateId(baseTemp.ItemId, ItemManager.ItemType.NormalItem);
			int needCount = NextTemp.CostItem;
			// Example: owning 3 of the base cost item while the next step costs 5 turns the flag
			// off; owning 5 or more turns it on.
			if(ownCount>=needCount)
			{
				OnChangeHomeFuncFlagState(0,true);
			}
			else
			{
				OnChangeHomeFuncFlagState(0,false);
			}
		}
		/// <summary>
		/// 活动改变红点状态
		/// </summary>
		public void ActivityFlagChange(int activityId, int count)
		{
			// The activity window handles the count change only while it is open; if it is not
			// open, the call does nothing.
			WindowActivitys windowActivitys = WindowManager.GetWindow(WindowType.WINDOW_ACTIVITYS) as WindowActivitys;
			if (windowActivitys != null)
				windowActivitys.OnReceiveCountChangeToZero(activityId, count);
		}

		/// <summary>
		/// 开服活动改变红点状态
		/// </summary>
		public void OpenServerActivityFlagChange()
		{
			WindowActivitys window = WindowManager.GetWindow(WindowType.WINDOW_ACTIVITYS) as WindowActivitys;
			if (window != null)
			{
				// Both the receive count and the tab flag are refreshed together on the open
				// window.
				window.OnChangeOpenServerReceiveCount();
				window.SetOpenServerTabFlagChange();
			}
				
		}

		/// <summary>
		/// 抢夺红点状态改变
		/// </summary>
		public void PlunderFlagChange()
		{

			// The feature-open check gates the home face flag and is also one of the two ways to
			// light the building flag.
			bool show = FuncOpenManager.Instance.IsFuncOpen(FuncType.Plunder);
			FaceHome faceHome = FaceUIManager.Instance.GetUIElement (FaceUIType.MAIN_FACE) as FaceHome;
			if(faceHome != null)
			{
				faceHome.OnChangeChallengPlunderState (show&&CanPlunderFlagShow());
			}
			SceneHome sceneHome = SceneManager.Instance.GetScene (4) as SceneHome;
			if(sceneHome!=null)
			{
				// A positive value of property 928 lights the plunder building even when no
				// treasure can be composed.
				int plunderValue = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty (928);
				sceneHome.PlunderBuildingFlag (plunderValue>0||(show&&CanPlunderFlagShow ()));
			}
		}

		/// <summary>
		/// 能否显示抢夺红点
		/// </summary>
		public bool CanPlunderFlagShow()
		{
			// PlunderManager is initialised on every call before treasureList is read, and
			// PlunderFlagChange may call this twice in one pass.
			PlunderManager.Singleton.Init();
			List<TreasureItemTemplate> compousToDayTreasureItem = PlunderManager.Singleton.treasureList;
			bool show = false;
			// Stops at the first treasure that can be composed; an empty list returns false.
			foreach (TreasureItemTemplate treasureItem in compousToDayTreasureItem)
			{
				if (PlunderManager.Singleton.IsCanCompose(treasureItem))
				{
					show = true;
					break;
				}
			}
			return show;
		}

		/// <summary>
		/// 换装的红点
		/// </summary>
		public void GetFormationFlags()
		{
			//检查是否打开提醒开关
			bool isOpenRemindFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.OpenRemindFlagFunc();
			if(!isOpenRemindFlag)
			{
				return;
			}

			List<TeamMemberEquipData> equipDatas = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.equips;
			// Results are keyed by list position, and null entries are skipped, so that position
			// keeps its previous result.
			for (int i = 0; i < equipDatas.Count; i++) 
			{
				TeamMemberEquipData equipData = equipDatas[i];
				if (equipData != null) 
				{
					List<bool> Equipflags =ItemManager.Singleton.CompareCommonItemDataWithBagByList(equipData.equipUuid);

					// Re-running overwrites the entry for an existing position rather than adding
					// a duplicate key.
					if(FormationFlags.ContainsKey(i))
					{
						FormationFlags[i] = Equipflags;
					}
					else
					{
						FormationFlags.Add(i,Equipflags);
					}
				}
			}

		}

		/// <summary>
		/// 获取精英是否可扫荡
		/// </summary>
		public bool GetEliteRemindFlag()
		{
			List<RaidInfoData> eliteRaidInfos = RaidModelLocator.Instance.EliteRaidInfos;
			bool isGet = false;
			// The loop breaks on the first open raid with something to claim, so the result is
			// true only when such a raid exists; an empty list gives false.
			foreach(RaidInfoData rtData in eliteRaidInfos)
			{
				bool isOpen = RaidManager.Instance.IsRaidOpen(rtData.raidTemplateId);
				if(isOpen)
				{
					
					isGet = GetMainMapItemRemindFlag(rtData,RaidConstent.PveBattleType.Elite);
					if(isGet)
					{
						break;
					}
				}
				else
				{
					isGet = false;
				}

			}
			return isGet;

		}

		/// <summary>
		/// 获得主地图是否可领取
		/// </summary>
		public bool GetMainMapRemindFlag(RaidConstent.PveBattleType battleType)
		{
			
			List<RaidInfoData> raidInfos = null;
			// Only Normal and Elite are mapped, so callers must pass one of those two; for any
			// other type raidInfos stays null when the loop starts.
			switch(battleType)
			{
				case RaidConstent.PveBattleType.Normal:
					raidInfos = RaidModelLocator.Instance.NormalRaidInfos;
					break;
				case RaidConstent.PveBattleType.Elite:
					raidInfos = RaidModelLocator.Instance.EliteRaidInfos;
					break;
			}

			bool isGet = false;
			foreach(RaidInfoData rtData in raidInfos)
			{
				bool isOpen = RaidManager.Instance.IsRaidOpen(rtData.raidTemplateId);
				if(isOpen)
				{

					isGet = GetMainMapItemRemindFlag(rtData,battleType);
					if(isGet)
					{
						break;
					}
				}
				else
				{
					isGet = false;
				}

			}
			return isGet;
		}

		/// <summary>
		/// 获得每个小关卡的领取状态
		/// </summary>
		/// <returns>The main map item remind flag.</returns>
		/// <param name="raidInfo">Raid info.</param>
		public bool GetMainMapItemRemindFlag(RaidInfoData raidInfo,RaidConstent.PveBattleType battleType) 
		{
			if(raidInfo == null)
			{
				return false;
			}
			bool isGet = false;
			// recieveReward is a bit set: bit 0x01 marks chest 1 as received, 0x02 chest 2 and
			// 0x04 chest 3. For example, a value of 5 means chests 1 and 3 have been received.
			byte raidIndex1 = 0x01;//第一位
			byte raidIndex2 = 0x02;//第二位
			byte raidIndex3 = 0x04;//第三位
			
			List<bool> rewardInfo = new List<bool>{(raidInfo.recieveReward&raidIndex1)!=0,(raidInfo.recieveReward&raidIndex2)!=0,(raidInfo.recieveReward&raidIndex3)!=0};
			
			// The stars already earned in this raid are the value each chest threshold is compared
			// against.
			int planGetStar = RaidManager.Instance.GetReceivedStar(raidInfo.raidTemplateId);
			
			Dictionary<int,List<int>> raidAndStageMap = null;
			switch(battleType)
			{
				case RaidConstent.PveBattleType.Normal:
					raidAndStageMap = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Normal);
					break;
				case RaidConstent.PveBattleType.Elite:
					raidAndStageMap = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Elite);
					break;
			}
			// This is the number of stages in the raid, and it scales each chest threshold. The
			// raid id must be a key in the map for this lookup to succeed.
			int starCount = raidAndStageMap[raidInfo.raidTemplateId].Count;
			for(int chest =0;chest<3;chest++)
			{
				int chestNumber = chest+1;
				// A chest that is not yet received becomes claimable once the earned stars reach
				// stageCount*(chest+1).
				UIRewardBox.ReceiveState state = rewardInfo[chest]?UIRewardBox.ReceiveState.Received:(planGetStar<starCount*chestNumber?UIRewardBox.ReceiveState.CanNotReceive:UIRewardBox.ReceiveState.CanReceive);
				if(state == UIRewardBox.ReceiveState.CanReceive)
				{
					isGet = true;
					return isGet;
				}
				else
				{
					isGet = false;
				}
			}
			// If no chest is claimable, each stage is checked for its own unclaimed stage box.
			for(int i =0; i<raidInfo.stageInfo.Count;i++)
			{
				RaidStageInfoData stageInfo = raidInfo.stageInfo[i];
				// Stages without stars are skipped, since their box cannot be claimed yet.
				if(stageInfo == null || stageInfo.star<=0)
				{
					isGet = false;
				}
				else 
				{
					RaidStageTemplate tt = RaidManager.Instance.GetRaidStageTemplate(stageInfo.stageTempId);
					if(tt!=null)
					{
						bool isHaveBox = tt.StageBox !=0;
						// A stage counts when its template has a nonzero StageBox and its id is
						// not yet in StageRewardInfo.
						if(isHaveBox&&!RaidModelLocator.Instance.StageRewardInfo.Contains(tt.Id))
						{
							isGet = true;
							return isGet;
						}
						
					}
				}
			}
			return isGet;
		}

		/// <summary>
		/// 英雄能否突破
		/// </summary>
		public bool CanHeroBreak()
		{
			// Both break checks are gated on function id 42 being open.
			bool isOpen = FuncOpenManager.Instance.IsFuncOpen (42);
			if (!isOpen)
				return false;

			int awakeCount = 0;
			foreach (HeroData heroData in Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.heros)
			{
				HeroTemplate tempHero = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
				if (tempHero == null)
					continue;

				// Only heroes whose teamPosition equals 255 and whose template Star is 3 are
				// counted.
				if (heroData.teamPosition == 255 && tempHero.Star == 3)
				{
					awakeCount++;
				}
			}
			// The threshold is strictly more than five: 6 matching heroes return true and 5 return
			// false.
			if(awakeCount>5)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 装备能否突破
		/// </summary>
		public bool CanEquipBreak()
		{
			bool isOpen = FuncOpenManager.Instance.IsFuncOpen (42);
			if (!isOpen)
				return false;
			
			int awakeCount = 0;
			// The same count-and-threshold rule as CanHeroBreak, applied to Equipment-type items
			// in the equipment bag with wearIndex 255 and Star 3.
			List<CommonItemData> commonItemDatas = Assets.Scripts.Game.Message.ModelLocator.ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Equipment);
			
			foreach (CommonItemData item in commonItemDatas)
			{
				if (item.itemType == (byte)ItemManager.ItemType.Equipment)
				{
					EquipItemTemplate tempEquip = ItemManager.Singleton.GetEquipItemTemplateById(item.templateId);
					if (tempEquip == null)
						continue;
					
					if (item.wearIndex == 255 && tempEquip.Star == 3)
					{
						awakeCount++;
					}
				}
			}
			if(awakeCount>5)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 获取名将地图是否可领取改变
		/// </summary>
		public bool GetFamousMapRemindFlagShow()
		{

			bool isGet = false;
			Dictionary<int,List<int>> raidAndStageMap = RaidManager.Instance.GetRaidAndStageMapByRaidType (RaidConstent.PveBattleType.FamousHero);
			foreach(KeyValuePair<int,List<int>> kv in raidAndStageMap)
			{
				int id = kv.Key;
				RaidTemplate rTemp = RaidManager.Instance.GetRaidTemplate(id);

				// Epic raids are skipped even though they appear in the FamousHero map.
				if(rTemp.RaidType==(int)RaidConstent.PveBattleType.Epic)
				{
					continue;
				}
				// Closed raids leave isGet untouched, and the loop stops at the first open raid
				// with an unclaimed box.
				bool isOpen = RaidManager.Instance.IsRaidOpen(rTemp);
				if(isOpen)
				{
					isGet = GetFamousMapItemRemindFlag(rTemp);
					if(isGet)
					{
						break;
					}
					else
					{
						isGet = false;
					}
				}
			}
			
			return isGet;
			
		}
		
		public bool GetFamousMapItemRemindFlag(RaidTemplate raidTemp)
		{
			
			bool isGet = false;
			bool isOpen = RaidManager.Instance.IsRaidOpen (raidTemp);
			if(!isOpen)
			{
				return isGet;
			}
			// The raid id must be a key in the FamousHero stage map for this lookup to succeed.
			List<int> listStageId = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.FamousHero)[raidTemp.Id];
			int count = listStageId.Count;
			for(int i =0;i<count;i++)
			{
				FamousStageInfoData stageData =new FamousStageInfoData()
				{
					StageId = listStageId[i],
					IsClear = RaidModelLocator.Instance.FamousClearId.Contains(listStageId[i])
				};
				// Stages are walked in order, and the first uncleared one ends the check with
				// false. So a cleared stage with an unclaimed box before it returns true, while
				// boxes after an uncleared stage are never examined.
				if(!stageData.IsClear)
				{
					isGet = false;
					return isGet;
				}
				else
				{
					RaidStageTemplate tt = RaidManager.Instance.GetRaidStageTemplate(stageData.StageId);
					if(tt!=null)
					{
						bool isHaveBox = tt.StageBox !=0;
						// A stage's box counts as claimable when StageBox is nonzero and its id is
						// missing from StageRewardInfo.
						if(isHaveBox&&!RaidModelLocator.Instance.StageRewardInfo.Contains(tt.Id))
						{
							isGet = true;
							return isGet;
						}
					}
				}
				
			}
			
			
			return isGet;
		}
		
		public bool GetFactionMapItemRemindFlag(RaidTemplate raidTemp) 
		{

			bool isGet = false;
			bool isOpen = RaidManager.Instance.IsRaidOpen (raidTemp);
			if(!isOpen)
			{
				return isGet;
			}

			List<int> listStageId = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Faction)[raidTemp.Id];
			int count = listStageId.Count;
			for(int i =0;i<count;i++)
			{
				// The cleared-stage list is fetched again for every stage; the uncleared stage
				// ends the walk with false, the same way as in the famous-map version.
				FactionStageInfoData stageData =new FactionStageInfoData()
				{
					StageId = listStageId[i],
					IsClear = RaidManager.Instance.AllClearFactionIds().Contains(listStageId[i])
				};
				if(!stageData.IsClear)
				{
					isGet = false;
					return isGet;
				}
				else
				{
					RaidStageTemplate tt = RaidManager.Instance.GetRaidStageTemplate(stageData.StageId);
					if(tt!=null)
					{
						bool isHaveBox = false;
						// isHaveBox becomes true only when this stage's box record lists a
						// receiver matching the player's character name, meaning the player has
						// already taken that box.
						if(Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.dicFactionBoxInfo.Count>0)
						{
							if(Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.dicFactionBoxInfo.ContainsKey(tt.Id))
							{
								List<GuildMemberRecieveBoxRecordData> ls = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.dicFactionBoxInfo[tt.Id];
								foreach(GuildMemberRecieveBoxRecordData gd in ls)
								{
									if(gd.reciever == Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.character.name)
									{
										isHaveBox = true;
										break;
									}
									else
									{
										isHaveBox = false;
									}
								}
							}
							else
							{
								isHaveBox = false;
							}
						}
						else
						{
							isHaveBox = false;
						}

						// A box can be taken only for a stage listed in today's
						// dailyFinishStageIds; a null or empty list gives false.
						bool canGetbox = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.dailyFinishStageIds!=null && Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.dailyFinishStageIds.Count>0? Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.dailyFinishStageIds.Contains(tt.Id):false;

						// The result is true when the stage was finished today and the player's
						// name is not yet among its receivers.
						if(canGetbox && !isHaveBox )
						{
							isGet = true;
							return isGet;
						}
						
					}
				}
				
			}
			
			
			return isGet;
		}
		
		/// <summary>
		/// 佣兵装备提示
		/// </summary>
		public void HeroAwakeFlag(MessageObject eb = null)
		{
			bool flag = false;
			// Only heroes in the formation that are not partners get an entry; the entry is keyed
			// by the hero's team-position property.
			foreach (HeroData heroData in Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.heros)
			{
				//不上阵
				if (!HeroManager.Singleton.IsFarmation(heroData)) 
					continue;

				//伙伴不显示红点	
				if (HeroManager.Singleton.IsPartner(heroData)) 
					continue;

				int pos = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);
				//英雄装备
				bool flagEquip = false;
				if (HeroManager.Singleton.IsCanWake(heroData))
				{
					//是否有升级配置
					int awakeId = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_AWAKE_ID);
					HeroAwakeTemplate heroAwakeTemp = HeroAwakeManager.Singleton.GetHeroAwakeTemplate(awakeId);
					// Both templates are looked up from the hero's current awake id, and no null
					// check is made before their fields are read.
					HeroAwakeBaseTemplate heroAwakeBaseTemp = HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(heroAwakeTemp.AwakeBaseId);

					//是否达到最高级

					if(heroAwakeBaseTemp.AwakeStar<5)
					{
						//是否有装备
						List<int> fromWakeIndex = HeroAwakeManager.Singleton.GetHeroWakeEquips(heroData.uuid);

						// A 0 in the slot list marks an empty awake equipment slot, and the slot's
						// index selects the required item from CostItemIds.
						if (fromWakeIndex.Contains(0)) //缺少装备
						{
							//需要装备Id
							int i = 0;
							// i walks alongside the slots. For example, slots [5,0,7] check only
							// CostItemIds[1], and the first empty slot whose item is owned or
							// composable ends the scan.
							foreach (int equipIndex in fromWakeIndex)
							{
								if (equipIndex == 0)
								{
									int needItem = heroAwakeTemp.CostItemIds[i];
									int ownItemCount = ItemManager.Singleton.GetAwakeItemCountByTemplateId(needItem);
									bool canCompose = HeroAwakeManager.Singleton.IsCanCompose(needItem) || HeroAwakeManager.Singleton.IsCanOneKeyCompose(needItem);
									if (ownItemCount > 0 || canCompose)
									{
										flagEquip = true;
										flag = true;
										break;
									}
								}
								++i;
							}



						}
						else //材料足够消耗金币
						{

							//消耗材料数量
							bool notGet = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER) < heroAwakeBaseTemp.CostCurrencyValue;//金币不足
							// With every slot filled, the hero is flagged only when silver, hero
							// level, cost item count and spare hero cards all meet the base
							// template's requirements.
							bool needLv = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_LEVEL) < heroAwakeBaseTemp.AwakeHeroLevel;//等级不足
							ItemManager.ItemType itemType = ItemManager.Singleton.GetItemTypeByTemplateId(heroAwakeBaseTemp.CostItemId);
							bool notHave = ItemManager.Singleton.GetItemCountByTemplateId(heroAwakeBaseTemp.CostItemId,itemType) < heroAwakeBaseTemp.CostItemCount;  //道具不足
							bool cardNotEnough =  HeroDetailManager.Singleton.GetCostCardCount(heroData) < heroAwakeTemp.CostHeroCount;
							if (!notGet&&!needLv && !notHave&&!cardNotEnough) 
							{
								flagEquip = true;
								flag = true;
							}
						}
					}
				}

				// Both keys receive the same value for each position, and both notifications go
				// out once per qualifying hero.
				FlagDict["FLAG_TEAM_ITEM" + pos] = flagEquip;
				FlagDict["FLAG_TEAM_AWAKE_ITEM" + pos] = flagEquip;
				NotificationManager.Instance.Notify(NotificationType.ON_CHANGE_FLAG + "FLAG_TEAM_ITEM");
				NotificationManager.Instance.Notify(NotificationType.ON_CHANGE_FLAG + "FLAG_TEAM_AWAKE_ITEM");
			}

			// The formation flag is true when at least one hero was flagged in this pass.
			FlagDict["FLAG_FORMATION"] = flag;
			NotificationManager.Instance.Notify(NotificationType.ON_CHANGE_FLAG + "FLAG_FORMATION");
		}

		public bool IsRemindFlag(string key)
		{
			//检查是否打开提醒开关
			bool isOpenRemindFlag = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.OpenRemindFlagFunc();
			// A stored flag is returned only while reminders are switched on; a missing key
			// returns false.
			if(FlagDict.ContainsKey(key) && isOpenRemindFlag)
			{
				return FlagDict[key];
			}
			return false;
		}

		public void OpenToShowGMActivityFlag()
		{
			// The stored string is the player's login time, which the code parses as a long below.
			string dateTime = PlayerPrefs.GetString ("loginTime",string.Empty);
			long tempTime = 0;			
			if(string.IsNullOrEmpty(dateTime))
			{
				// On the first call the current login time is stored and the marker is shown.
				PlayerPrefs.SetString("loginTime",Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.character.loginTime.ToString() );
				GMflagShow = true;
			}
			else
			{
				// The stored value is written only when absent, so later calls compare against the
				// first stored login time.
				tempTime = long.Parse (dateTime);

				DateTime time = TimeUtils.GET_DATETIME (tempTime);
				DateTime loginTime = TimeUtils.GET_DATETIME(Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.character.loginTime);

				// The marker is hidden when both times fall on the same calendar day, for example
				// two logins on the same date, and shown on any other day.
				if( time.Year == loginTime.Year && time.Month == loginTime.Month && time.Day == loginTime.Day)
				{
					GMflagShow = false;
				}
				else
				{
					GMflagShow = true;
				}
			}
		}
	}
}
