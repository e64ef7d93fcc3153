/*
 * Resolves a reward, given as a type, template id and amount, into what a reward tile shows: name,
 * icon path or money sprite name, star value, fragment flag, compose count, held count and
 * description. All work happens once in the constructor, which switches on the type and queries
 * the hero, item, plunder, fashion, reward and player managers; the properties only return the
 * stored results. A type with no case, or a case whose template lookup returns null, keeps the
 * defaults set at the start.
 */
namespace Assets.Scripts.Game.Moudles.Reward
{
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Template.Hero;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;

    internal class RewardData
    {
        private string mName;
        private string mSource;
        private string mMoney;
        private int mCount;
        private int mNeedCount;
        private int mStar;
        private bool mIsfrag;
        private int mHaveCount;
        private string mDesc;
        private int mId;

        /// <summary>
        /// Defaults come first so a failed lookup still yields empty strings, star 8, no fragment
        /// flag and a held count of 0; NeedCount is written only by the hero and equip fragment
        /// cases and otherwise stays 0.
        /// </summary>
        public RewardData(RewardConstent.RewardType type, int id, int count)
        {
            this.mName = string.Empty;
            this.mSource = string.Empty;
            this.mMoney = string.Empty;
            this.mCount = count;
            this.mId = id;
            this.mStar = 8;
            this.mIsfrag = false;
            this.mHaveCount = 0;
            this.mDesc = string.Empty;
            switch (type)
            {
                case RewardConstent.RewardType.Hero:
                case RewardConstent.RewardType.HeroFragmet:
                {
                    // Hero and hero fragment share one template lookup; only the name, NeedCount,
                    // IsFrag and the held count differ between them.
                    HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(id);
                    if (template != null)
                    {
                        this.mSource = ResourcePath.GetCharHead(template.Icon.ToString());
                        this.mName = template.Name;
                        if (type == RewardConstent.RewardType.HeroFragmet)
                        {
                            // The fragment name is the hero name passed through the common
                            // "fragText" format, and the held count is the player's fragment count
                            // rather than the number of heroes owned.
                            this.mName = Lang.GetValue(MoudleName.common, "fragText", new object[] { this.mName });
                            this.mNeedCount = template.ComposeCount;
                            this.mIsfrag = true;
                            this.mHaveCount = HeroManager.Singleton.GetHeroSpriteCountByTempId(template.Id);
                        }
                        else
                        {
                            this.mHaveCount = HeroManager.Singleton.GetHeroCountByTempleId(template.Id);
                        }
                        this.mStar = template.Star;
                        this.mDesc = template.Desc;
                    }
                    break;
                }
                case RewardConstent.RewardType.Item:
                    // Items take each value from its own manager lookup by template id rather than
                    // from one template object; the held count uses the item type the manager
                    // reports for that id.
                    this.mSource = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(id));
                    this.mName = ItemManager.Singleton.GetItemNameByTempId(id);
                    this.mStar = ItemManager.Singleton.GetItemStarByTempId(id);
                    this.mHaveCount = ItemManager.Singleton.GetItemCountByTemplateId(id, ItemManager.Singleton.GetItemTypeByTemplateId(id));
                    this.mDesc = ItemManager.Singleton.GetItemDescByTempId(id);
                    break;

                case RewardConstent.RewardType.ItemFragment:
                {
                    EquipItemTemplate template3 = ItemManager.Singleton.GetEquipItemTemplateById(id);
                    if (template3 != null)
                    {
                        this.mSource = ResourcePath.GetItemImage(template3.IconId.ToString());
                        // Equip fragments take their name from the equip template through
                        // "fragText", their NeedCount from ComposeNeedCount and their held count
                        // from the equip chip count.
                        this.mName = Lang.GetValue(MoudleName.common, "fragText", new object[] { template3.Name });
                        this.mIsfrag = true;
                        this.mNeedCount = template3.ComposeNeedCount;
                        this.mStar = template3.Star;
                        this.mHaveCount = ItemManager.Singleton.GetEquipChipCountByTemplateId(id);
                        this.mDesc = template3.Desc;
                    }
                    break;
                }
                case RewardConstent.RewardType.TreasureFragment:
                {
                    TreasureDebrisTemplate treasureDebrisTemplate = ItemManager.Singleton.GetTreasureDebrisTemplate(id);
                    if (treasureDebrisTemplate != null)
                    {
                        this.mSource = ResourcePath.GetItemImage(treasureDebrisTemplate.IconId.ToString());
                        this.mName = treasureDebrisTemplate.Name;
                        // The star comes from the treasure the debris points to, not from the
                        // debris template, and the held count comes from the plunder manager;
                        // NeedCount stays 0.
                        TreasureItemTemplate template4 = ItemManager.Singleton.GetTreasureTemplateById(treasureDebrisTemplate.TargetTreasureId);
                        this.mStar = template4.Star;
                        this.mIsfrag = true;
                        this.mHaveCount = PlunderManager.Singleton.GetChipCount(id);
                        this.mDesc = treasureDebrisTemplate.Desc;
                    }
                    break;
                }
                case RewardConstent.RewardType.AwakeItem:
                {
                    AwakeItemTemplate template5 = ItemManager.Singleton.GetAwakeItemTemplate(id);
                    if (template5 != null)
                    {
                        this.mSource = ResourcePath.GetItemImage(template5.IconId.ToString());
                        this.mName = template5.Name;
                        this.mStar = template5.Star;
                        this.mHaveCount = ItemManager.Singleton.GetAwakeItemCountByTemplateId(id);
                        this.mDesc = template5.Desc;
                    }
                    break;
                }
                case RewardConstent.RewardType.FashionGoods:
                {
                    // The fashion template is looked up with the player's CHARACTER_SEX property,
                    // so the template chosen depends on the player's character as well as the id.
                    int property = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_SEX);
                    AvatarItemTemplate shopAvatarItemTemplate = FashionManager.Singleton.GetShopAvatarItemTemplate(id, property);
                    if (shopAvatarItemTemplate != null)
                    {
                        this.mSource = ResourcePath.GetItemImage(shopAvatarItemTemplate.IconId.ToString());
                        this.mName = shopAvatarItemTemplate.Name;
                        this.mStar = shopAvatarItemTemplate.Star;
                        this.mHaveCount = ItemManager.Singleton.GetItemCountByTemplateId(shopAvatarItemTemplate.Id, ItemManager.ItemType.Fashion);
                        this.mDesc = shopAvatarItemTemplate.Desc;
                    }
                    break;
                }
                case RewardConstent.RewardType.Currency:
                    // Currencies get no icon path, only a money sprite name, so a tile hides the
                    // icon and shows the money sprite. Ids 1 and 2 both read TotalGold; any other
                    // id is mapped by the reward manager to a role property whose value becomes
                    // the held count.
                    this.mName = RewardManager.Instance.GetCurrencyName((RewardConstent.CurrencyRewardType) id);
                    this.mMoney = MoneyType.GetMoneySpriteName(id);
                    this.mStar = 6;
                    if ((id != 1) && (id != 2))
                    {
                        int currencyRoleProperty = RewardManager.Instance.GetCurrencyRoleProperty((RewardConstent.CurrencyRewardType) id);
                        this.mHaveCount = PlayerModelLocator.Singleton.GetProperty(currencyRoleProperty);
                    }
                    else
                    {
                        this.mHaveCount = PlayerModelLocator.Singleton.TotalGold;
                    }
                    break;

