/*
 * Turns integer attribute keys in the 300s into display text. GetNameByKey fetches a localized
 * name through Lang.GetValue under MoudleName.roleProperties, GetBuffTypeStr picks a seal name,
 * and the GetAttrValue overloads format a number with an optional plus sign and percent. The
 * amend-key methods accept a bare key, a key followed by '+', or a key followed by '%'; they parse
 * the digits before the separator with int.Parse and pass the key to those helpers, where the '%'
 * form selects percent formatting. Every method is static, and none keeps state between calls.
 */
using Assets.Scripts.Game.UI;
using System;

namespace Assets.Scripts.Game.Constant
{
    class PropertiesType
    {
        public PropertiesType()
        {
        }

        // 属性的名称
        public static string GetNameByKey(int key)
        {
            // Keys with no case, such as 315, 320 or 321, fall to the default branch and come back
            // as their digits, so 315 gives "315".
            switch (key)
            {
                case 301:
                    return Lang.GetValue(MoudleName.roleProperties, "hp");
                case 302:
                    return Lang.GetValue(MoudleName.roleProperties, "atk");
                case 303:
                    return Lang.GetValue(MoudleName.roleProperties, "phyAtk");
                case 304:
                    return Lang.GetValue(MoudleName.roleProperties, "phyDef");
                case 305:
                    return Lang.GetValue(MoudleName.roleProperties, "magicAtk");
                case 306:
                    return Lang.GetValue(MoudleName.roleProperties, "magicDef");
                case 307:
                    return Lang.GetValue(MoudleName.roleProperties, "anger");
                // 暴击率
                case 308:
                    return Lang.GetValue(MoudleName.roleProperties, "baojiRate");
                case 310:
                    return Lang.GetValue(MoudleName.roleProperties, "counterBaoJRate");
                case 311:
                    return Lang.GetValue(MoudleName.roleProperties, "hitRate");
                case 312:
                    return Lang.GetValue(MoudleName.roleProperties, "dodgeRate");
                case 313:
                    return Lang.GetValue(MoudleName.roleProperties, "blockRate");
                case 314:
                    return Lang.GetValue(MoudleName.roleProperties, "pjRate");
                case 322:
                    return Lang.GetValue(MoudleName.roleProperties, "cureRate");
                case 323:
                    return Lang.GetValue(MoudleName.roleProperties, "beCureRate");
                // Key 309 looks up the same beCureRate entry as 323, so both keys show the same
                // name.
                case 309:
                    return Lang.GetValue(MoudleName.roleProperties, "beCureRate");
                case 316:
                    return Lang.GetValue(MoudleName.roleProperties, "finalDamage");
                case 317:
                    return Lang.GetValue(MoudleName.roleProperties, "finalAvoidDamage");
                case 318:
                    return Lang.GetValue(MoudleName.roleProperties, "finalDamageRate");
                case 319:
                    return Lang.GetValue(MoudleName.roleProperties, "finalAvoidDamageRate");
                case 300:
                    return Lang.GetValue(MoudleName.roleProperties, "exp");
                default:
                    return key.ToString();
            }
        }

        // 获取属性的状态
        public static string GetBuffTypeStr(int key)
        {
            // Keys without a case leave name empty, so callers receive string.Empty for anything
            // other than 301, 308, 310, 311, 312 and 316 to 319.
            string name = string.Empty;
            switch (key)
            {
                case 301:
                    name = "seal_xue";
                    break;
                // Paired keys share one seal: 316 and 318 both give seal_shang, and 317 and 319
                // both give seal_mian.
                case 316:
                case 318:
                    name = "seal_shang";
                    break;
                case 317:
                case 319:
                    name = "seal_mian";
                    break;
                case 312:
                    name = "seal_shan";
                    break;
                case 308:
                    name = "seal_bao";
                    break;
                case 311:
                    name = "seal_ming";
                    break;
                case 310:
                    name = "seal_kang";
                    break;
            }
            return name;
        }

        // 要显示%号的属性key
        public static string GetAttrValue(int key, bool isPercent, double value, bool isSymbol = true)
        {
            // The sign is placed into the format string, so with isSymbol false positive values
            // are printed without any sign.
            string symbol = isSymbol ? "+" : string.Empty;
            switch(key)
            {
                // These rate keys are treated as fractions and always scaled by 100, whatever
                // isPercent says, so 0.125 becomes "+12.5%". ToString("0.0") rounds to one decimal
                // and uses the current culture's decimal separator.
                case 308:
                case 309:
                case 310:
                case 311:
                case 312:
                case 313:
                case 314:
                case 318:
                case 319:
                    return string.Format(symbol + "{0}%", (value * 100d).ToString("0.0"));
                default:
                    // For other keys, isPercent divides the value by 100, so 1500 gives "+15.0%".
                    // Otherwise the cast to int drops the fraction toward zero, so 12.9 gives
                    // "+12".
                    if (isPercent)
                    {
                        return string.Format(symbol + "{0}%", (value / 100d).ToString("0.0"));
                    }
                    else
                    {
                        return string.Format(symbol + "{0}", ((int)value));
                    }
            }
        }

