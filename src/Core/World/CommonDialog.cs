/*
 * Central entry point for dialogs and transient messages on the tip layer. TipManager is a
 * singleton that builds AlertParams or GameAlertParams, fills missing button labels and titles
 * from Lang, and shows one of several singleton UIWindows. Each window's OnShow reads its settings
 * back from Data, and its buttons hide the window and report true or false through the stored
 * callback. Floating tips and bubbles come instead from IPoolWidget pools and release themselves
 * when their tweens end. GameAlert reuses CommonAlert's logic on its own view, and OnFailReUpdate
 * chains two PreAlert dialogs.
 */
using System;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.World.UI;
using UnityEngine;

namespace Assets.Scripts.Core.World
{
    public class TipManager
    {
        /// <summary>
        /// Alert ID that selects the PreAlert window; any other value selects CommonAlert.
        /// </summary>
        public static int PREALERTID = -100;
        public static TipManager Instance
        {
            get { return SingletonProvider<TipManager>.Instance; }
        }

        private CommonTip tipDefault;

        //气泡提示
        private System.Collections.Generic.List<CommonBubble> commonBubbles = new System.Collections.Generic.List<CommonBubble>();

        public TipManager()
        {
        }

        public void Reset()
        {
            SingletonProvider<TipManager>.Clear();
        }

        /// <summary>
        /// Shows a confirm dialog. A null labelOk or labelCancle falls back to localized common
        /// text, but an empty string is kept as given; the title falls back on null or empty. When
        /// isTop is set the panel gets depth 2000 and a fixed render queue from 9000. Otherwise the
        /// queue goes back to automatic, which undoes an earlier isTop call on the same singleton
        /// window, though not its depth.
        /// </summary>
        public void Alert(int alertID, string content, bool hasRefuse = true, Action<bool> callback = null,
                                    string labelOk = null, string labelCancle = null, string title = "", string moneySpriteName = "", bool isTop = false, bool isShowTip =false)
        {
            // PreAlert and CommonAlert are separate singletons, so a PREALERTID dialog and an
            // ordinary one each keep their own state.
            UIWindow window = alertID == PREALERTID
                                  ? (UIWindow) SingletonProvider<PreAlert>.Instance
                                  : SingletonProvider<CommonAlert>.Instance;
			
            if (labelOk == null)
            {
                labelOk = Lang.GetValue(MoudleName.common, "confirm");
            }
            if (labelCancle == null)
            {
                labelCancle = Lang.GetValue(MoudleName.common, "cancel");
            }
            if (string.IsNullOrEmpty(title))
            {
                title = Lang.GetValue(MoudleName.common, "tipTitle");
            }
            AlertParams alertParams = new AlertParams(title, content, callback, hasRefuse, labelOk, labelCancle, moneySpriteName,isTop,isShowTip);
            window.Show(LayerManager.Instance.GetLayerContainer(GameLayerType.TipLayer), alertParams);
            window.Layer = GameLayerType.TipLayer;
            if (isTop)
            {
                // The panel is added to the window root only if missing, so repeated calls reuse
                // one panel.
                var panel = NGUITools.AddMissingComponent<UIPanel>(window.ViewRoot);
                panel.depth = 2000;
                panel.renderQueue = UIPanel.RenderQueue.StartAt;
                panel.startingRenderQueue = 9000;
            }
            else
            {
                var panel = NGUITools.AddMissingComponent<UIPanel>(window.ViewRoot);
                panel.renderQueue = UIPanel.RenderQueue.Automatic;
            }
        }

        /// <summary>
        /// Hides only the CommonAlert window; PreAlert and GameAlert dialogs are left as they are,
        /// and no callback runs.
        /// </summary>
        public void CloseAlert()
        {
            var window = SingletonProvider<CommonAlert>.Instance;
            window.Hide();
        }

