/*
 * Plays the game's audio through Unity AudioSource objects placed under the scene object named
 * "Main". One looping source handles background music, and a new short-lived source is created for
 * each UI, effect or custom sound. Sounds are chosen by enum type or by name, turned into resource
 * paths, loaded through AssetsManager and held in four small LRU caches. Init must run before any
 * play, volume or mute call, because it builds the caches, the background source and the root
 * reference. Mute state is read from SettingManager at Init and then follows settings-change
 * notifications, and each mute call writes the new state back to SettingManager.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Core.Base;                 
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils;
using UnityEngine;                                

using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Core.Audio
{
    public class AudioManager: BaseManager
    {
        #region 单例

        /// <summary>
        /// Shared instance taken from SingletonProvider; all playback state lives on this one
        /// object.
        /// </summary>
        public static AudioManager Instance
        {
            get
            {
                return SingletonProvider<AudioManager>.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Capacity of the UI and effect clip caches, and also the stored-source count at which
        /// AudioPlaySound first removes finished sources.
        /// </summary>
        private int m_StoreSizeMax = 5;

        private GameObject                        m_AudioSourceRoot;

        private LruCacheHelper<UISoundAudioDefine.AudioUISoundType, AudioClip>               m_UISoundClipStore;
        private LruCacheHelper<EffectAudioDefine.AudioEffectSoundType, AudioClip>            m_EffectSoundClipStore;
        private LruCacheHelper<string, AudioClip>                                            m_CustomSoundClipStore;
        private LruCacheHelper<BackgroundAudioDefine.AudioBackgroundSoundType, AudioClip>    m_BackgroundSoundClipStore;
        /// <summary>
        /// Sources made by AudioPlaySound. ClearAudioStore removes them once finished, and
        /// DestoryAudioStore or Reset remove them all at once.
        /// </summary>
        private List<AudioSource>                                                            m_AudioSourceStore;
        private AudioSource                      m_BgAudioSource;

        private float m_fVolume = 1.0f;
        /// <summary>
        /// Stays 0 until SetBgVolume runs, which SetBackgroundSoundType does on every call.
        /// </summary>
        private float m_fBgVolume;

        /// <summary>
        /// True when effects are off. The Play methods return before loading anything while it is
        /// set, so new sources never need their own mute flag.
        /// </summary>
        private bool m_bIsMute;

        public override void Init()
        {
            //初始化声音资源lru缓存
            m_UISoundClipStore = new LruCacheHelper<UISoundAudioDefine.AudioUISoundType, AudioClip>(m_StoreSizeMax, m_StoreSizeMax);
            m_EffectSoundClipStore = new LruCacheHelper<EffectAudioDefine.AudioEffectSoundType, AudioClip>(m_StoreSizeMax, m_StoreSizeMax);
            // Custom clips use a cache size of 5; background clips use only 2.
            m_CustomSoundClipStore = new LruCacheHelper<string, AudioClip>(5, 5);
            m_BackgroundSoundClipStore = new LruCacheHelper<BackgroundAudioDefine.AudioBackgroundSoundType, AudioClip>(2, 2);
            m_AudioSourceStore = new List<AudioSource>();

            //声音是通过gameobj绑在场景上播放的
            m_AudioSourceRoot  = GameObject.Find("Main");

            // The background source sits on its own child of Main at local origin. If
            // GameObject.Find found nothing, the parent assignment below throws.
            GameObject obj = new GameObject();
            obj.transform.parent = m_AudioSourceRoot.transform;
            obj.name = "BackgroundAudioSource";
            obj.transform.localPosition = Vector3.zero;
            m_BgAudioSource = obj.AddComponent<AudioSource>();
            // The only AudioListener is added here, on the background object, so hearing happens
            // at Main's origin.
            obj.AddComponent<AudioListener>();
            
            // Applies the saved switches; these calls also write the same values back to
            // SettingManager.
            MuteBackgroundSound(Game.Manager.SettingManager.Singleton.OpenSound);
            MuteEffect(Game.Manager.SettingManager.Singleton.OpenSoundEffect);

            // Both handlers cast the message value to bool, so these notifications must carry a
            // bool.
            NotificationManager.Instance.Subscribe("SETTING_CHANGEDNewOpenSound_1", MuteBackgroundChange);
            NotificationManager.Instance.Subscribe("SETTING_CHANGEDNewOpenSoundEffect_1", MuteEffectChange);
        }

        public override void Reset()
        {
            // The null check lets Reset, and Destroy through it, run even when Init never ran.
            if (null != m_AudioSourceStore)
            {
                for (int i = 0; i < m_AudioSourceStore.Count; i++)
                {
                    // Destroys each stored AudioSource component at once. The list is cleared
                    // after the loop, not during it, so the indexes stay valid.
                    GameObject.DestroyImmediate(m_AudioSourceStore[i]);
                }
                m_AudioSourceStore.Clear();
            }
            StopBg();

            //清空资源lru缓存
            ClearClipByList();

            //注册消息监听
            NotificationManager.Instance.Subscribe("SETTING_CHANGEDNewOpenSound_1", MuteBackgroundChange);
            NotificationManager.Instance.Subscribe("SETTING_CHANGEDNewOpenSoundEffect_1", MuteEffectChange);
        }
        
        public override void Destroy()
        {
            Reset();
        }

        /// <summary>
        /// A cache is null if Init never ran, hence each check.
        /// </summary>
        private void ClearClipByList()
        {
            if (null != m_UISoundClipStore)
            {
                m_UISoundClipStore.Clear();
            }
            if (null != m_EffectSoundClipStore)
            {
                m_EffectSoundClipStore.Clear();
            }
            if (null != m_CustomSoundClipStore)
            {
                m_CustomSoundClipStore.Clear();
            }
            if (null != m_BackgroundSoundClipStore)
            {
                m_BackgroundSoundClipStore.Clear();
            }
        }

        /*************************音量设置*************************/
        public void SetVolume(float volume)
        {
            m_fVolume = volume;
            // Finished sources are removed first, so only the ones still alive are adjusted.
            ClearAudioStore();
            foreach (var elem in m_AudioSourceStore)
            {
                // Existing sources change here; sources created later in AudioPlaySound read
                // m_fVolume.
                elem.volume = m_fVolume;
            }
        }

        /// <summary>
        /// Needs Init first, because the background source is used without a null check.
        /// </summary>
        public void SetBgVolume(float volume)
        {
            m_fBgVolume = volume;
            m_BgAudioSource.volume = m_fBgVolume;
        }

        /*************************音效控制*************************/
        private void MuteBackgroundChange(MessageObject msg)
        {
            // MsgValue must be a bool; any other payload throws InvalidCastException at the cast.
            MuteBackgroundSound((bool)msg.MsgValue);
        }

        private void MuteEffectChange(MessageObject msg)
        {
            MuteEffect((bool)msg.MsgValue);
        }

        //背景音乐开关开启
        public void MuteBackgroundSound(bool openStatus)
        {
            // openStatus true means sound on, so mute is its inverse. The state is then saved back
            // to settings.
            m_BgAudioSource.mute = !openStatus;
            Logger.Log("m_BgAudioSource.mute:" + m_BgAudioSource.mute);
            Game.Manager.SettingManager.Singleton.OpenSound = openStatus;
        }

        //游戏音效开关开启
        public void MuteEffect(bool openStatus)
        {
            m_bIsMute = !openStatus;
            // The stored flag blocks later Play calls. The loop below reaches only sources still
            // playing after the removal of finished ones.
            ClearAudioStore();
            foreach (var elem in m_AudioSourceStore)
            {
                elem.mute = !openStatus;
                Logger.Log("elem.mute:" + elem.mute);
            }
            Game.Manager.SettingManager.Singleton.OpenSoundEffect = openStatus;
        }

        public void ResetBackgroundSoundPitch()
        {
            // Skipped when the background source does not exist yet.
            if (null != m_BgAudioSource)
            {
                m_BgAudioSource.pitch = 1.0f;
            }
        }

        public float GetVolume()
        {
            return m_fVolume;
        }

        public float GetBgVolume()
        {
            return m_fBgVolume;
        }

        /*************************播放声音*************************/
        public void PlayUISound(UISoundAudioDefine.AudioUISoundType type)
        {
            // While effects are muted, nothing is loaded or created.
            if (m_bIsMute)
                return;
            var clip = GetAudioClipByType(type);
            if (null != clip)
            {
                AudioPlaySound(clip);
            }
        }

        public void PlayEffectSound(EffectAudioDefine.AudioEffectSoundType type)
        {
            if (m_bIsMute)
                return;
            var clip = GetAudioClipByType(type);
            if (null != clip)
            {
                AudioPlaySound(clip);
            }
        }

        public void PlayCustomSound(string musicName, CustomSoundAudioDefine.CustomSoundType type, bool isClearPre = false)
        {
            if (m_bIsMute)
                return;

            // NPC voice clips are dropped before any load when the app language is en_US or vi_VN.
            if (type == CustomSoundAudioDefine.CustomSoundType.Npc)
            {
                //内外npc过滤
                if (AppManager.Instance.AppSetting.Language == AppConstant.LocaleInfo.Language.en_US
                    || AppManager.Instance.AppSetting.Language == AppConstant.LocaleInfo.Language.vi_VN)
                {
                    return;
                }
            }

            var clip = GetAudioClipByPath(musicName, type);
            if (null != clip)
            {
                // With isClearPre, every stored sound is stopped and destroyed, but only after the
                // new clip has loaded. A failed load leaves the old sounds playing.
                if (isClearPre)
                {
                    DestoryAudioStore();
                }
                AudioPlaySound(clip);
            }
        }

        public void SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType type)
        {
            // Battle and raid tracks play at 0.7 and all others at 1.0. The volume changes even
            // when the type is None or the clip fails to load.
            if (type == BackgroundAudioDefine.AudioBackgroundSoundType.OnBattle
                || type == BackgroundAudioDefine.AudioBackgroundSoundType.OnBattle2
                || type == BackgroundAudioDefine.AudioBackgroundSoundType.OnRaid)
            {
                SetBgVolume(0.7f);
            }
            else
            {
                SetBgVolume(1.0f);
            }
            var clip = GetAudioClipByType(type);
            if (null != clip)
            {
                AudioPlayBg(clip);
            }
        }

        /*************************clip实体加载*************************/
        //UI音效
        private AudioClip GetAudioClipByType(UISoundAudioDefine.AudioUISoundType type)
		{
            // None gives no clip without touching the cache or the loader.
            if (type == UISoundAudioDefine.AudioUISoundType.None)
                return null;

            //先从缓存中取
            var clip = m_UISoundClipStore.Get(type);
            // A null from the cache counts as a miss.
            if (clip != null)
            {
                return clip;
            }
            else
            {
                //缓存中没有，从资源中加载
                AudioClip clipModel = AssetsManager.Instance.LoadAudioClip(GetPathByType(type));
                // Failed loads are not cached, so the next request for the same type tries to load
                // again.
                if (null != clipModel)
                {
                    m_UISoundClipStore.Add(type, clipModel);
                    return clipModel;
                }
            }

            return null;
		}

        //背景音乐
        private AudioClip GetAudioClipByType(BackgroundAudioDefine.AudioBackgroundSoundType type)
        {
            // Same cache-then-load flow as the UI overload, using the two-entry background cache.
            if (type == BackgroundAudioDefine.AudioBackgroundSoundType.None)
                return null;

            //先从缓存中取
            var clip = m_BackgroundSoundClipStore.Get(type);
            if (clip != null)
            {
                return clip;
            }
            else
            {
                //缓存中没有，从资源中加载
                AudioClip clipModel = AssetsManager.Instance.LoadAudioClip(GetPathByType(type));
                if (null != clipModel)
                {
                    m_BackgroundSoundClipStore.Add(type, clipModel);
                    return clipModel;
                }
            }

            return null;
        }
        
        //游戏音效
        private AudioClip GetAudioClipByType(EffectAudioDefine.AudioEffectSoundType type)
        {
            // Same cache-then-load flow, using the effect cache.
            if (type == EffectAudioDefine.AudioEffectSoundType.None)
                return null;

            //先从缓存中取
            var clip = m_EffectSoundClipStore.Get(type);
            if (clip != null)
            {
                return clip;
            }
            else
            {
                //缓存中没有，从资源中加载
                AudioClip clipModel = AssetsManager.Instance.LoadAudioClip(GetPathByType(type));
                if (null != clipModel)
                {
                    m_EffectSoundClipStore.Add(type, clipModel);
                    return clipModel;
                }
            }

            return null;
        }

        //自定义音效
        private AudioClip GetAudioClipByPath(string path, CustomSoundAudioDefine.CustomSoundType type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Clips are cached by name alone. The same name played as Skill and as Npc shares one
            // entry, which is filled by whichever directory loaded it first.
            var clip = m_CustomSoundClipStore.Get(path);
            if (clip != null)
            {
                return clip;
            }
            else
            {
                string dir = string.Empty;
                // The folder comes from the type: "boom" as Skill loads "skill/boom" and as Npc
                // loads "npc/boom".
                if (type == CustomSoundAudioDefine.CustomSoundType.Skill)
                {
                    dir = "skill";
                }
                else if (type == CustomSoundAudioDefine.CustomSoundType.Npc)
                {
                    dir = "npc";
                }
                //缓存中没有，从资源中加载
                AudioClip clipModel = AssetsManager.Instance.LoadAudioClip(dir + "/" + path);
                if (null != clipModel)
                {
                    m_CustomSoundClipStore.Add(path, clipModel);
                    return clipModel;
                }
            }

            return null;
        }

        /*************************音效播放*************************/
        //背景
        private void AudioPlayBg(AudioClip clip)
        {
            // Asking for the clip already assigned does nothing, so repeated calls for the same
            // track do not restart it.
            if (m_BgAudioSource.clip != clip)
            {
                m_BgAudioSource.clip = clip;
                m_BgAudioSource.loop = true;

                // Play is called only when the source is idle; otherwise the method returns after
                // swapping the clip.
                if (m_BgAudioSource.isPlaying)
                {
                    return;
                }
                m_BgAudioSource.Play();
            }
        }

        public void StopBg()
        {
            if (m_BgAudioSource == null)
            {
                return;
            }
            m_BgAudioSource.Stop();
            // With the clip cleared, the next AudioPlayBg call with any clip counts as a change
            // and starts playback.
            m_BgAudioSource.clip = null;
        }

        //音效
        private void AudioPlaySound(AudioClip clip)
        {
            // Only finished sources are removed, so if all five still play, the list grows past
            // the limit. For example, five stored with two finished leaves three, and the new
            // source makes four.
            if (m_AudioSourceStore.Count >= m_StoreSizeMax)
            {
                ClearAudioStore();
            }

            // Each sound gets its own child object of Main at local origin, so overlapping sounds
            // play on their own.
            var   obj = new GameObject();
            obj.transform.parent = m_AudioSourceRoot.transform;
            obj.name = "AudioSource";
            obj.transform.localPosition = Vector3.zero;

            var audioSource = obj.AddComponent<AudioSource>();

            audioSource.clip = clip;
            audioSource.volume = m_fVolume;
            // The new source keeps its default mute state and does not read m_bIsMute.
            audioSource.Play();
            m_AudioSourceStore.Add(audioSource);
        }
        private void ClearAudioStore()
        {
            // The index moves on only when nothing was removed, because RemoveAt shifts the next
            // entry into slot i.
            for (int i = 0; i < m_AudioSourceStore.Count; )
            {
                if (!m_AudioSourceStore[i].isPlaying)
                {
                    var audioSource = m_AudioSourceStore[i];
                    m_AudioSourceStore.RemoveAt(i);
                    GameObject.Destroy(audioSource.gameObject);
                }
                else
                {
                    i++;
                }
            }
        }
        private void DestoryAudioStore()
        {
            for (int i = 0; i < m_AudioSourceStore.Count; )
            {
                // Unity's bool conversion is false for destroyed components, so those entries are
                // stepped over and stay in the list. Live ones are stopped and removed, and their
                // objects are destroyed.
                if (m_AudioSourceStore[i])
                {
                    var audioSource = m_AudioSourceStore[i];
                    audioSource.Stop();
                    m_AudioSourceStore.RemoveAt(i);
                    GameObject.Destroy(audioSource.gameObject);
                }
                else
                {
                    i++;
                }
            }
        }

        /*************************工具方法*************************/
        public string GetPathByType(BackgroundAudioDefine.AudioBackgroundSoundType type)
        {
            // Looks up the public field named exactly like the enum member; for example, OnBattle
            // reads "music/music_battle1". If a member has no such field, GetField returns null
            // and GetValue throws.
            FieldInfo field = BackgroundAudioDefine.Singleton.GetType().GetField(type.ToString(), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            return field.GetValue(BackgroundAudioDefine.Singleton) as string;
        }

        public string GetPathByType(EffectAudioDefine.AudioEffectSoundType type)
        {
            // Same name-based lookup on the effect definitions; for example, OnTab gives
            // "sound/ui_tab".
            FieldInfo field = EffectAudioDefine.Singleton.GetType().GetField(type.ToString(), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            return field.GetValue(EffectAudioDefine.Singleton) as string;
        }

        public string GetPathByType(UISoundAudioDefine.AudioUISoundType type)
        {
            // Same lookup on the UI definitions; Default and OnClick both give "sound/ui_tab".
            FieldInfo field = UISoundAudioDefine.Singleton.GetType().GetField(type.ToString(), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
            return field.GetValue(UISoundAudioDefine.Singleton) as string;
        }
    }

}
