/*
 * Applies hero-related server messages to PlayerModelLocator.Singleton and
 * ShopModelLocator.Instance, then tells listeners through NotificationManager.Instance. GC_HEROS
 * loads the hero and spirit lists. GC_HERO_ADD, GC_HERO_DEL, GC_HERO_COMPOSE_SUCC and
 * GC_HERO_SPIRIT_UPDATE edit those same lists in place, so they need a list to be set already.
 * Changes to the hero list are republished with SetBindListValue under the "heros" key. The spirit
 * list is republished only when an entry is removed. Many handlers here only forward some of their
 * arguments to listeners and change no model state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;


using Assets.Scripts.Game.Constant;


using Assets.Scripts.Game.Message.ModelLocator;

using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Message.Handler
{
    public class HeroHandler : Property
    {

        /// <summary>
        /// Replaces both lists by reference and sends no notification; only the hero list is pushed
        /// through SetBindListValue, so spirit bindings are not refreshed here.
        /// </summary>
        public static void GC_HEROS(List<HeroData> heros, List<HeroSpiritInfoData> heroSpirits, string extraInfo)
        {
            PlayerModelLocator.Singleton.heros = heros;
            PlayerModelLocator.Singleton.heroSpirits = heroSpirits;

            PlayerModelLocator.Singleton.SetBindListValue("heros", PlayerModelLocator.Singleton.heros);
        }

        /// <summary>
        /// cardList and extraInfo are accepted but not passed on; listeners get only the hero uuid
        /// and strength type.
        /// </summary>
        public static void GC_HERO_STRENGTH_SUCC(long heroUuid, byte strengthType, List<long> cardList, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_STRENGTH_SUCC, heroUuid, strengthType);
        }

        public static void GC_HERO_IMPROVE_SUCC(long heroUuid, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_IMPROVE_SUCC, heroUuid);
        }

        public static void GC_HERO_LOCK_SUCC(long heroUuid, bool lockStatus, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_LOCK_SUCC, heroUuid, lockStatus);
        }

        public static void GC_HERO_ADD(List<HeroData> heros, string extraInfo)
        {
            // Example: with templateIds [3, 5] and new heroes of templates 5, 7 and 7, this yields
            // [5, 7], AddRange makes [3, 5, 5, 7], and Distinct leaves [3, 5, 7].
            var templateIds = heros.Select(hero => hero.templateId).Distinct().ToList();
            var ids = PlayerModelLocator.Singleton.templateIds;
            if (ids == null)
            {
                PlayerModelLocator.Singleton.templateIds = new List<int>();
                PlayerModelLocator.Singleton.templateIds.AddRange(templateIds);
            }
            else
            {
                ids.AddRange(templateIds);
                // AddRange first grows the old list in place; Distinct then builds a new list, so
                // the model ends up holding a different object than before.
                PlayerModelLocator.Singleton.templateIds = ids.Distinct().ToList();
            }
            // New heroes are appended without a uuid check, so the same uuid sent twice appears
            // twice in the list.
            PlayerModelLocator.Singleton.heros.AddRange(heros);
            PlayerModelLocator.Singleton.SetBindListValue("heros", PlayerModelLocator.Singleton.heros);

            // Both notifications carry no payload, so listeners must read the updated model
            // themselves.
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_BREAK_FLAG_CHANGE);
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_ADD_TO_UPDATE_SHOPS);
        }

        public static void GC_HERO_DEL(List<long> heroUuid, string extraInfo)
        {
            bool removedAny = false;
            foreach (long uuid in heroUuid)
            {
                // The count is read once, which only stays correct because the loop breaks right
                // after RemoveAt; each uuid removes at most its first match, and unknown uuids are
                // skipped.
                for (int i = PlayerModelLocator.Singleton.heros.Count, j = 0; j < i; j++)
                {
                    HeroData heroData = PlayerModelLocator.Singleton.heros[j];
                    if (uuid == heroData.uuid)
                    {
                        PlayerModelLocator.Singleton.heros.RemoveAt(j);
                        removedAny = true;
                        break;
                    }
                }
            }
            // Example: heroes with uuids 10, 20 and 30 and a delete list of 20 and 99 remove 20,
            // leave 99 unmatched, and still rebind because one removal happened.
            if (removedAny)
            {
                PlayerModelLocator.Singleton.SetBindListValue("heros", PlayerModelLocator.Singleton.heros);
            }

            // Sent even when nothing matched, unlike the rebind above.
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_BREAK_FLAG_CHANGE);
        }

        public static void GC_HERO_COMPOSE_SUCC(long heroUuid, int heroTemplateId, int restCount, string extraInfo)
        {
            // Only the first spirit with a matching template is handled, and the loop stops after
            // it, so the cached count never outlives the removal.
            for (int i = PlayerModelLocator.Singleton.heroSpirits.Count, j = 0; j < i; j++)
            {
                HeroSpiritInfoData heroChip = PlayerModelLocator.Singleton.heroSpirits[j];
                if (heroTemplateId == heroChip.templateId)
                {
                    // A rest count of zero drops the entry and rebinds the list; any other count
                    // is written into the existing object without a rebind.
                    if (restCount == 0)
                    {
                        PlayerModelLocator.Singleton.heroSpirits.RemoveAt(j);
                        PlayerModelLocator.Singleton.SetBindListValue("heroSpirits", PlayerModelLocator.Singleton.heroSpirits);
                    }
                    else
                    {
                        PlayerModelLocator.Singleton.heroSpirits[j].count = restCount;
                    }
                    NotificationManager.Instance.Notify(NotificationType.GC_HERO_COMPOSE_SUCC, heroUuid, heroTemplateId, restCount);
                    break;
                }
            }
            // The success bubble is shown even when no spirit matched and no notification was
            // sent.
            ShowGCMsgManager.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "fragComposeSucc"), null, string.Empty, CSS.Styles.STYLE_GREEN_TIP_Label);
        }

        public static void GC_TOP_HERO_GIVE_GIFT_RESULT(int heroTemplateId, int currentLevel, int currentGoodility, int critCount, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_GIVE_GIFT_RESULT, heroTemplateId, currentLevel, currentGoodility, critCount);
        }

        public static void GC_TOP_HERO_SWITCH_GOODILITY_RESULT(int activeHeroTemplateId, int activeLevel, int activeGoodility, int passiveHeroTemplateId, int passiveLevel, int passiveGoodility, int costMoney, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_SWITCH_GOODILITY_RESULT, activeHeroTemplateId, activeLevel, activeGoodility, passiveHeroTemplateId, passiveLevel, passiveGoodility, costMoney);
        }

        public static void GC_TOP_HERO_LIST_RESULT(List<TopHeroData> listTopHero, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_TOP_HERO_LIST_RESULT, listTopHero);
        }

        public static void GC_TRAIN_HERO_INFO(long heroUuid, byte trainStatus, List<WashPropertyInfoData> trainAttrs, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_TRAIN_HERO_INFO, heroUuid, trainStatus, trainAttrs);
        }

        public static void GC_HERO_SELL_RESULT(int silverCount, List<long> heroUUIDs, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_SELL_RESULT, silverCount, heroUUIDs);
        }

        public static void GC_HERO_FATE_INFO(long heroUUID, int changeValue, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_FATE_INFO, heroUUID, changeValue);
        }

        public static void GC_HERO_ATLAS(List<int> templateId, string extraInfo)
        {
            // Replaces the unlocked template list wholesale with the message's own list, which
            // later GC_HERO_ADD calls then extend or replace.
            PlayerModelLocator.Singleton.templateIds = templateId;
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_ATLAS, templateId);
        }

        /// <summary>
        /// Replaces the first spirit whose template matches, or appends the new one when none does;
        /// neither path calls SetBindListValue.
        /// </summary>
        public static void GC_HERO_SPIRIT_UPDATE(HeroSpiritInfoData heroChip, string extraInfo)
        {
            // Listeners are told after the list is updated, so reading heroSpirits inside a
            // handler gives the new entry.
            for (int i = PlayerModelLocator.Singleton.heroSpirits.Count, j = 0; j < i; j++)
            {
                HeroSpiritInfoData existingChip = PlayerModelLocator.Singleton.heroSpirits[j];
                if (heroChip.templateId == existingChip.templateId)
                {
                    PlayerModelLocator.Singleton.heroSpirits[j] = heroChip;
                    NotificationManager.Instance.Notify(NotificationType.GC_HERO_SPIRIT_UPDATE);
                    return;
                }
            }
            PlayerModelLocator.Singleton.heroSpirits.Add(heroChip);
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_SPIRIT_UPDATE);
        }

        internal static void GC_HERO_AWAKE_INFO(long heroUUID, int awakeId, List<int> awakenItemIds, string extraInfo)
        {
            foreach (HeroData data in PlayerModelLocator.Singleton.heros)
            {
                if (data.uuid == heroUUID)
                {
                    // Stores the message's extraInfo on the first hero with this uuid; the
                    // notification below is sent whether or not a hero matched.
                    data.extraInfo = extraInfo;
                    break;
                }
            }
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_AWAKE_INFO, heroUUID, awakeId, awakenItemIds);
        }

        internal static void GC_HERO_AWAKE_ITEM_LIST(List<int> itemId, string extraInfo)
        {
            // Replaces the marked awake item list with the message's list and sends no
            // notification.
            ShopModelLocator.Instance.AwakeItems = itemId;
        }

        internal static void GC_HERO_AWAKE_ITEM_MARK_SUCC(int itemId, int operType, string extraInfo)
        {
            // Operation 1 adds the id without checking for it, so marking twice gives two entries;
            // operation 2 removes one occurrence only if present; any other value changes nothing
            // but is still sent to listeners.
            if (operType == 1)
            {
                ShopModelLocator.Instance.AwakeItems.Add(itemId);
            }
            else if (operType == 2 && ShopModelLocator.Instance.AwakeItems.Contains(itemId))
            {
                ShopModelLocator.Instance.AwakeItems.Remove(itemId);
            }
            NotificationManager.Instance.Notify(NotificationType.GC_HERO_AWAKE_ITEM_MARK_SUCC, itemId, operType);
        }
    }
}