        /// <summary>
        /// Shows a dialog with an image. The default buttons use the toRecharge and thinkAgain
        /// keys, and a missing title stays empty instead of getting a default.
        /// </summary>
        public void GameAlert(int alertID, string content, string imagePath, bool hasRefuse = true,
                              Action<bool> callback = null, string labelOk = null, string labelCancle = null,
                              string title = "")
        {
            var window = SingletonProvider<GameAlert>.Instance;
            if (labelOk == null)
            {
                labelOk = Lang.GetValue(MoudleName.common, "toRecharge");
            }
            if (labelCancle == null)
            {
                labelCancle = Lang.GetValue(MoudleName.common, "thinkAgain");
            }
            if (string.IsNullOrEmpty(title))
            {
                // A null title becomes an empty string here.
                title = string.Empty;
            }

            GameAlertParams alertParams = new GameAlertParams(title, content, imagePath, callback, hasRefuse, labelOk, labelCancle);
            window.Show(LayerManager.Instance.GetLayerContainer(GameLayerType.TipLayer), alertParams);
            window.Layer = GameLayerType.TipLayer;
        }

        /// <summary>
        /// Shows a pooled fading tip. With no target it is placed at the world origin plus the
        /// offsets, and delay is the number of seconds it stays fully visible before fading.
        /// </summary>
        public void Tip(string content, GameObject target = null, float offsetX = 0, float offsetY = 0, int delay = 2)
        {
            var tip = IPoolWidget<CommonTip>.CreateObj();
            tip.setContent(content, target == null ? Vector3.zero : target.transform.position, offsetX, offsetY, delay);
        }

        /**
         * 文字气泡
         */

        public void Bubble(string content, GameObject target = null, CSS.Styles style = CSS.Styles.STYLE_GREEN_TIP_Label, UIAtlas atlas = null, string spriteName = "")
        {
            // A null target places the bubble at the world origin.
            Bubble(content, target == null ? Vector3.zero : target.transform.position, style, atlas, spriteName);
        }

        public void Bubble(string content, Vector3 tipPos, CSS.Styles style = CSS.Styles.STYLE_GREEN_TIP_Label, UIAtlas atlas = null, string spriteName = "")
        {
            // The pool may hand back an instance that is already in the list, so the Contains
            // check keeps each bubble listed once.
            var tip = IPoolWidget<CommonBubble>.CreateObj();
            if (!commonBubbles.Contains(tip))
            {
                commonBubbles.Add(tip);
            }
            // A bubble taken from the pool had its atlas cleared by Release, so without this call
            // its sprite has no atlas.
            if (atlas != null)
            {
                tip.setAtlas(atlas);
            }

            tip.setContent(content, style, spriteName, tipPos);
        }

        //释放文字气泡
        public void ReleaseBubble()
        {
            // Releases every bubble ever created through Bubble, including ones already back in
            // the pool. For those, ReleaseObj finds the instance already pooled and calls Destroy,
            // so their next Init rebuilds the GameObject. The list is not cleared here.
            foreach (var bubble in commonBubbles)
            {
                bubble.Release();
            }
        }

        /*
         * 普通字体的的提示
         */

        public void CommonTextAlert(string content)
        {
            // Data is passed as a plain string, which CommonTextAlert.OnShow casts back.
            var window = SingletonProvider<CommonTextAlert>.Instance;
            window.Show(LayerManager.Instance.GetLayerContainer(GameLayerType.TipLayer), content);
            window.Layer = GameLayerType.TipLayer;
        }

        /// <summary>
        /// Two-step recovery prompt on the PreAlert window, both steps drawn on top. The first
        /// dialog has only an OK button, and OK opens the second. In the second, confirm runs
        /// callback and cancel quits the application. Closing either dialog with the exit icon
        /// hides it without invoking its callback, so nothing further happens.
        /// </summary>
        public void OnFailReUpdate(Action callback)
        {
            Alert(TipManager.PREALERTID, Lang.GetValue(MoudleName.preLoading, "checkNetWork"), false, (b)=>
                                                                                   {
                                                                                       if (b==true)
                                                                                       {
                                                                                           // This reuses the same PreAlert singleton, which
                                                                                           // works because onOk hides the window before running
                                                                                           // the callback that shows it again.
                                                                                           Alert(TipManager.PREALERTID, Lang.GetValue(MoudleName.preLoading,"reLoad"),true, (result)=>
                                                                                                                   {
                                                                                                                       if (result)
                                                                                                                       {
                                                                                                                           if (callback != null)
                                                                                                                           {
                                                                                                                               callback();
                                                                                                                           }
                                                                                                                       }
                                                                                                                       else
                                                                                                                       {
                                                                                                                           //退出游戏
                                                                                                                           Application.Quit();
                                                                                                                       }
                                                                                                                   }, Lang.GetValue(MoudleName.preLoading, "ok"), Lang.GetValue(MoudleName.preLoading, "quit"), Lang.GetValue(MoudleName.preLoading, "reLoadTitle"), string.Empty, true);
                                                                                       }

                                                                                   }, Lang.GetValue(MoudleName.preLoading, "ok"), Lang.GetValue(MoudleName.preLoading, "cancel"),
                Lang.GetValue(MoudleName.preLoading, "checkNetWorkTitle"), string.Empty, true);
 
        }

    }

