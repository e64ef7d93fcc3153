/*
 * Drives the hero training panel. SetData resets the cost option to the first entry and the count
 * to 1, then asks the server for this hero's training state. GC_TRAIN_HERO_INFO fills the four
 * attribute rows from the reply and turns the two buttons on or off. OnTrain, OnGuideTrain and
 * OnChange send requests and set a flag that the next matching reply reads to play an effect or
 * show a tip. OnChange also stores the player's power, and UpdatePower compares the new power with
 * it. SetData uses selectMenu and uiEffect, so it only works after OnInitComponents has run.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Constant;
using System.Resources;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Template.Hero;
using UnityEngine;
using Assets.Scripts.Core.Audio;
using static Assets.Scripts.Core.Audio.EffectAudioDefine;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core;
namespace Assets.Scripts.Game.Moudles.Hero
{
  class HeroDetailTrain : UIWindow
  {
    UITrainAttrItem hpItem;
    UITrainAttrItem atkItem;
    UITrainAttrItem phyDefItem;
    UITrainAttrItem magicDefItem;
    SelectMenu selectMenu;
    TrainCostItem cost1Item;
    TrainCostItem cost2Item;
    TrainCostItem cost3Item;
    SimpleLabel trainPillLabel;
    SimpleLabel silverLabel;
    SimpleLabel goldLabel;
    UILabel trainTimesLabel;
    SimpleButton tarinBtn;
    SimpleButton changeBtn;

    Game.Message.Data.HeroData heroData;
    /// <summary>
    /// Count chosen in SelectComplete. The (byte) cast keeps only the low 8 bits, so a count of 256
    /// would become 0.
    /// </summary>
    byte trainCount;
    /// <summary>
    /// Set when a request is sent and cleared once the next GC_TRAIN_HERO_INFO for this hero has
    /// used it. SetData also clears both flags, so an effect or tip is not shown for a hero the
    /// panel no longer displays.
    /// </summary>
    bool isTrainSucc = false;
    bool isReplaceSucc = false;

    UIEffect uiEffect;

    /// <summary>
    /// Power recorded in OnChange and again after each UpdatePower, so each bubble shows only the
    /// change since the last snapshot.
    /// </summary>
    int replacePower;

    public HeroDetailTrain()
    {
    }

    public void Init(Action<GameObject> LoadComplete)
    {
      Load("Hero/Content_Train", LoadComplete);
    }

    protected override void OnInitComponents()
    {
      base.OnInitComponents();
      hpItem = new UITrainAttrItem(FindChild("Attr0_Hp"));
      atkItem = new UITrainAttrItem(FindChild("Attr1_Atk"));
      phyDefItem = new UITrainAttrItem(FindChild("Attr2_Phy"));
      magicDefItem = new UITrainAttrItem(FindChild("Attr3_Magic"));
      // The same four property keys are read in GC_TRAIN_HERO_INFO, and the rows follow the order
      // of propertyInfoList entries 0 to 3.
      hpItem.Title = PropertiesType.GetNameByKey(301);
      atkItem.Title = PropertiesType.GetNameByKey(302);
      phyDefItem.Title = PropertiesType.GetNameByKey(304);
      magicDefItem.Title = PropertiesType.GetNameByKey(306);

      selectMenu = FindChildComponent<SelectMenu>("SelectMenu_Cost");

      cost1Item = new TrainCostItem(FindChild("CostType1"));
      cost2Item = new TrainCostItem(FindChild("CostType2"));
      cost3Item = new TrainCostItem(FindChild("CostType3"));

      trainPillLabel = FindChildComponent<SimpleLabel>("SimpleLabel_HaveTrain");
      silverLabel = FindChildComponent<SimpleLabel>("SimpleLabel_HaveSilver");
      goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_HaveGold");



      trainTimesLabel = FindChildComponent<UILabel>("Label_SelectTimes");
      tarinBtn = FindChildComponent<SimpleButton>("SimpleButton_Train");
      changeBtn = FindChildComponent<SimpleButton>("SimpleButton_Change");

      tarinBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnTrain");
      changeBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnReplace");

      uiEffect = new UIEffect(FindChild("UIEffect").transform);

      AddChildMouseClickEvent("SelectTimes", OnSelectTimes);
      UIView.AddMouseClickEvent(tarinBtn.gameObject, OnTrain);
      UIView.AddMouseClickEvent(changeBtn.gameObject, OnChange);

      // Each subscription here is removed in OnDestroy with the same key and handler.
      NotificationManager.Instance.Subscribe("GC_TRAIN_HERO_INFO", GC_TRAIN_HERO_INFO);
      NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_POWER, UpdatePower);

      // When the guide points at the train button, it calls OnGuideTrain instead of OnTrain, which
      // skips the item check and always sends training type 4.
      UIModelLocator.Singleton.AddUI("btn_herotrain", new UIPointObject(tarinBtn.gameObject, OnGuideTrain));
      UIModelLocator.Singleton.AddUI("btn_heroreplace", new UIPointObject(changeBtn.gameObject, OnChange));
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      NotificationManager.Instance.UnSubscribe("GC_TRAIN_HERO_INFO", GC_TRAIN_HERO_INFO);
      NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_POWER, UpdatePower);
    }

    internal void SetData(Game.Message.Data.HeroData heroData, HeroTemplate heroTemplate)
    {
      this.heroData = heroData;
      // Index 0 makes OnTrain send type 1 until the player picks another option.
      selectMenu.SelectIndex = 0;
      SelectComplete(1);
      // The reply comes back through GC_TRAIN_HERO_INFO, which sets the buttons and rows.
      HeroCGMessage.CG_REQ_TRAIN_HERO_INFO(heroData.uuid);

      UpdateGold();
      isTrainSucc = false;
      isReplaceSucc = false;
      uiEffect.IsActive = false;
    }

    void UpdateGold()
    {
      trainPillLabel.Content = DataTypeHelper.formatRound(ItemManager.Singleton.GetItemCountByTemplateId(HeroManager.Singleton.GetHeroConfigTemplate.TrainItemId, ItemManager.ItemType.NormalItem));
      silverLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER));
      goldLabel.Content = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);
    }

    void OnSelectTimes(object sender, EventArgs e)
    {
      // The chosen count returns to SelectComplete through the callback stored on
      // HeroDetailManager.
      HeroDetailManager.Singleton.SelectTrainTime = new Action<int>(SelectComplete);
      WindowManager.ToggleView(WindowType.WINDOW_SELECT_TRAIN_TIMES, null);
    }

    void SelectComplete(int times)
    {
      // Each cost row multiplies the per-use cost from templates 1, 2 and 3 by the count. For
      // example, if template 2 costs 5 items and 100 silver, a count of 3 shows 15 and 300. Row 1
      // shows only the item cost, row 2 adds silver and row 3 adds gold.
      trainCount = (byte)times;

      trainTimesLabel.text = Lang.GetValue(MoudleName.heroWindow, "trainCount", times);

      HeroTrainTemplate template = HeroManager.Singleton.GetHeroTrainTemplate(1);
      cost1Item.SetCostMoney1(1000, (int)template.Costs.ItemCount * trainCount);

      template = HeroManager.Singleton.GetHeroTrainTemplate(2);
      cost2Item.SetCostMoney1(1000, (int)template.Costs.ItemCount * trainCount);
      cost2Item.SetCostMoney2(3, (int)template.Costs.Silver * trainCount);

      template = HeroManager.Singleton.GetHeroTrainTemplate(3);
      cost3Item.SetCostMoney1(1000, (int)template.Costs.ItemCount * trainCount);
      cost3Item.SetCostMoney2(2, (int)template.Costs.Gold * trainCount);
    }

    void GC_TRAIN_HERO_INFO(MessageObject eb)
    {
      // The reply is read as hero uuid, training status byte, and a list of property entries that
      // must hold at least four items.
      object[] param = (object[])eb.MsgValue;
      long uuid = (long)param[0];
      byte trainStatus = (byte)param[1];
      List<WashPropertyInfoData> propertyInfoList = (List<WashPropertyInfoData>)param[2];

      // Replies for any other hero are dropped, so the rows always match the hero passed to
      // SetData.
      if (uuid != heroData.uuid)
      {
        return;
      }

      // With status 0 only training is offered, and replace stays disabled.
      if (trainStatus == 0)
      {
        tarinBtn.isEnabled = true;
        changeBtn.isEnabled = false;
      }
      else
      {
        // The loop stops at the first negative addValue. Train is enabled if any value is
        // negative, or if every value before the first negative is zero. With {2,0,1,0} train is
        // disabled, with {0,0,0,0} or {2,-1,0,0} it is enabled. Replace is always enabled when the
        // status is not 0.
        bool allNagetiveZero = true;
        bool allZero = true;
        foreach (WashPropertyInfoData property in propertyInfoList)
        {
          if (property.addValue < 0)
          {
            allNagetiveZero = false;
            break;
          }
          if (property.addValue > 0)
          {
            allZero = false;
          }
        }
        tarinBtn.isEnabled = !allNagetiveZero || allZero;
        changeBtn.isEnabled = true;
      }

      int hpFinalValue = HeroManager.Singleton.GetHeroProperty(heroData, 301);
      int atkFinalValue = HeroManager.Singleton.GetHeroProperty(heroData, 302);
      int phyFinalValue = HeroManager.Singleton.GetHeroProperty(heroData, 304);
      int magicFinalValue = HeroManager.Singleton.GetHeroProperty(heroData, 306);

      // Indexes 0 to 3 are read without a bounds check, so a shorter list throws here.
      hpItem.SetData(trainStatus, hpFinalValue, propertyInfoList[0]);
      atkItem.SetData(trainStatus, atkFinalValue, propertyInfoList[1]);
      phyDefItem.SetData(trainStatus, phyFinalValue, propertyInfoList[2]);
      magicDefItem.SetData(trainStatus, magicFinalValue, propertyInfoList[3]);

      UpdateGold();

      // The effect plays once for each training request, on the reply that follows it.
      if (isTrainSucc)
      {
        isTrainSucc = false;

        uiEffect.IsActive = true;
        uiEffect.Load("eff_511_wjpeiyang", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
        uiEffect.SetShaderRenderQueue(4600 , false);
      }

      if (isReplaceSucc)
      {
        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "trainSucc"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
        isReplaceSucc = false;
      }
    }

    void UpdatePower(MessageObject eb)
    {
      // While the panel is hidden, no bubble is shown and replacePower stays unchanged.
      if (!ViewRoot.activeInHierarchy)
      {
        return;
      }

      int playerPower = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_POWER);
      // With replacePower 1000, a power of 1050 shows "+50" and 980 shows "-20", because a
      // negative ToString already includes its sign. A difference of zero shows nothing.
      int tempValue = playerPower - replacePower;
      if (tempValue > 0)
      {
        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.roleProperties, "atkValue") + "+" + (tempValue).ToString(), new Vector3(0, -0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
      }
      else if (tempValue < 0)
      {
        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.roleProperties, "atkValue") + (tempValue).ToString(), new Vector3(0, -0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
      }

      replacePower = playerPower;
    }

    void OnTrain(object sender, EventArgs e)
    {
      // Menu indexes 0 to 2 map to training types and templates 1 to 3, the same templates that
      // priced the cost rows. Only the training item is checked here, not silver or gold.
      int itemCount = ItemManager.Singleton.GetItemCountByTemplateId(HeroManager.Singleton.GetHeroConfigTemplate.TrainItemId, ItemManager.ItemType.NormalItem);
      HeroTrainTemplate template = HeroManager.Singleton.GetHeroTrainTemplate(selectMenu.SelectIndex + 1);

      int needItem = (int)template.Costs.ItemCount * trainCount;
      byte trainType = (byte)(selectMenu.SelectIndex + 1);

      // When there are too few items, the window showing where to get the item opens and no
      // request is sent, so isTrainSucc stays false.
      if (itemCount < needItem)
      {
        WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, HeroManager.Singleton.GetHeroConfigTemplate.TrainItemId);
        return;
      }

      HeroCGMessage.CG_START_TRAIN_HERO(heroData.uuid, trainType, trainCount);
      isTrainSucc = true;
    }

    void OnGuideTrain(object sender, EventArgs e)
    {
      HeroCGMessage.CG_START_TRAIN_HERO(heroData.uuid, 4, trainCount);
      isTrainSucc = true;
    }

    void OnChange(object sender, EventArgs e)
    {
      HeroCGMessage.CG_SAVE_TRAIN_RESULT(heroData.uuid);
      isReplaceSucc = true;
      // Power is recorded before the server's property change arrives, so UpdatePower can show the
      // difference.
      replacePower = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_POWER);
      AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnCardlevelup);
    }
  }

  /// <summary>
  /// One attribute row. It shows the hero's final value, the trained amount and its cap, and the
  /// change from the pending result.
  /// </summary>
  class UITrainAttrItem : UIView
  {
    UILabel titleLabel;
    UILabel currentValueLabel;
    UILabel addvalueLabel1;
    UILabel addValueLabel2;
    UISprite arrowSprite;

    public UITrainAttrItem(GameObject obj)
    {
      ViewRoot = obj;
    }

    protected override void OnInitComponents()
    {
      base.OnInitComponents();
      titleLabel = FindChildComponent<UILabel>("Label_Title");
      currentValueLabel = FindChildComponent<UILabel>("Label_CurrentValue");
      addvalueLabel1 = FindChildComponent<UILabel>("Label_AddValue1");
      addValueLabel2 = FindChildComponent<UILabel>("Label_AddValue2");
      arrowSprite = FindChildComponent<UISprite>("Sprite_Arrow");
    }

    public string Title
    {
      set
      {
        titleLabel.text = value;
      }
    }

    public void SetData(byte trainStatus, int attrValue, WashPropertyInfoData infoData)
    {
      currentValueLabel.text = attrValue.ToString();
      // The bracketed hex codes are colour markup for the label: the trained value is shown in
      // white and the cap in brackets in cyan.
      addvalueLabel1.text = string.Format("[FFFFFF]+{0}[-][00FFF6]({1})[-]", infoData.value, infoData.maxValue);
      // Status 0 clears the change text and hides the arrow. Status 1 shows the change. Any other
      // status leaves the labels as they were.
      if (trainStatus == 0)
      {
        addValueLabel2.text = string.Empty;
        arrowSprite.gameObject.SetActive(false);
      }
      else if (trainStatus == 1)
      {
        if (infoData.addValue > 0)
        {
          arrowSprite.gameObject.SetActive(true);
          arrowSprite.spriteName = "arrow_up";
          // A plus sign is added by hand because a positive int has no sign when printed. Negative
          // values already carry a minus.
          addValueLabel2.text = string.Format("[{0}]{1}[-]", "B1FF35", ("+" + infoData.addValue));
        }
        else if (infoData.addValue < 0)
        {
          arrowSprite.gameObject.SetActive(true);
          arrowSprite.spriteName = "arrow_down";
          addValueLabel2.text = string.Format("[{0}]{1}[-]", "EF323E", infoData.addValue);
        }
        else if (infoData.addValue == 0)
        {
          arrowSprite.gameObject.SetActive(false);
          addValueLabel2.text = string.Format("[{0}]{1}[-]", "B1FF35", infoData.addValue);
        }
      }
    }
  }
  /// <summary>
  /// One cost row with up to two money labels. Every setter checks for null, so a row without a
  /// given child object still works.
  /// </summary>
  public class TrainCostItem : UIView
  {
    UILabel titleLabel;
    SimpleLabel money1;
    SimpleLabel money2;

    public TrainCostItem(GameObject obj)
    {
      ViewRoot = obj;
    }

    protected override void OnInitComponents()
    {
      base.OnInitComponents();
      titleLabel = FindChildComponent<UILabel>("Label_TrainName");
      money1 = FindChildComponent<SimpleLabel>("MoneyLabel_Cost1");
      money2 = FindChildComponent<SimpleLabel>("MoneyLabel_Cost2");
    }

    public string Title
    {
      set
      {
        if (titleLabel != null)
        {
          titleLabel.text = value;
        }
      }
    }

    public void SetCostMoney1(int key, int cost)
    {
      if (money1 != null)
      {
        money1.IconName = MoneyType.GetMoneySpriteName(key);
        money1.Content = cost.ToString();
      }
    }

    /// <summary>
    /// Only rows 2 and 3 call this. Row 1 keeps whatever money2 already shows.
    /// </summary>
    public void SetCostMoney2(int key, int cost)
    {
      if (money2 != null)
      {
        money2.IconName = MoneyType.GetMoneySpriteName(key);
        money2.Content = cost.ToString();
      }
    }
  }
}
