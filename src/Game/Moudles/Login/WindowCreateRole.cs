/*
 * Runs the role-creation window, where the player picks one of two character models and a name and
 * sends a create-role request. On init it wires the buttons and starts loading a 3D selection
 * scene. When the scene arrives, InitScene loads the boy and girl models and highlights the boy.
 * CharacterHighLight is the hub for selection: it swaps the visible model, head icon, rotation
 * target and showcase effect, then requests a random name. currentSex is shared state that picks
 * the model (0 boy, 1 girl) and indexes roleTemplateList. DoneHandler sends the template's sex and
 * the typed name, and OnCreateComplete handles the server's reply.
 */
using Assets.Scripts.Core.World.Scene;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.Scene.Element;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Game.Moudles.Login
{
    /// <summary>
    /// Window where the player picks a model and a name and sends the create-role request.
    /// </summary>
    public class WindowCreateRole : UIWindow
    {
        private const bool IsPayCreate = false;


        /// <summary>
        /// Model shown when currentSex is 0; girl below is shown when it is 1.
        /// </summary>
        private ModelEntiy boy;
        private ModelEntiy girl;

        /// <summary>
        /// Set to -1 in InitScene, then to 0 or 1 by CharacterHighLight, and used as the index into
        /// roleTemplateList.
        /// </summary>
        private int currentSex;

        private UIInput inputName;
        private UISprite boySelectSprite;
        private UISprite girlSelectSprite;

        private Image headIcon;

        private GameObject startGameButton;

        private UIEffect uiEffect;

        private ShowModelRotate showModelRotate;
        /// <summary>
        /// Sex value copied from the chosen template, which may differ from the currentSex index.
        /// </summary>
        private byte sex;
        private List<InitRoleTemplateData> roleTemplateList;

        private string roleName;

        private Effect effect;
        /// <summary>
        /// Pending callback that returns the model to its stand animation; it is stopped when a new
        /// highlight starts.
        /// </summary>
        private Timer timer;

        protected override void OnInitComponents()
        {
            startGameButton = this.FindChild("StartGameButton");
            UIView.AddMouseClickEvent(startGameButton, OnStartGameClick);
            AddChildMouseClickEvent("RandomUserName", OnClickGetName);
            inputName = this.FindChildComponent<UIInput>("UserNameInput");

            showModelRotate = this.FindChildComponent<ShowModelRotate>("Body");
            boySelectSprite = this.FindChildComponent<UISprite>("BoySelect");
            girlSelectSprite = this.FindChildComponent<UISprite>("GirlSelect");
            // The boy starts out selected, matching the CharacterHighLight(0) call made once the
            // models load.
            girlSelectSprite.enabled = false;

            AddChildMouseClickEvent("Boy", OnSelectBoy);
            AddChildMouseClickEvent("Girl", OnSelectGirl);

            effect = new Effect();

            headIcon = this.FindChildComponent<Image>("HeadIcon");

            uiEffect = new UIEffect(this.FindChild("UIEffect").transform);
            uiEffect.Load("eff_527_kaishiyouxi", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

            // The scene loads asynchronously, so the models and the first highlight are only set
            // up in InitScene.
            SceneManager.Instance.CurMain3DScene.LoadScene("map_xuanren_01", InitScene);
        }

        private void InitScene(GameObject scene)
        {
            // Marks that no highlight has run yet; DoneHandler falls back to template 0 for this
            // value.
            currentSex = -1;
            var sceneData = new SceneConfigData()
            {
                nearClipPlane = 1f,
                farClipPlane = 40f,
                fieldOfView = 30f,
                backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f),
                eulerAngles = new Vector3(0f, -180f, 0f),
                position = new Vector3(0f, 1.5f, 10f),
                fog = false,
                fogStartDistance = 17f,
                fogEndDistance = 36f,
                fogDensity = 0.01f,
                fogMode = FogMode.Linear,
                fogColor = new Color(0.42352942f, 0.7411765f, 0.8980392f),
                ambientLight = new Color(0.43529412f, 0.43529412f, 0.43529412f)
            };
            // Applies the camera, fog and lighting values above to the current 3D scene.
            SceneManager.Instance.CurMain3DScene.UpdateConfigData(sceneData);
            // Resets the time scale so the selection animations run at normal speed.
            Time.timeScale = 1f;
            SceneManager.Instance.CurMain3DScene.SetGroupEnable(AppConstant.SettingLevelEnum.HIGH);
            // Both models take the same local position and scale; CharacterHighLight keeps only
            // one of them enabled.
            boy = new ModelEntiy("nanzhu_01");
            boy.Load(obj =>
            {
                if (obj != null)
                {
                    boy.obj.transform.localPosition = new Vector3(0.9f, 0.13f, 1f);
                    boy.obj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    boy.SetScale(1.2f);
                    boy.anim.Play("stand", 1);
                }
            }, false);

            girl = new ModelEntiy("nvzhu_01");
            girl.Load(obj =>
            {
                if (obj != null)
                {
                    girl.obj.transform.localPosition = new Vector3(0.9f, 0.13f, 1f);
                    girl.obj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    girl.SetScale(1.2f);
                    girl.anim.Play("stand", 1);
                }
                // This sits outside the null check, so the boy highlight runs once the girl's load
                // returns, even if it failed. It also reads boy.obj, so the boy's model needs to
                // have loaded too.
                CharacterHighLight(0, false);
            }, false);
        }

        protected override void OnShow()
        {
            // These subscriptions are removed again in OnHide, so replies only reach the window
            // while it is shown.
            NotificationManager.Instance.Subscribe("GC_CREATE_ROLE_RESULT", OnCreateComplete);
            NotificationManager.Instance.Subscribe("GC_LOGIN_GET_NAME", OnGetNameComplete);
            SceneManager.Instance.HideWaiting();
            SceneLogin scene = (SceneLogin) SceneManager.Instance.GetScene(SceneType.Scene_LOGIN);
            // Deactivates the login scene while this window is up; OnHide turns it back on.
            scene.IsActive = false;
            inputName.value = LoginController.Instance.DefaultCreateName;
            // WindowOpenAnim.End passes the role template list as Data.
            if (Data != null)
            {
                GetRoleTemplete(Data);
                RequestRandomName();
            }
        }

        protected override void OnHide()
        {
            NotificationManager.Instance.UnSubscribe("GC_CREATE_ROLE_RESULT", OnCreateComplete);
            NotificationManager.Instance.UnSubscribe("GC_LOGIN_GET_NAME", OnGetNameComplete);
            SceneLogin scene = (SceneLogin) SceneManager.Instance.GetScene(SceneType.Scene_LOGIN);
            scene.IsActive = true;
        }

        private void GetRoleTemplete(object msg)
        {
            roleTemplateList = (List<InitRoleTemplateData>) msg;
        }

        /// <summary>
        /// The message value is a bool saying whether the server created the role.
        /// </summary>
        private void OnCreateComplete(MessageObject msg)
        {
            var isSucceed = (bool) msg.MsgValue;
            if (isSucceed)
            {
                Debug.Log("创建角色成功!{name：" + inputName.value + "}");

                // On success the window is hidden and the 3D scene and resources are cleared. The
                // loading screen opened in DoneHandler is left up.
                WindowManager.HideWindow(Constant.WindowType.WINDOW_CREATE_ROLE, true);

                SceneManager.Instance.CurMain3DScene.Clear();
                GameUtils.ClearResource();

                LoginController.Instance.IsFristCreateRoleSuccess = true;
            }
            else
            {
                // On failure the loading screen is hidden so the player can change the name and
                // try again.
                SceneManager.Instance.HideLoading();
                LoginController.Instance.IsFristCreateRoleSuccess = false;
            }
        }

        private void OnStartGameClick(object sender, System.EventArgs e)
        {
            CharacterCreate();
        }

        private void OnClickGetName(object sender, System.EventArgs e)
        {
            RequestRandomName();
        }

        private void OnSelectBoy(object sender, System.EventArgs e)
        {
            boySelectSprite.enabled = true;
            girlSelectSprite.enabled = false;
            // The second argument is true only when switching away from the sex already shown.
            CharacterHighLight(0, currentSex != 0);
        }

        private void OnSelectGirl(object sender, System.EventArgs e)
        {
            boySelectSprite.enabled = false;
            girlSelectSprite.enabled = true;
            CharacterHighLight(1, currentSex != 1);
        }


        //随机名字
        private void RequestRandomName()
        {
            // No request is sent until OnShow has stored the template list.
            if (roleTemplateList != null)
            {
                // currentSex selects the template; the request carries that template's sex value,
                // not the index.
                InitRoleTemplateData initRoleTemplateData = roleTemplateList[currentSex];
                if (initRoleTemplateData != null)
                {
                    PlayerCGMessage.CG_LOGIN_GET_NAME(initRoleTemplateData.sex);
                }
            }
        }

        //随机名字回包
        private void OnGetNameComplete(MessageObject msg)
        {
            // The server's reply replaces whatever the player had typed.
            inputName.value = msg.MsgValue.ToString();
        }

        private void CharacterHighLight(int selSex, bool isExchange)
        {
            // Stops the previous effect and return timer, so quick switching doesn't let an old
            // callback reset the new model.
            effect.Destroy();
            if (timer != null)
            {
                timer.Stop();
            }
            currentSex = selSex;

            Debug.Log("currentSex:" + currentSex);

            // The other index: 0 gives 1 and 1 gives 0.
            int unSelSex = 1 - currentSex;

            var selectModelEntiy = (selSex == 0 ? boy : girl);
            var unSelectModelEntiy = (unSelSex == 0 ? boy : girl);

            selectModelEntiy.Enable(true);
            unSelectModelEntiy.Enable(false);

            headIcon.Source = selSex == 0 ? ResourcePath.GetCharHeadIcon("boy") : ResourcePath.GetCharHeadIcon("girl");
            // Dragging in the rotate widget now turns the selected model.
            showModelRotate.Target = selSex == 0 ? boy.obj.transform : girl.obj.transform;

            // The effect is parented to the selected model at its origin, so it turns with the
            // model.
            effect.Init(selSex == 0 ? "eff_123_zhanshi_storage" : "eff_124_zhanshi_storage",
                obj => { obj.transform.parent = showModelRotate.Target; obj.transform.localPosition = Vector3.zero; });
            selectModelEntiy.anim.Play("zhanshi", 1.0f, Anim.PlayModeEnum.PlayNow, 0.2f);

            // For example, with a 3 s clip the callback fires at 2.5 s. It removes the effect and
            // blends back to stand over 0.2 s, before the clip ends.
            var length = selectModelEntiy.anim.GetAnimLength("zhanshi");
            DelayManager.Callback back = () =>
            {
                effect.Destroy();
                selectModelEntiy.anim.Play("stand", 1.0f, Anim.PlayModeEnum.PlayNow, 0.2f);
            };
            timer = GameUtils.DelayExcute(length - 0.5f, back);

            // Each selection fetches a fresh random name for the newly chosen sex.
            RequestRandomName();
        }

        private void CharacterCreate()
        {
            // An empty name only shows a localized tip bubble; no request is sent.
            if (string.IsNullOrEmpty(inputName.value))
            {
                Debug.Log("请输入用户名");
                var text = Lang.GetValue(MoudleName.login, "nullRoleName");
                TipManager.Instance.Bubble(text, null, Styles.STYLE_GREEN_TIP_Label);

                return;
            }
            startGameButton.SetActive(false);
            DoneHandler();
        }

        private void DoneHandler()
        {
            startGameButton.SetActive(true);
            // If no highlight has run yet, template 0 is used.
            currentSex = currentSex == -1 ? 0 : currentSex;
            var data = roleTemplateList[currentSex];
            if (data != null)
            {
                sex = data.sex;
                roleName = inputName.value;
                PlayerCGMessage.CG_CREATE_ROLE(sex, roleName);
            }
            // The loading screen stays up until OnCreateComplete either clears the scene or hides
            // it on failure.
            uiEffect.Clear();

            SceneManager.Instance.ShowLoading(true, Lang.GetValue(MoudleName.login, "jumpInMainScene"), 0.9f);
        }

        /// <summary>
        /// Releases the effect and both models when the window is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            if (uiEffect != null)
            {
                uiEffect.Clear();
                uiEffect = null;
            }
            boySelectSprite = null;
            girlSelectSprite = null;
            if (boy != null)
            {
                boy.Destroy();
                boy = null;
            }
            if (girl != null)
            {
                girl.Destroy();
                girl = null;
            }
        }
    }
}
