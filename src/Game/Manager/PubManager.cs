/*
 * Holds the state and configuration lookups behind the hero draw screen, and sends the draw
 * request for each draw type. Lottery templates come from TemplateManager on each access. The two
 * fixed-type templates and the sorted country list are cached after their first successful lookup.
 * SendCallMsg reads the public counters, CurrentlotteryId, zhenyingCountry and the timer clocks
 * named by the static ids. From them it decides whether a draw is free, needs a gold confirmation
 * or can be sent at once. The free flags raise their callbacks on every set, so listeners can
 * update the mark icon.
 */
using Assets.Scripts.Game.Template.Lottery;
using System.Collections.Generic;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.Data;
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Constant;
/// <summary>
/// 抽卡界面
/// </summary>
namespace Assets.Scripts.Game.Manager
{
    class PubManager
    {
        #region 构造/初始化/重写
  
        /// <summary>
        /// Invoked with the new flag value whenever isZhanjiangFree or isShenjiangFree is assigned.
        /// </summary>
        public delegate void OnPubMarkIconStateChange(bool state);
    
        public OnPubMarkIconStateChange onZhanjiangMarkStateChange;
        public OnPubMarkIconStateChange onShenjiangMarkStateChange;

        LotteryTemplate _zhanjiangTemplate;
        LotteryTemplate _shenjiangTemplate;
        List<LotteryCountryTemplate> lotteryCountryTemplates;
        private static PubManager instance;
        /// <summary>
        /// 当前显示的抽将类型
        /// </summary>
        public CallType CurrenCallType = CallType.zhanjiang;
        /// <summary>
        /// 当前显示的抽将ID
        /// </summary>
        public int CurrentlotteryId = 1;
        /// <summary>
        /// 战将免费剩余次数
        /// </summary>
        public int zhanjiangLeftTimes = 0;
        /// <summary>
        /// 5星武将必出 剩余次数
        /// </summary>
        public int get5StarHeroRestTimes = 0;
        /// <summary>
        /// 阵营抽奖免费剩余次数
        /// </summary>
        public int zhenyingLeftTimes = 0;
        /// <summary>
        /// 阵营抽奖当前阵营
        /// </summary>
        public int zhenyingCountry = 0;
        /// <summary>
        /// 阵营抽将免费次数
        /// </summary>
        public int countryLotteryFreeTimes = 0;

        bool _isZhanjiangFree = false;
        bool _isShenjiangFree = false;

        /// <summary>
        /// These ids are looked up in TimerManager; a clock that is missing or not running is a
        /// condition for a free draw in SendCallMsg.
        /// </summary>
        public static string zhanjClockId = "pub_zhan_call_clock";//战将免费时钟
        public static string shenClockId = "pub_shen_call_clock"; //神将免费时钟
        public static string zhenClockId = "pub_zhen_call_clock"; //阵营抽奖时钟
  
        public static PubManager Singleton
        {
            // Creates the instance on first access. Reset clears it, so the next access builds one
            // with default fields and empty caches.
            get { return PubManager.instance != null ? PubManager.instance : PubManager.instance = new PubManager(); }
        }
        public void Reset()
        {
            instance = null;
        }
        private Lottery lottery
        {
            get
            {
                // Fetched from TemplateManager on every use instead of being stored.
                return TemplateManager.GetTemplate<Lottery>();
            }
        }
        /// <summary>
        /// 获取战将抽取模型
        /// </summary>
        /// <returns></returns>
        public LotteryTemplate zhanjiangTemplate
        {
            get
            {

                // Only a non-null result is cached, so a missing template is searched for again on
                // the next access. Once cached, it is dropped only when Reset discards the
                // instance.
                if (_zhanjiangTemplate == null)
                {
                    _zhanjiangTemplate = GetLotteryTemplate(CallType.zhanjiang);
                }
                return _zhanjiangTemplate;
            }
        }
        /// <summary>
        /// 获取神将抽取模型
        /// </summary>
        /// <returns></returns>
        public LotteryTemplate shenjiangTemplate
        {
            get
            {

                if (_shenjiangTemplate == null)
                {
                    _shenjiangTemplate = GetLotteryTemplate(CallType.shenjiang);
                }
                return _shenjiangTemplate;
            }
        }
        /// <summary>
        /// 获取对应抽卡类型的模板
        /// </summary>
        /// <param name="callType"></param>
        /// <returns></returns>
        public LotteryTemplate GetLotteryTemplate(CallType callType)
        {
            int callTypeId = (int)callType;
            // Returns the first template whose LotteryType equals the enum's number, in the
            // enumeration order of LotteryTmpls.Values, or null if none matches.
            foreach (LotteryTemplate template in lottery.LotteryTmpls.Values)
            {
                if (template.LotteryType == callTypeId)
                    return template;
            }
            return null;
        }

