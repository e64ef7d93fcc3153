/*
 * Applies character-level server messages to PlayerModelLocator and related singletons. The detail
 * info message starts the session: it reads the reconnection token and user id from its JSON extra
 * info, stores the character, sets the server clock and sends the enter-game request. Property
 * change messages insert or overwrite numeric or string properties for the player, or patch one
 * hero's existing properties, and raise an event named after each changed key. The remaining
 * handlers keep the open-function and buff lists in step with the server, and the zero-time
 * message resets the shop refresh.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Net;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Handler
{
	public class CharacterHandler:Property
	{
		public static void GC_CHARACTER_DETAIL_INFO(CharacterData characterInfo, string extraInfo)
		{
			// The token is cleared first, so a token from an earlier session does not survive when
			// this message carries none.
			LoginController.Instance.Reconnection.Token = string.Empty;
			if (!string.IsNullOrEmpty(extraInfo))
			{
				// Anything in extraInfo that does not deserialize to a dictionary leaves the token
				// empty and the user id unchanged.
				Dictionary<string, object> dictionary = Json.Deserialize(extraInfo) as Dictionary<string, object>;
				if (dictionary != null)
				{
					object value;
					// Key T holds the token and key UID the user id; a missing or empty value
					// leaves that field as it was.
					dictionary.TryGetValue("T", out value);
					if (value != null && !string.IsNullOrEmpty(value.ToString()))
					{
						LoginController.Instance.Reconnection.Token = value.ToString();
					}
					object value2;
					dictionary.TryGetValue("UID", out value2);
					if (value2 != null && !string.IsNullOrEmpty(value2.ToString()))
					{
						LoginController.Instance.UserId = value2.ToString();
					}
				}
			}
			PlayerModelLocator.Singleton.character = characterInfo;
			TimeUtils.SetServerTimeStamp(characterInfo.loginTime);
			NotificationManager.Instance.Notify("CG_ENTER_GAME", new object[0]);
			// The enter-game request is sent only after the character, the server clock and the
			// local event are in place.
			SceneCGMessage.CG_ENTER_GAME();
		}
		
		public static void GC_HERO_TEAM_INFO(List<BattleRoleInfoData> teamHeros, string extraInfo)
		{
		}
		
		public static void GC_OPEN_NEW_FUNC_LIST(List<short> funcs, string extraInfo)
		{
			// Both open-function handlers turn the id list into function data and store it; only
			// this one also raises GC_CONDITION_CHAR_FUNC_STATES with the converted list.
			List<ConditionCharFuncInfoData> openFuncList = PlayerModelLocator.Singleton.GetOpenFuncList(funcs);
			PlayerModelLocator.Singleton.UpdateCharFuncOpenList(openFuncList);
			NotificationManager.Instance.Notify("GC_CONDITION_CHAR_FUNC_STATES", new object[]
			{
				openFuncList
			});
		}
		
		public static void GC_OPEN_FUNC_LIST(List<short> funcs, string extraInfo)
		{
			List<ConditionCharFuncInfoData> openFuncList = PlayerModelLocator.Singleton.GetOpenFuncList(funcs);
			PlayerModelLocator.Singleton.UpdateCharFuncOpenList(openFuncList);
		}
		
		public static void GC_CONDITION_CHAR_FUNC_STATES(List<ConditionCharFuncInfoData> funcs, string extraInfo)
		{
			PlayerModelLocator.Singleton.UpdateCharFuncOpenList(funcs);
			NotificationManager.Instance.Notify("GC_CONDITION_CHAR_FUNC_STATES", new object[]
			{
				funcs
			});
		}
		
		public static void GC_PROPERTY_CHANGED_STRING(short roleType, long roleUUID, List<KeyValuePairStringData> properties, string extraInfo)
		{
			// Only roleType 1 writes into playerStringProperty. Each key is inserted or
			// overwritten, so when one message repeats a key the last value wins, though every
			// entry still raises its own event.
			if (roleType == 1)
			{
				if (PlayerModelLocator.Singleton.playerStringProperty == null)
				{
					PlayerModelLocator.Singleton.playerStringProperty = new Dictionary<int, string>();
				}
				for (int i = 0; i < properties.Count; i++)
				{
					if (PlayerModelLocator.Singleton.playerStringProperty.ContainsKey(properties[i].key))
					{
						PlayerModelLocator.Singleton.playerStringProperty[properties[i].key] = properties[i].value;
					}
					else
					{
						PlayerModelLocator.Singleton.playerStringProperty.Add(properties[i].key, properties[i].value);
					}
					// Event names are built per key: key 12 raises
					// GC_CHARACTER_PROPERTY_CHANGED12, so a listener subscribes to one property by
					// its number.
					NotificationManager.Instance.Notify("GC_CHARACTER_PROPERTY_CHANGED" + properties[i].key, new object[]
					{
						properties[i].value
					});
				}
			}
			else if (roleType == 2)
			{
			}
		}
		
		public static void GC_PROPERTY_CHANGED_NUMBER(int roleType, long roleUUID, List<KeyValuePairIntData> properties, string extraInfo)
		{
			RestoreManager.Instance.Init();
			if (roleType == 1)
			{
				if (PlayerModelLocator.Singleton.playerProperty == null)
				{
					PlayerModelLocator.Singleton.playerProperty = new Dictionary<int, int>();
				}
				for (int i = 0; i < properties.Count; i++)
				{
					int key = properties[i].key;
					int value = properties[i].value;
					if (PlayerModelLocator.Singleton.playerProperty.ContainsKey(key))
					{
						PlayerModelLocator.Singleton.playerProperty[key] = value;
					}
					else
					{
						PlayerModelLocator.Singleton.playerProperty.Add(key, value);
					}
					// The template id is also copied into the stored character so that
					// character.templateId matches; this step is skipped if no character has been
					// stored yet.
					if (key == Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_TEMPLATE_ID && PlayerModelLocator.Singleton.character != null)
					{
						PlayerModelLocator.Singleton.character.templateId = value;
					}
					if (key == Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT_RECOVER_SECS)
					{
						// The value is multiplied by 1000 and added to the current server
						// timestamp to give an absolute time; for example, value 30 gives now plus
						// 30000.
						GuildModelLocator.Singleton.RecoverTime = 1000 * value + TimeUtils.GetServerTimeStampNow;
					}
					NotificationManager.Instance.Notify("GC_CHARACTER_PROPERTY_CHANGED" + key, new object[]
					{
						value
					});
					// Besides the per-key event, a shared flag event carries both the key and the
					// value for listeners that watch every property.
					NotificationManager.Instance.Notify("GC_PROPERTY_CHANGE_FLAG", new object[]
					{
						key,
						value
					});
				}
			}
			else if (roleType == 2)
			{
				using (List<HeroData>.Enumerator heroEnumerator = PlayerModelLocator.Singleton.heros.GetEnumerator())
				{
					while (heroEnumerator.MoveNext())
					{
						HeroData hero = heroEnumerator.Current;
						// Only the hero with the matching uuid is changed, and only when the
						// message has properties; otherwise no hero event is raised.
						if (hero.uuid == roleUUID && properties.Count > 0)
						{
							using (List<KeyValuePairIntData>.Enumerator changeEnumerator = properties.GetEnumerator())
							{
								while (changeEnumerator.MoveNext())
								{
									KeyValuePairIntData changedProperty = changeEnumerator.Current;
									using (List<KeyValuePairIntData>.Enumerator heroPropertyEnumerator = hero.intProperties.GetEnumerator())
									{
										while (heroPropertyEnumerator.MoveNext())
										{
											KeyValuePairIntData heroProperty = heroPropertyEnumerator.Current;
											// Only keys the hero already has are updated; a
											// changed key missing from hero.intProperties is
											// ignored and never added.
											if (changedProperty.key == heroProperty.key)
											{
												heroProperty.value = changedProperty.value;
												break;
											}
										}
									}
								}
							}
							NotificationManager.Instance.Notify("GC_HERO_PROPERTY_CHANGED", new object[]
							{
								hero.uuid
							});
							// The loop stops at the matching hero, so at most one hero is updated
							// and notified per message.
							break;
						}
					}
				}
			}
		}
		
		public static void GC_EXPANDPOINTS_INFO(int curPoints, int totalPoints, string extraInfo)
		{
			NotificationManager.Instance.Notify(Assets.Scripts.Game.Constant.NotificationType.GC_EXPANDPOINTS_INFO, new object[]
			{
				curPoints,
				totalPoints
			});
		}

		internal static void GC_BUFF_LIST(List<BuffMsgData> buffs, String extraInfo)
		{
			// The whole buff list is replaced; GC_BUFF_ADD creates a list itself if this message
			// has not arrived yet.
			PlayerModelLocator.Singleton.buffs = buffs;
		}

		internal static void GC_BUFF_ADD(long roleUUID, BuffMsgData buff, String extraInfo)
		{
			if(PlayerModelLocator.Singleton.buffs == null) {
				PlayerModelLocator.Singleton.buffs = new List<BuffMsgData>();
			}
			PlayerModelLocator.Singleton.buffs.Add(buff);
			// The event name carries the buff id; for example, buff 7 raises GC_BUFF_ADD7.
			NotificationManager.Instance.Notify("GC_BUFF_ADD" + buff.buffId, new object[0]);
		}
		
		internal static void GC_BUFF_REMOVE(long roleUUID, int buffId, String extraInfo)
		{
			// The count is read once, so the break after RemoveAt is what stops the loop from
			// indexing past the shortened list. Only the first buff with that id is removed, and
			// an id that is not found raises no event.
			for(int i = 0, len = PlayerModelLocator.Singleton.buffs.Count; i < len; i++) {
				if(PlayerModelLocator.Singleton.buffs[i].buffId == buffId) {
					PlayerModelLocator.Singleton.buffs.RemoveAt(i);
					NotificationManager.Instance.Notify("GC_BUFF_REMOVE" + buffId, new object[0]);
					break;
				}
			}
		}
		
		internal static void GC_ZERO_TIME(String extraInfo)
		{
			ShopModelLocator.Instance.ResetRefresh();
		}
	}
}
