/*
 * Gives read access to the cross-server score war tables, plus helpers for rank entries. A lazily
 * loaded Cross template supplies the achievement, refresh-cost and buy-hit tables. These come back
 * as sorted lists or as single lookups. Rank rows carry a JSON extra-info string, and the ByJson
 * methods parse it for a server id, a role id or a win count. GetServerName maps server ids to
 * names through the game server settings. IsSelfRank and IsGetFinish compare rank or reward data
 * with the logged-in player and the cross score war model.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.cross;

namespace Assets.Scripts.Game.Manager
{
    class CrossScoreWarManager
    {
        /// <summary>
        /// Shared instance, created on the first Singleton access and cleared by Reset.
        /// </summary>
        private static CrossScoreWarManager instance = null;

        /// <summary>
        /// 构建
        /// </summary>
        public CrossScoreWarManager()
        {
        }

        /// <summary>
        /// 实例
        /// </summary>
        public static CrossScoreWarManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new CrossScoreWarManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Only the static reference is cleared, so code still holding the old object keeps its
            // cached template. The next Singleton access builds a new instance that loads the
            // template again.
            instance = null;
        }

        /// <summary>
        /// 模版
        /// </summary>
        private Cross _cross = null;
        /// <summary>
        /// Loads the Cross template on first use and caches it for the life of this instance.
        /// </summary>
        private Cross cross
        {
            get
            {
                if (null == _cross)
                {
                    _cross = TemplateManager.GetTemplate<Cross>();
                }
                return _cross;
            }
        }

        /// <summary>
        /// 获取跨服积分成就列表
        /// </summary>
        public List<int> GetCrossScoreAchievementList()
        {
            // The keys are copied into a new list, so sorting leaves the template's dictionary
            // alone. Ids come back ascending; for example keys 3, 1, 2 give 1, 2, 3.
            List<int> idList = new List<int>(cross.CrossScoreAchievementTempls.Keys);
            idList.Sort(Compare);

            return idList;
        }

        /// <summary>
        /// 获取跨服积分成就模板
        /// </summary>
        public CrossScoreAchievementTemplate GetCrossScoreAchievementTemplate(int tempId)
        {
            if(cross.CrossScoreAchievementTempls.ContainsKey(tempId))
            {
                return cross.CrossScoreAchievementTempls[tempId];
            }

            return null;
        }

        /// <summary>
        /// 获取跨服刷新花费模板
        /// </summary>
        public List<CrossRefreshCostTemplate> GetCrossRefreshCostTemplates()
        {
            List<CrossRefreshCostTemplate> list = null;
            // When the table is absent this returns null rather than an empty list, so callers
            // must check for null.
            if(null != cross.CrossRefreshCostTempls)
            {
                list = new List<CrossRefreshCostTemplate>(cross.CrossRefreshCostTempls.Values);
                list.Sort(RefreshCompare);
            }

            return list;
        }

        /// <summary>
        /// 获取购买命中模板
        /// </summary>
        public List<CrossScoreBuyHitTemplate> GetCrossScoreBuyHitTemplates()
        {
            List<CrossScoreBuyHitTemplate> list = null;
            if(null != cross.CrossScoreBuyHitTempls)
            {
                list = new List<CrossScoreBuyHitTemplate>(cross.CrossScoreBuyHitTempls.Values);
                // Ordered by BuyCount ascending, so the first entry has the smallest purchase
                // count.
                list.Sort(BuyHitCompare);
            }

            return list;
        }

        /// <summary>
        /// 比较
        /// </summary>
        public int Compare(int left, int right)
        {
            return left.CompareTo(right);
        }
        /// <summary>
        /// 比较
        /// </summary>
        private int RefreshCompare(CrossRefreshCostTemplate left, CrossRefreshCostTemplate right)
        {
            return left.Id.CompareTo(right.Id);
        }
        /// <summary>
        /// 比较
        /// </summary>
        private int BuyHitCompare(CrossScoreBuyHitTemplate left, CrossScoreBuyHitTemplate right)
        {
            return left.BuyCount.CompareTo(right.BuyCount);
        }

        /// <summary>
        /// 获取服务器名称
        /// </summary>
        public string GetServerName(string serverId)
        {
            // Linear scan over every configured server. The first entry whose serverid equals the
            // argument wins, and an unmatched id yields an empty string.
            foreach (var kv in AppManager.Instance.GameServerSetting.servers)
            {
                var server = kv.Value;

                if (server.serverid == serverId)
                {
                    return server.serverName;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取服务器名称按json
        /// </summary>
        public string GetServerByJson(string extraInfo)
        {
            if(!string.IsNullOrEmpty(extraInfo))
            {
                // A null or empty string returns the default without parsing; otherwise the parsed
                // root is treated as a JSON object keyed by field name.
                Dictionary<string, object> dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                // A missing serverId key passes an empty id on to GetServerName.
                string serverId = dict.ContainsKey("serverId") ? dict["serverId"].ToString() : string.Empty;

                return GetServerName(serverId);
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取角色id按json
        /// </summary>
        public long GetRoleIdByJson(string extraInfo)
        {
            if(!string.IsNullOrEmpty(extraInfo))
            {
                Dictionary<string, object> dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                // The value is unboxed straight to long, so it must be held as a long in the
                // parsed dictionary. A missing charId yields 0.
                long charId = dict.ContainsKey("charId") ? (long)dict["charId"] : 0;

                return charId;
            }

            return 0;
        }

        /// <summary>
        /// 获取胜利次数
        /// </summary>
        public int GetWinCountByJson(string extraInfo)
        {
            if(!string.IsNullOrEmpty(extraInfo))
            {
                Dictionary<string, object> dict = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                // Going through ToString and int.Parse accepts the value whether it was parsed as
                // a number or as a string, as long as its text is a whole number. A missing
                // winTimes key gives 0.
                int winCount = dict.ContainsKey("winTimes") ? int.Parse(dict["winTimes"].ToString()) : 0;

                return winCount;
            }

            return 0;
        }

        /// <summary>
        /// 是否排行榜是否是自己
        /// </summary>
        public bool IsSelfRank(string serverName, long roleId)
        {
            // With no selected server, no row can be the player's own.
            var server = LoginController.Instance.SelectServer;
            if(null != server)
            {
                // Matches on the server name rather than the server id, together with the player's
                // role UUID.
                return server.serverName == serverName && PlayerModelLocator.Singleton.character.roleUUID == roleId;
            }

            return false;
        }

        /// <summary>
        /// 已领取
        /// </summary>
        public bool IsGetFinish(int tempId)
        {
            
            // A reward list not yet received counts as nothing claimed.
            if(null !=  CrossScoreWarModelLocator.Instance.getRewardIds)
            {
                return CrossScoreWarModelLocator.Instance.getRewardIds.Contains(tempId);
            }

            return false;
        }
    }
}
