/*
 * Shows a guide overlay that points at a target passed in a six-element Data list. At the target
 * it places either a tweened hand sprite or two click effects, plus an optional content text. When
 * a hole model is present, it also shows a background and a click/drag collider. A click (for
 * non-drag points) or a drag (for drag points) on the collider sends the current newbie request
 * with the guide step id and click count. The reply arrives through the GC_REQUEST_CURRENTNEWBIE
 * subscription made in OnShow and removed in OnHide. When the reply echoes the same step id and
 * count, the window advances the count, hides, runs the target's End callback and ends the guide
 * step, while Update keeps the hand on the target as long as the target sets isUpdate.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.UI.Event;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class TopGuidePoint : UIWindow
    {
        private UISprite bgSprite;
        private GameObject handObj;
        private UISprite handSprite;
        private TweenPosition tweenPosition;
        private GameObject contentObj;
        private UILabel contentlabel;

        private UIEffect clickEffect1;
        private UIEffect clickEffect2;

        /// <summary>
        /// Target descriptor taken from Data[0]; ContinueNextStep sets it to null, which is why the
        /// delayed reposition and Update both check it before use.
        /// </summary>
        private UIPointObject uiInstance;

        /// <summary>
        /// Carries both the click and the drag handler; OnShow sizes it per mode, 433x382 for drag
        /// points and 200x200 for click points.
        /// </summary>
        private UIWidget colliderWidget;

        /// <summary>
        /// From Data[3]; shows or hides the background and collider, and when false OnShow installs
        /// a global click interceptor that hides the window.
        /// </summary>
        private bool hasModel;

        private bool isGuide;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            bgSprite = FindChildComponent<UISprite>("Bg");
            handObj = FindChild("Hand");
            handSprite = FindChildComponent<UISprite>("Sprite_Hand");
            tweenPosition = FindChildComponent<TweenPosition>("Sprite_Hand");
            contentObj = FindChild("Content");
            contentlabel = FindChildComponent<UILabel>("Label_Content");

            // Both effects are built on the same "UIEffect" child; OnShow loads a different asset
            // into each and rotates only the second one.
            clickEffect1 = new UIEffect(FindChild("UIEffect").transform);
            clickEffect2 = new UIEffect(FindChild("UIEffect").transform);

            colliderWidget = FindChildComponent<UIWidget>("Sprite_Collider");

            // Both handlers sit on one collider, and each one only sends when the point type
            // matches, so a point responds to either clicks or drags, not both.
            AddMouseClickEvent(colliderWidget.gameObject, OnClickHand);
            AddMouseDragEvent(colliderWidget.gameObject, OnDragHand);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            // Data layout: [0] UIPointObject target, [1] direction 0-4, [2] content text, [3] has
            // hole model, [4] rotation passed to the target's Show, [5] is newbie guide. Each
            // element is cast directly, so a shorter list or a wrong type throws.
            List<object> d = (List<object>)Data;
            uiInstance = (UIPointObject)d[0];
            int direction = (int)d[1];
            string content = (string)d[2];
            hasModel = (bool)d[3]; //是否含有挖洞模型
            int rotateType = (int)d[4]; //旋转角度
            isGuide = (bool)d[5]; //是否是新手引导

            // Show is an optional callback on the target and receives the rotation value from
            // Data[4].
            if (uiInstance.Show != null) uiInstance.Show(rotateType);

            bgSprite.gameObject.SetActive(hasModel);
            colliderWidget.gameObject.SetActive(hasModel);

            // Empty or null content hides the content box, but the label text is still assigned.
            contentObj.SetActive(!string.IsNullOrEmpty(content));
            contentlabel.text = content;

            // Used only by the click branch below to rotate the second effect; directions 0 and 4
            // leave it at 0 and differ only in where the content box sits. Any direction outside
            // 0-4 keeps the hand and content transforms from the previous show.
            int handRotate = 0;
            switch (direction)
            {
                case 0:
                    handSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
                    handSprite.transform.localPosition = new Vector3(52, -42);
                    contentObj.transform.localPosition = new Vector3(-110, 120);
                    break;
                case 1:
                    handSprite.transform.localEulerAngles = new Vector3(0, 0, 180);
                    handSprite.transform.localPosition = new Vector3(-48, 40);
                    contentObj.transform.localPosition = new Vector3(-420, 200);
                    handRotate = 180; //拖动时采用的旋转方向
                    break;
                case 2:
                    handSprite.transform.localEulerAngles = new Vector3(0, 0, 90);
                    handSprite.transform.localPosition = new Vector3(35, 52);
                    contentObj.transform.localPosition = new Vector3(420, 200);
                    handRotate = 90; //拖动时采用的旋转方向
                    break;
                case 3:
                    handSprite.transform.localEulerAngles = new Vector3(0, 0, -90);
                    handSprite.transform.localPosition = new Vector3(-40, -47);
                    contentObj.transform.localPosition = new Vector3(-420, -220);
                    handRotate = -90; //拖动时采用的旋转方向
                    break;
                case 4:
                    handSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
                    handSprite.transform.localPosition = new Vector3(52, -42);
                    contentObj.transform.localPosition = new Vector3(420, -220);
                    break;
                default:
                    break;
            }
            // Drag points show the hand and tween it from (100,125) to (-190,0), turn both effects
            // off and enlarge the collider.
            if (uiInstance.isDrag)
            {
                handSprite.gameObject.SetActive(true);
                handSprite.spriteName = "click_1";
                tweenPosition.enabled = true;
                tweenPosition.from = new Vector3(100, 125);
                tweenPosition.to = new Vector3(-190, 0);
                tweenPosition.PlayForward();

                clickEffect1.IsActive = false;
                clickEffect2.IsActive = false;

                colliderWidget.width = 433;
                colliderWidget.height = 382;
            }
            else
            {
                // Click points stop the tween and hide the hand, then load and show the two click
                // effects with the same render queue value.
                tweenPosition.enabled = false;
                handSprite.gameObject.SetActive(false);

                clickEffect1.IsActive = true;
                clickEffect2.IsActive = true;

                clickEffect1.Load("eff_561_shubiaodj", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                clickEffect2.Load("eff_561_shubiaodj_shouzhi", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

                clickEffect1.SetShaderRenderQueue(6010, false);
                clickEffect2.SetShaderRenderQueue(6010, false);

                // For example, direction 2 gives handRotate 90, so the second effect is turned 90
                // degrees while the first stays unrotated.
                clickEffect2.Transform.localEulerAngles = new Vector3(0, 0, handRotate);
                
                colliderWidget.width = 200;
                colliderWidget.height = 200;
            }

            // World position is set first and the offset is then added in the hand's local space,
            // so uiInstance.offset is relative to the hand's parent.
            handObj.transform.position = uiInstance.Position;
            handObj.transform.localPosition = handObj.transform.localPosition + uiInstance.offset;

            // contentOffset is added on top of the per-direction position; for example direction 1
            // with contentOffset (10,0) ends at (-410,200).
            contentObj.transform.localPosition = contentObj.transform.localPosition + uiInstance.contentOffset;

            // Places the hand again after uiInstance.delay seconds using the target's position at
            // that moment; the null check skips this if ContinueNextStep already cleared the
            // target.
            GameUtils.DelayExcute(uiInstance.delay, () =>
            {
                if (uiInstance != null)
                {
                    handObj.transform.position = uiInstance.Position;
                    handObj.transform.localPosition = handObj.transform.localPosition + uiInstance.offset;
                }
            });
            // Without a hole model the collider is hidden, so any click caught by the interceptor
            // just hides the window; OnHide clears the interceptor.
            if (!hasModel)
            {
                UIEventInterceptor.ClickInterceptor = (o) =>
                {
                    Hide();
                };
            }
            // Paired with the UnSubscribe in OnHide, so the reply handler only runs while the
            // window is shown.
            NotificationManager.Instance.Subscribe("GC_REQUEST_CURRENTNEWBIE", ContinueNextStep);
        }

        public override void Update()
        {
            base.Update();
            // Only targets with isUpdate set are followed every frame; the null check covers the
            // time after the step has finished.
            if (uiInstance != null && uiInstance.isUpdate)
            {
                handObj.transform.position = uiInstance.Position;
                handObj.transform.localPosition = handObj.transform.localPosition + uiInstance.offset;
            }
        }

        #region Send
        private void OnClickHand(object sender, EventArgs e)
        {
            // Clicks are ignored for drag points; OnDragHand below is the mirror image for drag
            // points.
            if (!uiInstance.isDrag)
            {
                // Sends the current step id and click count; ContinueNextStep compares the reply
                // against these same two values.
                NewbieCGMessage.CG_REQUEST_CURRENTNEWBIE(GuideManager.Singleton.guideStepId, GuideManager.Singleton.clickCount);
            }
        }

        private void OnDragHand(object sender, EventArgs e)
        {
            if (uiInstance.isDrag)
            {
                NewbieCGMessage.CG_REQUEST_CURRENTNEWBIE(GuideManager.Singleton.guideStepId, GuideManager.Singleton.clickCount);
            }
        }
        #endregion

        #region Receive
        private void ContinueNextStep(MessageObject eb)
        {
            // Reply payload: [0] step id, [1] click count.
            object[] msgValue = (object[])eb.MsgValue;
            int id = (int)msgValue[0];
            int clickCount = (int)msgValue[1];
            // Replies for another step or count are ignored; for example, with clickCount 2 a
            // reply carrying count 1 changes nothing.
            if (id == GuideManager.Singleton.guideStepId && clickCount == GuideManager.Singleton.clickCount)
            {
                // Incremented first, so a repeated reply for the same count no longer matches.
                GuideManager.Singleton.clickCount++;
                Hide();

                if (uiInstance.End != null)
                    uiInstance.End(null, null);

                // Cleared after the End callback so Update and the delayed reposition stop
                // touching the finished target.
                uiInstance = null;
                GuideManager.Singleton.End(isGuide);
            }
        }
        #endregion

        protected override void OnHide()
        {
            base.OnHide();
            UIEventInterceptor.ClickInterceptor = null;
            NotificationManager.Instance.UnSubscribe("GC_REQUEST_CURRENTNEWBIE", ContinueNextStep);
        }
    }
}
