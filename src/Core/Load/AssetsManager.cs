/*
 * Loads game assets by type-specific path prefixes, taking each from Unity's Resources folder or
 * from AssetBundles registered under a module name. LoadRes picks the source from the app settings
 * and the module name. LoadResForFullRes and LoadResForUpdateRes then run the load either
 * synchronously or as a coroutine on GameWorld. Results arrive through callbacks. The wrappers
 * that return a value capture the callback's argument from a synchronous load. A missing model
 * prefab is replaced by a fixed substitute model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Config.App;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Core.Load
{
    public class AssetsManager : BaseManager
    {
        /// <summary>
        /// Shared through SingletonProvider, so SingletonProvider.Clear makes the next access build
        /// a fresh manager with an empty bundle table.
        /// </summary>
        public static AssetsManager Instance
        {
            get
            {
                return SingletonProvider<AssetsManager>.Instance;
            }
        }

        public const int COMMON = 0;  // 不需要多语言加载
        public const int SUPPORT_LANG = 1;   // 加载对应的多语言

        /// <summary>
        /// Module names: the keys of resDict and the assetType values LoadRes compares to choose
        /// Resources or bundle loading.
        /// </summary>
        public static string ASSETS_AUDIO = "Audio.assets";
        public static string ASSETS_EFFECT = "Effect.assets";
        public static string ASSETS_IMAGES = "Images.assets";
        public static string ASSETS_MAP = "Map.assets";
        public static string ASSETS_MODEL = "Model.assets";
        public static string ASSETS_UI = "UI.assets";
        public static string ASSETS_DATA = "Data.assets";
        public static string ASSETS_ICON = "Icon.assets";

        /// <summary>
        /// Module name to its registered bundles, searched in the order they were added. A module
        /// with no entry makes bundle loads log and return without calling back.
        /// </summary>
        Dictionary<string /*module*/, List<AssetBundle> /*AssetBundle*/> resDict = new Dictionary<string, List<AssetBundle>>(10);




        /// <summary>
        /// Appends with no duplicate check, so the same bundle added twice is held twice.
        /// Earlier-added bundles are searched first.
        /// </summary>
        public void AddPackage(string moduleName, AssetBundle package)
        { 
            List<AssetBundle> getList;
            if (!resDict.TryGetValue(moduleName, out getList))
            {
                getList = new List<AssetBundle>(32);
                resDict.Add(moduleName, getList);
            }
            getList.Add(package);
        }

        /// <summary>
        /// Unloads every bundle together with the objects loaded from it. With isClear false the
        /// dictionary keeps its entries and the lists keep their bundle references.
        /// </summary>
        public void UnloadAllPackage(bool isClear)
        { 
            foreach (var info in resDict)
            {
                List<AssetBundle> list = info.Value;
                if (list != null)
                {
                    for (int index = 0; index < list.Count; index++)
                    {
                        var ab = list[index];
                        if (ab != null)
                        {
                            ab.Unload(true);
                        }
                    }
                    if (isClear)
                    {
                        list.Clear();
                    }
                }
            }
            if (isClear)
            {
                resDict.Clear();
            }
                
            // Then releases Resources-loaded assets that nothing references any more.
            Resources.UnloadUnusedAssets();
        }

        public void LoadUiPrefab(string path, System.Action<GameObject> callback, int type = SUPPORT_LANG)
        {
            string assetPath = "UI/Prefabs/" + path;
            // Always synchronous, because LoadRes is called without isAsync; the same holds for
            // the atlas and font loaders below.
            LoadRes<GameObject>(assetPath, ASSETS_UI, callback);
        }

        public void LoadUiAtlas(string path, System.Action<UIAtlas> callback, int type = SUPPORT_LANG)
        {
            string assetPath = "UI/NewAtlases/" + path;
            LoadRes<UIAtlas>(assetPath, ASSETS_UI, callback);
        }

        public void LoadFont(string path, System.Action<Font> callback)
        {
            string assetPath = "Font/" + path;
            LoadRes<Font>(assetPath, ASSETS_UI, callback);
        }

        /// <summary>
        /// Returns a value only because this load is synchronous and the callback sets temp before
        /// return. The path is used as given, with no folder prefix. Returns null when the asset is
        /// missing or the data module has no bundles, since those paths never call back or call
        /// back with null.
        /// </summary>
        public TextAsset LoadTemplate(string path)
        {
            TextAsset temp = null;

            System.Action<TextAsset> innerCallBack = delegate(TextAsset data)
            {
                temp = data;
            };
            LoadRes<TextAsset>(path, ASSETS_DATA, innerCallBack);
            return temp;
        }

        /// <summary>
        /// Same capture pattern as LoadTemplate, also reading from the data module.
        /// </summary>
        public TextAsset LoadLang(string path)
        {
            TextAsset temp = null;
            
            System.Action<TextAsset> innerCallBack = delegate(TextAsset data)
            {
                temp = data;
            };

            LoadRes<TextAsset>(path, ASSETS_DATA, innerCallBack);
            return temp;
        }

        /// <summary>
        /// With isAsync true the load runs as a coroutine, so the callback fires on a later frame,
        /// not before this method returns.
        /// </summary>
        public void LoadScenePrefab(string path, System.Action<GameObject> callback, bool isAsync)
        {
            string assetPath = "Map/Prefabs/" + path;    
            LoadRes<GameObject>(assetPath, ASSETS_MAP, callback, isAsync);
        }

        public void LoadSceneLightMap(string path, System.Action<Texture2D> callback)
        {
            string assetPath = "Map/LightMap/" + path;
            LoadRes<Texture2D>(assetPath, ASSETS_MAP, callback);
        }

        /// <summary>
        /// Light probes are looked up in the same LightMap folder as the lightmap textures.
        /// </summary>
        public void LoadSceneLightProbes(string path, System.Action<LightProbes> callback)
        {
            string assetPath = "Map/LightMap/" + path;
            LoadRes<LightProbes>(assetPath, ASSETS_MAP, callback);
        }

        public void LoadModelPrefab(string path, System.Action<GameObject> callback, bool isAsync)
        {
            string assetPath = "Model/Prefabs/" + path;
            LoadRes<GameObject>(assetPath, ASSETS_MODEL, callback, isAsync);
        }

        public void LoadEffectPrefab(string path, System.Action<GameObject> callback)
        {
            string assetPath = "Effect/Prefabs/" + path;
            LoadRes<GameObject>(assetPath, ASSETS_EFFECT, callback);
        }

        public void LoadFrameEvent(string path, System.Action<TextAsset> callback, bool isAsync = false)
        {
            string assetPath = "Model/Res/" + path;
            LoadRes<TextAsset>(assetPath, ASSETS_MODEL, callback, isAsync);
        }

        public void LoadModelConfig(string path, System.Action<TextAsset> callback, bool isAsync = false)
        {
            // Example: path "hero" becomes "Model/Res/hero/model" in the model module.
            string assetPath = "Model/Res/" + path + "/model";
            LoadRes<TextAsset>(assetPath, ASSETS_MODEL, callback, isAsync);
        }

        public void LoadModelScaleConfig(System.Action<TextAsset> callback, bool isAsync = false)
        {
            string assetPath = "Model/config";
            LoadRes<TextAsset>(assetPath, ASSETS_MODEL, callback, isAsync);
        }

        /// <summary>
        /// Synchronous capture like LoadTemplate; null when the clip is missing or no audio bundle
        /// is registered.
        /// </summary>
        public AudioClip LoadAudioClip(string path)
        {
            string assetPath = "Audio/" + path;
            AudioClip audioClip = null;
            System.Action<AudioClip> innerCallback = delegate(AudioClip clip)
            {
                audioClip = clip;
            };
            LoadRes<AudioClip>(assetPath, ASSETS_AUDIO, innerCallback);
            return audioClip;
        }

        public void LoadTexture(string path, System.Action<Texture2D> callback)
        { 
            string assetPath = ASSETS_UI;
            // Ordinal, case-sensitive match: "UI/Icon/a" goes to the icon module, while
            // "ui/icon/a" stays in the UI module. The path itself gets no prefix.
            if (path.IndexOf("Icon", System.StringComparison.Ordinal) != -1)
            {
                assetPath = ASSETS_ICON;
            }              
            LoadRes<Texture2D>(path, assetPath, callback);
        }

        private void LoadRes<T>(string path, string assetType, System.Action<T> callback, bool isAsync = false) where T: UnityEngine.Object
        { 
            // Full-resource apps read everything from Resources. With extend packages, icon, data,
            // map, model and audio come from bundles. Otherwise only icon and data do. UI and
            // effect assets come from Resources in every case.
            if (AppManager.Instance.AppSetting.IsFullResApp)
            { 
                //是完整包
                LoadResForFullRes(path, assetType, callback, isAsync);
            }
            else if (AppSetting.IsLoadExtendsPackage)
            {
                //不是完整包
                //预加载的资源 增量的的assetbundle包才包好的加载
                if (assetType == AssetsManager.ASSETS_ICON || assetType == AssetsManager.ASSETS_DATA || assetType == AssetsManager.ASSETS_MAP || assetType == AssetsManager.ASSETS_MODEL || assetType == AssetsManager.ASSETS_AUDIO)
                {
                    LoadResForUpdateRes(path, assetType, callback, isAsync);
                }
                else
                {
                    LoadResForFullRes(path, assetType, callback, isAsync);
                }
            }
            else if (assetType == AssetsManager.ASSETS_ICON || assetType == AssetsManager.ASSETS_DATA)
            {
                LoadResForUpdateRes(path, assetType, callback, isAsync);
            }
            else
            { 
                LoadResForFullRes(path, assetType, callback, isAsync);
            }
        }

        private void LoadResForFullRes<T>(string path, string assetType, System.Action<T> callback, bool isAsync = false) where T : UnityEngine.Object
        {
            if (isAsync)
            {
                IEnumerator e = LoadResourcesAsync<T>(path, assetType, callback);
                // The coroutine is driven by GameWorld.Instance, so the callback runs on a later
                // frame.
                GameWorld.Instance.StartCoroutine(e);
            }
            else
            {
                LoadResourcesSync<T>(path, assetType, callback);
            }
        }

        private void LoadResForUpdateRes<T>(string path, string assetType, System.Action<T> callback, bool isAsync = false) where T : UnityEngine.Object
        {
            if (isAsync)
            {
                IEnumerator e = LoadAssetsAsync<T>(path, assetType, callback);
                GameWorld.Instance.StartCoroutine(e);
            }
            else
            {
                LoadAssetsSync<T>(path, assetType, callback);
            }
        }

        /// <summary>
        /// With a null callback the loaded asset is dropped and no fallback runs.
        /// </summary>
        IEnumerator LoadResourcesAsync<T>(string path, string fileType, System.Action<T> callback) where T : UnityEngine.Object
        {
            ResourceRequest request = Resources.LoadAsync<T>(path);

            yield return request;

            if (callback != null)
            {
                // The as-cast gives null for an asset of another type, which is then handled like
                // a missing asset.
                T mObject = request.asset as T;

                // The fallback calls the callback once, with the substitute model or with null.
                if (mObject == null)
                { //资源读不到，用预设资源替代
                    LoadResourcesNotFound(path, fileType, callback);
                }
                else
                {
                    callback(mObject);
                }
            }
        }

        /// <summary>
        /// Missing assets reach the callback once, as the substitute or as null.
        /// </summary>
        void LoadResourcesSync<T>(string path, string fileType, System.Action<T> callback) where T : UnityEngine.Object
        {
            T gameObj = Resources.Load<T>(path);
            // Unlike the async path, the fallback runs here even when the callback is null.
            if (gameObj == null)
            { //资源读不到，用预设资源替代
                LoadResourcesNotFound(path, fileType, callback);
            }
            else if (callback != null)
            {
                callback(gameObj);
            }
        }

        void LoadAssetsSync<T>(string resourcePath, string moduleName, System.Action<T> callback) where T : UnityEngine.Object
        {
            List<AssetBundle> getList;
            // For an unregistered module the method logs and returns without calling back, so
            // capturing wrappers return null.
            if (!resDict.TryGetValue(moduleName, out getList))
            {
                Logger.Log("not found AssetBundle:" + moduleName);
                return;
            }

            // Bundle entries are named by full project path, so "Model/Prefabs/a" is looked up as
            // "Assets/Resources/Model/Prefabs/a".
            resourcePath = "Assets/Resources/" + resourcePath;

            // The fallback runs once, only when no bundle yields the asset.
            bool found = false;
            foreach (var bundle in getList)
            {
                if (bundle != null)
                {
                    if(bundle.Contains(resourcePath))
                    {
                        Object tempObject = bundle.Load(resourcePath, typeof(T));
                        // A bundle that contains the path but loads null does not stop the search;
                        // the next bundle is tried.
                        if (tempObject != null)
                        {
                            T tempGameObj = tempObject as T;
                            if (callback != null)
                            {
                                callback(tempGameObj);
                            }
                            found = true;
                            break;
                        }
                    }
                }
            }
            if (!found)
            {
                LoadAssetsNotFound(resourcePath, moduleName, callback);
            }
        }

        /// <summary>
        /// Public so it can be started as a coroutine; it mirrors LoadAssetsSync but waits on each
        /// bundle request.
        /// </summary>
        public IEnumerator LoadAssetsAsync<T>(string resourcePath, string moduleName, System.Action<T> callback) where T : UnityEngine.Object
        {
            List<AssetBundle> getList;
            if (!resDict.TryGetValue(moduleName, out getList))
            {
                Logger.Log("not found AssetBundle:" + moduleName);
                yield break;
            }

            resourcePath = "Assets/Resources/" + resourcePath;

            bool found = false;
            foreach (var bundle in getList)
            {
                if (bundle != null)
                {
                    if (bundle.Contains(resourcePath))
                    {
                        AssetBundleRequest request = bundle.LoadAsync(resourcePath, typeof(T));
                        yield return request;
                        Object tempObject = request.asset;
                        if (tempObject != null)
                        {
                            T tempGameObj = tempObject as T;
                            if (callback != null)
                            {
                                callback(tempGameObj);
                            }
                        }
                        // Unlike LoadAssetsSync, the first bundle that contains the path ends the
                        // search even when its load gives null. In that case neither the callback
                        // nor the fallback runs.
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                // The fallback runs synchronously inside the coroutine.
                LoadAssetsNotFound(resourcePath, moduleName, callback);
            }
        }

        /// <summary>
        /// Only model prefabs get the substitute model; other missing types log and get null.
        /// </summary>
        void LoadResourcesNotFound<T>(string path, string fileType, System.Action<T> callback) where T : UnityEngine.Object
        {
            Logger.Log("<color=red>not founded:" + path + "</color>,model用liubei_01替代");

            // The substitute path itself is not substituted again when it is also missing.
            if (path.Contains("Model/Prefabs/") && path != "Model/Prefabs/liubei_01")
            {
                // The substitute loads synchronously even for an async request. If it is also
                // missing, the recursive call lands in the else branch and the callback receives
                // null.
                LoadResourcesSync<T>("Model/Prefabs/liubei_01", fileType, callback);
            }
            else if (callback != null)
            {
                callback(null);
            }
        }

        /// <summary>
        /// Callers pass the path after the Assets/Resources/ prefix was added, so the guard
        /// compares with that full form. The retry passes the short form because LoadAssetsSync
        /// adds the prefix again, and it stays in the same module. Missing non-model assets get no
        /// callback at all.
        /// </summary>
        void LoadAssetsNotFound<T>(string path, string fileType, System.Action<T> callback) where T : UnityEngine.Object
        {
            Logger.Log("<color=red>not founded:" + path + "</color>,model用liubei_01替代");

            if (path.Contains("Model/Prefabs/") && path != "Assets/Resources/Model/Prefabs/liubei_01")
            {
                LoadAssetsSync<T>("Model/Prefabs/liubei_01", fileType, callback);
            }
        }
    }
}
