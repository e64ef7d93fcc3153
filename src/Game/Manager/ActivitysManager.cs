/*
 * Gathers client-side activity helpers. They look up the activity, engage and VIP template tables,
 * read the server-fed lists held by ActivityModelLocator, order activity entries, and share
 * through ShareSDK. Template lookups go through TemplateManager on each call, so they always see
 * the currently loaded tables. For sharing, InitShareSDK registers a callback object and opens the
 * SDK once, while Share and SpreadPartnerShare build a content table and pass it to ShareUtils.
 * All three return at once unless the SDK type is qq or xiaomi. Consume-activity checks map a
 * function id to an activity type, then scan the consume activity list for that type.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Template.vip;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using cn.sharesdk.unity3d;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Manager {
    /// <summary>
    /// Lazily created singleton; Reset drops the instance so the next Singleton access builds a new
    /// one, which also clears the per-instance ShareSDK init flag.
    /// </summary>
    public class ActivitysManager {

        /// <summary>
        /// Status values for activity entries; GetSortValue ranks them in the order 1, 0, 2, 3, so
        /// claimable entries sort above running ones.
        /// </summary>
        public const int STATE_RUNING = 0;//活动开始
        public const int STATE_RECIVE = 1;//可领取
        public const int STATE_FINISH = 2;//已经领取
        public const int STATE_NOFINISH = 3;//未达成条件，灰

        private static ActivitysManager instance;

        public static ActivitysManager Singleton
        {
            get
            {
                if(instance == null)
                {
                    instance = new ActivitysManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// The template properties below look the table up on each access instead of caching it.
        /// </summary>
        private Template.vip.Vip vip
        {
            get
            {
                return TemplateManager.GetTemplate<Template.vip.Vip>();
            }
        }

        private Engage engage
        {
            get
            {
                return TemplateManager.GetTemplate<Engage>();
            }
        }

        public Template.activity.Activity activity
        {
            get
            {
                return TemplateManager.GetTemplate<Template.activity.Activity>();
            }
        }

        /// <summary>
        /// Filters every rank bonus template by both activity type and rank type into a new list,
        /// which is empty when nothing matches.
        /// </summary>
        public List<ConsumeRankBonusTemplate> GetConsumeRankBonusTemplateById(int type, int rankType)
        {
            Dictionary<int, ConsumeRankBonusTemplate> tmpls = activity.ConsumeRankBounsTmpls;
            List<ConsumeRankBonusTemplate> _list = tmpls.Values.ToList<ConsumeRankBonusTemplate>().FindAll(delegate(ConsumeRankBonusTemplate temp)
            {
                return temp.ActivityType == type && temp.RankType == rankType;
            });

            return _list;
        }

        /// <summary>
        /// Returns the first bonus whose inclusive MinRank..MaxRank range contains rank, in the
        /// filtered list's order. For example, a template with MinRank 4 and MaxRank 10 matches
        /// both rank 4 and rank 10. Returns null when no range covers the rank.
        /// </summary>
        public ConsumeRankBonusTemplate GetConsumeRankBonusById(int type, int rankType, int rank)
        {
            List<ConsumeRankBonusTemplate> list = GetConsumeRankBonusTemplateById(type, rankType);

            foreach(ConsumeRankBonusTemplate temp in list)
            {
                if(temp.MaxRank >= rank && temp.MinRank <= rank)
                {
                    return temp;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first weekly template whose ActivityType equals funcType, or null; called
        /// with no argument it looks for type 0.
        /// </summary>
        public WeeklyFunctionActivityTemplate getWeeklyFunctionActivityTime(int funcType = 0)
        {
            Dictionary<int, WeeklyFunctionActivityTemplate> dict = activity.WeeklyFunctionActivityTmpls;

            foreach(WeeklyFunctionActivityTemplate template in dict.Values)
            {
                if(funcType == template.ActivityType)
                {
                    return template;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null instead of throwing when the engage template is not loaded.
        /// </summary>
        public FirstChargePrizeTemplate GetFirstChargePrizeTemplate()
        {
            var engageTmpl = engage;
            return engageTmpl != null ? engageTmpl.FirstChargePrizeTemplate : null;
        }

        public MammonConfigTemplate GetMammonConfigTemplate()
        {
            return engage.MammonConfigTemplate;
        }

        /// <summary>
        /// Finds the template with the largest key not above lvl. With keys 1, 5 and 10: lvl 7
        /// returns the key-5 template, lvl 10 returns key 10, and lvl 0 returns null.
        /// </summary>
        public MammonTemplate GetMammonTemplate(int lvl)
        {
            // Copying into a SortedDictionary makes the walk go in ascending key order, which the
            // early return below depends on.
            SortedDictionary<int, MammonTemplate> dict = new SortedDictionary<int, MammonTemplate>(engage.MammonTemplates);
            MammonTemplate tmpl = null;
            foreach (KeyValuePair<int, MammonTemplate> pair in dict)
            {
                // The first key above lvl ends the walk and returns the last template whose key
                // was still within range.
                if (pair.Key > lvl)
                {
                    return tmpl;
                }
                else
                {
                    //研究到以后的vip  但是没到这个等级
                    tmpl = pair.Value;
                }
            }
            return tmpl;
        }

        /// <summary>
        /// Returns null when level is not a key in the VIP table.
        /// </summary>
        public VipLevelTemplate GetVipLevelTemplate(int level)
        {
            VipLevelTemplate _VipLevelTemplate = null;
            var _templates = vip.VipTmpls;
            if (_templates.ContainsKey(level))
            {
                _templates.TryGetValue(level, out _VipLevelTemplate);
            }
            return _VipLevelTemplate;
        }

        /// <summary>
        /// Picks the larger of curLevel and every VIP table key, then looks that level up. With
        /// keys 0 to 12, curLevel 5 yields the level-12 template. With curLevel 15, the lookup of
        /// 15 finds nothing and the result is null.
        /// </summary>
        public VipLevelTemplate GetMaxVipTemplate(int curLevel)
        {
            VipLevelTemplate _VipLevelTemplate = null;
            var _templates = vip.VipTmpls;
            int _max = curLevel;
            foreach (KeyValuePair<int, VipLevelTemplate> tmpl in _templates)
            {
                _max = Math.Max(tmpl.Key, _max);
            }
            if (_max != -1)
            {
                _templates.TryGetValue(_max, out _VipLevelTemplate);
            }
            return _VipLevelTemplate;
        }

        public RestActivityTemplate RestActivityTemplate
        {
            get
            {
                return engage.RestActivityTmpl;
            }
        }

        /// <summary>
        /// Returns the model's own list, so changes made by callers show up in the model.
        /// </summary>
        public List<ActivityGroupInfoData> GetAllGroupInfo()
        {
            return ActivityModelLocator.Instance.bigGroups;
        }

        /// <summary>
        /// Gives the entry list stored for activityId, or null when the id has no entry.
        /// </summary>
        public List<ActivityDestMsgData> GetActivityInfoDict(int activityId)
        {
            if (ActivityModelLocator.Instance.activityDict.ContainsKey(activityId))
            {
                return ActivityModelLocator.Instance.activityDict[activityId];
            }
            return null;
        }

        /// <summary>
        /// Linear scan of the big groups; returns the first with a matching activityId, or null.
        /// </summary>
        public ActivityGroupInfoData GetBigGroupInfoData(int activityId)
        {
            List<ActivityGroupInfoData> dataList = ActivityModelLocator.Instance.bigGroups;
            foreach (ActivityGroupInfoData data in dataList)
            {
                if (data.activityId == activityId)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// Built on first use. It maps status 1 to 1, 0 to 2, 2 to 3 and 3 to 4; any other status
        /// gets 8 and sorts last.
        /// </summary>
        static Dictionary<int, int> SortDict;
        private static int GetSortValue(int key)
        {
            if (SortDict == null)
            {
                SortDict = new Dictionary<int, int>();
                SortDict.Add(1, 1);
                SortDict.Add(0, 2);
                SortDict.Add(2, 3);
                SortDict.Add(3, 4);
            }
            if (SortDict.ContainsKey(key))
            {
                return SortDict[key];
            }
            return 8;
        }

        /// <summary>
        /// Comparison for List.Sort: entries are ordered by the rank of their status, and ties are
        /// broken by ascending destId. For example, a claimable entry with destId 9 (rank 1) comes
        /// before a running entry with destId 2 (rank 2).
        /// </summary>
        public static int Sort(ActivityDestMsgData left, ActivityDestMsgData right)
        {
            //状态从字典里取值排序
            int leftKey = GetSortValue(left.status);
            int rightKey = GetSortValue(right.status);


            if (leftKey > rightKey)
            {
                return 1;
            }
            else if (leftKey < rightKey)
            {
                return -1;
            }
            else
            {
                //如果状态相同那id小的放上面
                int leftID = left.destId;
                // Returning 0 for equal ids keeps the comparison consistent when two entries share
                // a status and a destId.
                int rightID = right.destId;
                if (leftID > rightID)
                {
                    return 1;
                }
                else if (leftID < rightID)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// True when any limited activity of this type has an end time later than the current
        /// server time.
        /// </summary>
        public bool IsDouble(ResDoubleType activityType)
        {
            List<LimitActivityInfoData> _list = ActivityModelLocator.Instance.limitActivity;
            if (_list != null && _list.Count > 0)
            {
                foreach (LimitActivityInfoData data in _list)
                {
                    if (data.activityType == (int)activityType && data.endTimeLong >TimeUtils.GetServerTimeStampNow)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Set once InitShareSDK has completed; it lives on the instance, so Reset clears it along
        /// with the singleton.
        /// </summary>
        private bool init = false;

        //初始化ShareSdk
        public void InitShareSDK()
        {
            // Repeat calls return here, so the callback object is created and the SDK opened only
            // once per manager instance.
            if (init == true)
            {
                return;
            }

            if (PlatformConfig.SdkType != PlatformConfig.SDKs.qq && PlatformConfig.SdkType != PlatformConfig.SDKs.xiaomi)
            {
                return;
            }

            // The GameObject is parented under the main world object, and its name is registered
            // with ShareSDK, which sends share results to that object by name.
            Transform mainTransform = GameWorld.Instance.MainObj.transform;
            GameObject shareSdkObj = new GameObject("PlatFormShare");
            shareSdkObj.transform.parent = mainTransform.transform;
            cn.sharesdk.unity3d.ShareSDK.setCallbackObjectName(shareSdkObj.name);
            cn.sharesdk.unity3d.ShareSDK.open("YOUR_SHARESDK_APPKEY");
            init = true;
        }

        /// <summary>
        /// Uses the localized shareContent text, filled with the game name, as the share body.
        /// </summary>
        public void Share(Action successAction, Action failAction = null)
        {
            if (PlatformConfig.SdkType != PlatformConfig.SDKs.qq && PlatformConfig.SdkType != PlatformConfig.SDKs.xiaomi)
            {
                return;
            }
            Hashtable content = new Hashtable();
            content["content"] = Lang.GetValue(MoudleName.activity, "shareContent", AppManager.Instance.AppSetting.GameName);
            ShareUtils(content, successAction, failAction);
        }

        //共享属性、伙伴属性
        public void SpreadPartnerShare(string shartContent, Action successAction, Action failAction = null)
        {
            // Like Share, but the caller supplies the share body text.
            if (PlatformConfig.SdkType != PlatformConfig.SDKs.qq && PlatformConfig.SdkType != PlatformConfig.SDKs.xiaomi)
            {
                return;
            }
            Hashtable content = new Hashtable();
            content["content"] = shartContent;
            ShareUtils(content, successAction, failAction);
        }

        /// <summary>
        /// Adds the type, title, description, link and image fields to the content table, posts it
        /// to the WeChatTimeline platform type, and then reports an outcome through successAction
        /// or failAction.
        /// </summary>
        private void ShareUtils(Hashtable content, Action successAction, Action failAction = null)
        {
            // Starts as "true", so for xiaomi the result check below always counts as success.
            // Only the qq branch replaces it with the platform reply.
            string appVersion = "true";

            content["type"] = Convert.ToString((int)cn.sharesdk.unity3d.ContentType.Image);
            content["title"] = Lang.GetValue(MoudleName.activity, "shareContent3", AppManager.Instance.AppSetting.GameName);
            content["site"] = "kaixin001";

            string url = string.Empty;
            string imagName = string.Empty;
            // For qq, asks the platform SDK through checkPlatform whether the weixin client is
            // present; the reply string decides the outcome further down.
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.qq)
            {
                appVersion = PlatformManager.Instance.PlatformSdkResponse.CallForReturnByParam("checkPlatform", "weixin");
                Core.Utils.Logger.Log("installState:" + appVersion);
                url = "http://a.app.qq.com/o/simple.jsp?pkgname=com.example.sharegame";
                imagName = "http://203.0.113.10:8080/config/share/share.jpg";
                content["description"] = Lang.GetValue(MoudleName.activity, "shareContent2", AppManager.Instance.AppSetting.GameName);
                content["url"] = url;
                content["siteUrl"] = url;
                content["image"] = imagName;
            }
            else if (PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi)
            {
                url = AppManager.Instance.RemoteVersion.AppVersion.appUpdateUrl;
                imagName = "http://203.0.113.10:8080/config/share/share.jpg";
                content["description"] = Lang.GetValue(MoudleName.activity, "shareContent2", AppManager.Instance.AppSetting.GameName);
                content["url"] = url;
                content["siteUrl"] = url;
                content["image"] = imagName;
            }
            else
            {
                // For any other SDK type, url and imagName are still empty strings here.
                content["description"] = Lang.GetValue(MoudleName.activity, "shareContent2", AppManager.Instance.AppSetting.GameName);
                content["url"] = url;
                content["siteUrl"] = url;
                content["image"] = imagName;
            }


            // The result callback acts only when the SDK type is not qq. It calls successAction on
            // Success, logs the error code and message and calls failAction on Fail, and only logs
            // on Cancel.
            ShareSDK.shareContent(cn.sharesdk.unity3d.PlatformType.WeChatTimeline, content, delegate(ResponseState state, PlatformType type, Hashtable shareinfo, Hashtable error, bool end)
            {
                if (PlatformConfig.SdkType != PlatformConfig.SDKs.qq)
                {
                    if (state == ResponseState.Success)
                    {
                        Debug.Log("share Success :");
                        if (successAction != null)
                        {
                            successAction();
                        }
                    }
                    else if (state == ResponseState.Fail)
                    {
                        Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
                        if (failAction != null)
                        {
                            failAction();
                        }
                    }
                    else if (state == ResponseState.Cancel)
                    {
                        Debug.Log("cancel !");
                    }
                }
            });

            // For qq and xiaomi, an outcome is also reported right after the share call, based on
            // appVersion and not on the share result.
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.qq || PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi)
            {
                // A reply containing "true" counts as success. Anything else shows the
                // shareFailTip bubble and then calls failAction.
                if (appVersion.Contains("true"))
                {
                    Debug.Log("successAction:");
                    if (successAction != null)
                    {
                        successAction();
                    }
                }
                else
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.activity, "shareFailTip"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                    Debug.Log("failAction:");
                    if (failAction != null)
                    {
                        failAction();
                    }
                }
            }
        }

        /// <summary>
        /// Fills btnWord and progressStr for a condition type and sets isCycle to false before
        /// anything else. It returns true only for GoldExchange and ItemExchange. For an unlisted
        /// type, btnWord and progressStr keep the caller's values and the result is false.
        /// </summary>
        public bool GetConditionType(int destType, ref string btnWord, ref string progressStr, ref bool isCycle)
        {
            bool returnBool = false;
            isCycle = false;
            switch ((ConditionType)destType)
            {
                //toJump
                case ConditionType.PlayerLevel:
                case ConditionType.RaidFinish:
                case ConditionType.ChapterFinish:
                case ConditionType.ArenaRank:
                case ConditionType.BuyItemCount:
                case ConditionType.EquipRefineLevel:
                case ConditionType.ComposeTreasure:
                case ConditionType.HeroFateLevel:
                case ConditionType.SpecialShopBuyCount:
                case ConditionType.SpecialShopRefreshCount:
                case ConditionType.PanjunDamage:
                case ConditionType.PanjunDayExploit:
                case ConditionType.TeamAllEquipStar:
                case ConditionType.TeamAllEquipLevel:
                case ConditionType.TeamAllEquipRefine:
                case ConditionType.TeamAllHeroFate:
                case ConditionType.UniqueRank:
                case ConditionType.UniqueRestCount:
                case ConditionType.UniqueStar:
                case ConditionType.TeamAllTreasureRefine:
                case ConditionType.PlayerPower:
                case ConditionType.PlunderCount:
                case ConditionType.BuyFundReached:
                case ConditionType.BuyFundAndLevlReached:
                case ConditionType.GetHeroByStar:
                    btnWord = Lang.GetValue(MoudleName.activity, "toJump");
                    progressStr = Lang.GetValue(MoudleName.activity, "progress1");
                    break;
                //lingqu
                case ConditionType.LoginGift:
                case ConditionType.ContinuousLogin:
                    // Login conditions show no button text and count as cycling.
                    btnWord = string.Empty;
                    progressStr = Lang.GetValue(MoudleName.activity, "progress1");
                    isCycle = true;
                    break;
                //toRecharge
                case ConditionType.OnceCharge:
                case ConditionType.TotalCharge:
                case ConditionType.TotalCharge2:
                    btnWord = Lang.GetValue(MoudleName.activity, "toRecharge");
                    progressStr = Lang.GetValue(MoudleName.activity, "progress1");
                    break;
                case ConditionType.OnceChargeCycle:
                    btnWord = Lang.GetValue(MoudleName.activity, "toRecharge");
                    progressStr = Lang.GetValue(MoudleName.activity, "progress1");
                    isCycle = true;
                    break;
                //toExchange
                case ConditionType.GoldExchange:
                case ConditionType.ItemExchange:
                    btnWord = Lang.GetValue(MoudleName.activity, "toExchange");
                    progressStr = Lang.GetValue(MoudleName.activity, "progress2");
                    // Exchange conditions are the only ones that return true, and they use the
                    // progress2 text instead of progress1.
                    returnBool = true;
                    isCycle = true;
                    break;
                //toJump
                case ConditionType.SpreadWalfe:
                    btnWord = Lang.GetValue(MoudleName.activity, "toJump");
                    progressStr = Lang.GetValue(MoudleName.activity, "progress3");
                    isCycle = true;
                    break;

            }
            return returnBool;
        }

        /// <summary>
        /// The app's remote version settings are checked first and the selected server second; a
        /// match in either list closes the activity.
        /// </summary>
        public bool IsCloseActivity(int activityType)
        {
            bool closed = false;
            //客户端控制
            string closeString = AppManager.Instance.RemoteVersion.AppVersion.closeActivity;
            if (!string.IsNullOrEmpty(closeString))
            {
                string[] arr = closeString.Split(',');
                // The comma list is split and each token is compared as an exact string. With
                // "3,12", type 12 is closed while type 1 is not, because "1" only appears inside
                // "12".
                closed = arr.Contains(activityType.ToString());
            }
            // 区服控制
            if (!closed)
            {
                // The server list is read only when the app-level list did not already close the
                // activity.
                Config.App.Server server = LoginController.Instance.SelectServer;
                if (!string.IsNullOrEmpty(server.closeActivity))
                {
                    string[] arr = server.closeActivity.Split(',');
                    closed = arr.Contains(activityType.ToString());
                }
            }
            return closed;
        }

        // 横幅“活动”按钮是否显示（服务器下发开启任一活动显示）
        public bool CanShowConsumeBtn()
        {
            // State 1 or 2 counts as open, and one open consume activity is enough to show the
            // button.
            foreach (ConsumeActivityInfoData activityData in ActivityModelLocator.Instance.consumeActivityList)
            {
                if (activityData.state == 1 || activityData.state == 2)
                {
                    return true;
                }
            }

            return false;
        }

        //1.FuncOpenTemlate的funcid 
        //2.ConsumeActivityInfTemplate的activityType
        public bool IsConsumeActivityOpen(int funcId)
        {
            //1.funcId--> activityType 映射
            int activityType = ConvertFuncIdToConsumeActivityType(funcId);
            // A funcId with no mapping turns into activity type 0, so it only matches list entries
            // whose type is 0.
            foreach (ConsumeActivityInfoData activityData in ActivityModelLocator.Instance.consumeActivityList)
            {
                if (activityData.activityType == activityType)
                {
                    if (activityData.state == 1 || activityData.state == 2)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //根据节日活动等级需求 等级限制
        public bool IsConsumeActivityLevelOpen(int funcId)
        {
            // Only the first list entry with the mapped type is used for the level check.
            int activityType = ConvertFuncIdToConsumeActivityType(funcId);
            ConsumeActivityInfoData currentData= null;
            foreach (ConsumeActivityInfoData activityData in ActivityModelLocator.Instance.consumeActivityList)
            {
                if (activityData.activityType == activityType)
                {
                  currentData = activityData;
                  break;
                }
            }
            // With no matching entry the result is false, and no bubble is shown.
            if (currentData == null)
            {
                return false;
            }
            //从model中获得level判断
           int level = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
           // A player below openLevel gets a needLv bubble and false. For example, level 25
           // against openLevel 30 shows the bubble, while level 30 passes.
           if(level>=currentData.openLevel)
            return true;
           else
            BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.consumeActivity, "needLv", currentData.openLevel));
           return false;
        }

        /// <summary>
        /// Only LuckyDice is mapped, to treasureHole; every other funcId gives 0.
        /// </summary>
        private int ConvertFuncIdToConsumeActivityType(int funcId)
        {
            int activityType = 0;
            switch (funcId)
            {

                case (int)FuncType.LuckyDice:
                    {
                        activityType = (int)Moudles.WishingTree.ConsumeActivityType.treasureHole;
                        break;
                    }
            }

            return activityType;
        }
    }
}
