/*
 * Shows six of the player's resource counts, each beside a localized name label. OnInitComponents
 * looks up the twelve labels by child name and fills in the name texts once. OnShow reads the
 * current values from PlayerModelLocator every time the panel is shown. Because it reads nothing
 * in between, values that change while the panel is visible stay stale until the next show.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.MainPlayer
{
    public class MainPlayerPropertyInfo : UIWindow
    {
        private UILabel goldLbl;
        private UILabel swLbl;
        private UILabel sliverLbl;
        private UILabel zhangongLbl;
        private UILabel jiangHunLbl;
        private UILabel wmLbl;

        private UILabel goldNameLabel;
        private UILabel swNameLabel;
        private UILabel silverNameLabel;
        private UILabel zhanGongNameLabel;
        private UILabel jiangHunNameLabel;
        private UILabel wmNameLabel;

        /// <summary>
        /// Wraps a GameObject that already exists (WindowMainPlayerInfo passes its
        /// "LayerProperties" child) instead of loading its own view.
        /// </summary>
        public MainPlayerPropertyInfo(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Lookups go by exact child name, so these strings must match the names in the view
            // hierarchy.
            goldLbl = FindChildComponent<UILabel>("GoldenCount");
            swLbl = FindChildComponent<UILabel>("SWCount");
            sliverLbl = FindChildComponent<UILabel>("SliverCount");
            zhangongLbl = FindChildComponent<UILabel>("ZhanGongCount");
            jiangHunLbl = FindChildComponent<UILabel>("JiangHunCount");
            wmLbl = FindChildComponent<UILabel>("WMCount");

            goldNameLabel = FindChildComponent<UILabel>("GoldenName");
            swNameLabel = FindChildComponent<UILabel>("SWName");
            silverNameLabel = FindChildComponent<UILabel>("SilverName");
            zhanGongNameLabel = FindChildComponent<UILabel>("ZhanGongName");
            jiangHunNameLabel = FindChildComponent<UILabel>("JiangHunName");
            wmNameLabel = FindChildComponent<UILabel>("WMName");

            // Name texts depend only on the language table, so they are set once here and never in
            // OnShow.
            this.goldNameLabel.text = Lang.GetValue(MoudleName.roleProperties, "gold");
            this.swNameLabel.text = Lang.GetValue(MoudleName.roleProperties, "shengwang");
            this.silverNameLabel.text = Lang.GetValue(MoudleName.roleProperties, "silver");
            this.zhanGongNameLabel.text = Lang.GetValue(MoudleName.roleProperties, "zhangong");
            this.jiangHunNameLabel.text = Lang.GetValue(MoudleName.roleProperties, "jianghun");
            this.wmNameLabel.text = Lang.GetValue(MoudleName.roleProperties, "weiming");
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Gold comes from the TotalGold property; the other five counts are read through
            // GetProperty with a role-property key.
            goldLbl.text = PlayerModelLocator.Singleton.TotalGold.ToString();
            swLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_PRESTIGE).ToString();
            sliverLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER).ToString();
            zhangongLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_FEAT).ToString();
            jiangHunLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_JIANG_SPIRIT).ToString();
            wmLbl.text = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOUR).ToString();
        }
    }
}
