/// <summary>
/// Defines the money type ids 1000, 1002, 1003 and 1004, and maps money type ids onto icon sprite
/// names. Ids below 1000 are matched as bare numbers, while the named constants serve as case
/// labels. Any unmatched id gets a default icon.
/// </summary>
public class MoneyType
{
    /// <summary>
    /// 历练丹
    /// </summary>
    public const int TRAIN_PILL = 1000;

    /// <summary>
    /// 天命
    /// </summary>
    public const int DESTINY = 1002;

    /// <summary>
    /// 战将令
    /// </summary>
    public const int ZHANJIANGLING = 1003;

    /// <summary>
    /// 神将令
    /// </summary>
    public const int SHENJIANGLING = 1004;
    
    public static string GetMoneySpriteName(int type)
    {
        switch (type)
        {
            // Types 1 and 2 share the gold icon. The cases are not in numeric order, so check the
            // whole switch before adding a value, since C# does not allow a duplicate case label.
            case 1:
            case 2:
                return "icon_gold";

            case 3:
                return "icon_silver";

            case 7:
                return "icon_jianghun";

            case 10:
                return "icon_shengwang";

            case 11:
                return "icon_weiming";

            case 12:
                return "icon_zhangong";

            case 4:
                return "icon_chiken";

            case 14:
                return "icon_light";

            case 13:
                return "icon_ztl";

            case 15:
                return "icon_jifen";

            case 9:
                return "icon_shenhun";

            case 22:
                return "icon_apple1";

            case 23:
                return "icon_apple2";

            case 24:
                return "icon_apple3";

            case TRAIN_PILL:
                return "icon_dy";

            case DESTINY:
                return "icon_tm";

            case ZHANJIANGLING:
                return "icon_zhanjiang";

            case SHENJIANGLING:
                return "icon_shenjiang";

            case 25:
                return "icon_dice";

            case 26:
                return "icon_luckydice";

            case 27:
                return "icon_rongyu";
            // Every id without a case, such as 5, 8 or 1001, falls back to "topicon2".
            default:
                //默认使用RMB武将币
               return "topicon2";
        }
    }
}
