/*
 * Runs the guild base: a 3D scene with clickable buildings, plus an overlay showing guild facts,
 * chat, the announcement and one FationItem row per building. OnShow asks the server for guild
 * information and loads the scene if none is present. InitScene then builds the MapBuilding list,
 * which Update hit-tests on mouse press and release before routing the building name to
 * SelectItem. Server replies arrive through NotificationManager handlers that refresh labels. A
 * building upgrade flows from FationItem.OnLevelUp to the server, then to
 * GC_GUILD_LEVELUP_BUILDING (which stores Lv and Type here), then to GC_UPDATE_GUILD_PROP, which
 * pushes those values to every row.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using static Assets.Scripts.Core.Audio.BackgroundAudioDefine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Chat;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
	/// <summary>
	/// Most state lives in singletons (GuildModelLocator, GuildManager, PlayerModelLocator), so
	/// both this window and its rows read shared guild data rather than owning it.
	/// </summary>
	public class WindowFactiontScene : UIWindow
	{
		//世界坐标信息
		private List<MapBuilding> normalList = new List<MapBuilding>(24);

		/// <summary>
		/// One building row in the overlay. It keeps its own hall level and building level. These
		/// are only ever raised to GuildManager's value or set from a successful level-up
		/// notification, so a fresher local value is not lowered by a lagging manager.
		/// </summary>
		internal class FationItem : UIWindow
		{
			private UISprite sprite_Name;
			private UILabel label_Lv;
			private Transform btnLevelUp;
			/// <summary>
			/// Null until SetFactionData runs. SetRemindFlagState checks it, but OnLevelUp and
			/// RefreshLevelUpResult assume it is set.
			/// </summary>
			private GuildBuildingData thisguildBuildingData;
			/// <summary>
			/// Cached level of this row's building. It decides the level cap and the "hall first"
			/// rule.
			/// </summary>
			private int curBuildingLevel;
			/// <summary>
			/// Contribution cost of the next upgrade, recomputed in OnLevelUp and
			/// RefreshLevelUpResult.
			/// </summary>
			private int upNeedContrib;
			private int levelUpLimit;
			private UISprite sprite_Lock;
			private UISprite flagSprite;
			private int curBuildingId;
			/// <summary>
			/// Starts at 1 and is raised to the hall's real level by SetFactionData or OnLevelUp.
			/// </summary>
			private int factionHallCurLevel = 1;

			/// <summary>
			/// Wraps an object that already exists in the window hierarchy rather than creating
			/// one.
			/// </summary>
			public FationItem(GameObject obj)
			{
				ViewRoot = obj;
			}

			/// <summary>
			/// The button, lock and remind flag all start hidden; SetFactionData and
			/// SetRemindFlagState decide what shows later. Each row subscribes on its own, so every
			/// row sees every level-up result, not only its own building's.
			/// </summary>
			protected override void OnInitComponents()
			{
				base.OnInitComponents();

				this.sprite_Name = FindChildComponent<UISprite>("Sprite_BuildName");
				this.label_Lv = FindChildComponent<UILabel>("Label_Lv");

				this.btnLevelUp = this.FindChildComponent<Transform>("BtnLevelUp");
				this.btnLevelUp.gameObject.SetActive(false);

				this.sprite_Lock = this.FindChildComponent<UISprite>("Sprite_Lock");
				this.sprite_Lock.gameObject.SetActive(false);

				this.flagSprite = FindChildComponent<UISprite>("faction_remindflag");
				this.flagSprite.gameObject.SetActive(false);

				this.AddChildMouseClickEvent("BtnLevelUp", OnLevelUp);

				NotificationManager.Instance.Subscribe("GC_GUILD_LEVELUP_BUILDING", GC_GUILD_LEVELUP_BUILDING);
			}

			protected override void OnDestroy()
			{
				base.OnDestroy();
				// Must remove the same handler that OnInitComponents added, or a destroyed row
				// would keep receiving level-up messages.
				NotificationManager.Instance.UnSubscribe("GC_GUILD_LEVELUP_BUILDING", GC_GUILD_LEVELUP_BUILDING);
			}

			/// <summary>
			/// The payload is an object array: a result byte at index 0, the building id as an int
			/// at index 2 and the new level as a byte at index 3. Only result 1 changes state. The
			/// hall level is tracked by every row because each row's upgrade rule compares against
			/// it.
			/// </summary>
			private void GC_GUILD_LEVELUP_BUILDING(MessageObject eb)
			{
				if (eb == null)
				{
					return;
				}
				var data = eb.MsgValue as object[];
				var result = (byte) data[0];
				var buildingId = (int) data[2];
				var buildingLevel = (byte) data[3];

				if (result == 1)
				{
					if (buildingId == FactionBuildingType.Faction_Hall)
					{
						// Kept even when this row is not the hall, so a non-hall row learns the
						// hall grew before GuildManager might report it.
						factionHallCurLevel = (byte) buildingLevel;
					}

					if (thisguildBuildingData != null && buildingId == thisguildBuildingData.buildingId)
					{
						curBuildingLevel = (byte) buildingLevel;
					}
				}
			}

			//公会升级
			private void OnLevelUp(object sender, EventArgs e)
			{
				// Takes the larger of the cached and manager values. For example, a cached 3 with
				// a manager value of 4 becomes 4, while a cached 5 with a manager value of 4 stays
				// 5.
				if (factionHallCurLevel <= GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall))
				{
					factionHallCurLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
				}

				if (curBuildingLevel <= GuildManager.Singleton.GetBuildingCurLevelByBuildingId(thisguildBuildingData.buildingId))
				{
					curBuildingLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(thisguildBuildingData.buildingId);
				}

				// A non-hall building may not pass the hall. At equal levels (shop 4, hall 4) the
				// tip names both buildings and the method stops before any cost lookup.
				if (curBuildingLevel == factionHallCurLevel && thisguildBuildingData.buildingId != FactionBuildingType.Faction_Hall)
				{
					BubbleManager.Instance.ShowBubble(
						string.Format(
							Lang.GetValue(MoudleName.faction, "tipLevelUpHallFirst"),
							FactionBuildingType.ReturnBuildingName(thisguildBuildingData.buildingId),
							FactionBuildingType.ReturnBuildingName(FactionBuildingType.Faction_Hall)));
					return;
				}

				// The cost comes from the template for the building's current level, i.e. the
				// price of leaving that level.
				upNeedContrib = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(
					thisguildBuildingData.buildingId, curBuildingLevel).BuildingLevelUpNeedContrib;

				// curTotalContirb is the guild total that SetFactionData copied into the locator,
				// so the check uses the value from the last data refresh.
				if (GuildModelLocator.Singleton.curTotalContirb < upNeedContrib)
				{
					BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipShortTotalConrtib"));
					return;
				}

				// Uses >= so a building already above the hall is also refused; the equal case
				// never reaches here because of the earlier return.
				if (curBuildingLevel >= factionHallCurLevel && thisguildBuildingData.buildingId != FactionBuildingType.Faction_Hall)
				{
					BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipLevelUpHallFirst"));
				}
				else
				{
					var text = string.Format(Lang.GetValue(MoudleName.faction, "tipSureLevelUp"), upNeedContrib);
					// The request is sent only when the player confirms. The outcome comes back
					// through GC_GUILD_LEVELUP_BUILDING, and nothing changes locally at this
					// point.
					TipManager.Instance.Alert(-1, text, true, res =>
					{
						if (res)
						{
							GuildCGMessage.CG_GUILD_LEVELUP_BUILDING(thisguildBuildingData.buildingId);
						}
					}, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"),
						Lang.GetValue(MoudleName.unique, Lang.GetValue(MoudleName.faction, "tipLevelUp")));
				}
			}

			//判断此类型建筑是否开启成功(修炼室，粮仓)
			private bool CheckBuildingOpenShowBtn(int buildingType)
			{
				var tip = true;
				var need_player_level = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL); //需要个人等级
				var need_hall_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall); //需要大厅等级

				var need_player_level_sum = GuildManager.Singleton.GuildBuildingConfigTemplates(buildingType).NeedPersonalLevel;
				var need_hall_level_sum = GuildManager.Singleton.GuildBuildingConfigTemplates(buildingType).NeedGuildLevel;

				if (need_player_level < need_player_level_sum)
				{
					tip = false;
					return tip;
				}

				if (need_hall_level < need_hall_level_sum)
				{
					tip = false;
				}

				// For the granary, the hall and three other buildings must all reach
				// GranaryOpenNeedLevel, which stays 0 when there is no guild template. For
				// example, with a need of 3, the levels hall 3, shop 3, GuanGongDian 2, Misson 3
				// give false.
				if (buildingType == FactionBuildingType.Faction_Granary)
				{
					var Xiulian_building_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Shop);//银行
                    var Bangpai_building_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_GuanGongDian);//修炼室
                    var Juntuan_building_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Misson);//商店
                    var granaryOpenNeedLevel = 0;

					var guildtemplate = GuildManager.Singleton.GetGuildTemplate();
					if (guildtemplate != null)
					{
						granaryOpenNeedLevel = guildtemplate.GranaryOpenNeedLevel;
					}
					if (need_hall_level >= granaryOpenNeedLevel && Xiulian_building_level >= granaryOpenNeedLevel &&
					    Bangpai_building_level >= granaryOpenNeedLevel && Juntuan_building_level >= granaryOpenNeedLevel)
					{
						tip = true;
					}
					else
					{
						tip = false;
					}
				}

				return tip;
			}

			//公会建筑数据
			public void SetFactionData(GuildBuildingData guildBuildingData)
			{
				//避免所有公会建筑基础等级为0的数据行为不一致问题。添加条件约束
				if (factionHallCurLevel <= GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall))
				{
					factionHallCurLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
				}

				if (curBuildingLevel <= GuildManager.Singleton.GetBuildingCurLevelByBuildingId(guildBuildingData.buildingId))
				{
					curBuildingLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(guildBuildingData.buildingId);
				}

				thisguildBuildingData = guildBuildingData;
				var canLevelUp = false;

				sprite_Name.spriteName = FactionBuildingType.ReturnBuildingSpriteName(guildBuildingData.buildingId);
				// The label shows the level carried in the data, while the cost below uses
				// GuildManager's current level for the same building.
				label_Lv.text = guildBuildingData.buildingLevel.ToString();
				var buildingCurLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(guildBuildingData.buildingId);
				var guildData = GuildModelLocator.Singleton.guidData;
				var totalContirb = guildData.totalContrib;
				// Writes the shared total that OnLevelUp, RefreshLevelUpResult and the outer
				// window's labels read later.
				GuildModelLocator.Singleton.curTotalContirb = totalContirb;
				var needContribLevelUp = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(guildBuildingData.buildingId, buildingCurLevel)
					                                   .BuildingLevelUpNeedContrib;

				if (guildBuildingData.buildingId != FactionBuildingType.Faction_Hall)
				{
					canLevelUp = totalContirb >= needContribLevelUp;
				}
				else
				{
					canLevelUp = totalContirb >= needContribLevelUp;
				}

				var rankLimit = GuildModelLocator.Singleton.GuildRank <= 2;

				var buildingLevelLimit = curBuildingLevel < GuildModelLocator.Singleton.levelUpLimit - 1;

				var buildingOpenLimit = CheckBuildingOpenShowBtn(thisguildBuildingData.buildingId);

				btnLevelUp.gameObject.SetActive(canLevelUp && rankLimit && buildingLevelLimit && buildingOpenLimit);
				// The lock is the inverse of the open check, so a closed building shows a lock and
				// never a button.
				sprite_Lock.gameObject.SetActive(!buildingOpenLimit);
			}

			//公会建筑数据刷新,主要是建筑等级
			public void RefreshLevelUpResult(int level, int type)
			{
				var rankLimit = GuildModelLocator.Singleton.GuildRank <= 2;
				// curBuildingLevel here already reflects this row's own level-up handler, if that
				// handler ran.
				var buildingLevelLimit = curBuildingLevel < GuildModelLocator.Singleton.levelUpLimit - 1;
				var canLevelUp = false;
				var buildingOpenLimit = CheckBuildingOpenShowBtn(thisguildBuildingData.buildingId);

				if (thisguildBuildingData.buildingId == type)
				{
					// Only the upgraded row rewrites its label; the lock is updated only in the
					// other branch.
					label_Lv.text = level.ToString();
					upNeedContrib = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(thisguildBuildingData.buildingId, level)
						                            .BuildingLevelUpNeedContrib;
					canLevelUp = GuildModelLocator.Singleton.curTotalContirb >= upNeedContrib;

					btnLevelUp.gameObject.SetActive(canLevelUp && rankLimit && buildingLevelLimit && buildingOpenLimit);
				}
				else
				{
					var buildingLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(thisguildBuildingData.buildingId);
					upNeedContrib = GuildManager.Singleton.GetLevelUpTemplateByBuildingIdAndLevel(thisguildBuildingData.buildingId, buildingLevel)
						                            .BuildingLevelUpNeedContrib;
					canLevelUp = GuildModelLocator.Singleton.curTotalContirb >= upNeedContrib;

					btnLevelUp.gameObject.SetActive(canLevelUp && rankLimit && buildingLevelLimit && buildingOpenLimit);
					sprite_Lock.gameObject.SetActive(!buildingOpenLimit);
				}
			}

			//公会建筑可升级图标提示
			public void SetRemindFlagState(bool state)
			{
				if (this.flagSprite == null || thisguildBuildingData == null)
				{
					return;
				}

				var buildingOpenLimit = CheckBuildingOpenShowBtn(thisguildBuildingData.buildingId);
				if (buildingOpenLimit && state)
				{
					this.flagSprite.gameObject.SetActive(true);
				}
				else
				{
					this.flagSprite.gameObject.SetActive(false);
				}
			}
		}

		private UIRestoreItem restoreItem;
		/// <summary>
		/// isInitScene becomes true once InitScene has built the buildings. HideLoading waits for
		/// it.
		/// </summary>
		private bool isInitData;
		private bool isInitScene;
		/// <summary>
		/// The three cameras stay null until InitScene and are cleared in OnHide. Update does
		/// nothing while any of them is null, which keeps scene clicks off before the scene exists.
		/// </summary>
		private Camera uiCamera;
		private Camera topCamera;
		private Camera sceneCamera;
		private Vector3 initInputPos = Vector3.zero;
		/// <summary>
		/// The building pressed on mouse down, kept until mouse up so the release opens it.
		/// </summary>
		private MapBuilding selBuilding;
		private UILabel label_FactionName;
		private UILabel label_FactionMemebers;
		private UILabel label_FactionRestruction;
		private UILabel label_FactionAttr;
		private NGUIHTML chatHtml;
		private UILabel label_BroadCast;
		private UISprite sprite_FactionFlag;
		private SimpleButton managerBtn;
		private SimpleButton skillButton;
		private SimpleButton memebersBtn;
		private SimpleButton dynamicBtn;
		private SimpleButton otherFactionBtn;
		private UISprite memberVerifyFlag;
		private UISprite sprite_Edit;
		private UILabel label_FactionMemebersTitle;
		private UILabel label_FactionRestructionTitle;
		private UILabel label_FactionAttrTitle;
		private UISprite spriteLockFactionRaid;
		private UISprite factionRaidRemindflag;
		/// <summary>
		/// There is no item 4. Items 0 to 3 are created in OnInitComponents; item 5 (granary) is
		/// created in GC_GUILD_INFORMATION only when the granary is enabled.
		/// </summary>
		private FationItem factionItem0;
		private FationItem factionItem1;
		private FationItem factionItem2;
		private FationItem factionItem3;
		private FationItem factionItem5;
		/// <summary>
		/// Lv and Type hold the level and building id of the last successful upgrade.
		/// RefreshLevelUp writes them and GC_UPDATE_GUILD_PROP reads them.
		/// </summary>
		private int Lv;
		private int Type;
		private static Dictionary<string, int> uf;

		/// <summary>
		/// Binds the overlay widgets and the four fixed building rows, then subscribes to server
		/// notifications. OnDestroy removes exactly the same fourteen subscriptions, so any handler
		/// added here needs a matching removal there.
		/// </summary>
		protected override void OnInitComponents()
		{
			base.OnInitComponents();

			var obj = FindChild("Close");
			UIView.AddMouseClickEvent(obj, OnClose);

			this.managerBtn = this.FindChildComponent<SimpleButton>("ManagerBtn");
			this.skillButton = this.FindChildComponent<SimpleButton>("SkillBtn");
			this.memebersBtn = this.FindChildComponent<SimpleButton>("MemebersBtn");
			this.dynamicBtn = this.FindChildComponent<SimpleButton>("DynamicBtn");
			this.otherFactionBtn = this.FindChildComponent<SimpleButton>("OtherFactionBtn");
			this.memberVerifyFlag = this.FindChildComponent<UISprite>("memberVerifyFlag");
			// The applicant flag starts hidden; ShowOrOnChangeFactionItemFlag decides it later.
			this.memberVerifyFlag.gameObject.SetActive(false);
			this.label_FactionName = FindChildComponent<UILabel>("Label_FactionName");
			this.label_FactionMemebers = FindChildComponent<UILabel>("Label_FactionMemebers");
			this.label_FactionRestruction = FindChildComponent<UILabel>("Label_FactionRestruction");
			this.label_FactionAttr = FindChildComponent<UILabel>("Label_FactionAttr");
			this.chatHtml = FindChildComponent<NGUIHTML>("Html");
			this.chatHtml.enabled = true;
			// The chat preview starts empty until GC_CHAT_MSG delivers a message from a matching
			// scope.
			this.chatHtml.html = string.Empty;
			this.label_BroadCast = FindChildComponent<UILabel>("Label_Voice");
			this.sprite_FactionFlag = FindChildComponent<UISprite>("Sprite_FactionFlag");
			this.sprite_Edit = FindChildComponent<UISprite>("Sprite_Edit");

			this.label_FactionMemebersTitle = FindChildComponent<UILabel>("Label_FactionMemebersTitle");
			this.label_FactionMemebersTitle.text = Lang.GetValue(MoudleName.faction, "labelFactionMemebersTitle");
			this.label_FactionRestructionTitle = FindChildComponent<UILabel>("Label_FactionRestructionTitle");
			this.label_FactionRestructionTitle.text = Lang.GetValue(MoudleName.faction, "labelFactionRestruction");
			this.label_FactionAttrTitle = FindChildComponent<UILabel>("Label_FactionAttrTitle");
			this.label_FactionAttrTitle.text = Lang.GetValue(MoudleName.faction, "labelFactionAttr");

			AddMouseClickEvent(this.managerBtn.gameObject, OnManagerClick);
			AddMouseClickEvent(this.skillButton.gameObject, OnSkillClick);
			AddMouseClickEvent(this.memebersBtn.gameObject, OnMemebersClick);
			AddMouseClickEvent(this.dynamicBtn.gameObject, OnDynimacClick);
			AddMouseClickEvent(this.otherFactionBtn.gameObject, OnOtherFactionClick);
			AddChildMouseClickEvent("Sprite_ChatBg", OnOpenChatMsg);
			AddChildMouseClickEvent("Sprite_Edit", OnEditBroadCast);
			AddMouseClickEvent(FindChild("HelpBtn"), OnHelp);

			this.factionItem0 = new FationItem(FindChild("FactionItem0"));
			this.factionItem1 = new FationItem(FindChild("FactionItem1"));
			this.factionItem2 = new FationItem(FindChild("FactionItem2"));
			this.factionItem3 = new FationItem(FindChild("FactionItem3"));

			this.spriteLockFactionRaid = FindChildComponent<UISprite>("Sprite_Lock_FactionRaid");
			this.factionRaidRemindflag = FindChildComponent<UISprite>("factionRaid_remindflag");

			NotificationManager.Instance.Subscribe("GC_GUILD_LEVELUP_BUILDING", GC_GUILD_LEVELUP_BUILDING);
			NotificationManager.Instance.Subscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
			NotificationManager.Instance.Subscribe(NotificationType.GC_CHAT_MSG, GC_CHAT_MSG);
			NotificationManager.Instance.Subscribe("GC_MODIFY_GUILD_MESSAGE", GC_MODIFY_GUILD_MESSAGE);
			NotificationManager.Instance.Subscribe("GC_MODIFY_GUILD_PASS", OnNotifyGuildPass);
			NotificationManager.Instance.Subscribe("GC_MODIFY_GUILD_NAME", OnNotifyGuildName);
			NotificationManager.Instance.Subscribe("GC_GUILD_DISSOLVE", OnGuildDissolve);
			NotificationManager.Instance.Subscribe("GC_GUILD_INFORMATION", GC_GUILD_INFORMATION);
			NotificationManager.Instance.Subscribe("GC_GUILD_APPLY_JOIN", GC_GUILD_APPLY_JOIN);
			NotificationManager.Instance.Subscribe("GC_GUILD_MEMBER_KICK", GC_GUILD_MEMBER_Reduce);
			NotificationManager.Instance.Subscribe("GC_GUILD_QUIT", GC_GUILD_MEMBER_Reduce);
			NotificationManager.Instance.Subscribe("GC_GUILD_FLAG_CHANGE", GC_GUILD_FLAG_CHANGE);
			// The key joins the property-changed prefix with the member-state constant, so only
			// changes to that one property reach OnChangeGuildState.
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GUILD_MEMBER_STATE, OnChangeGuildState);
			NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_STATE", GC_GUILD_BATTLE_STATE);
		}

		private void OnHelp(object sender, EventArgs e)
		{
			WindowManager.ToggleView(Constant.WindowType.WINDOW_COMMON_HELP, HelpType.faction);
		}

		private void OnEditBroadCast(object sender, EventArgs e)
		{
			WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_ANNOUNCE, FactionWindowType.announce);
		}

		/// <summary>
		/// Two gates: the locator's OpenSkill flag, then the hall level against the template's
		/// GuildSkillOpenLv. For example, with a hall at 2 and an open level of 3, only a tip
		/// showing 3 appears.
		/// </summary>
		private void OnSkillClick(object sender, EventArgs e)
		{
			if (GuildModelLocator.Singleton.OpenSkill)
			{
				var xiulianLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
				var OpenNeedLevel = GuildManager.Singleton.GetGuildTemplate().GuildSkillOpenLv;
				if (xiulianLevel < OpenNeedLevel)
				{
					var tips = Lang.GetValue(MoudleName.faction, "skillOpenTip", OpenNeedLevel);
					TipManager.Instance.Bubble(tips, null, CSS.Styles.STYLE_GREEN_TIP_Label);
				}
				else
				{
					WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONSKILL);
				}
			}
			else
			{
				BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipJunJiNotOpen"));
			}
		}

		private void OnManagerClick(object sender, EventArgs e)
		{
			WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_MANAGE);
		}

		private void OnMemebersClick(object sender, EventArgs e)
		{
			// The 0 is passed straight to the members window as its open argument.
			WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_MEMBERS, 0);
		}

		private void OnDynimacClick(object sender, EventArgs e)
		{
			WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_DYNAMIC);
		}

		private void OnOtherFactionClick(object sender, EventArgs e)
		{
			WindowManager.ToggleView(Assets.Scripts.Game.Constant.WindowType.WINDOW_FACTIONLIST);
		}

		private void OnClose(object sender, EventArgs e)
		{
			Hide();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			NotificationManager.Instance.UnSubscribe("GC_GUILD_LEVELUP_BUILDING", GC_GUILD_LEVELUP_BUILDING);
			NotificationManager.Instance.UnSubscribe("GC_UPDATE_GUILD_PROP", GC_UPDATE_GUILD_PROP);
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHAT_MSG, GC_CHAT_MSG);
			NotificationManager.Instance.UnSubscribe("GC_MODIFY_GUILD_MESSAGE", GC_MODIFY_GUILD_MESSAGE);
			NotificationManager.Instance.UnSubscribe("GC_MODIFY_GUILD_PASS", OnNotifyGuildPass);
			NotificationManager.Instance.UnSubscribe("GC_MODIFY_GUILD_NAME", OnNotifyGuildName);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_DISSOLVE", OnGuildDissolve);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_INFORMATION", GC_GUILD_INFORMATION);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_APPLY_JOIN", GC_GUILD_APPLY_JOIN);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_MEMBER_KICK", GC_GUILD_MEMBER_Reduce);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_QUIT", GC_GUILD_MEMBER_Reduce);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_FLAG_CHANGE", GC_GUILD_FLAG_CHANGE);
			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GUILD_MEMBER_STATE, OnChangeGuildState);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_STATE", GC_GUILD_BATTLE_STATE);
		}

		/// <summary>
		/// Guild information is requested on every show, and its reply drives InitUi. The 3D scene
		/// loads only when none is present, with InitScene as the callback. The loading screen
		/// stays up until InitScene or OnHide hides it. IsInFactionScene lets OnChangeGuildState
		/// know this window is active.
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();
			GuildCGMessage.CG_GUILD_INFORMATION();
			if (SceneManager.Instance.CurUI3DScene.Scene == null)
			{
				SceneManager.Instance.ShowLoading(true, Lang.GetValue(MoudleName.faction, "tipEnterFaction"), 1.0f, true, 0.5f, true);
				SceneManager.Instance.CurUI3DScene.LoadScene("map_gonghui_01", InitScene, true);
			}
			GuildModelLocator.Singleton.IsInFactionScene = true;
			AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.OnBang);
		}

		/// <summary>
		/// Returns early if the window was hidden before loading finished; the cameras then stay
		/// null and Update stays inactive. SetCamrea runs first so the scene is configured before
		/// the cameras are captured.
		/// </summary>
		private void InitScene(GameObject scene)
		{
			if (!IsActive)
			{
				return;
			}

			SetCamrea();
			uiCamera = LayerManager.Instance.UICamera;
			topCamera = LayerManager.Instance.TopCamera;
			sceneCamera = SceneManager.Instance.CurUI3DScene.SceneCamera;
			// Clearing first prevents duplicate buildings when the scene is initialised again.
			normalList.Clear();
			var names = new[]
			{
				"collider/gh_dating_01", //大厅
				"collider/gh_shangcheng_01", //修炼
				"collider/gh_guangongdian_01", //帮派
				"collider/gh_renwu_01", //任务
				"collider/gh_junjichu_01", //军械处
				"collider/gh_liangcang_01", //粮仓
                "collider/gh_zhandou_01" //战斗
            };
			// Each building is named by its two-digit position, and SelectItem switches on exactly
			// these names. For example, i = 3 gives "03" with the GuanGongDian collider, which
			// SelectItem opens as the GuanGongDian window. The "0" branch always applies for 1 to
			// 7.
			for (var i = 1; i <= 7; ++i)
			{
				var suffix = i < 10 ? "0" + i : i.ToString();
				var buildingsPath = names[i - 1];
				var building = new MapBuilding(suffix, buildingsPath);
				building.Init(scene);
				normalList.Add(building);
			}
			isInitScene = true;

			HideLoading();
		}

		/// <summary>
		/// The granary row is created here, once, because the OpenGranary flag is only known after
		/// the guild information arrives. InitUi would otherwise reach a missing row.
		/// </summary>
		private void GC_GUILD_INFORMATION(MessageObject eb)
		{
			if (eb == null)
			{
				return;
			}
			//条目5粮仓，未开启的又在GC_GUILD_INFORMATION初始化了，所以再判断一次
			if (GuildModelLocator.Singleton.OpenGranary && factionItem5 == null)
			{
				factionItem5 = new FationItem(FindChild("FactionItem5"));
			}
			InitUi();
		}

		/// <summary>
		/// Fills the overlay from guidData and dispatches each building record to its row by
		/// building id. The remind flags are set last, because SetRemindFlagState does nothing for
		/// a row that has no data yet.
		/// </summary>
		private void InitUi()
		{
			var guildRank = GuildModelLocator.Singleton.GuildRank;
			var rankLimit = guildRank <= 2;
			// Only ranks 2 and lower see the announcement edit control; the manage button below
			// uses the same cut.
			sprite_Edit.gameObject.SetActive(rankLimit);
			var guildData = GuildModelLocator.Singleton.guidData;
			label_FactionName.text = guildData.name;
			// Shown as current/capacity, e.g. "18/30".
			label_FactionMemebers.text = guildData.curMemberNum + "/" + guildData.curMemberCapacity;
			label_FactionAttr.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb);
			label_FactionRestruction.text = DataTypeHelper.formatRound(guildData.totalContrib);
			label_BroadCast.text = guildData.messageInfo;
			var flagList = GuildManager.Singleton.GetGuildFlagTemplates();
			// A linear search for the guild's flag. If no template matches, the previous sprite
			// stays.
			foreach (var templ in flagList)
			{
				if (templ.FlagId == guildData.flagId)
				{
					sprite_FactionFlag.spriteName = templ.FlagIcon.ToString();
					break;
				}
			}
			if (GuildModelLocator.Singleton.GuildRank > 2)
			{
				managerBtn.gameObject.SetActive(false);
			}
			else
			{
				managerBtn.gameObject.SetActive(true);
			}

			var guilds = GuildModelLocator.Singleton.GuildBuildingDatas;
			foreach (GuildBuildingData data in guilds)
			{
				switch (data.buildingId)
				{
					case FactionBuildingType.Faction_Hall:
						factionItem0.SetFactionData(data);
						break;
					case FactionBuildingType.Faction_Shop:
						factionItem1.SetFactionData(data);
						break;
					case FactionBuildingType.Faction_GuanGongDian:
						factionItem2.SetFactionData(data);
						break;
					case FactionBuildingType.Faction_Misson:
						factionItem3.SetFactionData(data);
						break;
					case FactionBuildingType.Faction_Granary:
						if (GuildModelLocator.Singleton.OpenGranary)
						{
							factionItem5.SetFactionData(data);
						}
						break;
					// The raid has no row; only its lock is driven here. For example, with a hall
					// at 2 and a raid NeedGuildLevel of 3, the lock shows.
					case FactionBuildingType.Faction_Raid:
						var building_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
						var need_guild_level = GuildManager.Singleton.GuildBuildingConfigTemplates(FactionBuildingType.Faction_Raid).NeedGuildLevel;
						var tip = building_level < need_guild_level;
						spriteLockFactionRaid.gameObject.SetActive(tip);
						break;
				}
			}
			ShowOrOnChangeFactionItemFlag();
		}

		//判断此类型建筑是否开启成功(修炼室，粮仓)
		private bool CheckBuildingOpen(int buildingType)
		{
			var tip = true;
			//获取名称
			var name = FactionBuildingType.ReturnBuildingName(buildingType);
			var need_player_level = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL); //需要个人等级
			var need_hall_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall); //需要大厅等级

			var need_player_level_sum = GuildManager.Singleton.GuildBuildingConfigTemplates(buildingType).NeedPersonalLevel;
			var need_hall_level_sum = GuildManager.Singleton.GuildBuildingConfigTemplates(buildingType).NeedGuildLevel;

			if (need_player_level < need_player_level_sum || need_hall_level < need_hall_level_sum)
			{
				tip = false;
				var text = string.Format(Lang.GetValue(MoudleName.faction, "tipNeedPlayerAndHallLv"), name, need_hall_level_sum,
					need_player_level_sum);
				TipManager.Instance.Bubble(text, null, CSS.Styles.STYLE_GREEN_TIP_Label);
				return tip;
			}

			if (buildingType == FactionBuildingType.Faction_Granary)
			{
				var Xiulian_building_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Shop);//银行
                var Bangpai_building_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_GuanGongDian);//修炼室
                var Juntuan_building_level = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Misson);//商店

                var granaryOpenNeedLevel = 0;
				var guildtemplate = GuildManager.Singleton.GetGuildTemplate();
				if (guildtemplate != null)
				{
					granaryOpenNeedLevel = guildtemplate.GranaryOpenNeedLevel;
				}
				if (need_hall_level >= granaryOpenNeedLevel && Xiulian_building_level >= granaryOpenNeedLevel &&
				    Bangpai_building_level >= granaryOpenNeedLevel && Juntuan_building_level >= granaryOpenNeedLevel)
				{
					tip = true;
				}
				else
				{
					tip = false;
					var text = Lang.GetValue(MoudleName.faction, "granaryOpenLevel", granaryOpenNeedLevel);
					TipManager.Instance.Bubble(text, null, CSS.Styles.STYLE_GREEN_TIP_Label);
				}
			}

			return tip;
		}

		/// <summary>
		/// The name is the MapBuilding name from InitScene ("01" to "07"). The hall opens without
		/// checks. The shop, GuanGongDian, mission and raid buildings open only after
		/// CheckBuildingOpen, and the granary does too once OpenGranary is set.
		/// </summary>
		public void SelectItem(string name)
		{
			switch (name)
			{
				case "01":
					WindowManager.ToggleView(Assets.Scripts.Game.Constant.WindowType.WINDOW_FACTIONHALL, null);
					break;
				case "02":
					var tip = CheckBuildingOpen(FactionBuildingType.Faction_Shop);
					if (tip)
					{
						WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_SHOP);
					}
					break;
				case "03":
					tip = CheckBuildingOpen(FactionBuildingType.Faction_GuanGongDian);
					if (tip)
					{
						WindowManager.ToggleView(Constant.WindowType.WINDOW_GUANGONGDIAN);
					}
					break;
				case "04":
					tip = CheckBuildingOpen(FactionBuildingType.Faction_Misson);
					if (tip)
					{
						WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONMISSION);
					}
					break;
				case "05":
					// A missing remote version counts as switched off, so the raid stays closed.
					var factionSwiftOnOff = AppManager.Instance.RemoteVersion != null &&
					                        AppManager.Instance.RemoteVersion.AppVersion.factionRaidSwiftOnOff;
					if (!factionSwiftOnOff)
					{
						BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipJunJiNotOpen"));
						return;
					}

					tip = CheckBuildingOpen(FactionBuildingType.Faction_Raid);
					if (tip)
					{
						WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_SELECT_MAP, null);
					}
					break;
				case "06":
					if (GuildModelLocator.Singleton.OpenGranary)
					{
						tip = CheckBuildingOpen(FactionBuildingType.Faction_Granary);
						if (tip)
						{
							WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_GRANARY);
						}
					}
					else
					{
						BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipJunJiNotOpen"));
					}
					break;
				case "07":
					if (GuildModelLocator.Singleton.OpenFactionWar)
					{
						// This only asks the server; the war window opens later in
						// GC_GUILD_BATTLE_STATE if the reply says it is open.
						GuildbattleCGMessage.CG_GUILD_BATTLE_STATE();
					}
					else
					{
						BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipJunJiNotOpen"));
					}
					break;
			}
		}

		//公会建筑升级中间参数传输
		private void RefreshLevelUp(int lv, int type)
		{
			Lv = lv;
			Type = type;
		}

		//公会建筑升级回调协议（刷新等级与可升级状态）
		private void GC_UPDATE_GUILD_PROP(MessageObject eb)
		{
			if (eb == null)
			{
				return;
			}

			factionItem0.RefreshLevelUpResult(Lv, Type);
			factionItem1.RefreshLevelUpResult(Lv, Type);
			factionItem2.RefreshLevelUpResult(Lv, Type);
			factionItem3.RefreshLevelUpResult(Lv, Type);
			if (GuildModelLocator.Singleton.OpenGranary)
			{
				factionItem5.RefreshLevelUpResult(Lv, Type);
			}
			label_FactionRestruction.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb).ToString();
			label_FactionAttr.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curSelfContirb).ToString();
		}

		//公会建筑可升级图标提示，入口共有两个，打开公会界面与公会开启上升为大本营
		public void ShowOrOnChangeFactionItemFlag()
		{
			if (factionItem0 == null || factionItem2 == null || factionItem3 == null)
			{
				return;
			}

			//大厅
			var Bangpai = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_GUILD_HALL_PROMPT);
			if (Bangpai > 0) //帮派随等级有可能开启
			{
				factionItem0.SetRemindFlagState(true);
			}
			else
			{
				factionItem0.SetRemindFlagState(false);
			}

			//修炼
			var Xiulian = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_GUILD_GUANGONG_PROMPT);
			if (Xiulian > 0)
			{
				factionItem2.SetRemindFlagState(true);
			}
			else
			{
				factionItem2.SetRemindFlagState(false);
			}

			//商超
			var ShangCheang = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_GUILD_QUEST_PROMPT);
			if (ShangCheang > 0)
			{
				factionItem3.SetRemindFlagState(true);
			}
			else
			{
				factionItem3.SetRemindFlagState(false);
			}

			if (this.memberVerifyFlag == null)
			{
				return;
			}
			//入会验证图标提示
			var tipFlag = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_GUILD_APPLICANT_PROMPT);
			if (tipFlag > 0)
			{
				this.memberVerifyFlag.gameObject.SetActive(true);
			}
			else
			{
				this.memberVerifyFlag.gameObject.SetActive(false);
			}

			if (GuildModelLocator.Singleton.OpenGranary && factionItem5 != null)
			{
				//粮仓
				var depot = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_GUILD_GRANARY_PROMPT);
				if (depot > 0)
				{
					factionItem5.SetRemindFlagState(true);
				}
				else
				{
					factionItem5.SetRemindFlagState(false);
				}
			}

			//军演
			var Factionwar = PlayerModelLocator.Singleton.GetProperty(RoleProperties.PROMPT_GUILD_RAID_PROMPT);
			if (Factionwar > 0)
			{
				factionRaidRemindflag.gameObject.SetActive(true);
			}
			else
			{
				factionRaidRemindflag.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Pushes a fixed camera, fog and ambient setup for the guild scene and enables the ULTRA
		/// settings group on it.
		/// </summary>
		public void SetCamrea()
		{
			var cfg = new SceneConfigData();
			cfg.nearClipPlane = 0.3f;
			cfg.farClipPlane = 150f;
			cfg.orthographic = false;
			cfg.fieldOfView = 30f;
			cfg.backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.0f);
			cfg.eulerAngles = new Vector3(15f, 0.0f, 0.0f);
			cfg.position = new Vector3(0.0f, 19.5f, -46.0f);
			cfg.fogStartDistance = 75;
			cfg.fogEndDistance = 180;
			cfg.fogDensity = 0.1f;
			cfg.fogMode = FogMode.Linear;
			cfg.fogColor = new Color(0.0f, 0.8745098f, 1.0f);
			cfg.ambientLight = new Color(1.0f, 1.0f, 1.0f, 1f);

			SceneManager.Instance.CurUI3DScene.UpdateConfigData(cfg);
			SceneManager.Instance.CurUI3DScene.SetGroupEnable(AppConstant.SettingLevelEnum.ULTRA);
		}

		/// <summary>
		/// Click flow on press: a hit on the top camera's TransparentFX layer means an overlay took
		/// the click. A UI-layer hit whose RaycastAll results include a named overlay control also
		/// drops it. Otherwise the scene ray picks a building, all highlights clear and the picked
		/// one lights. On release, the pressed building is opened through SelectItem whatever lies
		/// under the pointer then.
		/// </summary>
		public override void Update()
		{
			if (uiCamera == null || sceneCamera == null || topCamera == null)
			{
				return;
			}

			if (Input.GetMouseButtonDown(0))
			{
				var topRay = topCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(topRay, Mathf.Infinity, 1 << LayerMask.NameToLayer("TransparentFX")))
				{
					return;
				}

				var ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")))
				{
					// RaycastAll uses the default mask, so hits on any layer can match the
					// blocking names.
					var hits = Physics.RaycastAll(ray);
					if (hits != null)
					{
						for (var i = 0; i < hits.Length; ++i)
						{
							var name = hits[i].collider.gameObject.name;
							//前置条件
							if (name == "Skin" || name == "Sprite_ChatBg" || name == "ManagerBtn" || name == "MemebersBtn" ||
							    name == "DynamicBtn" || name == "OtherFactionBtn" || name == "BtnLevelUp" || name == "Sprite_BlockBg" ||
							    name == "Top_Bg")
							{
								return;
							}
						}
					}
				}

				initInputPos = Input.mousePosition;
				var sceneRay = sceneCamera.ScreenPointToRay(initInputPos);
				selBuilding = SelectMapBuilding(sceneRay);
				if (selBuilding != null)
				{
					HighlightMapBuilding(false);
					selBuilding.Highlight(true);
				}
			}

			if (Input.GetMouseButtonUp(0) && selBuilding != null)
			{
				selBuilding.Highlight(false);
				SelectItem(selBuilding.name);
				selBuilding = null;
			}
		}

		/// <summary>
		/// Turns every building's highlight on or off; a false argument clears them before one is
		/// lit.
		/// </summary>
		private void HighlightMapBuilding(bool hightlight)
		{
			foreach (var building in normalList)
			{
				building.Highlight(hightlight);
			}
		}

		/// <summary>
		/// minDistance starts at float.MaxValue and is passed by ref to each Collide call. The
		/// result is the last building for which Collide returns true, or null when none do.
		/// </summary>
		private MapBuilding SelectMapBuilding(Ray ray)
		{
			MapBuilding result = null;
			var minDistance = float.MaxValue;
			foreach (var building in normalList)
			{
				if (building.Collide(ray, ref minDistance))
				{
					result = building;
				}
			}
			return result;
		}

		/// <summary>
		/// Loading is hidden only after InitScene has run, so an early call leaves it up.
		/// </summary>
		private void HideLoading()
		{
			if (isInitScene)
			{
				SceneManager.Instance.HideLoading();
			}
		}

		/// <summary>
		/// Drops the cameras so Update stops, clears each building and then the shared 3D scene,
		/// and resets IsInFactionScene and the background music. The loading screen is hidden in
		/// case the scene never finished loading.
		/// </summary>
		protected override void OnHide()
		{
			base.OnHide();
			SceneManager.Instance.HideLoading();
			uiCamera = null;
			topCamera = null;
			selBuilding = null;
			sceneCamera = null;
			for (var i = 0; i < normalList.Count; ++i)
			{
				var building = normalList[i];
				if (building != null)
				{
					building.Clear();
				}
			}
			normalList.Clear();
			SceneManager.Instance.CurUI3DScene.Clear();
			GuildModelLocator.Singleton.IsInFactionScene = false;
			AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.MainCity);
		}

		/// <summary>
		/// The window's own copy of the level-up result; the rows handle the same message
		/// separately. On success it refreshes the contribution label and stores level and id for
		/// GC_UPDATE_GUILD_PROP. It also re-tests the raid lock, since a hall upgrade may unlock
		/// it. On failure the server text at index 1 is appended to the tip.
		/// </summary>
		private void GC_GUILD_LEVELUP_BUILDING(MessageObject eb)
		{
			if (eb == null)
			{
				return;
			}

			var data = eb.MsgValue as object[];
			var result = (byte) data[0];
			var text = (string) data[1];
			var buildingId = (int) data[2];
			var buildingLevel = (byte) data[3];

			if (result == 1)
			{
				label_FactionRestruction.text = DataTypeHelper.formatRound(GuildModelLocator.Singleton.curTotalContirb).ToString();
				RefreshLevelUp(buildingLevel, buildingId);
				BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipLevelUpSuccess"));

				var xiulianLevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
				var tip = xiulianLevel < GuildManager.Singleton.GuildBuildingConfigTemplates(FactionBuildingType.Faction_Raid).NeedGuildLevel;
				spriteLockFactionRaid.gameObject.SetActive(tip);
			}
			else
			{
				BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipLevelUpFail") + text);
			}
		}

		/// <summary>
		/// The payload is the message kind, a result byte and the server text. Kind 1 also
		/// refreshes the broadcast label from the locator's Announcement; kind 2 only shows a tip;
		/// any other kind does nothing on success.
		/// </summary>
		private void GC_MODIFY_GUILD_MESSAGE(MessageObject eb)
		{
			var data = eb.MsgValue as object[];
			var messageKind = (byte)data[0];
			var result = (byte)data[1];
			var msg = (string) data[2];
			if (result == 1)
			{
				if (messageKind == 1)
				{
					label_BroadCast.text = GuildModelLocator.Singleton.Announcement;
					TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipChangeGongGaoSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
				}
				else if (messageKind == 2)
				{
					TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipChangeXuanYanSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
				}
			}
			else
			{
				TipManager.Instance.Bubble(msg, null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
		}

		/// <summary>
		/// The payload is a result byte and server text; result 1 shows the success tip, anything
		/// else shows the server text.
		/// </summary>
		private void OnNotifyGuildPass(MessageObject ob)
		{
			var data = ob.MsgValue as object[];
			var btnlevel = (byte)data[0];
			var text = (string)data[1];
			if (btnlevel == 1)
			{
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipChangePassWordSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
			else
			{
				TipManager.Instance.Bubble(text, null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
		}

		/// <summary>
		/// On success the name goes to both the label and guidData, so a later InitUi shows the new
		/// name too.
		/// </summary>
		private void OnNotifyGuildName(MessageObject ob)
		{
			var data = ob.MsgValue as object[];
			var btnlevel = (byte)data[0];
			var text = (string)data[1];
			if (btnlevel == 1)
			{
				label_FactionName.text = GuildModelLocator.Singleton.GuildName;
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipChangeFactionNameSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
				GuildModelLocator.Singleton.guidData.name = GuildModelLocator.Singleton.GuildName;
			}
			else
			{
				TipManager.Instance.Bubble(text, null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
		}

		/// <summary>
		/// After a successful dissolve, the guild list window opens in place of this one.
		/// </summary>
		private void OnGuildDissolve(MessageObject ob)
		{
			var data = ob.MsgValue as object[];
			var btnlevel = (byte)data[0];
			var text = (string)data[1];
			if (btnlevel == 1)
			{
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipFactionDismissSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
				WindowManager.ShowWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_FACTIONLIST);
			}
			else
			{
				TipManager.Instance.Bubble(text, null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
		}

		/// <summary>
		/// The count is changed through the locator and then re-read, so the label shows what the
		/// locator holds, e.g. "19/30".
		/// </summary>
		private void GC_GUILD_APPLY_JOIN(MessageObject obj)
		{
			var data = obj.MsgValue as object[];
			var result = (byte)data[0];
			if (result == 1)
			{
				GuildModelLocator.Singleton.AddGuildMemberNum();
				label_FactionMemebers.text = GuildModelLocator.Singleton.guidData.curMemberNum + "/" + GuildModelLocator.Singleton.guidData.curMemberCapacity;
			}
		}

		/// <summary>
		/// Shared by the kick and quit notifications: both lower the member count by one on result
		/// 1.
		/// </summary>
		private void GC_GUILD_MEMBER_Reduce(MessageObject obj)
		{
			var data = obj.MsgValue as object[];
			var result = (byte)data[0];
			if (result == 1)
			{
				GuildModelLocator.Singleton.ReduGuildMemberNum();
				label_FactionMemebers.text = GuildModelLocator.Singleton.guidData.curMemberNum + "/" + GuildModelLocator.Singleton.guidData.curMemberCapacity;
			}
		}

		/// <summary>
		/// A member state of 0 while inside the base closes all windows and returns to the guild
		/// list.
		/// </summary>
		private void OnChangeGuildState(MessageObject obj)
		{
			var guildState = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
			if (guildState == 0 && GuildModelLocator.Singleton.IsInFactionScene)
            {
				WindowManager.HideAllWindow();
				WindowManager.ShowWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_FACTIONLIST);
			}
		}

		/// <summary>
		/// The payload is a bool result then a flag id; on success the icon is looked up the same
		/// way as in InitUi.
		/// </summary>
		private void GC_GUILD_FLAG_CHANGE(MessageObject obj)
		{
			var data = obj.MsgValue as object[];
			var result = (bool) data[0];
			var flagId = (int) data[1];
			if (result)
			{
				var flagList = GuildManager.Singleton.GetGuildFlagTemplates();
				foreach (var templ in flagList)
				{
					if (templ.FlagId == flagId)
					{
						sprite_FactionFlag.spriteName = templ.FlagIcon.ToString();
						break;
					}
				}
			}
			else
			{
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "changFlagFail"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
		}

		/// <summary>
		/// The war requirements are stored in the locator before the open check, so they are
		/// updated even when the war window does not open. A non-zero isOpen opens it; otherwise a
		/// tip shows the day value.
		/// </summary>
		private void GC_GUILD_BATTLE_STATE(MessageObject obj)
		{
			var data = obj.MsgValue as object[];
			var isOpen = (int) data[0];
			var day = (int) data[1];
			GuildModelLocator.Singleton.FactionWarNeedGuildLevel = (int) data[2];
			GuildModelLocator.Singleton.FactionWarNeedGuildMembers = (int) data[3];
			GuildModelLocator.Singleton.FactionWarNeedGuildWeekContrib = (int) data[4];

			if (isOpen != 0)
			{
				WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR);
			}
			else
			{
				var text = Lang.GetValue(MoudleName.factionWar, "openTime", day);
				TipManager.Instance.Bubble(text, null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
		}

		/// <summary>
		/// Only scopes 2 and 16 reach the preview. For voice messages (VoiceUUID above 0), Content
		/// on the received object is overwritten with a fixed marker plus the seconds. Image
		/// conversion is then called with false for them, and the result is formatted into the
		/// preview HTML.
		/// </summary>
		private void GC_CHAT_MSG(MessageObject eb)
		{
			var global = eb.MsgValue as ChatMessageData;
			if (global.Scope != 2 && global.Scope != 16)
			{
				return;
			}

			var isTemplate = global.VoiceUUID > 0;
			if (isTemplate)
			{
				global.Content = "[#100_0]" + global.VoiceSeconds + "\"";
			}
			var content = ChatUtil.ConvertImage(global.Content, !isTemplate);
			chatHtml.html = ChatUtil.FormatMessageHtml(content, global.FromRoleName, global.FromRoleUuid,
				global.ToRoleName, global.ToRoleUuid, global.Scope, 24);
		}

		/// <summary>
		/// The 2 is passed straight to the chat window as its open argument.
		/// </summary>
		private void OnOpenChatMsg(object sender, EventArgs e)
		{
			WindowManager.ToggleView(Constant.WindowType.WINDOW_CHAT, 2);
		}
	}
}
