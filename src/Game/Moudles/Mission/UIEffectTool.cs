using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    /// <summary>
    /// Holder that loads an effect prefab and parents it under the given transform once loading
    /// completes.
    /// </summary>
    class UIEffectTool : UIView
    {
        #region º¯Êý¶¨Òå

        public UIEffectTool(Transform parent)
        {
            Load("Mission/UIEffectTool", delegate(GameObject o)
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            // uiEffect must exist before the base init runs, because SetData relies on it.
            this.uiEffect = new UIEffect(FindChild("UIEffect").transform);
            base.OnInitComponents();
        }

        /// <summary>
        /// Render queue 3100, as the faction map copy of this class uses, draws the effect after the
        /// map texture. The scale only applies when isCustomScale is true.
        /// </summary>
        public void SetData(Vector3 effectPos,string effectName, bool isCustomScale = false, float customScale = 0.44f)
        {
            this.ViewRoot.transform.localPosition = effectPos;
            this.uiEffect.Load(effectName, UIEffect.EffectLayerType.UI, isCustomScale, customScale);
            uiEffect.SetShaderRenderQueue(3100);
        }


        #endregion

        #region ×Ö¶Î
       
        UIEffect uiEffect;
        #endregion
    }
}
