using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.WishTree
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/WishTree.json.
    /// </summary>
    public class WishTree
    {
        public Dictionary<int, WishTreePackageConfig> WishTreePackageConfig = new Dictionary<int, WishTreePackageConfig>();
    }

    public class WishTreePackageConfig
    {
        public int PackageColor;
        public int RewardId;
    }
}
