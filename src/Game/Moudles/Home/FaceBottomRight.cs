/*
 * Runs the bottom-right home button bar: it collects the named child buttons and their remind
 * flags, hooks click handlers and locator entries, and opens or closes the bar with staggered
 * tweens. OnInitComponents must run first, since it fills listBtn, records the first button's y as
 * mBtnStartPos and sets isShowBtn to true. BtnControl flips isShowBtn and calls ShowButton or
 * HideButton, while CheckBtn, given to each UIPointObject, reopens the bar if it is closed. The
 * forum and quick bind buttons are shown according to the remote version and the platform state,
 * and SetButtonsFlagState switches a remind flag by index.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Moudles.Login;

namespace Assets.Scripts.Game.Moudles.Home
{
    public class FaceBottomRight : UIWindow
    {
        /// <summary>
        /// Length of each button tween and the stagger step between buttons.
        /// </summary>
        const float BtnShowTime = 0.05f;
        const float BtnWaitTime = 0.05f;
        /// <summary>
        /// Hidden buttons move to mBtnStartPos plus this offset, which puts them 70 units lower.
        /// </summary>
        const float BtnOffsetPos = -70;

        Widget.UIFuncOpenView funcOpenView;

        bool isShowBtn;

        /// <summary>
        /// Follows the order of btnPath, but names not found under Buttons are skipped.
        /// </summary>
        List<Transform> listBtn;

        /// <summary>
        /// Holds only the RemindFlag sprites that were found, in btnPath order.
        /// </summary>
        List<UISprite> listFlag = new List<UISprite>();

        /// <summary>
        /// Scale that buttons shrink to when hidden.
        /// </summary>
        readonly Vector3 mBtnScaleFrom = new Vector3(1.3f, 0.2f, 1);

        Transform buttons;
        Transform btnControl;

        /// <summary>
        /// The y of the first found button at init; every button returns to this y when shown.
        /// </summary>
        float mBtnStartPos;

        UISprite btnForum;

        UISprite btnQuickBind;

        public FaceBottomRight(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            // The bar starts in the shown state.
            isShowBtn = true;
            listBtn = new List<Transform>();
            buttons = mViewRoot.transform.Find("Buttons");
            btnControl = mViewRoot.transform.Find("BtnControl");

            btnForum = this.FindChildComponent<UISprite>("BtnForum");
            btnForum.gameObject.SetActive(AppManager.Instance.RemoteVersion.AppVersion.openForum);
            AddChildMouseClickEvent(btnForum.gameObject.name, OnForum);

            btnQuickBind = this.FindChildComponent<UISprite>("BtnQuickBind");
            btnQuickBind.gameObject.SetActive(PlatformManager.Instance.CurPlatform.IsQuickUser());
            AddChildMouseClickEvent(btnQuickBind.gameObject.name, OnQuick);

            // 按钮
            List<string> btnPath = new List<string>() 
            { 
                "FamousHero" ,
                "Destiny", 
                "FightSoul" ,
                "Treasure", 
                "Equip",
                "Hero",
                "Formation",
                "Bag"
            };
            // GetBtnList must fill listBtn before listBtn[0] is read on the next line.
            GetBtnList(btnPath);
            GetFlagList(btnPath);
            this.mBtnStartPos = listBtn[0].transform.localPosition.y;
            InstallHandlers();

            funcOpenView = new Widget.UIFuncOpenView(this);
            // funcOpenView monitors function id 10.
            List<int> tmp = new List<int>() { 
                10,
            };
            funcOpenView.StartMoniterFuncOpen(tmp);
        }

        /// <summary>
        /// 安装UI事件
        /// </summary>
        private void InstallHandlers()
        {
            AddChildMouseClickEvent("Destiny", OnDestiny);
            AddChildMouseClickEvent("Treasure", OnTreasure);
            AddChildMouseClickEvent("Equip", OnEquip);
            AddChildMouseClickEvent("Hero", OnHero);
            AddChildMouseClickEvent("Formation", OnFormation);
            AddChildMouseClickEvent("Bag", OnBag);
            AddChildMouseClickEvent("BtnControl", OnBtnControl);

            // Each button is registered with UIModelLocator under a string key, together with its
            // click handler and CheckBtn.
            UIModelLocator.Singleton.AddUI("btn_destiny", new UIPointObject(FindChild("Destiny"), OnDestiny, 0, false, CheckBtn, false, true));
            UIModelLocator.Singleton.AddUI("btn_treasure", new UIPointObject(FindChild("Treasure"), OnTreasure, 0, false, CheckBtn, false, true));
            UIModelLocator.Singleton.AddUI("btn_equip", new UIPointObject(FindChild("Equip"), OnEquip, 0, false, CheckBtn, false, true));
            UIModelLocator.Singleton.AddUI("btn_hero", new UIPointObject(FindChild("Hero"), OnHero, 0, false, CheckBtn, false, true));
            UIModelLocator.Singleton.AddUI("btn_formation", new UIPointObject(FindChild("Formation"), OnFormation, 0, false, CheckBtn, false, true));
            UIModelLocator.Singleton.AddUI("btn_bag", new UIPointObject(FindChild("Bag"), OnBag, 0, false, CheckBtn, false, true));
        }

        void OnForum(object sender, System.EventArgs e)
        {
            UnityEngine.Debug.Log("打开论坛");
            Application.OpenURL(AppManager.Instance.RemoteVersion.AppVersion.forumUrl);
        }

        void OnQuick(object sender, System.EventArgs e)
        {
            WindowManager.ShowWindow(WindowType.WINDOW_CREATE_ACCOUNT, WindowReg.OpenType.BIND);
        }

        public void SetQuickState()
        {
            // Does nothing if called before OnInitComponents has found the button.
            if (btnQuickBind != null)
            {
                btnQuickBind.gameObject.SetActive(PlatformManager.Instance.CurPlatform.IsQuickUser());
            }
        }

        void CheckBtn(object o)
        {
            // Only opens the bar and never closes it.
            if (!isShowBtn)
            {
                isShowBtn = true;
                ShowButton();
            }
        }

        /// <summary>
        /// 隐藏按钮
        /// </summary>
        void OnBtnControl(object sender, System.EventArgs e)
        {
            isShowBtn = !isShowBtn;
            if (isShowBtn)
                ShowButton();
            else
                HideButton();
        }

        void OnHero(object sender, System.EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_HERO;
        }

        void OnFormation(object sender, System.EventArgs e)
        {
            // Resets WindowSelectHero.PositionIndex to 0 before jumping to module 39, window 3800.
            Moudles.Hero.WindowSelectHero.PositionIndex = 0;
            int moduleId = 39;
            int windowId = 3800;
            JumpUIManager.Singleton.Jump(moduleId, windowId);
        }

        void OnEquip(object sender, System.EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_EQUIPMENT;
        }

        void OnBag(object sender, System.EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_BAG;
        }

        void OnTreasure(object sender, System.EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_TREASURE;
        }

        void OnDestiny(object sender, System.EventArgs e)
        {
            int moduleId = 10;
            int windowId = 3601;
            JumpUIManager.Singleton.Jump(moduleId, windowId);
        }

        /// <summary>
        /// 名将
        /// </summary>
        void OnFamousHero(object sender, System.EventArgs e)
        {
        }

        void OnFightSoul(object sender, System.EventArgs e)
        {
    
        }

        #region Animation
        /// <summary>
        /// 显示按钮动画
        /// </summary>
        void ShowButton()
        {
            Quaternion quat = Quaternion.Euler(new Vector3(0, 0, 0));
            // Show rotates BtnControl back to 0 degrees, and hide rotates it to 89.9.
            TweenRotation.Begin(btnControl.gameObject, BtnShowTime, quat).animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_IN);

            // Button i starts after i * 0.05 s; e.g. with 8 buttons the last one starts at 0.35 s
            // and ends at 0.40 s.
            for (int i = 0; i < listBtn.Count; ++i)
            {
                Vector3 topos = listBtn[i].transform.localPosition;
                Vector3 pos = new Vector3(topos.x, mBtnStartPos, topos.z);
                TweenPosition tweenPosition = TweenPosition.Begin(listBtn[i].gameObject, BtnShowTime, pos);
                tweenPosition.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_POP_IN);
                tweenPosition.delay = i * BtnShowTime;

                TweenScale tweenScale = TweenScale.Begin(listBtn[i].gameObject, BtnShowTime, Vector3.one);
                tweenScale.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_POP_IN);
                tweenScale.delay = i * BtnShowTime;
                // Cleared before adding, so repeated toggles do not stack callbacks; only the last
                // button gets OnBtnShowEnd.
                tweenScale.onFinished.Clear();
                if (i == listBtn.Count - 1)
                {
                    EventDelegate.Add(tweenScale.onFinished, OnBtnShowEnd, true);
                }
                else
                {
                    EventDelegate.Add(tweenScale.onFinished, OnBtnPopEnd, true);
                }
            }
        }

        /// <summary>
        /// 隐藏按钮动画
        /// </summary>
        void HideButton()
        {
            Quaternion quat = Quaternion.Euler(new Vector3(0, 0, 89.9f));
            TweenRotation.Begin(btnControl.gameObject, BtnShowTime, quat).animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_OUT);

            // Hides in reverse: index = Count - 1 - i, so the last button moves first with delay 0
            // and button 0 moves last and gets OnBtnShowEnd.
            for (int i = listBtn.Count - 1; i >= 0; --i)
            {
                int index = listBtn.Count - 1 - i;

                Vector3 topos = listBtn[i].transform.localPosition;
                // e.g. a start y of 10 gives a hidden y of -60.
                Vector3 pos = new Vector3(topos.x, mBtnStartPos + BtnOffsetPos, topos.z);
                TweenPosition tweenPosition = TweenPosition.Begin(listBtn[i].gameObject, BtnShowTime, pos);
                tweenPosition.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_POP_OUT);
                tweenPosition.delay = index * BtnShowTime;

                TweenScale tweenScale = TweenScale.Begin(listBtn[i].gameObject, BtnShowTime, mBtnScaleFrom);
                tweenScale.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_POP_OUT);
                tweenScale.delay = index * BtnShowTime;
                tweenScale.onFinished.Clear();
                if (i == 0)
                {
                    EventDelegate.Add(tweenScale.onFinished, OnBtnShowEnd, true);
                }
                else
                {
                    EventDelegate.Add(tweenScale.onFinished, OnBtnPopEnd, true);
                }
            }
        }

        void OnBtnPopEnd()
        {

        }

        void OnBtnShowEnd()
        {

        }
        #endregion

        void GetBtnList(IEnumerable<string> paths)
        {
            // Rebuilds the list on every call instead of appending to it.
            if (listBtn == null)
            {
                listBtn = new List<Transform>();
            }
            else
            {
                listBtn.Clear();
            }
            foreach (string path in paths)
            {
                Transform temp = buttons.Find(path);
                if (temp != null)
                {
                    listBtn.Add(temp);
                }
            }
        }

        void GetFlagList(List<string> paths)
        {
            for (int i = 0; i < paths.Count; i++)
            {
                // Looks up "Buttons/<name>/RemindFlag", and each flag found starts hidden.
                UISprite flag = this.FindChildComponentByPath<UISprite>("Buttons/" + paths[i] + "/RemindFlag");
                if (flag != null)
                {
                    listFlag.Add(flag);
                    flag.gameObject.SetActive(false);
                }
            }
        }

        public void SetButtonsFlagState(int index,bool state)
        {
            // index counts found flags rather than btnPath entries, and it must be below
            // listFlag.Count.
            listFlag[index].gameObject.SetActive(state);
        }
    }
}
