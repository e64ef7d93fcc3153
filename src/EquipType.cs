/*
 * Holds integer subtype codes for four equipment slots and two treasure kinds, and maps subtypes
 * and star grades onto localized names, label sprites and background sprites.
 */
using Assets.Scripts.Game.UI;

public class EquipType
{
    public const int EQUIP_WEAPON = 1;

    public const int EQUIP_HELMET = 2;

    public const int EQUIP_CLOTHES = 3;

    public const int EQUIP_NECKLACE = 4;

    public const int TREASURE_ATK = 5;

    public const int TREASURE_DEF = 6;

    /// <summary>
    /// Slots 1 to 4 read their names from the equipment window's language module, and treasure
    /// kinds 5 and 6 from the treasure window's; any other subtype yields an empty string.
    /// </summary>
    public static string GetEquipNameBySubType(int subType)
    {
        switch (subType)
        {
            case EQUIP_WEAPON:
                return Lang.GetValue(MoudleName.equipWindow, "weapon");
            case EQUIP_HELMET:
                return Lang.GetValue(MoudleName.equipWindow, "helmet");
            case EQUIP_CLOTHES:
                return Lang.GetValue(MoudleName.equipWindow, "clothes");
            case EQUIP_NECKLACE:
                return Lang.GetValue(MoudleName.equipWindow, "necklace");
            case TREASURE_ATK:
                return Lang.GetValue(MoudleName.treasureWindow, "atkType");
            case TREASURE_DEF:
                return Lang.GetValue(MoudleName.treasureWindow, "defType");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Uses the same star order as ColorType.GetHeroTextColorByStar (6 gold, 7 red), but each
    /// sprite name carries a "2" suffix; unknown stars give an empty string.
    /// </summary>
    public static string GetEquipColorByStar(int star)
    {
        switch (star)
        {
            case 1:
                return "label_w2";
            case 2:
                return "label_g2";
            case 3:
                return "label_b2";
            case 4:
                return "label_p2";
            case 5:
                return "label_o2";
            case 7:
                return "label_r2";
            case 6:
                return "label_gold2";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns the background sprite for each star; stars outside 1 to 7 give an empty string.
    /// </summary>
    public static string GetEquipEffectByStar(int star)
    {
        switch (star)
        {
            case 1:
                return "bg_white";
            case 2:
                return "bg_green";
            case 3:
                return "bg_blue";
            case 4:
                return "bg_purple";
            case 5:
                return "bg_orange";
            case 7:
                return "bg_red";
            case 6:
                return "bg_gold";
            default:
                return string.Empty;
        }
    }
}
