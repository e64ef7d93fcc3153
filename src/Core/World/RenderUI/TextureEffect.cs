/*
 * Shows a particle effect in an NGUI UITexture by requesting a UIRenderEffect render unit and
 * assigning its texture once it loads; the UITexture stays hidden between Load and that callback.
 */
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class TextureEffect
    {
        UITexture body;
        UIRenderEffect effect;

        public TextureEffect(UITexture texture)
        {
            body = texture;
        }

        public void SetPos(Vector3 pos)
        {
            if (body != null && body.gameObject)
            {
                body.transform.localPosition = pos;
            }
        }

        public void Load(string effectId, UIEffectData effectData)
        {
            if (body == null)
            {
                return;
            }
            body.gameObject.SetActive(false);
            // Releases the previous unit before asking for a new one; RemoveUnit ignores null, so
            // the first Load passes through.
            UIRenderTextureManager.Instance.RemoveUnit(effect);
            System.Action<UIRenderTextureUnit> callback = delegate(UIRenderTextureUnit target)
            {
                UIRenderEffect renderEffect = target as UIRenderEffect;
                body.gameObject.SetActive(true);
                body.mainTexture = renderEffect.texture;
            };
            effect = UIRenderTextureManager.Instance.AddUnit<UIRenderEffect>(effectId, callback, effectData);
        }

        public void Clear()
        {
            // Only the render unit is released; body keeps its last texture and visibility.
            UIRenderTextureManager.Instance.RemoveUnit(effect);
        }
    }
}
