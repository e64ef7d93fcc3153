/*
 * Top bar of the stage selection screen: a UIRestoreItem keeps the energy label in step with the
 * current and maximum energy properties, and the EnergyExtend button opens the buy window for item
 * 1. The restore item is created in OnInitComponents and destroyed in OnDestroy, with a null check
 * for the case where initialization never ran.
 */
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

/// <summary>
/// 选择关卡界面顶部信息
/// </summary>
namespace Assets.Scripts.Game.Moudles.Mission
{
    /// <summary>
    /// 选择关卡界面顶部信息
    /// </summary>
    public class SelMissionTopInfo : UIWindow
    {
        UIRestoreItem restoreItem;

        /// <summary>
        /// The root is an existing GameObject supplied by the parent window.
        /// </summary>
        public SelMissionTopInfo(GameObject root)
        {
            this.ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            restoreItem = new UIRestoreItem(FindChildComponent<UILabel>("EnergyLabel"),
                Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY, Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY_MAX);
            AddChildMouseClickEvent("EnergyExtend", OnAddEnergy);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (restoreItem != null)
            {
                restoreItem.Destroy();
            }
        }

        /// <summary>
        /// 打开购买体力窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddEnergy(object sender, System.EventArgs e)
        {
            Shop.WindowSimpleShop.OpenWindowBuyItem(1, null, null);
        }
    }
}
