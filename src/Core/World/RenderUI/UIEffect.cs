/*
 * Loads a particle effect under a target transform and fits its layer, rotation and scale to the
 * UI. Load calls Destroy on the held Effect and then Init on the same object, and the other
 * members adjust the loaded object afterwards. ResetRenderQueue puts a stored render queue back
 * each time its object is enabled.
 */
using Assets.Scripts.Game.Moudles.Battle;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class UIEffect
    {
        /// <summary>
        /// 特效所在的层次
        /// </summary>
        public enum EffectLayerType
        {
            UI,
            TransparentFX,
        }

        Transform target;
        Effect effect = new Effect();

        public UIEffect(Transform target)
        {
            this.target = target;
        }

        public void CustomDestroy(float totalTime)
        {
            effect.CustomDestroy(totalTime);
        }

        public void Load(string effectId, EffectLayerType layerType = EffectLayerType.TransparentFX, bool isCustomScale = false, float customScale = 0.44f)
        {
            effect.Destroy();
            // When target is null or destroyed, the callback leaves the loaded object untouched.
            effect.Init(effectId, delegate(GameObject obj)
            {
                if (target != null)
                {
                    obj.transform.parent = target;

                    int layer = 0;
                    Vector3 scale = Vector3.one;
                    // Both layer choices take the UI root scale as the scale to cancel.
                    if (layerType == EffectLayerType.TransparentFX)
                    {
                        layer = LayerMask.NameToLayer("TransparentFX");
                        scale = LayerManager.Instance.UIRootScale;
                    }
                    else if (layerType == EffectLayerType.UI)
                    {
                        layer = LayerMask.NameToLayer("UI");
                        scale = LayerManager.Instance.UIRootScale;
                    }

                    NGUITools.SetChildLayer(obj.transform, layer);

                    obj.transform.localPosition = Vector3.zero;
                    // Sets world rotation, not local, so the effect faces the same way as target
                    // whatever the parent chain does.
                    obj.transform.rotation = target.transform.rotation;
                    // With a custom scale, if IsNormalScale is true the effect keeps scale 1;
                    // otherwise it takes customScale and gets a ScaleParticles afterwards, whose
                    // Awake sees the new scale and shrinks particle sizes by the same factor (0.44
                    // by default).
                    if (isCustomScale)
                    {
                        var pixel = LayerManager.Instance.IsNormalScale();
                        if (pixel)
                        {
                            obj.transform.localScale = Vector3.one;
                        }
                        else
                        {
                            obj.transform.localScale = new Vector3(customScale, customScale, customScale);
                            obj.AddComponent<ScaleParticles>();
                        }
                    }
                    else
                    {
                        // Divides each axis by the UI root scale; e.g. a root scale of (0.5, 0.5,
                        // 0.5) gives (2, 2, 2), undoing that factor.
                        obj.transform.localScale = new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z);
                    }
                }
            }, false);
        }

        public void SetEffectScale(float scale)
        {
            // Acts once per loaded object: while a ScaleParticles is present, later calls change
            // nothing.
            if (effect != null && effect.obj != null && effect.obj.GetComponent<ScaleParticles>() == null)
            {
                effect.obj.transform.localScale = new Vector3(scale, scale, scale);
                effect.obj.AddComponent<ScaleParticles>();
            }
        }

        /// <summary>
        /// With isResetIndex, a single ResetRenderQueue on target stores index and this effect, so
        /// the queue is set again whenever target is re-enabled; a later call overwrites both.
        /// </summary>
        public void SetShaderRenderQueue(int index,bool isResetIndex = false)
        {
            effect.SetShaderRenderQueue(index);
            if (isResetIndex && target != null)
            {
                var resetRenderQueue = target.gameObject.GetComponent<ResetRenderQueue>();
                if (resetRenderQueue == null)
                {
                    resetRenderQueue = target.gameObject.AddComponent<ResetRenderQueue>();
                }
                resetRenderQueue.RenderQueueindex = index;
                resetRenderQueue.Target = effect;
            }
        }

        public bool IsActive
        {
            set
            {
                if (effect != null && effect.obj != null)
                {
                    effect.obj.SetActive(value);
                }
            }
        }

        public Transform Transform
        {
            get { return target; }
        }

        public void Clear()
        {
            if (effect != null)
            {
                effect.Destroy();
            }
        }
    }

    /// <summary>
    /// Puts a stored render queue back on an Effect one fixed update after each enable; -1 means
    /// none is stored.
    /// </summary>
    class ResetRenderQueue : MonoBehaviour
    {
        public Effect Target;
        public int RenderQueueindex = -1;

        private void OnEnable()
        {
            StartCoroutine(Reset());
        }

        System.Collections.IEnumerator Reset()
        {
            yield return new WaitForFixedUpdate();
            if (Target != null && RenderQueueindex != -1)
            {
                Target.SetShaderRenderQueue(RenderQueueindex);
            }
        }
    }
}