    /// <summary>
    /// Settings that a dialog window reads from its Data in OnShow. The isTop argument is accepted
    /// but not stored; TipManager.Alert applies it to the panel itself.
    /// </summary>
    public class AlertParams
    {
        public string content;
        public Action<bool> callback;
        public bool hasRefuse;
        public string labelOk;
        public string labelCancle;
        public string title;
        public string moneySpriteName;
        public bool isShowTip;

        public AlertParams(string title, string content, Action<bool> callback = null, bool hasRefuse = true,
                                     string labelOk = null, string labelCancle = null, string moneySpriteName = "",bool isTop = false, bool isShowTip= false)
        {
            this.title = title;
            this.content = content;
            this.callback = callback;
            this.hasRefuse = hasRefuse;
            this.labelOk = labelOk;
            this.labelCancle = labelCancle;
            this.moneySpriteName = moneySpriteName;
            this.isShowTip = isShowTip;
        }
    }

    /// <summary>
    /// Adds the image path read by GameAlert. The other fields use the base defaults, so
    /// moneySpriteName is empty and isShowTip is false.
    /// </summary>
    public class GameAlertParams : AlertParams
    {
        public string ImagePath;

        public GameAlertParams(string title, string content, string imagePath, Action<bool> callback = null,
                               bool hasRefuse = true, string labelOk = null, string labelCancle = null)
            : base(title, content, callback, hasRefuse, labelOk, labelCancle)
        {
            ImagePath = imagePath;
        }
    }

    /// <summary>
    /// Standard two-button dialog. It either loads its own prefab or, through the GameObject
    /// constructor, drives an existing view such as GameAlert's, relying only on child names.
    /// </summary>
    public class CommonAlert : UIWindow
    {
        private UILabel titleLabel;
        private UILabel contentLabel;
        private UILabel widthLabel;
        private SimpleButton buttonYes;
        private SimpleButton buttonCancle;
        private Action<bool> onCallback;
        private Vector3 yesPosCached;
        private Vector3 midPosCached;
        private UISprite moneySprite;

        public CommonAlert()
            : base()
        {
            this.Load("Common/CommonAlert", null);
        }

        public CommonAlert(GameObject root)
            : base()
        {
            ViewRoot = root;
        }

        /// <summary>
        /// Finds child widgets by name. Label_NoRemmind, SelectBox and Sprite_Money are optional
        /// and null-checked later; both buttons are required, since their positions are read here.
        /// </summary>
        protected override void OnInitComponents()
        {


            labelNoRemmind = this.FindChildComponent<UILabel>("Label_NoRemmind");
            if (labelNoRemmind != null)
            {
                labelNoRemmind.text = Lang.GetValue(MoudleName.common, "notShowTip");
            }
            contentLabel = this.FindChildComponent<UILabel>("Label_Content");
            widthLabel = this.FindChildComponent<UILabel>("Label_Width");
            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            buttonYes = this.FindChildComponent<SimpleButton>("Btn_Submit");
            buttonCancle = this.FindChildComponent<SimpleButton>("Btn_Cancle");
            yesPosCached = buttonYes.transform.localPosition;
            // Midpoint between the two buttons, used for the OK button when cancel is hidden; for
            // example, OK at x 100 and cancel at x -100 give x 0.
            midPosCached = (yesPosCached + buttonCancle.transform.localPosition) * 0.5f;
            moneySprite = this.FindChildComponent<UISprite>("Sprite_Money");
            AddChildMouseClickEvent("Btn_Submit", onOk);
            AddChildMouseClickEvent("Btn_Cancle", onCancle);
            AddChildMouseClickEvent("IconButton_Exit", onClose);
            selectBox = FindChildComponent<SelectBox>("SelectBox");
            // Registers the OK button with the UI locator under btn_dialogcoomit, bound to onOk.
            Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_dialogcoomit", new Assets.Scripts.Game.Message.ModelLocator.UIPointObject(buttonYes, onOk, 0.2f, false, null, false, false));

        }

