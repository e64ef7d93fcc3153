/*
 * Creates one instance of each server-to-client message class in a fixed list and discards each
 * reference. Because nothing is kept, any lasting effect of InitAll must come from what those
 * constructors do. A new GC message class has to be added to this list to be constructed here, and
 * calling InitAll again constructs every class again.
 */
using Assets.Scripts.Game.Message.Message;
using UnityEngine;

namespace Assets.Scripts.Game.Message
{
	public class MessageController {
	    public MessageController () {
        }
		
		/// <summary>
		/// Construction runs in the listed order, from BattleGCMessage through CrossGCMessage.
		/// WorldbossGCMessage and ZhanhunGCMessage are among them; their own constructor bodies
		/// here are empty, so whatever setup they receive comes from the GameMessage base
		/// constructor.
		/// </summary>
		public void InitAll()
        {
			new Assets.Scripts.Game.Message.Message.BattleGCMessage();
			new Assets.Scripts.Game.Message.Message.CharacterGCMessage();
			new Assets.Scripts.Game.Message.Message.CommonGCMessage();
			new Assets.Scripts.Game.Message.Message.ItemGCMessage();
			new Assets.Scripts.Game.Message.Message.HeroGCMessage();
			new Assets.Scripts.Game.Message.Message.LianhuaGCMessage();
			new Assets.Scripts.Game.Message.Message.PlayerGCMessage();
			new Assets.Scripts.Game.Message.Message.SceneGCMessage();
			new Assets.Scripts.Game.Message.Message.TeamGCMessage();
			new Assets.Scripts.Game.Message.Message.ChatGCMessage();
			new Assets.Scripts.Game.Message.Message.RaidGCMessage();
			new Assets.Scripts.Game.Message.Message.DestinyGCMessage();
			new Assets.Scripts.Game.Message.Message.LotteryGCMessage();
			new Assets.Scripts.Game.Message.Message.ZhanhunGCMessage();
			new Assets.Scripts.Game.Message.Message.StoreGCMessage();
			new Assets.Scripts.Game.Message.Message.FriendGCMessage();
			new Assets.Scripts.Game.Message.Message.MailGCMessage();
			new Assets.Scripts.Game.Message.Message.PlunderGCMessage();
			new Assets.Scripts.Game.Message.Message.ArenaGCMessage();
			new Assets.Scripts.Game.Message.Message.PanjunGCMessage();
			new Assets.Scripts.Game.Message.Message.TaskGCMessage();
			new Assets.Scripts.Game.Message.Message.SignGCMessage();
			new Assets.Scripts.Game.Message.Message.NoticeGCMessage();
			new Assets.Scripts.Game.Message.Message.ChargeGCMessage();
			new Assets.Scripts.Game.Message.Message.FamousGCMessage();
			new Assets.Scripts.Game.Message.Message.LingdiGCMessage();
			new Assets.Scripts.Game.Message.Message.EngageGCMessage();
			new Assets.Scripts.Game.Message.Message.MammonGCMessage();
			new Assets.Scripts.Game.Message.Message.VippackageGCMessage();
			new Assets.Scripts.Game.Message.Message.MonthcardGCMessage();
			new Assets.Scripts.Game.Message.Message.RestGCMessage();
			new Assets.Scripts.Game.Message.Message.PrizeGCMessage();
			new Assets.Scripts.Game.Message.Message.CarnivalGCMessage();
			new Assets.Scripts.Game.Message.Message.ActivityGCMessage();
			new Assets.Scripts.Game.Message.Message.NewbieGCMessage();
			new Assets.Scripts.Game.Message.Message.GuildGCMessage();
			new Assets.Scripts.Game.Message.Message.GuildraidGCMessage();
			new Assets.Scripts.Game.Message.Message.WorldbossGCMessage();
			new Assets.Scripts.Game.Message.Message.GuildbattleGCMessage();
			new Assets.Scripts.Game.Message.Message.WishtreeGCMessage();
			new Assets.Scripts.Game.Message.Message.RichmanGCMessage();
			new Assets.Scripts.Game.Message.Message.LuckywheelGCMessage();
			new Assets.Scripts.Game.Message.Message.CrossGCMessage();
        }
    }
}
