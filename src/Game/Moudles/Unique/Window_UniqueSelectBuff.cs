/*
 * Lets the player pick one of up to three offered buffs before continuing. OnData takes a
 * UniqueInfoDataData, resets the selection and shows the current star count. It then fills the
 * three BuffContent cards from choseAttrs and lists the buffs already gained from addAttrs. Card
 * clicks come back through OnChooseHandler, which records the index and highlights only that card.
 * The battle button checks the choice and its star cost, then closes the window and sends the
 * chosen index to the server.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Unique
{
    public class Window_UniqueSelectBuff : UIWindow
    {
        private UILabel leftValue;

        /// <summary>
        /// -1 means nothing is chosen. It is reset on every OnData so a stale choice does not carry
        /// over.
        /// </summary>
        private int curSelectIndex = -1;
        private UILabel attLabel;
        private BuffContent buffContent0;
        private BuffContent buffContent1;
        private BuffContent buffContent2;
        private List<BuffContent> contents;
        private UniqueInfoDataData uniqueInfo;

        private UILabel Label_TitleName;
        private UILabel Label_SelectBuffTitle;
        private UILabel Label_SelfCurCanUseAttName;
        private UILabel Label_AttCurExtraTitle;

        private SimpleButton SimpleButton_Battle;

        #region Override Method

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ClearLabelContent();
            leftValue = this.FindChildComponent<UILabel>("Label_LeftValue");
            attLabel = this.FindChildComponent<UILabel>("Label_AttContent");

            Label_TitleName = this.FindChildComponent<UILabel>("Label_TitleName");
            Label_TitleName.text = Lang.GetValue(MoudleName.unique, "selectAttrExtra");

            Label_SelectBuffTitle = this.FindChildComponent<UILabel>("Label_SelectBuffTitle");
            Label_SelectBuffTitle.text = Lang.GetValue(MoudleName.unique, "clickSelectAttrExtra");

            Label_SelfCurCanUseAttName = this.FindChildComponent<UILabel>("Label_SelfCurCanUseAttName");
            Label_SelfCurCanUseAttName.text = Lang.GetValue(MoudleName.unique, "curCanUse");

            Label_AttCurExtraTitle = this.FindChildComponent<UILabel>("Label_AttCurExtraTitle");
            Label_AttCurExtraTitle.text = Lang.GetValue(MoudleName.unique, "curentExtra");

            SimpleButton_Battle = this.FindChildComponent<SimpleButton>("SimpleButton_Battle");
            SimpleButton_Battle.Label = Lang.GetValue(MoudleName.unique, "btnContinueFight");
            // 初始化
            buffContent0 = new BuffContent(this.FindChild("Buff0"));
            buffContent0.OnClickCallBack = OnChooseHandler;

            buffContent1 = new BuffContent(this.FindChild("Buff1"));
            buffContent1.OnClickCallBack = OnChooseHandler;

            buffContent2 = new BuffContent(this.FindChild("Buff2"));
            buffContent2.OnClickCallBack = OnChooseHandler;

            // List order must match the Buff0 to Buff2 children. Card positions, indexes into
            // choseAttrs and the chosen index sent to the server all rely on that order.
            contents = new List<BuffContent>(3);
            contents.Add(buffContent0);
            contents.Add(buffContent1);
            contents.Add(buffContent2);
            // The battle button is wired to OnClickClose, which validates the choice before
            // anything closes.
            AddChildMouseClickEvent("SimpleButton_Battle", OnClickClose);
        }

        private void OnChooseHandler(int index)
        {
            curSelectIndex = index;
            // Loops over exactly three cards. Comparing with the chosen index turns on that card's
            // Pass marker and turns it off on the other two.
            for (int i = 0; i <= 2; i++)
            {
                contents[i].SetChooseStatus(i == index);
            }
        }

        protected override void OnData()
        {
            base.OnData();
            uniqueInfo = (UniqueInfoDataData) Data;
            curSelectIndex = -1;
            leftValue.text = uniqueInfo.curStarNum.ToString();
            UpdateChoosePropertyView();
            UpdateAddPropertyView();
        }

        private void UpdateChoosePropertyView()
        {
            for (int i = 0; i <= 2; i++)
            {
                // Slots past the end of choseAttrs get null, which blanks the card and makes it
                // unclickable.
                UniquePropertysData data = i <= uniqueInfo.choseAttrs.Count - 1 ? uniqueInfo.choseAttrs[i] : null;
                contents[i].SetData(data, i);
            }
        }

        /// <summary>
        /// Builds a single text of name:value pairs, two per line. For example, four added buffs
        /// get a newline after the second and the fourth entry.
        /// </summary>
        private void UpdateAddPropertyView()
        {
            attLabel.text = string.Empty;
            int length = 0;
            foreach (UniquePropertysData data in uniqueInfo.addAttrs)
            {
                attLabel.text +=
                Constant.PropertiesType.GetNameByKey(data.effectPropKey) + ":[12ff00]" +
                Constant.PropertiesType.GetBuffAttrValue(data.effectPropKey, data.effectPropVal) +
                    "[-]  ";
                length++;
                if (length % 2 == 0)
                {
                    attLabel.text += "\n";
                }
            }
        }

        /// <summary>
        /// 点击出战
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickClose(object sender, EventArgs e)
        {
            if (curSelectIndex == -1)
            {
                TipManager.Instance.Bubble(
                    Lang.GetValue(
                     MoudleName.unique, "tipSelectExtra"),
                    null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            //--------------- 选择buff后任然没有足够星級

            UniquePropertysData data = uniqueInfo.choseAttrs[curSelectIndex];
            // A chosen buff whose star cost exceeds the current stars is refused with a tip, and
            // the window stays open.
            if (data != null && uniqueInfo != null && data.star > uniqueInfo.curStarNum)
            {
                TipManager.Instance.Bubble(
                    Lang.GetValue(
                    MoudleName.unique, "shortOfStar"),
                    null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            // Hiding and the sub-panel notification with payload 2 happen before the choice is
            // sent.
            Hide();
            NotificationManager.Instance.Notify(NotificationType.SUBPANEL_CLOSE, 2);
            RaidCGMessage.CG_UNIQUE_CHOOSE_BUFF(curSelectIndex);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion
    }
}
