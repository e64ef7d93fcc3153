/*
 * Shows a monster model rendered into a UITexture next to a taunt label. The constructor loads the
 * "Mission/UIMissionModelInfo" prefab and moves it under the given parent in the load callback.
 * OnInitComponents then binds the Body texture and the slogan label, which SetData needs before it
 * can be used.
 */
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    /// <summary>
    /// UIMissionModelInfo。
    /// （任务模型台词）
    /// </summary>
    public class UIMissionModelInfo : UIView
    {
        UILabel sloganLbl;
        TextureModel body;

        public UIMissionModelInfo(Transform parent)
        {
            Load("Mission/UIMissionModelInfo", o =>
            {
                GameUtils.MoveToParent(parent, o.transform);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            body = new TextureModel(FindChildComponent<UITexture>("Body"));
            sloganLbl = FindChildComponent<UILabel>("MonsterSloganLbl");
        }

        /// <summary>
        /// 设置怪物详细信息
        /// </summary>
        /// <param name="modelId">怪物形象</param>
        /// <param name="slogan">宣言</param>
        public void SetData(string modelId, string slogan)
        {
            body.Load(modelId, 0f, 1.4f, 0f, 1f, null, false, TextureLevelEnum.DEFAULT);
            sloganLbl.text = slogan;
        }

        public void PlayAnimation()
        {

        }

        public override void Clear()
        {
            // Clear releases only the rendered model; body is null when components were never
            // initialized.
            if (body != null)
            {
                body.Clear();
            }
        }


    }
}
