/*
 * Holds the state of the current battle in static fields and runs the client side of a battle,
 * from the request to the result screen. Each Request method shows the loading screen and sends
 * its start-battle message. It also clears isResDouble and copies two unlock checks into
 * BattleController's speed flags. The SetBattleTypeVia methods record PvE or PvP and the subtype,
 * then recompute the skip flag. When the fight ends, ShowWin or ShowLose picks a result window
 * from those same fields, so the type must be set before the battle ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.State;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.Audio;
using static Assets.Scripts.Core.Audio.EffectAudioDefine;
using static Assets.Scripts.Core.Audio.BackgroundAudioDefine;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Battle
{
	public class BattleResult
	{
		/// <summary>
		/// Only REQUEST is assigned in this class, by RequestPveBattle and RequestPvpBattle; the
		/// other values are written elsewhere, if at all.
		/// </summary>
		public enum BATTLESTATUS
		{
			NONE = 0,
			REQUEST = 1,
			FAIL = 2,
			REPONSE = 3,
			BATTLEING = 4
		}
		
		public enum PanjunAtkType
		{
			NormalAtk = 1,	//	普通攻击
			FullAtk = 2		//	满血攻击
		}
		
		public static BattleResult.BATTLESTATUS CurBattleStatus;

		/// <summary>
		/// Starts at 0, which matches neither named member, until RequsetPanjunBattle stores the
		/// chosen attack type.
		/// </summary>
		public static BattleResult.PanjunAtkType PanjunAttckType = 0;

		/// <summary>
		/// Written only by SetBattleTypeViaRaidId. UpdateSkipStatus uses it with RaidTemplateId to
		/// find the star record of a Normal or Elite stage.
		/// </summary>
		public static int RaidStageTemplateId;
		
		public static int RaidTemplateId;
		
		public static RaidConstent.BattleType BattleType;
		
		public static RaidConstent.PveBattleType CurPveBattleType;
		
		public static RaidConstent.PvpBattleType CurPvpBattleType;
		
		/// <summary>
		/// Cached result of UpdateSkipStatus. It is refreshed only when a SetBattleTypeVia method
		/// runs, so later changes to star or clear data are not seen until the type is set again.
		/// </summary>
		private static bool skipStatus;
		
		public enum FACESTATUS
		{
			NONE = 0,
			DAMAGE_DAILY_BATTLE = 1,
			ROUND_DAILY_BATTLE = 2,
			UNIQUE_BATTLE = 3,
			PANJUN_BATTLE = 4,
            WORLDBOSS_BATTLE = 5,
			FACTIONRAID_BATTLE = 6,
			SCOREWAR_BATTLE = 7,
		}

		/// <summary>
		/// FaceType and FaceData are written together by SetFaceData and cleared together by Reset.
		/// </summary>
		public static BattleResult.FACESTATUS FaceType;

		public static object FaceData;

		/// <summary>
		/// Set at the start of ShowWin or ShowLose, before any result window opens.
		/// </summary>
		public static bool Win;

		/// <summary>
		/// Marks the state as REQUEST before the start message is sent, then resets the
		/// resource-double flag and reads the speed unlocks.
		/// </summary>
		public static void RequestPveBattle(int raidId, int difficulty)
		{
			BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.REQUEST;
			SceneManager.Instance.ShowLoading(true, string.Empty, 0.6f, true, 1f, true);
			BattleCGMessage.CG_START_PVE_BATTLE(raidId, difficulty);
			RaidModelLocator.Instance.isResDouble = false;
			// The speed unlocks are read again on every request, so an unlock gained between
			// battles takes effect at the next battle.
			BattleController.Instance.BattleTwoSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2E, true, 0L);
			BattleController.Instance.BattleThreeSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2F, true, 0L);
		}
		
		public static void RequestPvpBattle(long charUuid, int pvpType)
		{
			BattleResult.CurBattleStatus = BattleResult.BATTLESTATUS.REQUEST;
			SceneManager.Instance.ShowLoading(true, string.Empty, 0.6f, true, 1f, true);
			BattleCGMessage.CG_START_PVP_BATTLE(charUuid, pvpType);
			RaidModelLocator.Instance.isResDouble = false;
			BattleController.Instance.BattleTwoSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2E, true, 0L);
			BattleController.Instance.BattleThreeSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2F, true, 0L);
		}
		
		public static void RequsetPanjunBattle(long panjunUuid, BattleResult.PanjunAtkType panjynType)
		{
			SceneManager.Instance.ShowLoading(true, string.Empty, 0.6f, true, 1f, true);
			SetFaceData(FACESTATUS.PANJUN_BATTLE, null);
			PanjunAttckType = panjynType;
			// Maps the attack type to the byte sent to the server: NormalAtk sends 1, and any
			// other value, FullAtk included, sends 2.
			PanjunCGMessage.CG_PANJUN_BATTLE(panjunUuid, (panjynType == PanjunAtkType.NormalAtk ? (byte)1 : (byte)2));
			RaidModelLocator.Instance.isResDouble = false;
			BattleController.Instance.BattleTwoSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2E, true, 0L);
			BattleController.Instance.BattleThreeSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2F, true, 0L);
		}
		
		public static void RequestWorldBossBattle()
		{
			SceneManager.Instance.ShowLoading(true, string.Empty, 0.6f, true, 1f, true);
			SetFaceData(FACESTATUS.WORLDBOSS_BATTLE, null);
			WorldbossCGMessage.CG_WORLD_BOSS_BATTLE();
			RaidModelLocator.Instance.isResDouble = false;
			BattleController.Instance.BattleTwoSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2E, true, 0L);
			BattleController.Instance.BattleThreeSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2F, true, 0L);
		}

		public static void RequestScoreWarBattle(int serverId, long charId)
		{
			SceneManager.Instance.ShowLoading(true, string.Empty, 0.6f, true, 1f, true);
			SetFaceData(FACESTATUS.SCOREWAR_BATTLE, null);
			CrossCGMessage.CG_CROSS_SCORE_CHALLENGE (serverId, charId);
			RaidModelLocator.Instance.isResDouble = false;
			BattleController.Instance.BattleTwoSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2E, true, 0L);
			BattleController.Instance.BattleThreeSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2F, true, 0L);
		}

		public static void RequestFactionBattle(int stageId)
		{
			SceneManager.Instance.ShowLoading(true, string.Empty, 0.6f, true, 1f, true);
			// Stores FACESTATUS.NONE with no payload as the face data for this request.
			SetFaceData(FACESTATUS.NONE, null);
			GuildraidCGMessage.CG_GUILD_BATTLE(stageId);
			RaidModelLocator.Instance.isResDouble = false;
			BattleController.Instance.BattleTwoSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2E, true, 0L);
			BattleController.Instance.BattleThreeSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2F, true, 0L);
		}
		
		/// <summary>
		/// Clears the UI and sets the PvP type to 3 before requesting, so skipStatus is computed
		/// for that type. The same value 3 is sent to the server as pvpType.
		/// </summary>
		public static void RequestChallengeBattle(long roleUUID)
		{
			WindowManager.HideAllWindow(false, false);
			RaidUIManager.Instance.Init();
			SetBattleTypeViaPvPType(3);
			RequestPvpBattle(roleUUID, 3);
			RaidModelLocator.Instance.isResDouble = false;
			BattleController.Instance.BattleTwoSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2E, true, 0L);
			BattleController.Instance.BattleThreeSpeed = FuncOpenManager.Instance.IsFuncOpen(0x2F, true, 0L);
		}
		
		public static bool SkipStatus
		{
			get
			{
				return BattleResult.skipStatus;
			}
		}
		
		/// <summary>
		/// Stores both ids before UpdateSkipStatus runs, because the Normal, Elite and FamousHero
		/// checks read them. The raid template must exist, since its RaidType is read directly.
		/// Example: raidId 5 and id 12 make a Normal battle skippable only if stage 12 of raid 5
		/// has 3 stars.
		/// </summary>
		public static void SetBattleTypeViaRaidId(int raidId, int id)
		{
			RaidStageTemplateId = id;
			RaidTemplateId = raidId;
			RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(raidId);
			CurPveBattleType = (RaidConstent.PveBattleType)raidTemplate.RaidType;
			BattleType = RaidConstent.BattleType.Pve;
			skipStatus = UpdateSkipStatus();
		}
		
		public static void SetBattleTypeViaPveType(RaidConstent.PveBattleType pveBattleType)
		{
			CurPveBattleType = pveBattleType;
			BattleType = RaidConstent.BattleType.Pve;
			skipStatus = UpdateSkipStatus();
		}
		
		public static void SetBattleTypeViaPvPType(int pvpType)
		{
			CurPvpBattleType = (RaidConstent.PvpBattleType)pvpType;
			BattleType = RaidConstent.BattleType.Pvp;
			skipStatus = UpdateSkipStatus();
		}
		
		/// <summary>
		/// Returns 20 for every battle type.
		/// </summary>
		public static int GetBattleTotalAction()
		{
			return 20;
		}
		
		public static void SetFaceData(BattleResult.FACESTATUS type, object data)
		{
			FaceType = type;
			FaceData = data;
		}
		
		/// <summary>
		/// Checks run in order and return at the first match. Daily and Lingdi give false, and any
		/// subtype not listed (for example Epic, or PvP Guide) falls through to false.
		/// </summary>
		private static bool UpdateSkipStatus()
		{
			if (BattleType == RaidConstent.BattleType.Pve)
			{
				if (CurPveBattleType == RaidConstent.PveBattleType.Daily)
				{
					return false;
				}
				if (CurPveBattleType == RaidConstent.PveBattleType.Unique)
				{
					return true;
				}
				if (CurPveBattleType == RaidConstent.PveBattleType.PanJun)
				{
					return true;
				}
				if (CurPveBattleType == RaidConstent.PveBattleType.WorldBoss)
				{
					return true;
				}

				if (CurPveBattleType == RaidConstent.PveBattleType.Faction)
				{
					return true;
				}

				if (CurPveBattleType == RaidConstent.PveBattleType.Lingdi)
				{
					return false;
				}
				if (CurPveBattleType == RaidConstent.PveBattleType.FamousHero)
				{
					// A FamousHero battle can be skipped once its raid is cleared.
					bool raidClear = RaidManager.Instance.IsRaidClear(RaidTemplateId);
					return raidClear;
				}
				if (CurPveBattleType == RaidConstent.PveBattleType.Normal)
				{
					List<RaidInfoData> normalRaidInfos = RaidModelLocator.Instance.NormalRaidInfos;
					// True only when the list exists and holds an entry for this raid whose stage
					// with this id has star == 3. A 2-star record, a missing record or a null list
					// all give false.
					bool normalFullStar = normalRaidInfos != null && normalRaidInfos.Exists((RaidInfoData info) => info.raidTemplateId == RaidTemplateId && info.stageInfo.Exists((RaidStageInfoData stage) => stage.stageTempId == RaidStageTemplateId && stage.star == 3));
					return normalFullStar;
				}
				if (CurPveBattleType == RaidConstent.PveBattleType.Elite)
				{
					List<RaidInfoData> eliteRaidInfos = RaidModelLocator.Instance.EliteRaidInfos;
					bool eliteFullStar = eliteRaidInfos != null && eliteRaidInfos.Exists((RaidInfoData info) => info.raidTemplateId == RaidTemplateId && info.stageInfo.Exists((RaidStageInfoData stage) => stage.stageTempId == RaidStageTemplateId && stage.star == 3));
					return eliteFullStar;
				}
			}
			else if (BattleType == RaidConstent.BattleType.Pvp)
			{
				if (CurPvpBattleType == RaidConstent.PvpBattleType.Arena)
				{
					return true;
				}
				if (CurPvpBattleType == RaidConstent.PvpBattleType.Plunder)
				{
					return true;
				}
				if (CurPvpBattleType == RaidConstent.PvpBattleType.Challenge)
				{
					return true;
				}
				if (CurPvpBattleType == RaidConstent.PvpBattleType.GuildBattle)
				{
					return true;
				}
				if (CurPvpBattleType == RaidConstent.PvpBattleType.ScoreWar)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Routes to a result window by subtype. PvE subtypes not named here, such as Normal or
		/// Elite, go to OpenSanGuoZhi instead of a window.
		/// </summary>
		public static void ShowWin()
		{
			Win = true;
			if (BattleType == RaidConstent.BattleType.Pve)
			{
				if (CurPveBattleType == RaidConstent.PveBattleType.Daily)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_DAILYBATTLERESULT, null, null, 0);

				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.Unique)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_UNIQUE_BATTLEWIN, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.PanJun)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_PANJUN_RESULT, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.Lingdi)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_LINGDI_BATTLE_RESULT, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.WorldBoss)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_BOSS_WORLD_RESULT, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.Faction)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_FACTION_BATTLE_RESULET, null, null, 0);
				}
				else
				{
					RaidUIManager.Instance.OpenSanGuoZhi();
				}
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Arena)
			{
				// Arena and Challenge only set CurrentWindow rather than calling ShowWindow.
				WindowManager.CurrentWindow = WindowType.WINDOW_ARENA_BATTLEWIN;
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Plunder)
			{
				WindowManager.ShowWindow(WindowType.WINDOW_PLUNDER_BATTLE_RESULT, null, null, 0);
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Challenge)
			{
				WindowManager.CurrentWindow = WindowType.WINDOW_CHALLENGE_BATTLEWIN;
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Guide)
			{
				FinishGuideBattle();
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.GuildBattle)
			{
				WindowManager.ShowWindow (7106, null, null, 0);
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.ScoreWar)
			{
				WindowManager.ShowWindow (WindowType.WINDOW_SCOREWAR_RESULT, null, null, 0);
			}
		}

		/// <summary>
		/// Plays the result sound first, then routes the same way as ShowWin. PvE subtypes not
		/// named here open WINDOW_BATTLELOSE.
		/// </summary>
		public static void ShowLose()
		{
			PlayBattleResultSound(false);
			Win = false;
			if (BattleType == RaidConstent.BattleType.Pve)
			{
				if (CurPveBattleType == RaidConstent.PveBattleType.Daily)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_DAILYBATTLERESULT, null, null, 0);

				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.Unique)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_UNIQUE_BATTLELOSE, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.PanJun)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_PANJUN_RESULT, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.Lingdi)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_LINGDI_BATTLE_RESULT, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.WorldBoss)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_BOSS_WORLD_RESULT, null, null, 0);
				}
				else if (CurPveBattleType == RaidConstent.PveBattleType.Faction)
				{
					WindowManager.ShowWindow(WindowType.WINDOW_FACTION_BATTLE_RESULET, null, null, 0);
				}
				else
				{
					WindowManager.ShowWindow(WindowType.WINDOW_BATTLELOSE, null, null, 0);
				}
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Arena)
			{
				WindowManager.CurrentWindow = WindowType.WINDOW_ARENA_BATTLELOSE;
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Plunder)
			{
				WindowManager.ShowWindow(WindowType.WINDOW_PLUNDER_BATTLE_RESULT, null, null, 0);
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Challenge)
			{
				WindowManager.CurrentWindow = WindowType.WINDOW_CHALLENGE_BATTLELOSE;
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.Guide)
			{
				FinishGuideBattle();
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.GuildBattle)
			{
				WindowManager.ShowWindow (7106, null, null, 0);
			}
			else if (CurPvpBattleType == RaidConstent.PvpBattleType.ScoreWar)
			{
				WindowManager.ShowWindow (WindowType.WINDOW_SCOREWAR_RESULT, null, null, 0);
			}
		}
		
		public static void PlayBattleResultSound(bool win)
		{
			// In PvE, Daily, PanJun and WorldBoss play the neutral end sound whatever the outcome.
			// Every other battle plays the win or lose sound.
			if (BattleType == RaidConstent.BattleType.Pve && (CurPveBattleType == RaidConstent.PveBattleType.Daily || CurPveBattleType == RaidConstent.PveBattleType.PanJun || CurPveBattleType == RaidConstent.PveBattleType.WorldBoss))
			{
				AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnBattleEnd);
			}
			else
			{
				AudioManager.Instance.PlayEffectSound((!win) ? AudioEffectSoundType.OnBattleLose : AudioEffectSoundType.OnBattleWin);
			}
		}
		
		/// <summary>
		/// Runs in this order: detach the camera's render target, switch to the home state, clear
		/// resources, replay cached messages, reset the face data, set the music, open map
		/// selection, and end the guide. Reset leaves the battle type alone, so the music choice
		/// still sees the guide battle's type.
		/// </summary>
		private static void FinishGuideBattle()
		{
			SceneManager.Instance.CurMain3DScene.SceneCamera.targetTexture = null;
			StateMachine.Instance.SetActiveState(GameStateType.GT_HOME, GameStateType.GT_BATTLE, new HomeStateParam());
			GameUtils.ClearResource();
			CommonHandler.PlayCacheMessage();
			BattleResult.Reset();
			ExitBattlePanelPlayMusic();
			WindowManager.ShowWindow(WindowType.WINDOW_SELECTMAP, RaidConstent.SelMapType.NormalRaid, null, 0);
			Assets.Scripts.Game.Manager.GuideManager.Singleton.End(true);
		}
		
		public static void EnterBattlePlayMusic()
		{
			if (BattleType == RaidConstent.BattleType.Pvp && CurPvpBattleType == RaidConstent.PvpBattleType.Arena)
			{
				AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.OnArena);
			}
			else
			{
				// The integer overload of Random.Range excludes its upper bound, so this returns 0
				// or 1 and each of the two battle tracks is chosen about half the time.
				int musicIndex = UnityEngine.Random.Range(0, 2);
				if (musicIndex == 0)
				{
					AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.OnBattle);
				}
				else if (musicIndex == 1)
				{
					AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.OnBattle2);
				}
			}
		}
		
		public static void ExitBattleStopMusic()
		{
			AudioManager.Instance.StopBg();
		}
		
		public static void ExitBattlePanelPlayMusic()
		{
			if (BattleType == RaidConstent.BattleType.Pvp && CurPvpBattleType == RaidConstent.PvpBattleType.Arena)
			{
				AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.MainCity);
			}
			else if (CurPveBattleType == RaidConstent.PveBattleType.Normal || CurPveBattleType == RaidConstent.PveBattleType.Elite || CurPveBattleType == RaidConstent.PveBattleType.Epic || CurPveBattleType == RaidConstent.PveBattleType.FamousHero || CurPveBattleType == RaidConstent.PveBattleType.Daily)
			{
				AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.OnRaid);
			}
			else
			{
				AudioManager.Instance.SetBackgroundSoundType(AudioBackgroundSoundType.MainCity);
			}
		}
		
		/// <summary>
		/// Clears only the face fields. The battle type, subtypes, Win and the skip flag keep their
		/// values.
		/// </summary>
		public static void Reset()
		{
			FaceType = BattleResult.FACESTATUS.NONE;
			FaceData = null;
		}
	}
}