        /// <summary>
        /// 获取对应抽卡id的模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public LotteryTemplate GetLotteryTemplate(int id)
        {
            // Returns null for an unknown id instead of indexing the table.
            if (lottery.LotteryTmpls.ContainsKey(id))
            {
                return lottery.LotteryTmpls[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据阵营获取模板
        /// </summary>
        /// <param name="country"></param>
        /// <returns></returns>
        public LotteryCountryTemplate GetLotteryCountryTemplate(int country)
        {
            // Same null-on-missing lookup, keyed by the country value.
            if (lottery.CountryTmpls.ContainsKey(country))
            {
                return lottery.CountryTmpls[country];
            }
            else
                return null;
        }

        /// <summary>
        /// 所有阵营抽奖展示id
        /// </summary>
        public List<LotteryCountryTemplate> LotteryCountryTemplates
        {
            get
            {
                if (lotteryCountryTemplates == null)
                {
                    // Copied and sorted by Order only once, so later changes to CountryTmpls are
                    // not picked up until Reset discards the instance.
                    lotteryCountryTemplates = new List<LotteryCountryTemplate>(lottery.CountryTmpls.Values);
                    lotteryCountryTemplates.Sort(Sort);
                }

                return lotteryCountryTemplates;
            }
        }

        /// <summary>
        /// 获取对应出卡站位置的模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DisplayTemplate GetDisplayTemplate(int displayerId)
        {
            if (lottery.DisTmpls.ContainsKey(displayerId))
            {
                return lottery.DisTmpls[displayerId];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 抽将基础配置参数
        /// </summary>
        /// <returns></returns>
        public LotteryBaseTemplate GetLotteryBaseTemplate
        {
            get 
            {
                // Copies all values and takes the first in enumeration order. An empty table makes
                // the list index throw ArgumentOutOfRangeException.
                var temp = new List<LotteryBaseTemplate>(lottery.BaseTmpls.Values);
                return temp[0];
            }
        }


        //玩家是否有免费次数，如果有，那么将Lottery按钮显示角标
        public bool isZhanjiangFree
        {
            get
            {
                return _isZhanjiangFree;
            }
            set
            {
                // The callback fires on every assignment, even when the value is unchanged.
                _isZhanjiangFree = value;
                if (onZhanjiangMarkStateChange != null)
                    onZhanjiangMarkStateChange(_isZhanjiangFree);
            }
        }
        //玩家是否有免费次数，如果有，那么将Lottery按钮显示角标
        public bool isShenjiangFree
        {
            get
            {
                return _isShenjiangFree;
            }
            set
            {
                _isShenjiangFree = value;
                if (onShenjiangMarkStateChange != null)
                    onShenjiangMarkStateChange(_isShenjiangFree);
            }
        }
     

        /// <summary>
        /// 根据阵营获取阵营名字
        /// </summary>
        /// <param name="country"></param>
        /// <returns></returns>
        public string GetZhenyingCallName(int country)
        {
            string callName=string.Empty;
            // Country values matching none of the four cases return an empty string.
            switch (country)
            {
                case CountryType.COUNTRY_WEI:
                    callName = Lang.GetValue(MoudleName.pub,"weiCountryCall");
                    break;
                case CountryType.COUNTRY_SHU:
                    callName = Lang.GetValue(MoudleName.pub,"shuCountryCall");
                    break;
                case CountryType.COUNTRY_WU:
                    callName = Lang.GetValue(MoudleName.pub,"wuCountryCall");
                    break;
                case CountryType.COUNTRY_QUN:
                    callName = Lang.GetValue(MoudleName.pub,"qunCountryCall");
                    break;
            }
            return callName;
        }

        public string GetZhenyingTitleSpriteName(int country)
        {
            string spriteName=string.Empty;
            // Same country mapping as GetZhenyingCallName; unmatched values return an empty sprite
            // name.
            switch (country)
            {
                case CountryType.COUNTRY_WEI:
                    spriteName = "title_wei";
                    break;
                case CountryType.COUNTRY_SHU:
                    spriteName = "title_shu";
                    break;
                case CountryType.COUNTRY_WU:
                    spriteName = "title_wu";
                    break;
                case CountryType.COUNTRY_QUN:
                    spriteName = "title_group";
                    break;
            }
            return spriteName;
        }
        #endregion
        #region 发送招将消息

        /// <summary>
        /// 发送抽将消息
        /// </summary>
        /// <param name="callType">抽将类型</param>
        /// <param name="callCount">抽将次数:1为一次,其他为十次</param>
        /// <param name="JxSendCompleted">阵营抽将消息发送后的回调</param>
        public void SendCallMsg(CallType callType, int callCount = 1, Action JxSendCompleted = null)
        {
            // The HeroAction sent with CurrentlotteryId is fromZhandui for a free single draw,
            // fromZhujemian for a paid single draw and tenTimes for ten draws. Paid shenjiang and
            // zhenying draws may first open a gold confirmation, and then the message is sent only
            // from its OK action. CallType.mingjiang matches no case and sends nothing.
            TimerClock zhanjiangTimer;
            bool isFree = false;
            switch (callType)
            {
                //战将
                case CallType.zhanjiang:
                    zhanjiangTimer = TimerManager.Instance.Get(zhanjClockId);
                
                    // A draw is free only when free draws remain and the zhanjiang clock is
                    // missing or stopped. For example, 2 remaining draws with a running clock
                    // still give a paid draw.
                    if ((zhanjiangLeftTimes != 0) && (zhanjiangTimer == null || !zhanjiangTimer.IsRunning))
                    {
                        isFree = true;
                    }
                    if (callCount == 1)
                    {
                        if(isFree)//按时钟是否发送消息
                        {
                            LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.fromZhandui);
                        }
                        else
                        {
                            LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.fromZhujemian);
                        }
                    }
                    else
                    {
                        // Ten zhanjiang draws are sent at once, with no gold confirmation.
                        LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.tenTimes);
                    }
                    break;
                //神将
                case CallType.shenjiang:
                    TimerClock shenjiangTimer = TimerManager.Instance.Get(shenClockId);
                    // There is no remaining-count check here: a missing or stopped shenjiang clock
                    // alone makes the single draw free.
                    if ((shenjiangTimer==null||!shenjiangTimer.IsRunning))
                    {
                        isFree = true;
                    }
                    // Counts the normal items matching the shenjiang template's CostItemId. The
                    // count decides between sending directly and asking for gold.
                    int itemCount = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);

                    if (callCount == 1)
                    {
                        if (isFree)
                        {
                            LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.fromZhandui);
                        }
                        else
                        {
                            // With no items, the paid draw shows CostGold in a confirmation and
                            // sends only when confirmed. With at least one item it is sent
                            // directly.
                            if (itemCount <= 0)
                            {

                                int cost =shenjiangTemplate.CostGold;
                                GameUtils.CostGoldConfirmDelegate okAction = delegate()
                                {
                                    LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.fromZhujemian);
                                };
                                int extraGife = cost;
                                string des = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowpubDes"), extraGife);
                                string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowpubTitle");
                                GameUtils.CostGoldConfirm(des,title,okAction);
                            }
                            else
                            {
                                LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.fromZhujemian);
                            }
                        }
                    }
                    else
                    {
      
                        // Fewer than 10 items means the ten draw is offered for TenCostGold. For
                        // example, 7 items still open the prompt, while 10 or more send straight
                        // away.
                        if (itemCount < 10)
                        {
                            int cost = shenjiangTemplate.TenCostGold;
                            GameUtils.CostGoldConfirmDelegate okAction = delegate()
                            {
                                LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.tenTimes);
                            };
                            int extraGife = cost;
                            string des = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowpubDes"), extraGife);
                            string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowpubTitle");
                            GameUtils.CostGoldConfirm(des, title, okAction);
                        }
                        else
                        {
      
                            LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.tenTimes);
                        }
                    }


                    break;
                case CallType.zhenying:
                    // Prices come from the lottery template that the current country's template
                    // points to through LotteryId.
                    LotteryCountryTemplate zhenyingTempplate = Singleton.GetLotteryCountryTemplate(Singleton.zhenyingCountry);
                    LotteryTemplate lt = Singleton.GetLotteryTemplate(zhenyingTempplate.LotteryId);
                    if (callCount == 1)//一次
                    {
                        // When countryLotteryFreeTimes is above 0 the single draw is free and
                        // JxSendCompleted runs right after sending. On a paid draw the callback
                        // runs only inside the confirmation's OK action.
                        isFree = countryLotteryFreeTimes > 0;
                        if (isFree)
                        {
                            LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.fromZhandui);
                            if (JxSendCompleted != null)
                                JxSendCompleted();
                        }
                        else
                        {
                                int cost =lt.CostGold;
                                GameUtils.CostGoldConfirmDelegate okAction = delegate()
                                {
                                    LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.fromZhujemian);
                                    if (JxSendCompleted != null)
                                        JxSendCompleted();
                                };
                                int extraGife = cost;
                                string des = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowpubDes"), extraGife);
                                string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowpubTitle");
                                GameUtils.CostGoldConfirm(des, title, okAction);
                                
                        }
                    }
                    else
                    {
                        // Ten zhenying draws always go through the TenCostGold confirmation,
                        // whatever the free count.
                        int cost = lt.TenCostGold;
                        GameUtils.CostGoldConfirmDelegate okAction = delegate()
                        {
                            LotteryCGMessage.CG_LOTTERY_CHOOSE(CurrentlotteryId, (int)HeroAction.tenTimes);
                            if (JxSendCompleted != null)
                                JxSendCompleted();
                        };
                        int extraGife = cost;
                        string des = string.Format(Lang.GetValue(MoudleName.gamealertConfirm, "windowpubDes"), extraGife);
                        string title = Lang.GetValue(MoudleName.gamealertConfirm, "windowpubTitle");
                        GameUtils.CostGoldConfirm(des, title, okAction);
                    }
                    break;

            }
        }

     



        /// <summary>
        /// 阵营显示抽将展示sortid排序
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        private int Sort(LotteryCountryTemplate left, LotteryCountryTemplate right)
        {
            // Ascending by Order; used to sort the cached country list.
            int leftCount = left.Order;
            int rightCount = right.Order;
            if (leftCount < rightCount)
            {
                return -1;
            }
            else if (leftCount > rightCount)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion
        #region 阵营抽将武将展示
        /// <summary>
        /// 根据阵营过滤返回的英雄
        /// </summary>
        /// <param name="heroIds">抽到的英雄</param>
        /// <param name="country">当前阵营</param>
        /// <returns></returns>
        public List<HeroTemplate> GetHerosByCountry(List<int> heroIds,int country)
        {
            // Keeps the input order and any duplicates, skipping ids with no hero template and
            // heroes from other countries. For example, the ids of a Wei hero, a Shu hero and an
            // unknown hero, with country Wei, return just the Wei hero.
            List<HeroTemplate> tempHeroTemplates = new List<HeroTemplate>();
            foreach (int heroId in heroIds)
            {
                HeroTemplate ht = HeroManager.Singleton.GetHeroTemplate(heroId);
                if (ht!=null&&ht.Country == country)
                {
                    tempHeroTemplates.Add(ht);
                }
            }
            return tempHeroTemplates;
        }
       
        #endregion

        /// <summary>
        /// GetLotteryTemplate(CallType) compares these numbers with LotteryType, so they must match
        /// the type values in the lottery data.
        /// </summary>
        public enum CallType
        {
            zhanjiang = 1,
            mingjiang = 2,
            shenjiang = 3,
            zhenying = 4,
        }
    }
}
