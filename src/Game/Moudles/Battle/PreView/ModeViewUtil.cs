/*
 * Renders hero models into UI textures for a preview view. Start sets the language, initialises
 * the template and render texture managers, finds the Face_Battle_Editor root, wraps five
 * UITexture children as attacker, defender and left, middle and right combine slots, and then
 * calls ReLoad. ReLoad reads the template ids and the ThreeCombine flag from the ModelViewData on
 * that root, loads each hero's model config, and passes the parsed entries to UpdateData.
 * UpdateData picks one entry by slot key, loads the model and places the combine slots. Update
 * ticks the render texture manager each frame.
 */
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Battle.Face;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Hero;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.Battle.PreView
{
    public class ModeViewUtil : MonoBehaviour
    {
        /// <summary>
        /// Read on every ReLoad; Start takes it once from the root object.
        /// </summary>
        ModelViewData modelViewData;
        GameObject viewRoot;
        TextureModel attackerBody;
        TextureModel defenderBody;
        TextureModel combineBodyLeft;
        TextureModel combineBodyMiddle;
        TextureModel combineBodyRight;

        /// <summary>
        /// Set in ReLoad; the load callbacks read these fields when they run, not the values at the
        /// time of the call.
        /// </summary>
        HeroTemplate heroTemplate;
        HeroTemplate leftHeroTemplate;
        HeroTemplate rightHeroTemplate;

        /// <summary>
        /// Setup runs in this order because the template and render texture managers must be
        /// initialised before any hero lookup or texture load.
        /// </summary>
        void Start()
        {    
            AppSetting appSetting = new AppSetting();
            //默认设置为简体中文
            appSetting.Language = AppConstant.LocaleInfo.Language.zh_CN;
            AppManager.Instance.AppSetting = appSetting;
            TemplateManager.Instance.Init();
            RenderTextureManager.Instance.Init();
            UIRenderTextureManager.Instance.Init();
            viewRoot = GameObject.Find("Face_Battle_Editor");
            modelViewData = viewRoot.GetComponent<ModelViewData>();
            attackerBody = new TextureModel(FindChildComponent<UITexture>("AttackerBody"));
            defenderBody = new TextureModel(FindChildComponent<UITexture>("DefenderBody"));
            combineBodyLeft = new TextureModel(FindChildComponent<UITexture>("CombineBodyLeft"));
            combineBodyMiddle = new TextureModel(FindChildComponent<UITexture>("CombineBodyMiddle"));
            combineBodyRight = new TextureModel(FindChildComponent<UITexture>("CombineBodyRight"));
            ReLoad();
        }

        /// <summary>
        /// Clears and reloads every slot from modelViewData, and returns without touching any slot
        /// before Start has set the fields. Config keys pick each slot's layout entry: 0 attacker,
        /// 1 defender, 2 left, 3 middle, 4 right.
        /// </summary>
        public void ReLoad()
        {
            if (modelViewData == null || attackerBody == null || defenderBody == null)
                return;
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(modelViewData.ModelTemplateId);
            // The main hero fills both the attacker and the defender slot from one config, through
            // entries 0 and 1.
            if (heroTemplate != null)
            {
                attackerBody.Clear();
                defenderBody.Clear();
                AssetsManager.Instance.LoadModelConfig(heroTemplate.Model, delegate(TextAsset textAsset)
                {
                    if (textAsset != null)
                    {
                        Dictionary<int, ModelData> modelParam = FrameEventManager.Instance.ParseModelConfig(textAsset.text);
                        UpdateData(heroTemplate.Model, modelParam, 0, attackerBody);
                        UpdateData(heroTemplate.Model, modelParam, 1, defenderBody);
                    }
                });
            }
            combineBodyLeft.Clear();
            combineBodyMiddle.Clear();
            combineBodyRight.Clear();
            // With three combined, the left id goes in the left slot and the main hero in the
            // middle; otherwise the main hero goes in the left slot and the middle stays empty.
            if (modelViewData.ThreeCombine)
            {
                leftHeroTemplate = HeroManager.Singleton.GetHeroTemplate(modelViewData.ModelTemplateIdLeft);
                if (leftHeroTemplate != null)
                {
                    combineBodyLeft.Clear();
                    AssetsManager.Instance.LoadModelConfig(leftHeroTemplate.Model, delegate(TextAsset textAsset)
                    {
                        if (textAsset != null)
                        {
                            Dictionary<int, ModelData> modelParam = FrameEventManager.Instance.ParseModelConfig(textAsset.text);
                            UpdateData(leftHeroTemplate.Model, modelParam, 2, combineBodyLeft);
                        }
                    });
                }
                heroTemplate = HeroManager.Singleton.GetHeroTemplate(modelViewData.ModelTemplateId);
                if (heroTemplate != null)
                {
                    combineBodyMiddle.Clear();
                    AssetsManager.Instance.LoadModelConfig(heroTemplate.Model, delegate(TextAsset textAsset)
                    {
                        if (textAsset != null)
                        {
                            Dictionary<int, ModelData> modelParam = FrameEventManager.Instance.ParseModelConfig(textAsset.text);
                            UpdateData(heroTemplate.Model, modelParam, 3, combineBodyMiddle);
                        }
                    });
                }
            }
            else
            {
                heroTemplate = HeroManager.Singleton.GetHeroTemplate(modelViewData.ModelTemplateId);
                if (heroTemplate != null)
                {
                    combineBodyLeft.Clear();
                    AssetsManager.Instance.LoadModelConfig(heroTemplate.Model, delegate(TextAsset textAsset)
                    {
                        if (textAsset != null)
                        {
                            Dictionary<int, ModelData> modelParam = FrameEventManager.Instance.ParseModelConfig(textAsset.text);
                            UpdateData(heroTemplate.Model, modelParam, 2, combineBodyLeft);
                        }
                    });
                }

            }
            // The right slot is filled in both layouts.
            rightHeroTemplate = HeroManager.Singleton.GetHeroTemplate(modelViewData.ModelTemplateIdRight);
            if (rightHeroTemplate != null)
            {
                combineBodyRight.Clear();
                AssetsManager.Instance.LoadModelConfig(rightHeroTemplate.Model, delegate(TextAsset textAsset)
                {
                    if (textAsset != null)
                    {
                        Dictionary<int, ModelData> modelParam = FrameEventManager.Instance.ParseModelConfig(textAsset.text);
                        UpdateData(rightHeroTemplate.Model, modelParam, 4, combineBodyRight);
                    }
                });
            }
        }

        /// <summary>
        /// Loads a model into body from the config entry whose key is type, then, for keys 2 to 4,
        /// sets that slot's position and uniform scale from the entry; nothing happens when the key
        /// is missing. Three-combine places slots at x -274, 0 and 274, and two-combine uses -155
        /// and 155 and clears the middle. Offset shifts x, so Offset 10 on the left in
        /// three-combine gives -264; OffsetY sets y and TextureScale sets all three axes.
        /// </summary>
        void UpdateData(string model, Dictionary<int, ModelData> list, int type, TextureModel body)
        {
            ModelData modelParam = null;
            list.TryGetValue(type, out modelParam);
            if (body != null && modelParam != null)
            {
                body.Load(model, modelParam.Rotation, modelParam.Scale, modelParam.Pos, modelParam.Height);
                if (modelViewData.ThreeCombine)
                {
                    if (type == 2)
                    {
                        combineBodyLeft.SetPos(new Vector3((float)(-274) + modelParam.Offset, modelParam.OffsetY, 0f));
                        combineBodyLeft.SetScale(new Vector3(modelParam.TextureScale, modelParam.TextureScale, modelParam.TextureScale));
                    }
                    else
                    {
                        if (type == 3)
                        {
                            combineBodyMiddle.SetPos(new Vector3(0f + modelParam.Offset, modelParam.OffsetY, 0f));
                            combineBodyMiddle.SetScale(new Vector3(modelParam.TextureScale, modelParam.TextureScale, modelParam.TextureScale));
                        }
                        else
                        {
                            if (type == 4)
                            {
                                combineBodyRight.SetPos(new Vector3(274f + modelParam.Offset, modelParam.OffsetY, 0f));
                                combineBodyRight.SetScale(new Vector3(modelParam.TextureScale, modelParam.TextureScale, modelParam.TextureScale));
                            }
                        }
                    }
                }
                else
                {
                    if (type == 2)
                    {
                        combineBodyLeft.SetPos(new Vector3((float)(-155) + modelParam.Offset, modelParam.OffsetY, 0f));
                        combineBodyLeft.SetScale(new Vector3(modelParam.TextureScale, modelParam.TextureScale, modelParam.TextureScale));
                    }
                    else
                    {
                        if (type == 3)
                        {
                            // In the two-combine layout the middle slot is cleared instead of
                            // placed.
                            combineBodyMiddle.Clear();
                        }
                        else
                        {
                            if (type == 4)
                            {
                                combineBodyRight.SetPos(new Vector3(155f + modelParam.Offset, modelParam.OffsetY, 0f));
                                combineBodyRight.SetScale(new Vector3(modelParam.TextureScale, modelParam.TextureScale, modelParam.TextureScale));
                            }
                        }
                    }
                }
            }
        }

        void Update()
        {
            UIRenderTextureManager.Instance.Update();
        }

        /// <summary>
        /// Searches from fromParent, or from viewRoot when none is given, and returns the first
        /// GameObject with exactly that name, including the start object itself, or null when
        /// nothing matches.
        /// </summary>
        public GameObject FindChild(string objName, GameObject fromParent = null)
        {
            GameObject parent = fromParent;
            if (parent == null)
            {
                parent = this.viewRoot;
            }
            Transform trans = this.FindChild(parent.transform, objName);
            if (null != trans)
            {
                return trans.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Returns null both when no object has the name and when the found object has no T
        /// component.
        /// </summary>
        public T FindChildComponent<T>(string objName, GameObject fromParent = null) where T : Component
        {
            GameObject obj = this.FindChild(objName, fromParent);
            if (null != obj)
            {
                return obj.GetComponent<T>();
            }
            return null;
        }

        /// <summary>
        /// Depth-first and pre-order: a node is tested before its children, and children go in
        /// transform order, so with duplicate names the first one found in that order wins.
        /// </summary>
        private Transform FindChild(Transform parent, string objName)
        {
            if (parent.name == objName)
            {
                return parent;
            }
            foreach (Transform trans in parent)
            {
                Transform child = this.FindChild(trans, objName);
                if (null != child)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
