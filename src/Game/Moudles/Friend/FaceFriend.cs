/*
 * Drives a friend panel that slides between a collapsed position and an open one, showing one of
 * four tab contents (mFriend, mGet, mBlack, mApply) at a time. While toOpen is true the panel is
 * collapsed and the next switch opens it. Move tweens the root and only flips toOpen and calls
 * State when the tween finishes. Opening through State selects tab 0, and tab changes while the
 * panel is open request the matching list from FriendManager. The switch button and the open
 * notification both go through OnSwitch, which moves the panel only once the friend function is
 * unlocked.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Friend
{
    public class FaceFriend : UIWindow
    {
        public enum FriendFlagType
        {
            BtnFlagApply = 0,
            BtnFlagGet = 1
        }

        /// <summary>
        /// Tab indices 0 to 3 map to mFriend, mGet, mBlack and mApply in OnChangeTab.
        /// </summary>
        private ToggleGroup m_TabButton;

        private UIContentFriend mFriend;
        private UIContentGet mGet;
        private UIContentBlack mBlack;
        private UIContentApply mApply;
        /// <summary>
        /// 功能开启
        /// </summary>
        private UIFuncOpenView funcOpenView;

        /// <summary>
        /// friendFlag stays visible while either button flag is visible; see
        /// SetFriendFuncFlagState.
        /// </summary>
        private UISprite friendFlag;
        private UISprite btnFlagGet;
        private UISprite btnFlagApply;

        private GameObject friendRoot;
        private GameObject friendContent;
        private bool toOpen;                    //面板的位置状态  打开收起
        private UIPanel parentPanel = null;
        /// <summary>
        /// right is the collapsed position and left the open one; State and Move choose between
        /// them by toOpen.
        /// </summary>
        private Vector3 right = new Vector3(480, 0, 0);
        private Vector3 left = new Vector3(-20, 0, 0);
        public FaceFriend()
        {
            Load("Friend/Face_Friend", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_TabButton = FindChildComponent<ToggleGroup>("MenuGroup");
            // Needs at least four SimpleButton children, because the labels are assigned in child
            // order.
            var buttons = m_TabButton.GetComponentsInChildren<SimpleButton>();
            buttons[0].Label = Lang.GetValue(MoudleName.friend, "tabName1");
            buttons[1].Label = Lang.GetValue(MoudleName.friend, "tabName2");
            buttons[2].Label = Lang.GetValue(MoudleName.friend, "tabName3");
            buttons[3].Label = Lang.GetValue(MoudleName.friend, "tabName4");

            parentPanel = ViewRoot.GetComponent<UIPanel>();
            mFriend = new UIContentFriend(FindChild("Content_Friend", null));
            mGet = new UIContentGet(FindChild("Content_Get", null));
            mBlack = new UIContentBlack(FindChild("Content_Black", null));
            mApply = new UIContentApply(FindChild("Content_Apply",null));

            friendRoot = FindChild("FriendRoot",null);
            friendContent = FindChild("FriendContent",null);


            friendFlag=FindChildComponent<UISprite>("frendFlag");
            btnFlagGet = FindChildComponent<UISprite>("ButtonFlagGet");
            btnFlagApply = FindChildComponent<UISprite>("ButtonFlagApply");
            friendFlag.gameObject.SetActive(false);
            btnFlagGet.gameObject.SetActive(false);
            btnFlagApply.gameObject.SetActive(false);


            AddChildMouseClickEvent("IconButton_Switch", OnSwitch);
            toOpen = true;
            // Starts collapsed: with toOpen true, State only positions the root and hides the
            // content.
            State();

            m_TabButton.OnChange += OnChangeTab;
            Clear();

            NotificationManager.Instance.Subscribe(NotificationType.OPEN_FRIEND_WINDOW, OPEN_FRIEND_WINDOW);

            funcOpenView = new UIFuncOpenView(this);
        }

        public void Show()
        { 
            //功能开启
            funcOpenView.StartMoniterFuncOpen(new List<int>() { (int)Assets.Scripts.Game.Manager.FuncType.Friend }, true);

            // A panel left open is collapsed at once, without a tween.
            if (!toOpen)
            {
                toOpen = true;
                State();

            }
        }

        public void SetFriendFuncFlagState(FriendFlagType type,bool state)
        {
            switch (type)
            {
                case FriendFlagType.BtnFlagApply:
                    btnFlagApply.gameObject.SetActive(state);
                    break;
                case FriendFlagType.BtnFlagGet:
                    btnFlagGet.gameObject.SetActive(state);
                    break;
            }

            // friendFlag follows the OR of the two button flags. Hiding the apply flag while the
            // get flag is still shown keeps friendFlag visible.
            if (btnFlagApply.gameObject.activeSelf || btnFlagGet.gameObject.activeSelf)
            {
                friendFlag.gameObject.SetActive(true);
            }
            else
            {
                friendFlag.gameObject.SetActive(false);
            }
        }

        public void SetFrindFlagShow()
        {
            if(friendFlag!=null)
            {
                friendFlag.gameObject.SetActive(true);
            }
        }

        private void OPEN_FRIEND_WINDOW(MessageObject eb)
        {
            // Reacts only while the panel is collapsed, so an already open panel is not toggled
            // shut.
            if(toOpen)
            {
                OnSwitch(null, null);
            }
        }

        private void OnChangeTab()
        {
            // Exactly one content is active. Each content also gets a layer one above the parent
            // panel depth, so it draws over the window.
            SetActive(mFriend, m_TabButton.SelectIndex == 0);
            SetActive(mGet, m_TabButton.SelectIndex == 1);
            SetActive(mBlack, m_TabButton.SelectIndex == 2);
            SetActive(mApply, m_TabButton.SelectIndex == 3);

            // Lists are requested only while the panel is open; tabs 1 and 2 request nothing here.
            if (!toOpen)
            {
                switch (m_TabButton.SelectIndex)
                {
                    case 0:
                        {
                            FriendManager.Singleton.RequestList(FriendManager.FriendType.MyFriend);
                            break;
                        }
                    case 3:
                        {
                            FriendManager.Singleton.RequestList(FriendManager.FriendType.Apply);
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        public void SetActive(UIWindow target,bool value)
        {
            target.IsActive = value;
            // parentPanel is read from ViewRoot in OnInitComponents, so this must not run before
            // that.
            target.SetLayer(parentPanel.depth + 1);
        }

        private void OnSwitch(System.Object sender, System.EventArgs e)
        {
            if (FuncOpenManager.Instance.CheckFun((int)Assets.Scripts.Game.Manager.FuncType.Friend))
                Move();

            // toOpen still holds its pre-tween value here, so true means the panel is opening and
            // the application list is fetched. This request runs even when the function is locked
            // and Move was skipped.
            if (toOpen)
            {
                FriendManager.Singleton.RequestList(FriendManager.FriendType.Apply);
            }
        }

        private void Move()
        {
            // The content is shown before the tween so it is visible while sliding open; State
            // hides it again after a close finishes.
            friendContent.gameObject.SetActive(true);
            TweenPosition tp= TweenPosition.Begin(friendRoot, 0.3f, toOpen ? left : right);
            EventDelegate.Callback cb =new EventDelegate.Callback(()=>{
                toOpen = !toOpen;
                State();
            });
            // The callback is added as one-shot, so repeated moves do not stack callbacks on the
            // tween.
            EventDelegate.Add(tp.onFinished, cb, true);
        }

        private void State()
        {
            friendRoot.transform.localPosition = toOpen ? right : left;
            if (toOpen)
            {
                friendContent.gameObject.SetActive(false);
            }
            else
            {
                // When tab 0 is already selected, OnChangeTab is called directly. Otherwise
                // setting SelectIndex to 0 goes through the group, which has OnChangeTab attached
                // in OnInitComponents.
                if (m_TabButton.SelectIndex == 0)
                {
                    OnChangeTab();
                }
                else
                {
                    m_TabButton.SelectIndex = 0;
                }
            }
        }

        public override void Clear()
        {
            mFriend.Clear();
            mGet.Clear();
            mBlack.Clear();
            mApply.Clear();
        }
    }
}
