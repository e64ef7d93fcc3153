/*
 * Shows the world boss battle record as one block of colour-tagged label text. OnShow sends
 * CG_WORLD_BOSS_BATTLE_RECORD. The GC_WORLD_BOSS_BATTLE_RECORD handler builds the text from the
 * reply. Records are reversed, and each gets a localized sentence chosen by its type, followed by
 * its drops coloured by star. Records are separated by blank lines. The subscription lasts from
 * OnInitComponents to OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Boss
{
    public class WindowBossFightingResult : UIWindow
    {
        UILabel titleLabel;
        UILabel contentLabel;
        SimpleButton sureButton;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            ClearLabelContent();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            contentLabel = FindChildComponent<UILabel>("Label_Content");
            sureButton = FindChildComponent<SimpleButton>("SimpleButton_Sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");

            titleLabel.text = Lang.GetValue(MoudleName.worldboss, "battleRecord");

            AddMouseClickEvent(sureButton.gameObject, closeHandler);

            // Registered at init, so every show's request is answered by this handler, which
            // rewrites the whole label.
            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_BATTLE_RECORD", GC_WORLD_BOSS_BATTLE_RECORD);
        }
        protected override void OnShow()
        {
            base.OnShow();
            WorldbossCGMessage.CG_WORLD_BOSS_BATTLE_RECORD();
        }
        void GC_WORLD_BOSS_BATTLE_RECORD(MessageObject eb)
        {
            // Element 0 is cast to the record list. A different type throws InvalidCastException.
            object[] data = (object[])eb.MsgValue;
            
            List<WorldBossBattleRecordData> newRecordData= (List<WorldBossBattleRecordData>)data[0];

            // A null list leaves the previous text on the label.
            if (newRecordData == null)
            {
                return;
            }
            // List.Reverse works in place, so the message's own list is reordered for any other
            // holder too.
            newRecordData.Reverse();
            // Rebuilt from empty on each reply, so earlier text never accumulates.
            string content=string.Empty;
            foreach (WorldBossBattleRecordData record in newRecordData)
            {
                string recordstr = string.Empty;
                string rewordList = string.Empty;
                foreach (DropInfoData dataItem in record.bonusList)
                {
                    // Built only to read the drop's display Name and Star. The count still comes
                    // from dataItem.
                    RewardData reward = new RewardData((RewardConstent.RewardType)dataItem.dropType, dataItem.dropTemplateId, dataItem.dropCount);
                    // The star value picks a colour tag closed by [-] and followed by a space.
                    // Cases 6 and 7 are listed out of order but each has its own colour.
                    switch (reward.Star)
                    {
                        case 1:
                            rewordList += "[FFFFFF]" + reward.Name + "x" + dataItem.dropCount + "[-] ";
                            break;
                        case 2:
                            rewordList += "[B1FF35]" + reward.Name + "x" + dataItem.dropCount + "[-] ";
                            break;
                        case 3:
                            rewordList += "[00FFF6]" + reward.Name + "x" + dataItem.dropCount + "[-] ";
                            break;
                        case 4:
                            rewordList += "[E97DED]" + reward.Name + "x" + dataItem.dropCount + "[-] ";
                            break;
                        case 5:
                            rewordList += "[FFAB3B]" + reward.Name + "x" + dataItem.dropCount + "[-] ";
                            break;
                        case 7:
                            rewordList += "[EF323E]" + reward.Name + "x" + dataItem.dropCount + "[-] ";
                            break;
                        case 6:
                            // - 赤金 - 浅金 [FFD235]
                            rewordList += "[FFD235]" + reward.Name + "x" + dataItem.dropCount + "[-] ";
                            break;
                        default:
                            // An unmatched star gets no tag and no trailing space. Two such drops
                            // A×1 and B×2 therefore run together as "Ax1Bx2".
                            rewordList += reward.Name + "x" + dataItem.dropCount;
                            break;
                    }
                }
                // Types 1 and 2 differ only in the language key. Both pass the record's name and
                // the boss name with "(Lv" level ")" in its own colour. The drops are appended
                // after the closing [-] of the sentence.
                if (record.type == 1)
                {

                    recordstr += "[f8f8d2]" + Lang.GetValue(MoudleName.worldboss, "battleDes1", record.name, "[FFAB3B]" + record.bossName + "(Lv" + record.level + ")[-]") + "[-]" + rewordList; ;
                }
                else if (record.type == 2)
                {
                    recordstr += "[f8f8d2]" + Lang.GetValue(MoudleName.worldboss, "battleDes2", record.name, "[FFAB3B]" + record.bossName + "(Lv" + record.level + ")[-]") + "[-]" + rewordList; ;
                }
                else
                {
                    recordstr += "item.type";
                }
                // Each record ends with two line breaks plus an extra [-] that closes any colour
                // still open.
                content += recordstr + "\n\n[-]";
            }
            // Assigned once after the loop, so the label is updated in a single step.
            this.contentLabel.text = content;

        }
        void closeHandler(object sender, EventArgs e)
        {
            Hide();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_BATTLE_RECORD", GC_WORLD_BOSS_BATTLE_RECORD);
        }
    }
}
