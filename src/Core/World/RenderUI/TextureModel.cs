/*
 * Shows a 3D model in an NGUI UITexture through a UIRenderModel render unit, optionally taking the
 * texture from a static cache keyed by model id. Load sets the UV rect, then either serves a
 * cached texture at once or releases the old unit and requests a new one whose callback rotates,
 * scales and shows the model. CustomLoad first looks up per-type settings, and Clear drops the
 * texture, this instance's cache entry and the unit.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class TextureModel
    {
        UITexture body;
        UIRenderModel renderModel;
        private ShowModelRotate showModelRotate;
        bool isUseCache;
        /// <summary>
        /// Shared by all instances; an entry is the texture of a pooled render target, so it is
        /// only good while that unit is held.
        /// </summary>
        public static readonly Dictionary<string, Texture> Cache = new Dictionary<string, Texture>();
        private string modelResId = string.Empty;
        public GameObject Root { get; private set; }

        public UIRenderModel RenderModel
        {
            get { return renderModel; }
        }

        /// <summary>
        /// With a null texture body stays null, and every later Load, SetPos and SetScale does
        /// nothing.
        /// </summary>
        public TextureModel(UITexture texture)
        {
            if (texture == null)
            {
                return;
            }
            body = texture;
            Root = body.gameObject;
            showModelRotate = texture.GetComponent<ShowModelRotate>();
        }

        public void SetPos(Vector3 pos)
        {
            if (body != null && Root)
            {
                body.transform.localPosition = pos;
            }
        }

        public void SetScale(Vector3 scale)
        {
            if (body != null && Root)
            {
                body.transform.localScale = scale;
            }
        }

        //model 读取自定义配置
        public ModelData CustomLoad(int type,string modelId, float rot, float scale = 1f, float uvYPos = 0f, float uvHeight = 1f)
        {
            // If the config has an entry for type, its Rotation, Scale, Pos and Height replace
            // rot, scale, uvYPos and uvHeight and the entry is returned; otherwise the passed
            // values are used and null is returned. Callback, caching and texture level keep
            // Load's defaults here.
            FrameEventManager.Instance.LoadModelConfig(modelId);
            Dictionary<int, ModelData> modelDatas = FrameEventManager.Instance.GetModelConfig(modelId);
            if (modelDatas != null)
            {
                ModelData model;
                modelDatas.TryGetValue(type, out model);
                if (model != null)
                {
                    Load(modelId,model.Rotation,model.Scale,model.Pos,model.Height);
                    return model;
                }
                Load(modelId,rot,scale,uvYPos,uvHeight);
                return null;
            }
            Load(modelId,rot,scale,uvYPos,uvHeight);
            return null;
        }

        public void Load(string modelId, float rot = 0f, float scale = 1f, float uvYPos = 0f,float uvHeight = 1f, System.Action<TextureModel> callBack = null , bool isUseCacheModel = false,TextureLevelEnum textureLevel = TextureLevelEnum.DEFAULT)
        {
            if (body == null)
                return;
            modelResId = modelId;
            body.gameObject.SetActive(false);
            isUseCache = isUseCacheModel;
            // A uvYPos within 0.001 of zero means the full texture and uvHeight is ignored; e.g.
            // uvYPos 0.2 with uvHeight 0.6 shows Rect(0, 0.2, 1, 0.6).
            if (Mathf.Abs(uvYPos) < 0.001f)
            {
                body.uvRect = new Rect(0, 0, 1, 1);
            }
            else
            {
                body.uvRect = new Rect(0, uvYPos, 1, uvHeight);
            }
            // The cache is skipped when a ShowModelRotate is present, because that component needs
            // the live model's transform as its target, which a cached texture cannot give.
            if (showModelRotate == null && isUseCache && Cache.ContainsKey(modelId))
            {
                Texture cacheTex = null;
                Cache.TryGetValue(modelId, out cacheTex);
                if (cacheTex != null)
                {
                    Root.SetActive(true);
                    body.mainTexture = cacheTex;
                    if (callBack != null)
                    {
                        callBack.Invoke(this);
                    }
                    return;
                }
            }
            UIRenderTextureManager.Instance.RemoveUnit(renderModel);
            System.Action<UIRenderTextureUnit> callback = delegate(UIRenderTextureUnit target)
            {
                renderModel = target as UIRenderModel;
                renderModel.Rot(rot, scale);
                Root.SetActive(true);
                body.mainTexture = renderModel.texture;
                if (showModelRotate == null && isUseCache && !Cache.ContainsKey(modelId))
                {
                    Cache.Add(modelId, renderModel.texture);
                }
                if (showModelRotate != null && renderModel.agentObj != null)
                {
                    showModelRotate.Target = renderModel.agentObj.transform;
                }
                if (callBack != null)
                {
                    callBack.Invoke(this);
                }
            };
            renderModel = UIRenderTextureManager.Instance.AddUnit<UIRenderModel>(modelId, callback, textureLevel);
        }

        public void Clear()
        {
            if (body != null)
            {
                body.mainTexture = null;
            }
            // The cached texture belongs to the unit released below, whose pooled target can be
            // handed out and redrawn, so the entry goes with it.
            if (isUseCache && Cache.ContainsKey(modelResId))
            {
                Cache.Remove(modelResId);
            }
            UIRenderTextureManager.Instance.RemoveUnit(renderModel);
        }
    }
}
