/*
 * A hero level-up panel: the player picks other heroes to consume as experience, sees the
 * projected level and stats, and sends the strengthen request. The selection itself (realCostList,
 * TargetExp, TargetLevel) lives in HeroDetailManager.Singleton; HeroDetailLevelUp only reads it in
 * Refresh and ShowCostHeroList. Each UILevelUpCostItem is one slot of that selection: clicking a
 * filled slot hands its uuid to the manager, and clicking an empty one opens the add-hero window.
 * Notifications drive redraws, and SetData must run before any of them can be handled safely,
 * since Refresh dereferences the hero and its template. On a successful strengthen, slot effects
 * play, the selection is cleared, and after a 0.7 second delay the level-up effect, tip bubbles
 * and a final Refresh follow.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Object = UnityEngine.Object;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// Panel for raising one hero's level by consuming other heroes; every selection change arrives
    /// through notifications and is redrawn from the manager's state.
    /// </summary>
    public class HeroDetailLevelUp : UIWindow
    {
        /// <summary>
        /// Hero being leveled; null until SetData, which GC_HERO_PROPERTY_CHANGED checks before
        /// comparing uuids.
        /// </summary>
        private HeroData heroData;

        /// <summary>
        /// Supplies the base stats and the ImproveAddtionProp table indexed by the hero's improve
        /// level.
        /// </summary>
        private HeroTemplate heroTemplate;

        /// <summary>
        /// Shown only when the current selection would raise the hero's level (isShowAdd in
        /// Refresh).
        /// </summary>
        private GameObject canLevelObj;

        /// <summary>
        /// Filled with currentExp / needExp, but only when the selection does not reach a new
        /// level.
        /// </summary>
        private UISlider currentProgressBar;

        /// <summary>
        /// Projected fill after adding TargetExp; hidden entirely while TargetExp is 0.
        /// </summary>
        private UISlider addProgressBar;

        /// <summary>
        /// Shows "currentExp/needExp" for the hero's current level.
        /// </summary>
        private UILabel needLabel;//经验
       
        /// <summary>
        /// Shows "+TargetExp", hidden when TargetExp is not positive.
        /// </summary>
        private UILabel expLabel;
       

        private UILabel currentHeroLabel;

        private UILabel targetHeroLabel;

        private UIHeroUpAttrItem hpAttr;
       
        private UIHeroUpAttrItem atkAttr;
       
        private UIHeroUpAttrItem phyDefAttr;
       
        private UIHeroUpAttrItem magicDefAttr;
      
        /// <summary>
        /// One entry per slot, MaxCostCount in all; index i mirrors realCostList[i].
        /// </summary>
        private List<UILevelUpCostItem> costItemList;
        
        /// <summary>
        /// Displays TargetExp as the silver cost, matching the silver check in OnLevelUp.
        /// </summary>
        private UIHeroUpProductItem costGoldItem;
       
        /// <summary>
        /// Player's owned silver; also refreshed by UpdateSilver on silver change notifications.
        /// </summary>
        private UIHeroUpProductItem haveGoldItem;
       
        private SimpleButton levelBtn;
       
        private SimpleButton autoAddBtn;
      

        private UIEffect uiEffect;

        /// <summary>
        /// Set in Refresh and reused by the delayed success callback to compute per-level gains, so
        /// Refresh must have run before a success arrives.
        /// </summary>
        private ImproveAddtionTemp improveAddtionTemp;
        /// <summary>
        /// Hero level captured just before the request is sent; compared with the level after
        /// success to tell a level-up from an exp-only gain.
        /// </summary>
        private int foreLevelCount;
        public HeroDetailLevelUp()
        {

        }

        /// <summary>
        /// Passes the layout path and the caller's callback to Load.
        /// </summary>
        public void Init(Action<GameObject> LoadComplete)
        {
            Load("Hero/Content_LevelUp", LoadComplete);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            canLevelObj = FindChild("CanLevel");
            // Hidden until Refresh decides whether a level gain is possible.
            canLevelObj.SetActive(false);

            currentProgressBar = this.FindChildComponent<UISlider>("ProgressBar_Current"); ;
            addProgressBar = this.FindChildComponent<UISlider>("ProgressBar_Add");

            needLabel = this.FindChildComponent<UILabel>("Label_NeedExp");
            expLabel = this.FindChildComponent<UILabel>("Label_AddExp");

            currentHeroLabel = this.FindChildComponent<UILabel>("Label_CurrentLevel");
            targetHeroLabel = this.FindChildComponent<UILabel>("Label_TargetLevel");

            hpAttr = new UIHeroUpAttrItem(FindChild("Attr0_Hp"));
            atkAttr = new UIHeroUpAttrItem(FindChild("Attr1_Atk"));
            phyDefAttr = new UIHeroUpAttrItem(FindChild("Attr2_PhyDefense"));
            magicDefAttr = new UIHeroUpAttrItem(FindChild("Attr3_MagicDefense"));

            hpAttr.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP);
            atkAttr.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK);
            phyDefAttr.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE);
            magicDefAttr.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE);

            costItemList = new List<UILevelUpCostItem>();

            // Slots are found as CostItem0 to CostItem{MaxCostCount-1}; with MaxCostCount 5 that
            // is CostItem0 to CostItem4. ShowCostHeroList indexes this list over the same range.
            for (int i=0;i<HeroDetailManager.Singleton.MaxCostCount;i++)
            {
                UILevelUpCostItem item = new UILevelUpCostItem(FindChild("CostItem" + i));
                item.SetIndex(i);
                costItemList.Add(item);
            }

            haveGoldItem = new UIHeroUpProductItem(FindChild("Have_Gold"));
            costGoldItem = new UIHeroUpProductItem(FindChild("Cost_Gold"));

            levelBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Level");
            autoAddBtn = this.FindChildComponent<SimpleButton>("SimpleButton_AutoAdd");

            levelBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnLevelUp");
            autoAddBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnAudoAdd");
        
            uiEffect = new UIEffect(FindChild("UIEffect_LevelUp").transform);

            AddMouseClickEvent(levelBtn.gameObject, OnLevelUp);
            AddMouseClickEvent(autoAddBtn.gameObject, OnAutoAdd);

            // Each subscription here is removed in OnDestroy with the same key and handler.
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED",GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.Subscribe(HeroDetailManager.REAL_LEVELUP_RESULT, REAL_LEVELUP_RESULT);
            NotificationManager.Instance.Subscribe("GC_HERO_STRENGTH_SUCC", GC_HERO_STRENGTH_SUCC);

            // The key is the notification type concatenated with the silver property, so only
            // silver changes reach UpdateSilver.
            NotificationManager.Instance.Subscribe(Assets.Scripts.Game.Constant.NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, UpdateSilver);

            // Registers the level button under "btn_herolevelup" with OnLevelUp as its click
            // action.
            UIModelLocator.Singleton.AddUI("btn_herolevelup", new UIPointObject(levelBtn.gameObject, OnLevelUp, 0, false, null, false, false));
        }

        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            this.heroData = heroData;
            this.heroTemplate = heroTemplate;
            // Hides any level-up effect still showing from a previous hero.
            this.uiEffect.IsActive = false;
   
            // Clears the shared selection so picks made for another hero do not carry over.
            HeroDetailManager.Singleton.ResetData();

            this.Refresh();
        }

        /// <summary>
        /// Stat formula per attribute: init + improve addition + (level - 1) * per-level gain.
        /// Example: InitHp 100, AddtionHp 20, LevelAddHp 10 at level 5 gives 100 + 20 + 4 * 10 =
        /// 160; a target level of 8 adds 3 * 10 for a projected 190.
        /// </summary>
        private void Refresh()
        {
            int currentLevel = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL);
            currentHeroLabel.text = currentLevel.ToString();

            double currentValue_hp = 0;
            double currentValue_attack = 0;
            double currentValue_defense = 0;
            double currentValue_magic_defense = 0;

            int upLevel = 0;
            bool isShowAdd = false;

            haveGoldItem.SetData(3, true, PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER), false);
            costGoldItem.SetData(3, false, HeroDetailManager.Singleton.TargetExp, false);
          
            ShowCostHeroList();

            int currentExp = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_CURRENT_EXP);
            int needExp = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_EXP_MAX);
            // With nothing selected, the projected bar is hidden.
            addProgressBar.gameObject.SetActive(HeroDetailManager.Singleton.TargetExp == 0 ? false : true);//显示进度条 0 不显示

            //当前使用的可操作提升的最高teamlever;
            int playerTeamLever = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
            int targetLevel = HeroDetailManager.Singleton.TargetLevel;
            // The target is capped at the player's level: TargetLevel 12 with player level 10
            // shows 10, and upLevel becomes 10 minus the current level.
            targetLevel = targetLevel > playerTeamLever ? playerTeamLever : targetLevel; //比较当前等级和主角等级
            if (currentLevel < targetLevel)
            {
                upLevel = targetLevel - currentLevel;
                isShowAdd = true;
                // A selection that reaches a new level shows the projected bar as full; the
                // current bar is not touched in this branch.
                addProgressBar.value = 1;
                
            }
            else
            {
                // Float division: currentExp 30 and needExp 120 give 0.25, and TargetExp 60 makes
                // the projected bar (60 + 30) / 120 = 0.75. A needExp of 0 yields infinity or NaN
                // rather than an exception.
                this.currentProgressBar.value = (float)currentExp / needExp;
                this.addProgressBar.value = (float)(HeroDetailManager.Singleton.TargetExp + currentExp) / needExp;
            }
            this.needLabel.text = string.Format("{0}/{1}", currentExp, needExp);
            this.expLabel.gameObject.SetActive(HeroDetailManager.Singleton.TargetExp > 0);
            this.expLabel.text = string.Format("+{0}", HeroDetailManager.Singleton.TargetExp);
          
            targetHeroLabel.text = targetLevel.ToString();

            int improveProp = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_IMPROVE_LEVEL);
            // The improve level must be a valid index or key into ImproveAddtionProp.
            improveAddtionTemp = heroTemplate.ImproveAddtionProp[improveProp];

            currentValue_hp = heroTemplate.InitHp + improveAddtionTemp.AddtionHp + (currentLevel - 1) * improveAddtionTemp.LevelAddHp;
            currentValue_attack = heroTemplate.InitAtk + improveAddtionTemp.AddtionAtk + (currentLevel - 1) * improveAddtionTemp.LevelAddAtk;
            currentValue_defense = heroTemplate.InitPhyDef + improveAddtionTemp.AddtionPhyDef + (currentLevel - 1) * improveAddtionTemp.LevelAddPhyDef;
            currentValue_magic_defense = heroTemplate.InitMagDef + improveAddtionTemp.AddtionMagDef + (currentLevel - 1) * improveAddtionTemp.LevelAddMagDef;
            // The int casts truncate the double values toward zero.
            hpAttr.CurrentValue = ((int)currentValue_hp).ToString();
            atkAttr.CurrentValue = ((int)currentValue_attack).ToString();
            phyDefAttr.CurrentValue = ((int)currentValue_defense).ToString();
            magicDefAttr.CurrentValue = ((int)currentValue_magic_defense).ToString();

            // Projected value adds upLevel gains on top of the current value; with upLevel 0 it
            // equals the current value.
            currentValue_hp = currentValue_hp + (upLevel) * improveAddtionTemp.LevelAddHp;
            currentValue_attack = currentValue_attack + (upLevel) * improveAddtionTemp.LevelAddAtk;
            currentValue_defense = currentValue_defense + (upLevel) * improveAddtionTemp.LevelAddPhyDef;
            currentValue_magic_defense = currentValue_magic_defense + (upLevel) * improveAddtionTemp.LevelAddMagDef;


            // isShowAdd decides whether the projected value is shown next to the current one.
            hpAttr.SetAddValue((int)currentValue_hp, isShowAdd,false);
            atkAttr.SetAddValue((int)currentValue_attack, isShowAdd,false);
            phyDefAttr.SetAddValue((int)currentValue_defense, isShowAdd,false);
            magicDefAttr.SetAddValue((int)currentValue_magic_defense, isShowAdd,false);

            // Shows the can-level marker only when upLevel is above 0.
            canLevelObj.SetActive(isShowAdd);
        }

        /// <summary>
        /// Only updates owned silver, without a full Refresh.
        /// </summary>
        private void UpdateSilver(MessageObject eb)
        {
            haveGoldItem.SetData(3, true, PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER), false);
        }
        /// <summary>
        /// Fills slot i with realCostList[i] and the rest with 0, which shows a plus sign. With 2
        /// selected heroes and MaxCostCount 5, slots 0 and 1 show heroes and slots 2 to 4 are
        /// empty. Entries beyond MaxCostCount are not displayed.
        /// </summary>
        private void ShowCostHeroList()
        {
            int count = HeroDetailManager.Singleton.realCostList.Count;

            for (int i=0;i<HeroDetailManager.Singleton.MaxCostCount;i++)
            {
                UILevelUpCostItem item = costItemList[i];
                if (i<count)
                {
                    item.SetData(HeroDetailManager.Singleton.realCostList[i]);
                }
                else
                {
                    item.SetData(0);
                }
            }
        }

        /// <summary>
        /// Checks run in order: level cap, empty selection, then silver. Only when all pass is the
        /// request sent. For example, with silver 500 and TargetExp 800, the silver shop opens
        /// instead.
        /// </summary>
        private void OnLevelUp(object sender, EventArgs e)
        {
            // A hero already at or above the player's level cannot be leveled further.
            if (HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL) >= PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL))
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "heroLevelFull"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            if (HeroDetailManager.Singleton.realCostList.Count <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "noSelectTip"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }
 
            if (PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER) < HeroDetailManager.Singleton.TargetExp)
            {
                WindowSimpleShop.OpenWindowBuyItem(WindowSimpleShop.silverBuyType, null, null);
                return;
            }
            // Must be stored before the request so the success handler can count the levels
            // gained.
            foreLevelCount = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL);
            HeroCGMessage.CG_HERO_STRENGTH(heroData.uuid, 1, HeroDetailManager.Singleton.realCostList, 0);
        }

        /// <summary>
        /// Uses the same level cap check, then asks the manager to fill the selection; if nothing
        /// could be added, a tip is shown.
        /// </summary>
        private void OnAutoAdd(object sender, EventArgs e)
        {
            if (HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL) >= PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL))
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "heroLevelFull"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }

            HeroDetailManager.Singleton.AutoAddHero();

            if (HeroDetailManager.Singleton.realCostList.Count <=0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "noCanSelectTip"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }
        /// <summary>
        /// Redraws the whole panel when the manager publishes a selection result.
        /// </summary>
        private void REAL_LEVELUP_RESULT(MessageObject eb)
        {
            Refresh();
        }

        /// <summary>
        /// Sequence: start each filled slot's effect over 0.7 seconds, clear the selection and
        /// empty the slots at once, then, after the same delay, play the main effect, show tips and
        /// Refresh.
        /// </summary>
        private void GC_HERO_STRENGTH_SUCC(MessageObject eb)
        {
            float delayTime = 0.7f;
            for (int i=0;i<costItemList.Count;i++)
            {
                UILevelUpCostItem item = costItemList[i];
                item.PlayEffect(delayTime);
            }

            // TargetExp must be read before ResetData clears it; it is used in the exp-only tip.
            int addExp = HeroDetailManager.Singleton.TargetExp;
            HeroDetailManager.Singleton.ResetData();
            ShowCostHeroList();
            GameUtils.DelayExcute(delayTime, () =>
            {
                uiEffect.IsActive = true;
                uiEffect.Load("eff_508_wjshengji_gt", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                uiEffect.SetShaderRenderQueue(4600);
                AudioManager.Instance.PlayEffectSound(
                                            EffectAudioDefine.AudioEffectSoundType.OnCardlevelup);
                

                int currentHeroLevel = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL);
                // Leveled up versus exp only. Example: foreLevelCount 5 and a current level of 7
                // give upLevel 2, and LevelAddHp 10 gives a "+20" bubble.
                if (foreLevelCount < currentHeroLevel)//升级
                {
                    int upLevel = currentHeroLevel - foreLevelCount;
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "succLevelUp", currentHeroLevel), null, CSS.Styles.STYLE_GREEN_TIP_Label);

                    // These gains use improveAddtionTemp from the last Refresh, which runs again
                    // only at the end of this callback.
                    double currentValue_hp = upLevel * improveAddtionTemp.LevelAddHp;
                    double currentValue_attack = upLevel * improveAddtionTemp.LevelAddAtk;
                    double currentValue_defense = upLevel * improveAddtionTemp.LevelAddPhyDef;
                    double currentValue_magic_defense = upLevel * improveAddtionTemp.LevelAddMagDef;

                    string text = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP)+"+"+(int)currentValue_hp;
                    // Only non-zero gains get a bubble; the offsets stack them downward from -0.1
                    // to -0.4.
                    if (currentValue_hp != 0)
                    {
                        
                        TipManager.Instance.Bubble(text, new Vector3(0f, -0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }

                    text = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK) + "+" + (int)currentValue_attack;
                    if (currentValue_attack != 0)
                    {
                        TipManager.Instance.Bubble(text,new Vector3(0f, -0.2f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }

                    text = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE) + "+" + (int)currentValue_defense;
                    if (currentValue_defense != 0)
                    {
                        TipManager.Instance.Bubble(text, new Vector3(0f, -0.3f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }

                    text = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE) + "+" + (int)currentValue_magic_defense;
                    if (currentValue_magic_defense != 0)
                    {
                        TipManager.Instance.Bubble(text, new Vector3(0f, -0.4f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }
                }
                else
                {
                    // No level change, so only the gained exp captured before the reset is
                    // reported.
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "heroExpAdd", addExp), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                }
                // Final redraw with the new level, exp and stats after the effects.
                Refresh();
            });

           
        }


        /// <summary>
        /// 佣兵属性改变
        /// </summary>
        /// <param name="eb"></param>
        private void GC_HERO_PROPERTY_CHANGED(MessageObject eb)
        {
            // Reacts only to this panel's hero. Unboxing MsgValue with (long) needs it to hold a
            // boxed long, or the cast throws.
            if (heroData != null && heroData.uuid == (long)eb.MsgValue)
            {
                Refresh();
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        /// <summary>
        /// Removes the four subscriptions made in OnInitComponents, using the same keys and
        /// handlers.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED", GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.UnSubscribe("GC_HERO_STRENGTH_SUCC", GC_HERO_STRENGTH_SUCC);
            NotificationManager.Instance.UnSubscribe(HeroDetailManager.REAL_LEVELUP_RESULT, REAL_LEVELUP_RESULT);
            NotificationManager.Instance.UnSubscribe(Assets.Scripts.Game.Constant.NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, UpdateSilver);
        }
    }

   /// <summary>
   /// 提升所消耗的物品
   /// </summary>
    public class UILevelUpCostItem: UIView
    {
        /// <summary>
        /// Icon of the hero in this slot; hidden while the slot is empty.
        /// </summary>
        private Image itemImage;

        /// <summary>
        /// Plus sign shown only for an empty slot (uuid 0).
        /// </summary>
        private UISprite addSprite;

        /// <summary>
        /// Frame sprite; "icon_bg" when empty or when the hero is not found, otherwise a frame
        /// chosen by star.
        /// </summary>
        private UISprite bgSprite;

        /// <summary>
        /// 0 means empty; PlayEffect and the click handler both branch on it.
        /// </summary>
        private long herouuid;

        UIEffect uiEffect;
        /// <summary>
        /// The slot wraps an existing scene object rather than loading its own layout.
        /// </summary>
        public UILevelUpCostItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.itemImage = this.FindChildComponent<Image>("Sprite_Icon");
            this.addSprite = this.FindChildComponent<UISprite>("Sprite_Add");
            this.bgSprite = this.FindChildComponent<UISprite>("Sprite_Bg");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            AddMouseClickEvent(ViewRoot, OnClickItemHandler);
        }

        /// <summary>
        /// uuid==0 显示加号
        /// </summary>
        /// <param name="uuid"></param>
        public void SetData(long uuid)
        {
            herouuid = uuid;
            // An empty slot shows the plus sign, hides the icon and resets the frame.
            if (uuid==0)
            {
                addSprite.gameObject.SetActive(true);
                itemImage.gameObject.SetActive(false);
                bgSprite.spriteName = "icon_bg";
                return;
            }
            else
            {
                addSprite.gameObject.SetActive(false);
                itemImage.gameObject.SetActive(true);
            }
            // A non-zero uuid that no longer resolves to a hero leaves the icon blank with the
            // default frame.
            HeroData heroData = HeroManager.Singleton.GetHerosById(uuid);
            if (heroData == null)//清空按钮
            {
                itemImage.Source = null;
                bgSprite.spriteName = "icon_bg";
                return;
            }
            HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);

            // Icon path is built from the template's Icon value.
            itemImage.Source = template != null ? ResourcePath.GetCharHead(template.Icon.ToString()) : null;
            bgSprite.spriteName = ColorType.GetFrameByStar(template.Star);
        }

        /// <summary>
        /// Empty slots play nothing. For a filled slot, the effect is reset to the local origin,
        /// loaded, and tweened to local (-1, -0.1) over the given time, then hidden when the tween
        /// finishes.
        /// </summary>
        public void PlayEffect(float time)
        {
            if (herouuid==0)
            {
                return;
            }
            uiEffect.IsActive = true;
            uiEffect.Transform.localPosition = Vector3.zero;
            uiEffect.Load("eff_508_wjshengji_gb", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect.SetShaderRenderQueue(4600);

            TweenPosition tweenPos = TweenPosition.Begin(uiEffect.Transform.gameObject, time,new Vector3(-1,-0.1f),true);
            tweenPos.AddOnFinished(() =>
            {
                uiEffect.IsActive = false;
            });
        }


        /// <summary>
        /// Clicking a filled slot takes its hero out of the cost list; clicking an empty slot opens
        /// the level-up hero selection window.
        /// </summary>
        private void OnClickItemHandler(object sender, EventArgs e)
        {
            if (herouuid!=0)
            {
                // Passes this slot's uuid to the manager with false; the slot redraws only when
                // the manager's result notification leads to Refresh.
                HeroDetailManager.Singleton.SetRealSelectHandler(herouuid, false);
            }
            else
            {
                WindowManager.ToggleView(Assets.Scripts.Game.Constant.WindowType.WINDOW_ADD_HERO_LEVEL);
            }
        }

        /// <summary>
        /// Registers this slot under "btn_leveladdhero" plus its index, so slot 2 becomes
        /// "btn_leveladdhero2", with the same click handler.
        /// </summary>
        internal void SetIndex(int i)
        {
            UIModelLocator.Singleton.AddUI("btn_leveladdhero" + i, new UIPointObject(ViewRoot, OnClickItemHandler, 0.2f));
        }
    }
}
