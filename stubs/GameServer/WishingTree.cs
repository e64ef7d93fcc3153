// Stand-in for the game server's wishing tree: the bags on the tree (WishTree.json WishTreePackageConfig),
// picking one or all of them, refreshing the tree, the points and bags of each colour a role has picked,
// the exchange's price in bags, and the result once the activity has ended.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>The bags on the role's tree: package id and whether it was picked.</summary>
        public List<(int Id, bool Picked)> WishTree = new List<(int, bool)>();
        /// <summary>Bags picked per colour (22 red, 23 gold, 24 blue), kept for the exchange.</summary>
        public Dictionary<int, int> WishBags = new Dictionary<int, int>();
        public int WishFreeRefreshes = 1;
    }

    public partial class Session
    {
        const int ActivityWishTree = 1, ShopWishTree = 14;
        // What no table holds: bags on a tree, one pick's gold, a paid refresh's gold, points a bag.
        const int WishTreeBags = 6, WishPickGold = 20, WishRefreshGold = 10, WishBagPoints = 10;

        Dictionary<int, int> WishColours() => state.Table("WishTree").GetProperty("WishTreePackageConfig").EnumerateObject()
            .ToDictionary(p => int.Parse(p.Name), p => p.Value.GetProperty("PackageColor").GetInt32());

        /// <summary>A new tree: WishTreeBags packages of the table, in a random order.</summary>
        void RollWishTree()
        {
            var rnd = new Random();
            role.WishTree = WishColours().Keys.OrderBy(_ => rnd.Next()).Take(WishTreeBags).Select(id => (id, false)).ToList();
        }

        int WishPickAllGold => role.WishTree.Count(b => !b.Picked) * WishPickGold;

        /// <summary>The common part: time left (s), points, rank, bags of each colour (gold, red, blue).</summary>
        Out WishCommon(Out o) => o.Long(Math.Max(0, state.ConsumeActivityEnd - Now) / 1000).Int(role.ActivityPoints.GetValueOrDefault(ActivityWishTree))
            .Int(state.ActivityRank(role, ActivityWishTree)).Int(role.WishBags.GetValueOrDefault(23)).Int(role.WishBags.GetValueOrDefault(22))
            .Int(role.WishBags.GetValueOrDefault(24)).Str("");

        /// <summary>The costs as the window reads them: one pick's gold, free refreshes left, a refresh's gold, picking all's gold.</summary>
        Out WishCosts(Out o) => o.Int(WishPickGold).Int(role.WishFreeRefreshes).Int(WishRefreshGold).Int(WishPickAllGold);

        /// <summary>Whether this link is told when the tree's running phase ends.</summary>
        bool wishTreeEndWatched;

        /// <summary>The tree (a new one once every bag was picked) with the role's points and costs; once the activity has
        /// ended, its result instead: the role's points and place and the top ten by points. A link that saw the tree
        /// running is told when it ends (GC_WISH_TREE_STATE_CHANGED: an open tree window asks again).</summary>
        [On(CG_WISH_TREE_INFO)]
        void WishTreeInfo(In r)
        {
            if (ActivityState(ActivityWishTree) == 2)
            {
                Send(GC_WISH_TREE_INFO_RECEIVE_STATE, PointRankRows(WishCommon(new Out()), ActivityWishTree).Str(""));
                return;
            }
            if (!wishTreeEndWatched)
            {
                wishTreeEndWatched = true;
                // A little after the end, so that the phase has changed when it fires.
                Task.Delay(TimeSpan.FromMilliseconds(Math.Min(int.MaxValue, Math.Max(0, state.ConsumeActivityEnd - Now) + 500))).ContinueWith(_ =>
                {
                    lock (state)
                        if (state.Online.Contains(this) && ActivityState(ActivityWishTree) == 2) Send(GC_WISH_TREE_STATE_CHANGED, new Out().Str(""));
                });
            }
            if (role.WishTree.Count == 0 || role.WishTree.All(b => b.Picked)) RollWishTree();
            var o = WishCommon(new Out()).Short(role.WishTree.Count);
            foreach (var b in role.WishTree) o.Int(b.Id).Int(b.Picked ? 1 : 0).Str("");
            Send(GC_WISH_TREE_INFO, WishCosts(o).Str(""));
        }

        /// <summary>Picks one bag at random (CG_WISH_TREE_PICK) or every bag left (CG_WISH_TREE_PICK_ALL) for gold:
        /// each gives its reward, its colour's count and points.</summary>
        [On(CG_WISH_TREE_PICK)]
        void WishTreePick(In r) => PickWishBags(false);

        [On(CG_WISH_TREE_PICK_ALL)]
        void WishTreePickAll(In r) => PickWishBags(true);

        void PickWishBags(bool all)
        {
            var left = Enumerable.Range(0, role.WishTree.Count).Where(i => !role.WishTree[i].Picked).ToList();
            if (ActivityState(ActivityWishTree) != 1 || left.Count == 0)
            {
                Refuse("No bag is left on the tree.");
                return;
            }
            if (!PayInActivity(ActivityWishTree, all ? WishPickAllGold : WishPickGold))
            {
                Refuse("Not enough gold.");
                return;
            }
            if (!all) left = new List<int> { left[new Random().Next(left.Count)] };
            var colours = WishColours();
            var ids = new List<int>();
            foreach (int i in left)
            {
                int id = role.WishTree[i].Id;
                role.WishTree[i] = (id, true);
                ids.Add(id);
                role.WishBags[colours[id]] = role.WishBags.GetValueOrDefault(colours[id]) + 1;
                GiveReward(state.Row("WishTree", "WishTreePackageConfig", id).Value.GetProperty("RewardId").GetInt32());
            }
            role.ActivityPoints[ActivityWishTree] = role.ActivityPoints.GetValueOrDefault(ActivityWishTree) + ids.Count * WishBagPoints;
            var o = new Out().Byte(1).Short(ids.Count);
            foreach (int id in ids) o.Int(id);
            Send(GC_WISH_TREE_PICK, WishCosts(WishCommon(o)).Str(""));
        }

        /// <summary>The exchange (shop type WishingTree) is paid in picked bags, as ItemWishTreeShop reads a goods: its price
        /// in red bags, CostItem in gold bags and CostItemCount in blue bags a purchase; taking them sends each colour's new count.</summary>
        partial void OwnPrice(int shop, Goods g, int count, int cost, bool take, ref bool? paid)
        {
            if (shop != ShopWishTree) return;
            var price = new Dictionary<int, int> { [22] = cost, [23] = g.CostItem * count, [24] = g.CostItemCount * count };
            paid = price.All(p => role.WishBags.GetValueOrDefault(p.Key) >= p.Value);
            if (!take || paid != true) return;
            foreach (var p in price.Where(p => p.Value > 0))
            {
                role.WishBags[p.Key] -= p.Value;
                Send(GC_WISH_TREE_PACKAGE_NUMBERS, new Out().Int(p.Key).Int(role.WishBags[p.Key]).Str(""));
            }
        }

        /// <summary>A new tree: a free refresh while one is left, else gold.</summary>
        [On(CG_WISH_TREE_REFRESH)]
        void WishTreeRefresh(In r)
        {
            if (ActivityState(ActivityWishTree) != 1)
            {
                Refuse("The wishing tree is not open.");
                return;
            }
            if (role.WishFreeRefreshes > 0) role.WishFreeRefreshes--;
            else if (!PayInActivity(ActivityWishTree, WishRefreshGold))
            {
                Refuse("Not enough gold.");
                return;
            }
            RollWishTree();
            var o = new Out().Byte(1).Short(role.WishTree.Count);
            foreach (var b in role.WishTree) o.Int(b.Id).Int(0).Str("");
            Send(GC_WISH_TREE_REFRESH, WishCosts(o).Str(""));
        }
    }
}
