namespace Assets.Scripts.Game.UI
{
    /// <summary>
    /// None is 0 and the rest count up by position to scoreWar at 50. Inserting or reordering a
    /// member renumbers every one after it.
    /// </summary>
    public enum MoudleName
    {
        None,//空容器作为根容器
        system,//系统界面
        common,//公用界面
        login,//登陆
        refine,
        battle,
        roleProperties,
        heroWindow,//武将
        sale,//洗髓
        equipWindow,//装备
        treasureWindow,//珍宝
        chatWindow,//聊天
        destinyWindow,//命格
        color,//颜色
        plunder,
        strengthenMaster,//强化大师
        task,//任务
        sign,//签到
        notice,//公告

        prizes,//活动

        shop,//商店
        formation,//布阵界面
        atlas,//图鉴

        mail,// 邮件
        unique,//极武
        arena,//竞技场
        rank,//排行榜
        preLoading,//预加载界面
        raid,//副本
        pub,//酒馆
        panjun,//叛军
        rechargeVip,//充值界面
        lingdi,//领地
        activity,//活动界面
        challenge,//挑战
        bag,//背包
        friend,//好友
        fromway,//获取途径
        faction,//帮派
        honor,
        maintainNotice,//维护公告
        gamealertConfirm,//协议条款提示
        worldboss,//世界boss
        fashion,//时装界面
        factionraid,//帮派副本
        factionWar,//帮派战
        wishTree,//追武英雄
        treasureHole,//铸宝
        consumeActivity,//消费活动
        rotaryTable,//轮盘祈愿
        scoreWar,//跨服积分战
    }
}
