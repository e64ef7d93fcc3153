/*
 * A popup of actions on one guild member, opened with a GuildMemberData as its Data.
 * OnInitComponents finds the buttons, sets their localized labels and wires handlers. On each
 * show, OnShow builds a ChatPrivatePlayer from the member. It then compares the viewer's GuildRank
 * with the member's guildRank (1 is the leader and 2 a deputy, per the inline comments) to choose
 * the visible buttons, their positions and the background heights. Action handlers ask for
 * confirmation through a TipManager alert and send a guild message if accepted. Each confirming
 * handler hides the window as soon as the alert is raised.
 */
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Message.Message;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowAffairs : UIWindow
    {
        private UILabel titleLabel;
        private SimpleButton privatBtn;
        private SimpleButton promoteBtn;
        private SimpleButton promoteDeputyBtn;
        private SimpleButton outBtn;
		private SimpleButton impeachBtn;
		private UISprite bgSprite;
		private UISprite bg1Sprite;
		private UISprite bg2Sprite;

		/// <summary>
		/// Rank of the local player, read from GuildModelLocator in OnShow.
		/// </summary>
		private int PlayerDataType;
		private GuildMemberData MemberData = null;
		private ChatPrivatePlayer chatPrivateData;

		public WindowAffairs()	{ }

		protected override void OnInitComponents()
		{
			base.OnInitComponents();

            bgSprite = this.FindChildComponent<UISprite>("Bg");
            bg1Sprite = this.FindChildComponent<UISprite>("Bg1");
            bg2Sprite = this.FindChildComponent<UISprite>("Bg2");

            titleLabel = this.FindChildComponent<UILabel>("TitleLabel");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "affairs");

            privatBtn = this.FindChildComponent<SimpleButton>("PrivateChatBtn");
            privatBtn.Label = Lang.GetValue(MoudleName.faction, "privateChat");

            promoteBtn = this.FindChildComponent<SimpleButton>("PromoteBtn");
            promoteBtn.Label = Lang.GetValue(MoudleName.faction, "promoteLeader");

            promoteDeputyBtn = this.FindChildComponent<SimpleButton>("PromoteDeputyBtn");
            promoteDeputyBtn.Label = Lang.GetValue(MoudleName.faction, "promoteDeputy");

            outBtn = this.FindChildComponent<SimpleButton>("OutBtn");
            outBtn.Label = Lang.GetValue(MoudleName.faction, "outFaction");

			impeachBtn = this.FindChildComponent<SimpleButton>("ImpeachBtn");
			impeachBtn.Label = Lang.GetValue(MoudleName.faction, "impeachBtn");
			
			AddChildMouseClickEvent("Close", this.OnClose);
            AddMouseClickEvent(this.privatBtn.gameObject, this.OnPrivateChat);
            AddMouseClickEvent(this.promoteDeputyBtn.gameObject, this.OnPromoteDeputy);
            AddMouseClickEvent(this.promoteBtn.gameObject, this.OnPromote);
            AddMouseClickEvent(this.outBtn.gameObject, this.OnDigOutBang);
            AddMouseClickEvent(this.impeachBtn.gameObject, this.OnImpeach);
		}

		protected override void OnShow()
		{
			base.OnShow();
			if (this.Data == null)
				return;

			MemberData = (GuildMemberData)this.Data;
            HeroTemplate herotemplate = HeroManager.Singleton.GetHeroTemplate(MemberData.icon);

			// Rebuilt on every show so private chat targets the member currently displayed.
			chatPrivateData = new ChatPrivatePlayer();
			chatPrivateData.roleUUID = MemberData.roleUUID;
			chatPrivateData.name = MemberData.name;
            // The icon is filled only when a hero template exists, but templateId always takes the
            // member's raw icon value.
            if (herotemplate != null)
            {
                chatPrivateData.icon = herotemplate.Icon;
            }
			chatPrivateData.templateId = MemberData.icon;

			this.PlayerDataType = GuildModelLocator.Singleton.GuildRank;
			// The leader gets four stacked buttons 84 units apart and the tallest backgrounds.
			// Impeach stays hidden.
			if (this.PlayerDataType == 1)//会长
			{
				bgSprite.height = 479;
				bg1Sprite.height = 378;
				bg2Sprite.height = 355;
				promoteBtn.gameObject.SetActive(true);
				promoteDeputyBtn.gameObject.SetActive(true);
				outBtn.gameObject.SetActive(true);
				impeachBtn.gameObject.SetActive(false);
				privatBtn.transform.localPosition = new Vector3(0f,79f,0f);
				promoteBtn.transform.localPosition = new Vector3(0f,-4f,0f);
				promoteDeputyBtn.transform.localPosition = new Vector3(0f,-88f,0f);
				outBtn.transform.localPosition = new Vector3(0f,-172f,0f);
				// A member who is already a deputy sees the recall label instead of promote.
				if (this.MemberData.guildRank == 2)
				{
                    this.promoteDeputyBtn.Label = Lang.GetValue(MoudleName.faction, "recallPosition");
				}
				else
				{
                    this.promoteDeputyBtn.Label = Lang.GetValue(MoudleName.faction, "promoteDeputy");
				}
			}
			else if(this.PlayerDataType == 2 && this.MemberData.guildRank >2)//副会长 操作 普通成员
			{
				bgSprite.height = 409;
				bg1Sprite.height = 303;
				bg2Sprite.height = 279;
				promoteBtn.gameObject.SetActive(false);
				promoteDeputyBtn.gameObject.SetActive(false);
				impeachBtn.gameObject.SetActive(false);
				outBtn.gameObject.SetActive(true);
				privatBtn.transform.localPosition = new Vector3(0f,45f,0f);
				outBtn.transform.localPosition = new Vector3(0f,-60f,0f);
			}
			else if(this.PlayerDataType > 1 && this.MemberData.guildRank == 1)//副会长、普通成员 操作 会长
			{
				bgSprite.height = 409;
				bg1Sprite.height = 303;
				bg2Sprite.height = 279;
				privatBtn.transform.localPosition = new Vector3(0f,45f,0f);
				impeachBtn.gameObject.SetActive(true);
				impeachBtn.transform.localPosition = new Vector3(0f,-60f,0f);
				promoteBtn.gameObject.SetActive(false);
				promoteDeputyBtn.gameObject.SetActive(false);
				outBtn.gameObject.SetActive(false);
			}
			else if(this.PlayerDataType>2 || (this.PlayerDataType==2&&this.MemberData.guildRank==2))//普通成员 操作 副会长|| 副会长操作 副会长
			{
				bgSprite.height = 323;
				bg1Sprite.height = 223;
				bg2Sprite.height = 201;
				privatBtn.transform.localPosition = new Vector3(0f,34f,0f);
				promoteBtn.gameObject.SetActive(false);
				promoteDeputyBtn.gameObject.SetActive(false);
				outBtn.gameObject.SetActive(false);
				impeachBtn.gameObject.SetActive(false);
			}
		}

		void OnPrivateChat(object sender, System.EventArgs e)
		{
			
			// The player is registered with ChatManager before the chat window opens, so the
			// window can list them.
			ChatManager.Singleton.AddPrivatePlayer(chatPrivateData);
			WindowManager.ShowWindow(Constant.WindowType.WINDOW_CHAT, 1);
		}

		void OnPromote(object sender, System.EventArgs e)
		{
			// Opens the WINDOW_FACTION_DISSOLVE window with the member's data; no message is sent
			// here.
			WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTION_DISSOLVE, this.MemberData);
		}

		void OnPromoteDeputy(object sender, System.EventArgs e)
		{
			// The rank code sent follows the button's label: recalling a deputy sends 5, promoting
			// sends 2.
			if (this.MemberData.guildRank == 2)
			{
                string content = Lang.GetValue(MoudleName.faction, "recallResure", MemberData.name);
				TipManager.Instance.Alert(-1, content, true, (isOk) =>
				{
					if (isOk)
					{
						GuildCGMessage.CG_GUILD_RANK_LEVELUP(this.MemberData.roleUUID, 5);
					}

				}, null, null, string.Empty);
			}
			else
			{
                string content = Lang.GetValue(MoudleName.faction, "deputyResure", MemberData.name);
				TipManager.Instance.Alert(-1, content, true, (isOk) =>
				{
					if (isOk)
					{
						GuildCGMessage.CG_GUILD_RANK_LEVELUP(this.MemberData.roleUUID, 2);
					}
				}, null, null, string.Empty);
			}
			// Hides right after raising the alert. The callbacks still read the MemberData field.
			this.Hide();
		}

		void OnDigOutBang(object sender, System.EventArgs e)
		{
            string content = Lang.GetValue(MoudleName.faction, "outResure", MemberData.name);
			TipManager.Instance.Alert(-1, content, true, (isOk) =>
			{
				if (isOk)
				{
					// The kicked role's UUID is stored in GuildModelLocator before the kick
					// request is sent.
					GuildModelLocator.Singleton.QuiteRoleUUID = this.MemberData.roleUUID;
					GuildCGMessage.CG_GUILD_MEMBER_KICK(this.MemberData.roleUUID);
				}
			}, null, null, string.Empty);
			this.Hide();

		}

		void OnImpeach(object sender,System.EventArgs e)
		{
			// The gold check happens before any alert. Too little gold shows a bubble and keeps
			// the window open.
			int curGold = PlayerModelLocator.Singleton.TotalGold;
			int impeachGold = GuildManager.Singleton.GetGuildTemplate().ImpeachNeedGold;
			if (curGold < impeachGold)
			{
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipNoGold"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
				return;
			}
			// The alert text includes the cost read from the guild template.
			string content =  Lang.GetValue(MoudleName.faction, "impeachCostTip", impeachGold);
			TipManager.Instance.Alert(-1, content, true, (isOk) =>
			{
				if (isOk)
				{
					GuildCGMessage.CG_GUILD_IMPEACH_LEADER(this.MemberData.roleUUID);
				}

			}, null, null, string.Empty);
			Hide();
		}

		void OnClose(object sender, System.EventArgs e)
		{
			this.Hide();
		}
	}
}
