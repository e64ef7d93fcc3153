/*
 * Exposes the wish tree template's package configuration dictionary, reading the template from
 * TemplateManager on each call, behind a singleton held by SingletonProvider.
 */
using Assets.Scripts.Game.Template.WishTree;
using Assets.Scripts.Core.Base;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Manager
{
    public class WishTreeManager
    {
        private static WishTreeManager instance = null;
        public static WishTreeManager Singleton
        {
            get
            {
                return  SingletonProvider<WishTreeManager>.Instance;
            }
        }

        public WishTree wishTree
        {
            get
            {
               return ((WishTree)Template.TemplateManager.GetTemplate<WishTree>());
            }
        }

        public void Reset()
        {
            instance = null;
        }

        public Dictionary<int, WishTreePackageConfig> GetWishTreePackageConfigs()
        {
            return wishTree.WishTreePackageConfig;
        }
    }
}