        UILabel labelNoRemmind;
        SelectBox selectBox;
        /// <summary>
        /// Applies the AlertParams in Data each time the window opens; the optional parts change
        /// only when they are present.
        /// </summary>
        protected override void OnShow()
        {
            if (selectBox != null)
            {
                // The box shows the inverse of OpenCostGoldConfirm: ticked means the confirmation
                // is off, and any change writes the inverse back.
                selectBox.IsSelect = !SettingManager.Singleton.OpenCostGoldConfirm;
                selectBox.OnChange = (i) =>
                {
                    SettingManager.Singleton.OpenCostGoldConfirm = !selectBox.IsSelect;
                };
            }

            AlertParams alertParams = (AlertParams) Data;
            onCallback = alertParams.callback;
            // Restores the cached OK position on every show, because a single-button call moves it
            // to the midpoint.
            buttonYes.transform.localPosition = alertParams.hasRefuse ? yesPosCached : midPosCached;
            buttonCancle.gameObject.SetActive(alertParams.hasRefuse);
            titleLabel.text = alertParams.title;
            buttonYes.Label = alertParams.labelOk;
            buttonCancle.Label = alertParams.labelCancle;
            contentLabel.pivot = UIWidget.Pivot.Center;
            contentLabel.text = alertParams.content;
            if (selectBox != null)
            {
                selectBox.gameObject.SetActive(alertParams.isShowTip);
            }

            // The money sprite is hidden by default. It is shown only when a sprite name is given
            // and the content contains '#'; otherwise the content stays centred as set above.
            if (moneySprite != null)
            {
                moneySprite.gameObject.SetActive(false);
                if (!string.IsNullOrEmpty(alertParams.moneySpriteName))
                {
                    if (!alertParams.content.Contains("#"))
                    {
                        return;
                    }
                    contentLabel.pivot = UIWidget.Pivot.TopLeft;
                    string[] compoundCnontents = alertParams.content.Split('#');
                    string oneContent = compoundCnontents[0];
                    widthLabel.text = oneContent;
                    int width = widthLabel.width < 10 ? -50 : widthLabel.width;
                    int lines = Mathf.CeilToInt(width/contentLabel.width);
                    lines = lines >= 1 ? lines : 0;
                    float leftWidth = width%contentLabel.width;
                    float lineHeight = lines*widthLabel.height;
                    moneySprite.gameObject.SetActive(true);
                    moneySprite.spriteName = alertParams.moneySpriteName;
                    moneySprite.transform.localPosition = new Vector3(leftWidth+25, -lineHeight);
                    // Five spaces leave room for the sprite between the two parts, and any text
                    // after a second '#' is dropped. An empty prefix shows only the second part.
                    contentLabel.text = string.IsNullOrEmpty(oneContent)?compoundCnontents[1]: oneContent + "     " + compoundCnontents[1];
                    widthLabel.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Hides before calling back, so a callback that reopens this same singleton window is not
        /// hidden again straight away.
        /// </summary>
        private void onOk(object sender, EventArgs e)
        {
            Hide();
            if (onCallback != null)
            {
                onCallback(true);
            }
        }

        private void onCancle(object sender, EventArgs e)
        {
            Hide();
            if (onCallback != null)
            {
                onCallback(false);
            }
        }


        /// <summary>
        /// The exit icon hides the dialog without invoking the callback, so the caller gets neither
        /// true nor false.
        /// </summary>
        private void onClose(object sender, EventArgs e)
        {
            Hide();
        }
    }


    /**
     * 预登录界面弹框
     */

    public class PreAlert : UIWindow
    {
        private UILabel titleLabel;
        private UILabel contentLabel;
        private UILabel widthLabel;
        private SimpleButton buttonYes;
        private SimpleButton buttonCancle;
        private Action<bool> onCallback;
        private Vector3 yesPosCached;
        private Vector3 midPosCached;

        /// <summary>
        /// Instantiates its view straight from Resources instead of going through Load.
        /// </summary>
        public PreAlert()
            : base()
        {
            this.ViewRoot = GameObject.Instantiate(Resources.Load("Pre/Pre_Alert")) as GameObject;
        }

        protected override void OnInitComponents()
        {
            
            contentLabel = this.FindChildComponent<UILabel>("Label_Content");
            widthLabel = this.FindChildComponent<UILabel>("Label_Width");
            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            buttonYes = this.FindChildComponent<SimpleButton>("Btn_Submit");
            buttonCancle = this.FindChildComponent<SimpleButton>("Btn_Cancle");
            yesPosCached = buttonYes.transform.localPosition;
            midPosCached = (yesPosCached + buttonCancle.transform.localPosition) * 0.5f;

            AddChildMouseClickEvent("Btn_Submit", onOk);
            AddChildMouseClickEvent("Btn_Cancle", onCancle);
            AddChildMouseClickEvent("IconButton_Exit", onClose);
        }

        /// <summary>
        /// Same layout as CommonAlert.OnShow, without the select box and money sprite handling.
        /// </summary>
        protected override void OnShow()
        {
            AlertParams alertParams = (AlertParams)Data;
            onCallback = alertParams.callback;
            buttonYes.transform.localPosition = alertParams.hasRefuse ? yesPosCached : midPosCached;
            buttonCancle.gameObject.SetActive(alertParams.hasRefuse);
            titleLabel.text = alertParams.title;
            buttonYes.Label = alertParams.labelOk;
            buttonCancle.Label = alertParams.labelCancle;
            contentLabel.pivot = UIWidget.Pivot.Center;
            contentLabel.text = alertParams.content;
        }

        /// <summary>
        /// Hides first so that OnFailReUpdate's callback can show this same window again.
        /// </summary>
        private void onOk(object sender, EventArgs e)
        {
            Hide();
            if (onCallback != null)
            {
                onCallback(true);
            }
        }

        private void onCancle(object sender, EventArgs e)
        {
            Hide();
            if (onCallback != null)
            {
                onCallback(false);
            }
        }


        private void onClose(object sender, EventArgs e)
        {
            Hide();
        }
    }

    /// <summary>
    /// Wraps a CommonAlert around its own view for the title, text and buttons, and adds an image.
    /// </summary>
    public class GameAlert : UIWindow
    {
        Assets.Scripts.Game.Widget.Image image;
        CommonAlert commonAlert;

        public GameAlert()
            : base()
        {
            this.Load("Common/GameAlert", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            image = this.FindChildComponent<Assets.Scripts.Game.Widget.Image>("Image");
            // The inner CommonAlert finds its buttons and labels among this window's children.
            commonAlert = new CommonAlert(ViewRoot);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data must be GameAlertParams: the inner alert reads it as plain AlertParams, and the
            // image path is taken from it here.
            commonAlert.Show(ViewRoot.transform,Data);


            GameAlertParams gameAlertParams = (GameAlertParams)Data;

            image.Source = gameAlertParams.ImagePath;
        }
    }

    /// <summary>
    /// Short message that pops in and closes itself after about 1.4 seconds: a 0.4 s scale-in plus
    /// a 1 s wait.
    /// </summary>
    public class CommonTextAlert : UIWindow
    {
        private UILabel textLab;
        private TweenScale tweenScale;
        public CommonTextAlert()
            : base()
        {
            this.Load("Common/CommonTextAlert", null);
        }

        public CommonTextAlert(GameObject root)
            : base()
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            textLab = this.FindChildComponent<UILabel>("Label_text");
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data must be a string.
            string content = (string) Data;
            textLab.text = content;
            // The view root must carry a TweenScale, which is reset and replayed from zero scale
            // on each show.
            tweenScale = ViewRoot.GetComponent<TweenScale>();
            tweenScale.enabled = true;
            tweenScale.from = new Vector3(0, 0, 1);
            tweenScale.to = new Vector3(1, 1, 1);

            tweenScale.ResetToBeginning();
            tweenScale.duration = 0.4f;
            tweenScale.PlayForward();

            // Added as one-shot, so the finish handler runs once per show instead of piling up
            // across shows.
            EventDelegate.Add(tweenScale.onFinished, onTweenScaleFinished, true);
        }

        void onTweenScaleFinished()
        {
            EventDelegate.Remove(tweenScale.onFinished, onTweenScaleFinished);
            StartCoroutine(DelayTime());
        }

        /// <summary>
        /// Waits one second after the scale-in finishes, then hides.
        /// </summary>
        System.Collections.IEnumerator DelayTime()
        {
            yield return new WaitForSeconds(1f);
            Hide();
        }
    }
}