        public static string GetBuffAttrValue(int key, double value)
        {
            // The value is printed with default double formatting and no scaling, so 5 gives "+5%"
            // and 0.5 gives "+0.5%". The plus sign is always present.
            return string.Format("+{0}%", value.ToString());
        }

        // 是否要有符号
        public static string GetAttrValue(int key, double value, bool isSymbol = true)
        {
            // A negative value is the signal for percent mode. For example, -1500 is flipped to
            // 1500 and, for a key outside the rate list such as 301, shown as "+15.0%". Zero and
            // positive values go down the whole-number path.
            bool isPercent = false;
            if (value < 0)
            {
                isPercent = true;
                value = value * (-1);
            }
            return GetAttrValue(key, isPercent, value, isSymbol);
        }

        //根据修炼的key获得属性
        public static string GetNameByAmendKey(string amendKey)
        {
            string content = string.Empty;
            // The '+' test runs first, so a key containing both separators is treated as the '+'
            // form. The text before the first separator must parse as an integer, or int.Parse
            // throws FormatException; "+5", for instance, leaves an empty first part. A null
            // amendKey fails at IndexOf.
            if (amendKey.IndexOf('+') != -1)
            {
                string[] str = amendKey.Split('+');
                content = GetNameByKey(int.Parse(str[0])); ;
            }
            else if (amendKey.IndexOf('%') != -1)
            {
                string[] str = amendKey.Split('%');
                content = GetNameByKey(int.Parse(str[0])); ;
            }
            else
            {
                content = GetNameByKey(int.Parse(amendKey));
            }
            return content;
        }

        //根据修炼的key获得属性
        public static int GetKeyByAmendKey(string amendKey)
        {
            // Same parsing rules as GetNameByAmendKey, but the number itself is returned, so
            // "302%" and "302+" both give 302.
            int key = 0;
            if (amendKey.IndexOf('+') != -1)
            {
                string[] str = amendKey.Split('+');
                key = int.Parse(str[0]);
            }
            else if (amendKey.IndexOf('%') != -1)
            {
                string[] str = amendKey.Split('%');
                key = int.Parse(str[0]);
            }
            else
            {
                key = int.Parse(amendKey);
            }
            return key;
        } 

        //根据修炼的key获得属性
        public static string GetValueByAmendKey(string amendKey, double amendValue)
        {
            string content = string.Empty;
            int key = 0;
            // The separator decides the format: "301%" with 1500 yields "+15.0%", while "301+" or
            // a plain "301" with 1500 yields "+1500". Rate keys such as 308 are scaled by 100
            // whichever form is used.
            if (amendKey.IndexOf('+') != -1)
            {
                string[] str = amendKey.Split('+');
                key = int.Parse(str[0]);
                content = GetAttrValue(key, false, amendValue);
            }
            else if (amendKey.IndexOf('%') != -1)
            {
                string[] str = amendKey.Split('%');
                key = int.Parse(str[0]);
                content = GetAttrValue(key, true, amendValue);
            }
            else
            {
                key = int.Parse(amendKey);
                content=GetAttrValue(key, false, amendValue);
            }
            return content;
        }

        //根据修炼的key获得属性和值
        public static string GetContentByAmendKey(string amendKey, double amendValue)
        {
            string content = string.Empty;
            int key = 0;
            if (amendKey.IndexOf('+') != -1)
            {
                string[] str = amendKey.Split('+');
                key = int.Parse(str[0]);
                // The name and the value are joined with no space between them, so the localized
                // name for 302 is immediately followed by "+120".
                content = GetNameByKey(key) + GetAttrValue(key, false, amendValue);
            }
            else if (amendKey.IndexOf('%') != -1)
            {
                string[] str = amendKey.Split('%');
                key = int.Parse(str[0]);
                content = GetNameByKey(key) + GetAttrValue(key, true, amendValue);
            }
            else
            {
                key = int.Parse(amendKey);
                content=GetNameByKey(key) + GetAttrValue(key, false, amendValue);
            }
            return content;
        }
    }
}
