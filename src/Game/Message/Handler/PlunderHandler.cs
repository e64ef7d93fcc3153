/*
 * Keeps PlunderModelLocator in step with plunder messages from the server and, for most of them,
 * raises a NotificationType notification afterwards. Fragment lists, rewards and drops are written
 * to the model first; several notifications carry an empty array, so listeners must read that
 * state from the model rather than the payload. GC_PLUNDER_RESULT and GC_PLUNDER_FANPAI_RESULT
 * only store values and notify no one.
 */
namespace Assets.Scripts.Game.Message.Handler
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Template.item;
    using System.Collections.Generic;

    public class PlunderHandler
    {
        public static void GC_CANLOOT_ROLELIST(List<PlunderRoleInfoData> plunderRoleInfos, string extraInfo)
        {
            NotificationManager.Instance.Notify(NotificationType.GC_CANLOOT_ROLELIST, new object[] { plunderRoleInfos });
        }

        internal static void GC_CHANGE_PLUNDER_INFO(GameObjectParamData debris, string extraInfo)
        {
            PlunderModelLocator.Singleton.UpdateTreasureFrag(debris);
            NotificationManager.Instance.Notify(NotificationType.GC_CHANGE_PLUNDER_INFO, new object[0]);
        }

        public static void GC_GENERATE_RESULT(int treasureId, string extraInfo)
        {
            // Each debris id listed by the treasure template is removed from the model before
            // listeners are told; for a template listing ids 11 and 12, both are dropped and then
            // GC_GENERATE_RESULT fires with the treasure id.
            TreasureItemTemplate treasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(treasureId);
            foreach (int debrisId in treasureTemplate.Debris)
            {
                PlunderModelLocator.Singleton.RemoveTreasureFrag(debrisId);
            }
            NotificationManager.Instance.Notify(NotificationType.GC_GENERATE_RESULT, new object[] { treasureId });
        }

        internal static void GC_PLUNDER_FANPAI_RESULT(List<DropInfoData> dropInfo, string extraInfo)
        {
            PlunderModelLocator.Singleton.dropInfo = dropInfo;
        }

        internal static void GC_PLUNDER_MORE_RESULT(List<PlunderDropInfoData> plunderDropInfos, int exp, int silver, string extraInfo)
        {
            PlunderModelLocator.Singleton.rewardExp = exp;
            PlunderModelLocator.Singleton.rewardSilver = silver;
            NotificationManager.Instance.Notify(NotificationType.GC_PLUNDER_MORE_RESULT, new object[] { plunderDropInfos });
        }

        internal static void GC_PLUNDER_RESULT(int exp, int silver, int debris, string extraInfo)
        {
            PlunderModelLocator.Singleton.rewardExp = exp;
            PlunderModelLocator.Singleton.rewardSilver = silver;
            // chipId holds the single debris value from this result, replacing any earlier one;
            // exp and silver likewise overwrite the previous reward.
            PlunderModelLocator.Singleton.chipId = debris;
        }

        public static void GC_REQ_PLUNDER_INFO(List<GameObjectParamData> debris, List<int> treasures, string extraInfo)
        {
            PlunderModelLocator.Singleton.TreasureDebris = debris;
            PlunderModelLocator.Singleton.InitDebris = treasures;
            NotificationManager.Instance.Notify(NotificationType.GC_REQ_PLUNDER_INFO, new object[0]);
        }
    }
}