                case RewardConstent.RewardType.VipPoint:
                    this.mName = string.Empty;
                    // VIP points use a fixed task icon, an empty name and a held count of 0.
                    this.mSource = ResourcePath.GetTaskIcon("900001");
                    this.mStar = 6;
                    this.mHaveCount = 0;
                    break;

                case RewardConstent.RewardType.GuildContrib:
                    // Guild contribution uses a localized name and a fixed money sprite, with a
                    // held count of 0.
                    this.mName = Lang.GetValue(MoudleName.roleProperties, "guildContrib", new object[0]);
                    this.mMoney = "icon_jtgx";
                    this.mStar = 6;
                    this.mHaveCount = 0;
                    break;
            }
        }

        public string Name
        {
            get
            {
                return this.mName;
            }
        }

        public string Source
        {
            get
            {
                return this.mSource;
            }
        }

        public string Money
        {
            get
            {
                return this.mMoney;
            }
        }

        /// <summary>
        /// Count and Id are stored as passed in, with no lookup.
        /// </summary>
        public int Count
        {
            get
            {
                return this.mCount;
            }
        }

        public int NeedCount
        {
            get
            {
                return this.mNeedCount;
            }
        }

        public int Star
        {
            get
            {
                return this.mStar;
            }
        }

        public bool IsFrag
        {
            get
            {
                return this.mIsfrag;
            }
        }

        public int HaveCount
        {
            get
            {
                return this.mHaveCount;
            }
        }

        public string Desc
        {
            get
            {
                return this.mDesc;
            }
        }

        public int Id
        {
            get
            {
                return this.mId;
            }
        }
    }
}
