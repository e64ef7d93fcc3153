/*
 * Displays one mail as a list row: title, content, time since creation, an optional jump button
 * and a reward strip. Setting Data runs OnData, which refreshes every part of the row. The row
 * also listens for GC_MAIL_UPDATE and reassigns Data when the updated mail has the same uuid as
 * its own. The subscription is made in OnInitComponents and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.EMail
{
    public class UIMailItem : ListItem
    {
        GameObject topObj;
        UILabel m_LabelDate;
        UILabel m_LabelTitle;
        UILabel m_LabelContent;
        SimpleButton simpleButton;
        LevelFunctionTemplate lvlFuncTemplate;
        MailInfoData mailInfoData;
        DropInfosDisplay rewarDisplay;

        public UIMailItem()
        {
            // Loads the row's prefab from this resource path as soon as the row is constructed.
            Load("EMail/UIMailItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            topObj = FindChild("Top");
            m_LabelDate = FindChildComponent<UILabel>("Label_Date");
            m_LabelTitle = FindChildComponent<UILabel>("Label_Title");
            m_LabelContent = FindChildComponent<UILabel>("ContentLbl");
            simpleButton = FindChildComponent<SimpleButton>("Button");
            rewarDisplay = new DropInfosDisplay(FindChild("RightItems"), false, true, RewardStyle.Normal, 65, true, true);
            AddMouseClickEvent(simpleButton.gameObject, OnBtnClicked);
            NotificationManager.Instance.Subscribe(NotificationType.GC_MAIL_UPDATE, OnMailUpdateHandler);
            // The button stays hidden until OnData sees a mailType of 2.
            simpleButton.gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_MAIL_UPDATE, OnMailUpdateHandler);
        }

        void OnMailUpdateHandler(MessageObject eb)
        {
            // The message value is expected to be an object array whose first element is the
            // updated mail.
            object[] values = (object[])eb.MsgValue;
            MailInfoData updated = values[0] as MailInfoData;
            // mailInfoData is null until Data is set, so an update arriving before then is
            // ignored here.
            if (updated != null && mailInfoData != null && mailInfoData.uuid == updated.uuid)
            {
                Data = updated;
            }
        }

        void OnBtnClicked(System.Object sender, System.EventArgs e)
        {
            // Hides all windows first, then jumps to the function's UI; when no level function
            // template was found, only the hide happens.
            WindowManager.HideAllWindow(false, false);
            if (lvlFuncTemplate != null)
            {
                JumpUIManager.Singleton.Jump(lvlFuncTemplate.Id, lvlFuncTemplate.JumpUI, 0);
            }
        }

        protected override void OnData()
        {
            base.OnData();
            mailInfoData = Data as MailInfoData;
            // The rewards are cleared before anything else, so rewards from earlier data do not
            // stay when the new mail has no extra info.
            rewarDisplay.Clear();
            if (mailInfoData != null)
            {
                m_LabelTitle.text = mailInfoData.title;
                m_LabelContent.text = mailInfoData.content;
                m_LabelDate.text = GameUtils.GetTimeUntilNow(mailInfoData.createTime);
                int funcId = mailInfoData.funcId;
                // Reset so that a template from earlier data is not reused by the button.
                lvlFuncTemplate = null;
                if (funcId > 0)
                {
                    lvlFuncTemplate = LevelUpManager.Instance.GetLevelFunctionTemplate(funcId);
                }
                // Only mailType 2 shows the jump button, labelled with "go" plus the function
                // name, or "??" when funcId does not resolve.
                if (mailInfoData.mailType == 2)
                {
                    simpleButton.gameObject.SetActive(true);
                    if (lvlFuncTemplate != null)
                    {
                        simpleButton.Label = Lang.GetValue(MoudleName.mail, "go") + lvlFuncTemplate.Name;
                    }
                    else
                    {
                        simpleButton.Label = "??";
                        Debug.Log("not found funcId:" + funcId);
                    }
                }
                else
                {
                    simpleButton.gameObject.SetActive(false);
                }
                if (!string.IsNullOrEmpty(mailInfoData.extraInfo))
                {
                    // extraInfo is parsed as a JSON object, and the reward id is read from key
                    // "r", or 0 if absent. For example, {"r":1001} gives 1001. The top block sits
                    // at y 75 when extra info exists and at 71 otherwise.
                    Dictionary<string, object> extra = Json.Deserialize(mailInfoData.extraInfo) as Dictionary<string, object>;
                    int rewardId = extra.ContainsKey("r") ? Convert.ToInt32(extra["r"]) : 0;
                    rewarDisplay.Data = rewardId;
                    topObj.transform.localPosition = new Vector3(0, 75, 0);
                }
                else
                {
                    topObj.transform.localPosition = new Vector3(0, 71, 0);
                }
            }
        }
    }
}
