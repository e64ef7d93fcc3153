/*
 * Main refine window: a tab group switches between the refine, reborn and transfer panels and
 * records the chosen operation in RefineManager.CurOperationState, which the selection panels and
 * the help read. On show it restores the last tab, or one passed in Data, and loads the furnace
 * scene if no UI 3D scene is present. InitScene then sets up the camera, wraps the scene in an
 * AlchemyBuilding and ends the loading state. A REFINE_SUBMIT notification plays a sound and the
 * furnace animation; hiding clears the building and the 3D scene, and destroying releases the
 * panels and the subscription.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Refine
{
  public class WindowRefine : UIWindow
  {
    /// <summary>
    /// This blocking background is turned on while the 3D scene loads and turned off in InitScene.
    /// </summary>
    private UISprite bg;
    private ToggleGroup menuGroup;
    private ContentRefine contentRefine;
    private ContentReborn contentReborn;
    private ContentTransfer contentTransfer;

    private AlchemyBuilding alchemyBuilding;
    /// <summary>
    /// The last selected tab index, kept across hide and show so OnShow can return to it.
    /// </summary>
    private int selectIndex;

    public WindowRefine()
    {
    }

    protected override void OnInitComponents()
    {
      UnityEngine.GameObject handlerObj1 = this.FindChild("IconButton_Close");
      UnityEngine.GameObject shopObj = this.FindChild("OnSpecialShop");
      UIView.AddMouseClickEvent(handlerObj1, new EventHandler<EventArgs>(this.OnClickClose));
      UIView.AddMouseClickEvent(shopObj, new EventHandler<EventArgs>(this.OnClickSpecialShop));
      this.AddChildMouseClickEvent("IconButton_Help", new EventHandler<EventArgs>(this.OnClickHelp));
      this.bg = this.FindChildComponent<UISprite>("Sprite_BlockBg");
      this.menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
      this.menuGroup.OnChange += new Action(this.OnSelectMenu);
      this.contentRefine = new ContentRefine(this.FindChild("Content_Refine"));
      this.contentReborn = new ContentReborn(this.FindChild("Content_Reborn"));
      this.contentTransfer = new ContentTransfer(this.FindChild("Content_Transfer"));
      SimpleButton[] componentsInChildren = this.menuGroup.GetComponentsInChildren<SimpleButton>();
      // Only the first two buttons get titles here, so the group must hold at least two buttons or
      // the indexing throws.
      componentsInChildren[0].Label = Lang.GetValue(MoudleName.refine, "refineTitle");
      componentsInChildren[1].Label = Lang.GetValue(MoudleName.refine, "rebornTitle");
      this.menuGroup.SelectIndex = 0;
      // Every refine submission announced with REFINE_SUBMIT triggers PlayAnimation; OnDestroy
      // removes this subscription.
      NotificationManager.Instance.Subscribe("REFINE_SUBMIT", new NotificationManager.MsgCallback(this.PlayAnimation));

      // The loading state is switched on here and switched off at the end of InitScene with the
      // same arguments apart from the flag.
      SetLoading(true, 5, true, false);

      // 引导
      Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI(
        "btn_refineclose",
        new Game.Message.ModelLocator.UIPointObject(
        handlerObj1,
        new Action<object, EventArgs>(OnClickClose),
        0.0f,
        false,
        null,
        false, false));
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      if (this.contentRefine != null)
        this.contentRefine.Destroy();
      if (this.contentReborn != null)
        this.contentReborn.Destroy();
      if (this.contentTransfer != null)
        this.contentTransfer.Destroy();
      if (this.alchemyBuilding != null)
        this.alchemyBuilding.Clear();
      NotificationManager.Instance.UnSubscribe("REFINE_SUBMIT", new NotificationManager.MsgCallback(this.PlayAnimation));
    }

    protected override void OnShow()
    {
      base.OnShow();

      // Data can carry a tab index to open; it is consumed and reset to null, so a later show
      // falls back to the stored index.
      if (this.Data != null)
      {
        this.selectIndex = (int)this.Data;
        this.Data = null;
      }
      this.menuGroup.SelectIndex = this.selectIndex;
      // Only the refine panel gets an explicit OnShow here.
      if (this.menuGroup.SelectIndex == 0)
        this.contentRefine.OnShow();
      // The scene is loaded only when none is present, and InitScene runs as the load callback.
      if (SceneManager.Instance.CurUI3DScene.Scene == null)
      {
        this.bg.enabled = true;
        SceneManager.Instance.CurUI3DScene.LoadScene("map_liandanlu_01", new Action<UnityEngine.GameObject>(this.InitScene), false);
      }
    }

    protected override void OnHide()
    {
      base.OnHide();
      if (this.alchemyBuilding != null)
      {
        this.alchemyBuilding.Clear();
        this.alchemyBuilding = null;
      }
      // Clearing the UI 3D scene means the next OnShow finds no scene and loads it again.
      SceneManager.Instance.CurUI3DScene.Clear();
    }

    private void InitScene(UnityEngine.GameObject scene)
    {
      // The load can finish after the window is hidden; in that case nothing is set up and the
      // loading state stays as it was.
      if (!this.IsActive)
        return;
      this.bg.enabled = false;
      SceneConfigData sceneConfigData = new SceneConfigData();
      sceneConfigData.nearClipPlane = 0.01f;
      sceneConfigData.farClipPlane = 45f;
      sceneConfigData.orthographic = false;
      sceneConfigData.fieldOfView = 32f;
      sceneConfigData.backgroundColor = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
      sceneConfigData.eulerAngles = new UnityEngine.Vector3(18f, -180f, 0.0f);
      sceneConfigData.position = new UnityEngine.Vector3(0.0f, 7f, 14f);
      sceneConfigData.fogStartDistance = 0.0f;
      sceneConfigData.fogEndDistance = 300f;
      sceneConfigData.fogDensity = 0.01f;
      sceneConfigData.fogMode = UnityEngine.FogMode.ExponentialSquared;
      sceneConfigData.fogColor = new UnityEngine.Color(0.5019608f, 0.5019608f, 0.5019608f);
      sceneConfigData.ambientLight = new UnityEngine.Color(0.4627451f, 0.4156863f, 0.4431373f);
      sceneConfigData.depth = 0;
      SceneManager.Instance.CurUI3DScene.UpdateConfigData(sceneConfigData);
      // Any earlier building is cleared before a new one wraps the freshly loaded scene.
      if (this.alchemyBuilding != null)
        this.alchemyBuilding.Clear();
      this.alchemyBuilding = new AlchemyBuilding(scene);

      this.SetLoading(false, 5, true, false);
    }

    private void PlayAnimation(MessageObject eb)
    {
      // A submission that arrives before the scene is ready, or after hiding, plays neither the
      // sound nor the animation.
      if (this.alchemyBuilding == null)
        return;
      AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnCardlevelup);
      this.alchemyBuilding.PlayAnimation();
    }

    private void OnClickSpecialShop(object sender, EventArgs e)
    {
      // The special shop opens only when FuncOpenManager reports the MysteryShop function as
      // available.
      if (!FuncOpenManager.Instance.CheckFun(FuncType.MysteryShop))
        return;
      WindowManager.CurrentWindow = Constant.WindowType.WINDOW_SPECIAL_SHOP;
    }

    private void OnClickClose(object sender, EventArgs e)
    {
      // Closing goes through RefineManager first, and then each content panel is cleared.
      RefineManager.Singleton.CloseRefine();
      this.contentRefine.Clear();
      this.contentReborn.Clear();
      this.contentTransfer.Clear();
    }

    private void OnClickHelp(object sender, EventArgs e)
    {
      // The help topic follows the current operation; only Refine and Reborn map to a topic, so
      // any other state opens nothing.
      switch (RefineManager.Singleton.CurOperationState)
      {
        case WindowRefine.OperationType.Refine:
          WindowManager.ToggleView(Constant.WindowType.WINDOW_COMMON_HELP, HelpType.refineBreak);
          break;
        case WindowRefine.OperationType.Reborn:
          WindowManager.ToggleView(Constant.WindowType.WINDOW_COMMON_HELP, HelpType.refineRelive);
          break;
      }
    }

    private void OnSelectMenu()
    {
      // The index is stored first so OnShow can restore it. Each branch sets the operation state,
      // activates one panel, deactivates the other two and clears the active one; the refine panel
      // is also shown again.
      this.selectIndex = this.menuGroup.SelectIndex;
      if (this.menuGroup.SelectIndex == 0)
      {
        RefineManager.Singleton.CurOperationState = WindowRefine.OperationType.Refine;
        this.contentRefine.IsActive = true;
        this.contentReborn.IsActive = false;
        this.contentTransfer.IsActive = false;
        this.contentRefine.Clear();
        this.contentRefine.OnShow();
      }
      else if (this.menuGroup.SelectIndex == 1)
      {
        RefineManager.Singleton.CurOperationState = WindowRefine.OperationType.Reborn;
        this.contentRefine.IsActive = false;
        this.contentReborn.IsActive = true;
        this.contentTransfer.IsActive = false;
        this.contentReborn.Clear();
      }
      else
      {
        // An index outside 0 to 2 leaves the state and the panels unchanged.
        if (this.menuGroup.SelectIndex != 2)
          return;

        RefineManager.Singleton.CurOperationState = WindowRefine.OperationType.Transfer;
        this.contentRefine.IsActive = false;
        this.contentReborn.IsActive = false;
        this.contentTransfer.IsActive = true;
        this.contentTransfer.Clear();
      }
    }

    public enum OperationType
    {
      Refine,
      Reborn,
      Transfer,
    }
  }
}
