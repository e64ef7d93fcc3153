/*
 * Maps audio enums to resource paths. Each class pairs an enum with a singleton created on first
 * use, whose public string fields are named exactly like the enum members.
 * AudioManager.GetPathByType reads these fields by name through reflection and passes the string
 * to the asset loader, so renaming a member without its field breaks the lookup. Paths may repeat
 * across members, as with LogIn and OnBang, yet each member still gets its own cache entry,
 * because the caches are keyed by enum.
 */
namespace Assets.Scripts.Core.Audio
{
    public class BackgroundAudioDefine
    {
        /// <summary>
        /// AudioManager filters out None before any path lookup or load.
        /// </summary>
        public enum AudioBackgroundSoundType
        {
            None,
            Default,
            LogIn,
            MainCity,
            OnBattle,
            OnBattle2,
            OnRaid,
            OnArena,
            OnBang,
        }

        private static BackgroundAudioDefine m_Instance;
        private BackgroundAudioDefine() { }
        /// <summary>
        /// Created on first access and reused; the instance serves only as the target for
        /// reflective field reads.
        /// </summary>
        public static BackgroundAudioDefine Singleton
        {
            get {
                if (m_Instance == null) {
                    m_Instance = new BackgroundAudioDefine();
                }
                return m_Instance;
            }
        }

        public string None		= string.Empty;
        public string Default	= "music/music_city";
        public string LogIn		= "music/music_bang";
        public string OnBang    = "music/music_bang";
        public string MainCity  = "music/music_city";
        /// <summary>
        /// SetBackgroundSoundType plays OnBattle, OnBattle2 and OnRaid at 0.7 background volume.
        /// </summary>
        public string OnBattle  = "music/music_battle1";
        public string OnBattle2 = "music/music_battle2";
        public string OnRaid    = "music/music_raid";
        public string OnArena   = "music/music_arena";
    }

    public class EffectAudioDefine
    {
        /// <summary>
        /// Every member except None needs a field of the same name below, or PlayEffectSound cannot
        /// find a path.
        /// </summary>
        public enum AudioEffectSoundType
        {
            None,
            Default,
            OnBattleWin,
            OnBattleLose,
            OnBattleBoyDie,
            OnBattleGirlDie,
            OnCardlevelup,
            OnDuanzao,
            OnReward,
            OnStar,
            OnTab,
            OnBattleEnd,
        }

        private static EffectAudioDefine m_Instance;
        private EffectAudioDefine() { }
        public static EffectAudioDefine Singleton
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new EffectAudioDefine();
                }
                return m_Instance;
            }
        }

        public string None = string.Empty;
        public string Default = "sound/sound_battlewin";
        public string OnBattleWin = "sound/sound_win";
        public string OnBattleLose = "sound/sound_lose";
        public string OnBattleBoyDie = "sound/sound_boy_die";
        public string OnBattleGirlDie = "sound/sound_girl_die";
        public string OnCardlevelup = "sound/ui_cardlevelup";
        public string OnDuanzao = "sound/ui_duanzao";
        public string OnReward = "sound/ui_reward";
        public string OnStar = "sound/ui_star";
        public string OnTab = "sound/ui_tab";
        public string OnBattleEnd = "sound/sound_end";
    }

    public class UISoundAudioDefine
    {
        /// <summary>
        /// Default and OnClick both resolve to the same tab sound path.
        /// </summary>
        public enum AudioUISoundType
        {
            None,
            Default,
            OnClick
        }

        private static UISoundAudioDefine m_Instance;
        private UISoundAudioDefine() { }
        public static UISoundAudioDefine Singleton
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new UISoundAudioDefine();
                }
                return m_Instance;
            }
        }
        public string None      = string.Empty;
        public string Default	= "sound/ui_tab";
        public string OnClick   = "sound/ui_tab";
    }
}
