/*
 * Drives one stage slot of the unique stage list, built on a scene object passed in by the caller.
 * SetData picks one of three layouts from the LevelStatus. An open stage shows a live model
 * render, the fighter effect and the title. A closed stage shows the same model tinted with
 * grayColor and no title. A passed stage hides the model and shows the pass mark with the stars
 * earned. ShowModel swaps the render-texture unit, whose ready callback fills the body texture and
 * applies the tint, and OnDestroy releases that unit. Clicks open the level selection window only
 * while the stored status is Open.
 */
using System;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Unique
{
    internal class ModelContent : Core.World.UI.UIWindow
    {
        private UITexture bodyTexture;
        /// <summary>
        /// Render-texture unit for the current model. It is replaced on every ShowModel call and
        /// released in OnDestroy.
        /// </summary>
        private UIRenderModel modelChar;
        private readonly UnityEngine.Color grayColor = new UnityEngine.Color(0,1,1);
        private UILabel levelNumber;
        private UILabel monsterSlogan;//怪物口号
        private UILabel levelName; //关卡名
        private UnityEngine.GameObject title; //boss的图片
        private UnityEngine.GameObject pass; //已通过图片
        private StarsItem starsItem;
        private UnityEngine.Transform modelTransform;
        /// <summary>
        /// Template of the shown stage, handed to the level selection window on click.
        /// </summary>
        private RaidStageTemplate stageTemplate;
        /// <summary>
        /// Last status given to SetData, read by OnClick and the Status property.
        /// </summary>
        private LevelStatus status;
        /// <summary>
        /// Loaded by PlayUIEffect and cleared on hide and on destroy.
        /// </summary>
        private UIEffect uiEffect;
        /// <summary>
        /// Loaded only for Open stages and cleared in every other layout and in Clear.
        /// </summary>
        private UIEffect fighter;

        public ModelContent(UnityEngine.GameObject obj)
        {
            // The view comes from the caller rather than from a loaded prefab, so child lookups
            // run under this object.
            ViewRoot = obj;
        }

        public LevelStatus Status
        {
            get
            {
                return status;
            }
        }

        protected override void OnInitComponents()
        {
            fighter = new UIEffect(FindChild("Fighter").transform);
            levelNumber = FindChildComponent<UILabel>("LevelNumber");
            levelName = FindChildComponent<UILabel>("LevelName");
            title = FindChild("Title");
            pass = FindChild("Pass");
            monsterSlogan = FindChildComponent<UILabel>("MonsterSlogan");
            modelTransform = FindChildComponent<UnityEngine.Transform>("Model");
            // Stars is found directly on the root transform and wrapped, so that SetData and
            // SetFloorPassData can set its star count.
            starsItem = new StarsItem(ViewRoot.transform.Find("Stars"));
            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            // Clicks anywhere on the slot go to OnClick, which acts only for Open stages.
            AddMouseClickEvent(ViewRoot, OnClick);
        }

        /// <summary>
        /// 主界面试炼副本首层解锁得特效
        /// </summary>
        public void PlayUIEffect()
        {
            uiEffect.Load("eff_522_sgwsshuaxin", UIEffect.EffectLayerType.UI, false, 0.44f);
            // Uses the same render queue, 3400, as the fighter effect, so both effects sort alike.
            uiEffect.SetShaderRenderQueue(3400, false);
        }

        public void SetData(UniqueInfoDataData uniqueInfo, LevelStatus status, RaidStageTemplate raidStageTemplate)
        {
            // Status and template are stored before the null check, so Status reports the new
            // value even when the slot is then cleared.
            this.status = status;
            this.stageTemplate = raidStageTemplate;

            // A null template only hides the slot through Clear; the rest of the layout is left
            // unchanged.
            if (raidStageTemplate == null)
            {
                this.Clear();
                return;
            }
            IsActive = true;
            switch (status)
            {
                case LevelStatus.Open:
                    {
                        // false leaves the model in its normal white tint.
                        ShowModel(stageTemplate.ModelId, false);
                        modelTransform.gameObject.SetActive(true);
                        fighter.Load("eff_523_sgwsguanka", UIEffect.EffectLayerType.UI, false, 0.44f);
                        fighter.SetShaderRenderQueue(3400, false);
                        levelNumber.gameObject.SetActive(true);
                        // The Open and Close layouts place the number and name at the same fixed
                        // positions.
                        levelNumber.transform.localPosition = new UnityEngine.Vector3(-126, 322, 0);
                        levelName.gameObject.SetActive(true);
                        levelName.transform.localPosition = new UnityEngine.Vector3(-126, 293, 0);
                        title.gameObject.SetActive(true);
                        pass.gameObject.SetActive(false);
                        starsItem.SetActive(false);
                        levelNumber.text = string.Format(Lang.GetValue(MoudleName.unique, "guan"), raidStageTemplate.UniqueStageIndex);
                        levelName.text = raidStageTemplate.StageName;
                        // Only the open layout writes the slogan; the Close and Pass layouts leave
                        // its previous text.
                        monsterSlogan.text = !string.IsNullOrEmpty(raidStageTemplate.Cry) ? raidStageTemplate.Cry : string.Empty;
                    }
                    break;
                case LevelStatus.Close:
                    {
                        // true makes the model take grayColor as its tint once it has loaded.
                        ShowModel(stageTemplate.ModelId, true);
                        modelTransform.gameObject.SetActive(true);
                        fighter.Clear();
                        levelNumber.gameObject.SetActive(true);
                        levelNumber.transform.localPosition = new UnityEngine.Vector3(-126, 322, 0);
                        levelName.gameObject.SetActive(true);
                        levelName.transform.localPosition = new UnityEngine.Vector3(-126, 293, 0);
                        title.gameObject.SetActive(false);
                        pass.gameObject.SetActive(false);
                        starsItem.SetActive(false);
                        levelNumber.text = string.Format(Lang.GetValue(MoudleName.unique, "guan"), raidStageTemplate.UniqueStageIndex);
                        levelName.text = raidStageTemplate.StageName;
                    }
                    break;
                case LevelStatus.Pass:
                    {
                        modelTransform.gameObject.SetActive(false);
                        fighter.Clear();
                        levelNumber.gameObject.SetActive(false);
                        levelName.gameObject.SetActive(false);
                        title.gameObject.SetActive(false);
                        pass.gameObject.SetActive(true);
                        starsItem.SetActive(true);
                        // Finds the earned stars by matching the stage id, and shows 0 when
                        // nothing matches. For example, entries (101,2) and (102,3) with template
                        // Id 102 give 3.
                        int count = 0;
                        for (int i = 0; i < uniqueInfo.curLevelGetStars.Count; ++i)
                        {
                            if (uniqueInfo.curLevelGetStars[i].stageId == raidStageTemplate.Id)
                            {
                                count = uniqueInfo.curLevelGetStars[i].star;
                                break;
                            }
                        }
                        starsItem.StarCount = (byte)count;
                    }
                    break;
            }

        }

        /// <summary>
        /// 展现副本13 的数据
        /// </summary>
        public void SetFloorPassData(int starCount)
        {
            // Uses the same layout as the Pass case of SetData, but the star count comes from the
            // caller, and status and template stay unchanged.
            modelTransform.gameObject.SetActive(false);
            fighter.Clear();
            levelNumber.gameObject.SetActive(false);
            levelName.gameObject.SetActive(false);
            title.gameObject.SetActive(false);
            pass.gameObject.SetActive(true);
            starsItem.SetActive(true);
            starsItem.StarCount = (byte)starCount;
        }

        /// <summary>
        /// 展现模型
        /// </summary>
        /// <param name="modelName">模型名字</param>
        /// <param name="locked">锁定未开启</param>
        private void ShowModel(string modelName, bool locked)
        {
            if (bodyTexture == null)
            {
                // The body texture is looked up lazily, on the first model shown.
                bodyTexture = FindChildComponent<UITexture>("Body");
            }
			// Releases the previous unit before adding the new one, so switching stages does not
			// keep an older render unit.
			UIRenderTextureManager.Instance.RemoveUnit(modelChar);
            // Runs when the unit is ready. It stores and rotates the unit, puts its texture on the
            // body, then tints it through CheckModelState, which needs modelChar already set.
            System.Action<UIRenderTextureUnit> callback = (target) =>
            {
                modelChar = (UIRenderModel)target;
                modelChar.Rot(0, 1.4f);
                bodyTexture.gameObject.SetActive(true);
                bodyTexture.mainTexture = modelChar.texture;
                CheckModelState(locked);
            };
            // The returned unit is stored as well, so later RemoveUnit calls have a reference to
            // it.
            modelChar = UIRenderTextureManager.Instance.AddUnit<UIRenderModel>(modelName, callback, null);
        }

        private void OnClick(object sender, EventArgs e)
        {
            // Opens the level selection window with the stored template; Close and Pass slots
            // ignore clicks.
            if(status == LevelStatus.Open)
            {
                Core.World.WindowManager.ToggleView(WindowType.WINDOW_UNIQUESELECTLEVEL, stageTemplate);
            }
        }

        private void CheckModelState(bool locked)
        {
            if (modelChar != null)
            {
                if (locked)
                {
                    modelChar.SetTintColor(grayColor);
                }
                else
                {
                    modelChar.SetTintColor(UnityEngine.Color.white);
                }
            }
        }

        internal void SetIndex(int i)
        {
            // Registers the slot under an indexed key, with the same click handler as a direct
            // click; for i = 3 the key is btn_uniqueitem3.
            UIPointObject uiModel = new UIPointObject(ViewRoot, OnClick);
            UIModelLocator.Singleton.AddUI("btn_uniqueitem"+i, uiModel);
        }

        protected override void OnHide()
        {
            base.OnHide();
            uiEffect.Clear();
        }

        public override void Clear()
        {
            // Hides the slot and stops the fighter effect but keeps the model unit, which only
            // ShowModel or OnDestroy releases.
            IsActive = false;
            fighter.Clear();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            uiEffect.Clear();
            UIRenderTextureManager.Instance.RemoveUnit(modelChar);
        }

        public enum LevelStatus
        {
            Open,//开了
            Close,//没开
            Pass,//过了
        }
    }
}
