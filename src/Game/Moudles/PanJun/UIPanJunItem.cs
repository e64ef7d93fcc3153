/*
 * Card for one panjun entry. The constructor loads the prefab and moves it under the given parent,
 * and SetData fills the name, star color, discoverer, hp bar and body texture. RefreshState then
 * switches the dead and expired marks and the gray tint by status. Two server notifications keep
 * the card current: hp updates recompute the bar and announce other players' damage, and state
 * updates change the status. Both are ignored unless the uuid matches the displayed entry. A
 * click, direct or through the pointer registered by SetIndex, opens the mission window only while
 * the status is NOT_FIND. Handlers are subscribed in OnInitComponents and removed in OnDestroy.
 */
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;


namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UIPanJunItem : UIView
    {
        UISlider hpBar;
        UIPlus monsterNameLbl;
        UILabel discoverLbl;
        PanjunInfoData panjunInfo;

        GameObject deadFlag;
        GameObject outDateFlag;

        Vector3 topLeft;
        Vector3 bottomRight;
        UIPanel mPanel;
        int layerCached;
        TextureModel body;
        UILabel discoverTitle;

        public UIPanJunItem(Transform parent)
        {
            // The callback receives the loaded object, which is reparented under the parent given
            // to the constructor.
            Load("PanJun/UIPanJunItem",
                (GameObject o) => { GameUtils.MoveToParent(parent, o.transform); });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            discoverTitle = FindChildComponent<UILabel>("DiscoverTitle");
            discoverTitle.text = Lang.GetValue(MoudleName.panjun, "discoverTitle");

            // The texture is filled per entry in SetData from the entry's model.
            body = new TextureModel(FindChildComponent<UITexture>("Body"));

            hpBar = FindChildComponent<UISlider>("HpBar");
            monsterNameLbl = FindChildComponent<UIPlus>("MonsterName");
            discoverLbl = FindChildComponent<UILabel>("DiscoverName");

            deadFlag = FindChild("DeadFlag");
            outDateFlag = FindChild("OutDateFlag");

            // The handler reads panjunInfo, so clicks act only after SetData has stored an entry.
            AddMouseClickEvent(ViewRoot, OnBattleClicked);

            NotificationManager.Instance.Subscribe(NotificationType.GC_PANJUN_UPDATE_HP, OnGCPanJunUpdateHpHander);
            NotificationManager.Instance.Subscribe(NotificationType.GC_PANJUN_UPDATE_STATE, OnGCPanJunUpdateStateHander);
        }

        void OnBattleClicked(object sender, EventArgs e)
        {
            int status = panjunInfo.status;
            switch (status)
            {
                // Only an entry in NOT_FIND state opens the mission window, passing the whole info
                // record; dead and expired entries ignore the click.
                case (int)State.NOT_FIND:
                    Core.World.WindowManager.ToggleView(Constant.WindowType.WINDOW_PANJUN_MISSION, panjunInfo);
                    break;
                case (int)State.DIED:
                    break;
                case (int)State.OVERDATE:
                    break;
            }
        }

        void OnGCPanJunUpdateStateHander(MessageObject eb)
        {
            // The payload holds the panjun uuid at index 0 and the new status at index 1.
            object[] values = (object[])eb.MsgValue;
            long panJunUuid = (long)values[0];
            int curState = (int)values[1];
            if(panJunUuid == panjunInfo.panjunUuid)
            {
                // Status is written into the shared record before redrawing, so a later click sees
                // the new state.
                panjunInfo.status = curState;
                RefreshState();
            }
        }

        void OnGCPanJunUpdateHpHander(MessageObject eb)
        {
            // The payload holds the uuid at 0, the attacker name at 1, the damage at 2 and, at 4,
            // the extra info string from which current hp is read; index 3 is not read here.
            object[] values = (object[])eb.MsgValue;
            long panjunUuid = (long)values[0];
            string attackerName = (string)values[1];
            int damage = (int)values[2];
            string extraInfo = (string)values[4];
            // An attacker whose name matches the local character's name counts as the player, and
            // no bubble is shown for that attack.
            bool isMe = attackerName == PlayerModelLocator.Singleton.character.name ? true : false;

            if(panjunUuid == panjunInfo.panjunUuid)
            {
                // A living entry takes its hp from the message; a dead one is set to 0 whatever
                // the message says.
                if(panjunInfo.status != (int)State.DIED)
                {
                    long curHp = PanjunManager.Instance.GetCurrentHp(extraInfo);
                    PanjunManager.Instance.SetCurrentHp(panjunInfo, curHp);
                    if (!isMe)
                    {
                         BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.panjun, "damageTip", attackerName, panjunInfo.name, damage));
                    }
                        
                }else
                {
                    PanjunManager.Instance.SetCurrentHp(panjunInfo, 0);
                }

                // The bar is the ratio of current to max hp as read from the record's extraInfo;
                // for example, 2500 of 10000 gives 0.25.
                hpBar.value = (float)PanjunManager.Instance.GetCurrentHp(panjunInfo.extraInfo) / PanjunManager.Instance.GetMaxHp(panjunInfo.extraInfo);
            }
        }

        public void SetData(PanjunInfoData panjunInfoData)
        {
            panjunInfo = panjunInfoData;
            hpBar.value = (float)PanjunManager.Instance.GetCurrentHp(panjunInfo.extraInfo) / PanjunManager.Instance.GetMaxHp(panjunInfo.extraInfo);
            monsterNameLbl.Text = panjunInfoData.name;
            // Difficulty is shifted by one to a star count, so difficulty 0 uses the one-star
            // color.
            monsterNameLbl.Color = ColorType.GetColorByStar(panjunInfoData.difficulty + 1);
            discoverLbl.text = panjunInfoData.discoverer;
            body.Load(panjunInfoData.model, 0f, 1.8f, 0f, 1f);

            // Redraws the status marks so the card shows the flags and tint for this entry's
            // status.
            RefreshState();
        }

        void RefreshState()
        {
            // Without an entry there is no status to show, so nothing changes.
            if (panjunInfo==null)
            {
                return;
            }

            int status = panjunInfo.status;

            switch (status)
            {
                case (int)State.NOT_FIND:

                    // The flags are toggled only when both were found, and the gray tint is
                    // applied only once the texture model has a root.
                    if (deadFlag != null && outDateFlag != null)
                    {
                        deadFlag.SetActive(false);
                        outDateFlag.SetActive(false);
                    }

                    if (body != null && body.Root != null)
                    {
                        StyleManager.Singleton.SetObjectGray(body.Root, false);
                    }
                    break;
                case (int)State.DIED:

                    if (deadFlag != null && outDateFlag != null)
                    {
                        deadFlag.SetActive(true);
                        outDateFlag.SetActive(false);
                    }
                   

                    if (body != null && body.Root != null)
                    {
                        StyleManager.Singleton.SetObjectGray(body.Root, true);
                    }

                    break;
                case (int)State.OVERDATE:

                    if (deadFlag != null && outDateFlag != null)
                    {
                        deadFlag.SetActive(false);
                        outDateFlag.SetActive(true);
                    }
                  

                    if (body != null && body.Root != null)
                    {
                        StyleManager.Singleton.SetObjectGray(body.Root, true);
                    }

                    break;
            }
        }

        internal void SetIndex(int i)
        {
            // Registers the card's root under a key built from its index, so index 2 becomes
            // btn_panjunitem2, with the same click handler as a direct click.
            UIModelLocator.Singleton.AddUI("btn_panjunitem" + i, new UIPointObject(ViewRoot, OnBattleClicked, 0.2f));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PANJUN_UPDATE_HP, OnGCPanJunUpdateHpHander);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PANJUN_UPDATE_STATE, OnGCPanJunUpdateStateHander);
        }
    }
}
