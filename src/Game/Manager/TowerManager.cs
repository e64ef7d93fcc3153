/*
 * Gives access to the tower template set and looks up common floor and pass-condition templates by
 * id. The instance comes from SingletonProvider, and Reset clears it there.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Tower;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Manager
{
    public class TowerManager
    {
        #region 构造函数
        public static TowerManager Instance
        {
            get { return SingletonProvider<TowerManager>.Instance; }
        }

        public void Reset()
        {
            SingletonProvider<TowerManager>.Clear();
        }
        #endregion

        #region 数据
        /// <summary>
        /// Fetched from TemplateManager on every read; this class keeps no copy.
        /// </summary>
        public Tower Tower
        {
            get { return TemplateManager.GetTemplate<Tower>(); }
        }
        #endregion

        #region 操作

        public CommonFloorTemplate GetCommonTowerTemplate(int tempId)
        {
            CommonFloorTemplate tiledTiled;
            // A missing id leaves the out value at its type's default, which is returned as is.
            Tower.CommonFloorTmpls.TryGetValue(tempId, out tiledTiled);
            return tiledTiled;
        }

        public PassConditionTemplate GetPassConditionTemplate(int tempId)
        {
            PassConditionTemplate passConTiled;
            Tower.PassConditionTmpls.TryGetValue(tempId, out passConTiled);
            return passConTiled;
        }
        #endregion
    }
}
