/*
 * Listens for the bag-size check notification and turns a bag type into an alert that offers two
 * jumps to other windows. Init must run first so that the subscription exists. The handler takes
 * the bag id out of the message and passes it to BagCheckSize. BagCheckSize picks the text, button
 * labels, window ids and function ids for that bag type. It then shows the alert, whose callback
 * closes every window and jumps to the target matching the button the player chose.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Bag
{
    public class BagFullHandler
    {
        /// <summary>
        /// Until this runs, GC_BAG_CHECK_SIZE notifications reach no handler here.
        /// </summary>
        public static void Init()
        {
            NotificationManager.Instance.Subscribe(NotificationType.GC_BAG_CHECK_SIZE, OnBagCheckSizeHandler);
        }

        /// <summary>
        /// The message value is the object[] { bagId } that ItemHandler sends.
        /// </summary>
        private static void OnBagCheckSizeHandler(MessageObject eb)
        {
            // Unboxing to byte needs the boxed value to be exactly a byte; a boxed int or short
            // here throws InvalidCastException.
            byte bagType = (byte)((object[])eb.MsgValue)[0];
            BagCheckSize(bagType);
        }

        /// <summary>
        /// Any bag type other than Hero, Equip or Treasure falls through with empty text and
        /// labels, and both jump ids stay 0.
        /// </summary>
        public static void BagCheckSize(byte bagType)
        {
            string msg = string.Empty;
            string leftLabel = string.Empty;
            string rightLabel = string.Empty;
            int okJump = 0;
            int cancelJump = 0;
            // Both function ids start at -1. Only the cancel side of the Hero and Equipment cases
            // replaces that with a real function id; the ok side stays -1 in every case.
            int okfuncId = -1;
            int cancelfuncId = -1;
            switch (bagType)
            {
                case (byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Hero:
                    msg = Lang.GetValue(MoudleName.bag, "bagTip3");
                    leftLabel = Lang.GetValue(MoudleName.bag, "bagHeroRefine");
                    rightLabel = Lang.GetValue(MoudleName.bag, "bagHeroLevel");
                    okJump = WindowType.WINDOW_REFINE;
                    cancelJump = WindowType.WINDOW_HERO;
                    okfuncId = -1;
                    cancelfuncId = FuncId.HERO;
                    break;
                case (byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Equipment:
                    msg = Lang.GetValue(MoudleName.bag, "bagTip4");
                    leftLabel = Lang.GetValue(MoudleName.bag, "bagSaleEquip");
                    rightLabel = Lang.GetValue(MoudleName.bag, "bagRefineEquip");
                    okJump = WindowType.WINDOW_EQUIPMENT_SALE;
                    cancelJump = WindowType.WINDOW_REFINE;
                    okfuncId = -1;
                    cancelfuncId = FuncId.EQUIP;
                    break;
                case (byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Treasure:
                    msg = Lang.GetValue(MoudleName.bag, "bagTip5");
                    leftLabel = Lang.GetValue(MoudleName.bag, "bagSaleTreasure");
                    rightLabel = Lang.GetValue(MoudleName.bag, "bagTreasureLevel");
                    okJump = WindowType.WINDOW_SALE_TREASURE;
                    cancelJump = WindowType.WINDOW_TREASURE;
                    okfuncId = -1;
                    cancelfuncId = -1;
                    break;
            }
            // The callback gets true for the ok choice and false for the cancel choice. For
            // example, a Hero bag with false jumps with FuncId.HERO and WindowType.WINDOW_HERO,
            // while true jumps with -1 and WindowType.WINDOW_REFINE.
            TipManager.Instance.GameAlert(-1, msg, ResourcePath.GetCharHalfBody("npc6"),true,isOk=>
                {
                    // All open windows are hidden before Jump, so the jump opens its target after
                    // the windows that were open when the alert was answered have closed.
                    WindowManager.HideAllWindow(false, false);
                    JumpUIManager.Singleton.Jump(isOk ? okfuncId : cancelfuncId, isOk ? okJump : cancelJump, -1);
                }, leftLabel, rightLabel, string.Empty);
        }
    }
}
