/*
 * Answers questions about rewards and currencies. It looks up reward templates by id, reads how
 * much of a currency the player holds, turns a currency type into a localized display name, and
 * maps a currency type to the role-property id under which the player's amount is stored. It keeps
 * no state of its own: each call reads the reward template from TemplateManager or the player's
 * values from PlayerModelLocator. ShopManager.BuyItem in this document pairs
 * GetCurrencyRoleProperty with GetCurrencyName to check a price and to name the currency the
 * player lacks.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Config;

namespace Assets.Scripts.Game.Manager
{
    public class RewardManager
    {
        /// <summary>
        /// Delegates to SingletonProvider, so callers share whatever instance that provider holds
        /// rather than this class keeping its own static field.
        /// </summary>
        public static RewardManager Instance
        {
            get
            {
                return SingletonProvider<RewardManager>.Instance;
            }
        }

        /// <summary>
        /// Asks SingletonProvider to clear its instance; the next read of Instance goes back
        /// through the provider.
        /// </summary>
        public void Reset()
        { 
            SingletonProvider<RewardManager>.Clear(); 
        }

        /// <summary>
        /// Fetched from TemplateManager on every access rather than cached, so callers see whatever
        /// template that manager currently holds.
        /// </summary>
        public Reward Reward
        {
            get
            {
                return TemplateManager.GetTemplate<Reward>();
            }
        }

        /// <summary>
        /// Returns null when rewardId is not a key of RewardTmpls, because TryGetValue leaves the
        /// out variable at its default; callers must check before use.
        /// </summary>
        public RewardTemplate GetRewardTemplateById(int rewardId)
        {
            RewardTemplate template;
            Reward.RewardTmpls.TryGetValue(rewardId, out template);

            return template;
        }

        /// <summary>
        /// Only the gold and silver types are handled. Both gold types return the same combined
        /// TotalGold, silver reads the CHARACTER_SILVER property, and every other type falls
        /// through and returns 0. For example, asking for Energy yields 0 here even if the player
        /// has energy; for such types use GetCurrencyRoleProperty with
        /// PlayerModelLocator.GetProperty instead.
        /// </summary>
        public int GetCurrencyCount(RewardConstent.CurrencyRewardType currencyRewardType)
        {
            int count = 0;
            switch (currencyRewardType)
            {
                case RewardConstent.CurrencyRewardType.GivenCoins:
                case RewardConstent.CurrencyRewardType.ChargeCoins:
                    count = PlayerModelLocator.Singleton.TotalGold;
                    break;
                case RewardConstent.CurrencyRewardType.Siliver:
                    count = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER);
                    break;
            }

            return count;
        }

        /// <summary>
        /// Names come from the roleProperties language module except for the three apple types,
        /// which use the wishTree module. Both gold types share the one gold name. Types without a
        /// case, such as EliteRaidStar, return an empty string, so a caller building a message gets
        /// a blank name rather than an error.
        /// </summary>
        public string GetCurrencyName(RewardConstent.CurrencyRewardType currencyRewardType)
        {
            switch (currencyRewardType)
            {
                case RewardConstent.CurrencyRewardType.GivenCoins:
                case RewardConstent.CurrencyRewardType.ChargeCoins:
                    return Lang.GetValue(MoudleName.roleProperties, "gold");
                case RewardConstent.CurrencyRewardType.Siliver:
                    return Lang.GetValue(MoudleName.roleProperties, "silver");
                case RewardConstent.CurrencyRewardType.Energy:
                    return Lang.GetValue(MoudleName.roleProperties, "energy");
                case RewardConstent.CurrencyRewardType.SpecialToken:
                    return Lang.GetValue(MoudleName.roleProperties, "specialToken");
                case RewardConstent.CurrencyRewardType.Coupon:
                    return Lang.GetValue(MoudleName.roleProperties, "coupon");
                case RewardConstent.CurrencyRewardType.HeroSprit:
                    return Lang.GetValue(MoudleName.roleProperties, "jianghun");
                case RewardConstent.CurrencyRewardType.RaidStar:
                    return Lang.GetValue(MoudleName.roleProperties, "raidStar");
                case RewardConstent.CurrencyRewardType.Shenghun:
                    return Lang.GetValue(MoudleName.roleProperties, "shenhun");
                case RewardConstent.CurrencyRewardType.Reputation:
                    return Lang.GetValue(MoudleName.roleProperties, "shengwang");
                case RewardConstent.CurrencyRewardType.Prestige:
                    return Lang.GetValue(MoudleName.roleProperties, "weiming");
                case RewardConstent.CurrencyRewardType.Feat:
                    return Lang.GetValue(MoudleName.roleProperties, "zhangong");
                case RewardConstent.CurrencyRewardType.AtkFlag:
                    return Lang.GetValue(MoudleName.roleProperties, "zhengtaoling");
                case RewardConstent.CurrencyRewardType.Stamina:
                    return Lang.GetValue(MoudleName.roleProperties, "endurance");
                case RewardConstent.CurrencyRewardType.Score:
                    return Lang.GetValue(MoudleName.roleProperties, "score");
                case RewardConstent.CurrencyRewardType.AppleRed:
                    return Lang.GetValue(MoudleName.wishTree, "redApple");
                case RewardConstent.CurrencyRewardType.AppleYellow:
                    return Lang.GetValue(MoudleName.wishTree, "yellowApple");
                case RewardConstent.CurrencyRewardType.AppleBlue:
                    return Lang.GetValue(MoudleName.wishTree, "blueApple");
                case RewardConstent.CurrencyRewardType.Dice:
                    return Lang.GetValue(MoudleName.roleProperties, "normalDice");
                case RewardConstent.CurrencyRewardType.LuckyDice:
                    return Lang.GetValue(MoudleName.roleProperties, "luckyDice");
                case RewardConstent.CurrencyRewardType.Medal:
                    return Lang.GetValue(MoudleName.roleProperties, "medal");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The returned id is meant for PlayerModelLocator.GetProperty. Enum names and property
        /// names do not line up one to one: Prestige maps to CHARACTER_HONOUR, Reputation to
        /// CHARACTER_PRESTIGE, and Score to CHARACTER_HONOR, so follow this table rather than the
        /// names. Unlike GetCurrencyCount, the two gold types map to separate gift and charge
        /// properties here.
        /// </summary>
        public int GetCurrencyRoleProperty(RewardConstent.CurrencyRewardType type)
        {
            switch (type)
            {
                case RewardConstent.CurrencyRewardType.GivenCoins:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GOLDOFGIFT;
                case RewardConstent.CurrencyRewardType.ChargeCoins:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GOLDOFCHARGE;
                case RewardConstent.CurrencyRewardType.Siliver:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER;
                case RewardConstent.CurrencyRewardType.Energy:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY;
                // SpecialToken is stored under the SPECIALTOKEN property.
                case RewardConstent.CurrencyRewardType.SpecialToken:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SPECIALTOKEN;
                case RewardConstent.CurrencyRewardType.Coupon:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_COUPON;
                case RewardConstent.CurrencyRewardType.HeroSprit:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_JIANG_SPIRIT;
                case RewardConstent.CurrencyRewardType.Shenghun:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SHEN_SPIRIT;
                case RewardConstent.CurrencyRewardType.RaidStar:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_RAID_STAR;
                case RewardConstent.CurrencyRewardType.Prestige:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOUR;
                case RewardConstent.CurrencyRewardType.Reputation:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_PRESTIGE;
                case RewardConstent.CurrencyRewardType.Feat:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_FEAT;
                case RewardConstent.CurrencyRewardType.AtkFlag:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ATTACK_FLAG;
                case RewardConstent.CurrencyRewardType.Stamina:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENDURANCE;
                case RewardConstent.CurrencyRewardType.Score:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_HONOR;
                case RewardConstent.CurrencyRewardType.EliteRaidStar:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ELITE_STAR;
                case RewardConstent.CurrencyRewardType.Medal:
                    return Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_CROSS_MEDAL;
                // Types with no case, such as the three apples, Dice and LuckyDice, return -1 as a
                // not-found marker.
                default:
                    return -1;
            }
        }
    }
}
