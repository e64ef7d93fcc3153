/*
 * Shows one arena opponent card: name, power, rank, flag and a 3D model. Clicking the card starts
 * a PvP arena challenge. The five-times button opens the record window, and both are gated by
 * endurance and rank rules. SetData binds an ArenaFighterData, places the card in one of two
 * alternating columns and registers a pointer object for the model. Before leaving for battle,
 * OnAreaFight stores the opponent's model and the current rank in ArenaModelLocator.
 * ShowReplaceAnim on the player's own card reads that cache back to play a rank-replacement
 * animation. It uses a second model, MyBody, tweens, a delayed hit effect and a scroll-view
 * spring.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.Utils;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Battle;
    using Assets.Scripts.Game.Moudles.MainPlayer;
    using Assets.Scripts.Game.Moudles.Shop;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Utils;
    using Assets.Scripts.Game.Widget;
    using Assets.Scripts.Core.Manager;
    using System;
    using UnityEngine;
    using Logger = Assets.Scripts.Core.Utils.Logger;

    public class UIArenaItem : UIView
    {
        private UILabel nameLbl;
        private UILabel fightValueLbl;
        private UILabel rankValueLbl;
        private UISprite flag;
        private Vector3 fighterPos;
        private SimpleButton fightFiveTimesBtn;
        private Transform modelParent;
        private ArenaFighterData arenaFighterData;
        private bool isMine; 
        private TextureModel body;
        /// <summary>
        /// A second model, shown only during the replacement animation, to carry the cached
        /// opponent model away.
        /// </summary>
        private TextureModel myBody;
        private GameObject content;
        private GameObject flagContent;

        private UILabel RankTitle;
        private UILabel FightTitle;

        private int ItemIndex;
        /// <summary>
        /// Body's resting local position, captured at init. ClearTween puts both Body and MyBody
        /// back here.
        /// </summary>
        private Vector3 defaultPos;

        /// <summary>
        /// The model last loaded into Body, either the hero model or a worn avatar. It is copied
        /// into the arena cache when this fighter is challenged.
        /// </summary>
        private string modelName;
        private UIEffect hitEffect;

        /// <summary>
        /// Set from outside. SetData skips it when null and otherwise sets its range, and the
        /// replacement animation's finish callback springs it.
        /// </summary>
        public UIScrollView scrollView;

        public bool IsMine
        {
            get
            {
                return isMine;
            }
        }

        public UIArenaItem()
        {
            Load("Arena/UIArenaItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            RankTitle = FindChildComponent<UILabel>("RankTitle");
            RankTitle.text = Lang.GetValue(MoudleName.arena, "arenaRank");

            FightTitle = FindChildComponent<UILabel>("FightTitle");
            FightTitle.text = Lang.GetValue(MoudleName.arena, "arenaPower");

            nameLbl = FindChildComponent<UILabel>("Name");
            fightValueLbl = FindChildComponent<UILabel>("FightValue");
            rankValueLbl = FindChildComponent<UILabel>("RankValue");
            flag = FindChildComponent<UISprite>("Flag");

            fightFiveTimesBtn = FindChildComponent<SimpleButton>("FightFiveTimes");
            // Both the five-times button and the whole item root take clicks. A click on the root
            // starts a single challenge.
            AddMouseClickEvent(fightFiveTimesBtn.gameObject, OnFightFiveTimes);
            AddMouseClickEvent(ViewRoot, OnAreaFight);
            body = new TextureModel(FindChildComponent<UITexture>("Body"));
            content = FindChild("Content");
            flagContent = FindChild("FlagContent");
            myBody = new TextureModel(FindChildComponent<UITexture>("MyBody"));
            // MyBody and the content stay hidden until the replacement animation or SetData turns
            // them on.
            myBody.Root.SetActive(false);
            content.SetActive(false);
            defaultPos = body.Root.transform.localPosition;
        }

        private void OnAreaFight(object sender, EventArgs e)
        {
            if (IsMine)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.arena, "arenaCantBattleYourSelf"));
                return;
            }

            // Top-ten fighters can only be challenged by players ranked 20 or better. With own
            // rank 25 or -1 and a target at rank 8 the bubble shows. With own rank 15 the click
            // goes on to the endurance check.
            if (arenaFighterData.rank <= 10 && ArenaModelLocator.Instance.Rank > 20 || (arenaFighterData.rank <= 10 && ArenaModelLocator.Instance.Rank == -1))
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.arena, "arenaTweenty"));
                return;
            }
            else if (ArenaModelLocator.Instance.AranaNeedCost > PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_ENDURANCE))
            {
                WindowSimpleShop.OpenWindowBuyItem(WindowSimpleShop.StaminaBuyType);
            }
            else
            {

                // The fighter's model and the current rank are cached before leaving. Later,
                // ShowReplaceAnim compares the new rank with CacheRank and loads this model into
                // MyBody.
                ArenaModelLocator.Instance.CacheArenaFighterTemplateId = modelName;
                ArenaModelLocator.Instance.CacheRank = ArenaModelLocator.Instance.Rank;
                
                // Before the PvP request goes out with the fighter's uuid, the arena window is
                // hidden, the battle type is set to arena and level-up data starts caching.
                WindowManager.HideWindow(Constant.WindowType.WINDOW_ARENA);
                BattleResult.SetBattleTypeViaPvPType((int)RaidConstent.PvpBattleType.Arena);
                WindowMainPlayerLevelUp.StartCacheData();

                BattleResult.RequestPvpBattle(arenaFighterData.uuid, (int)RaidConstent.PvpBattleType.Arena);


            }
        }

        private void OnFightFiveTimes(object sender, EventArgs e)
        {
            // Runs only when the five-times function check passes. The same endurance rule as a
            // single fight applies, and then the record window is toggled with this fighter's
            // uuid.
            if (FuncOpenManager.Instance.CheckFun(FuncType.AreanFiveCount))
            {
                if (ArenaModelLocator.Instance.AranaNeedCost > PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_ENDURANCE))
                {
                    WindowSimpleShop.OpenWindowBuyItem(WindowSimpleShop.StaminaBuyType);
                    return;
                }
                WindowManager.ToggleView(Constant.WindowType.WINDOW_ARENA_RECORD, arenaFighterData.uuid);
            }
        }

        /// <summary>
        /// index picks the column and the pointer key. maxRange is passed to the scroll view's
        /// SetRange.
        /// </summary>
        public void SetData(ArenaFighterData data, int index, int maxRange)
        {
            var arenaFighterData = data;
            ItemIndex = index;
            if (arenaFighterData != null)
            {
                // Ownership is decided by comparing the fighter's uuid with the player's role
                // uuid. RefreshUi and SetFlag read IsMine, so it is set first.
                this.isMine = arenaFighterData.uuid == PlayerModelLocator.Singleton.character.roleUUID;


                // The button is hidden when CheckFunViewState returns true or the player's own
                // rank is -1. Otherwise it shows only for fighters with a larger rank number. With
                // own rank 5, a fighter at rank 9 gets it and one at rank 3 does not.
                if (FuncOpenManager.Instance.CheckFunViewState((int)FuncType.AreanFiveCount) || ArenaModelLocator.Instance.Rank == -1)
                {
                    fightFiveTimesBtn.gameObject.SetActive(false);
                }
                else
                {
                    fightFiveTimesBtn.gameObject.SetActive(arenaFighterData.rank > ArenaModelLocator.Instance.Rank);
                }

                this.arenaFighterData = arenaFighterData;
                RefreshUi();

                //set pos
                Vector3 initPosition = ViewRoot.transform.localPosition;
                // Items alternate columns: odd indexes go to x 100 and even ones to x 490. Index 3
                // sits at 100 and index 4 at 490, with y and z kept.
                var isOdd = !(ItemIndex%2 == 0);
                ViewRoot.transform.localPosition = new Vector3(isOdd ? 100 : 490, initPosition.y, initPosition.z);
            }
            // Content is turned on whether or not data was given.
            content.SetActive(true);

            if (scrollView != null)
            {
                scrollView.SetRange(0, maxRange);
            }

            // A pointer object on Body is registered under a key built from the index. It calls
            // OnAreaFight and uses an offset of 100 units down.
            var point = new UIPointObject(body.Root, OnAreaFight) {offset = new Vector3(0f, -100f, 0f)};
            UIModelLocator.Singleton.AddUI("btn_arenaitem" + ItemIndex, point);
        }

        private void RefreshUi()
        {
            nameLbl.text = arenaFighterData.name;
            // The player's own card shows live power from the player properties instead of the
            // power stored in the fighter record.
            fightValueLbl.text = DataTypeHelper.formatRound(IsMine ? PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_POWER) : arenaFighterData.power);

            // The hero template's model is the default. A non-zero fashion id whose avatar
            // template exists replaces it with that avatar's ModelId.
            modelName = HeroManager.Singleton.GetHeroTemplate(arenaFighterData.templateId).Model;

            int fashionId = 0;
            if (!IsMine)
            {
                rankValueLbl.text = arenaFighterData.rank.ToString();
                // Other fighters' avatar id is parsed from their extraInfo. The player's own card
                // uses the avatar currently worn.
                fashionId = FashionManager.Singleton.GetJsonAvatarId(arenaFighterData.extraInfo);
            }
            else
            {
                // On the player's own card, a rank of -1 shows the arenaWeiShangBang text instead
                // of a number.
                rankValueLbl.text = arenaFighterData.rank == -1 ? Lang.GetValue(MoudleName.arena, "arenaWeiShangBang") : arenaFighterData.rank.ToString();
                fashionId = FashionManager.Singleton.WearAvatarId;
            }
            if (fashionId != 0)
            {
                AvatarItemTemplate tpl = ItemManager.Singleton.GetAvatarItemTemplate(fashionId);
                if (tpl != null)
                {
                    modelName = tpl.ModelId;
                }
            }

            body.Load(modelName);
            SetFlag();

            // Any tweens left from an earlier animation are stopped, and both models go back to
            // defaultPos.
            ClearAllTween();
        }

        public void ShowReplaceAnim()
        {
            this.ClearAllTween();
            if (!IsMine)
            {
                return;
            }
            Logger.Log(ArenaModelLocator.Instance.CacheRank + ":" + ArenaModelLocator.Instance.Rank);
            // Plays only on the player's own card, and only when CacheRank is a larger number than
            // the current rank. CacheRank 12 with Rank 7 animates, then CacheRank becomes 7 so the
            // animation does not play again.
            if (ArenaModelLocator.Instance.CacheRank <= ArenaModelLocator.Instance.Rank)
            {
                return;
            }

            ArenaModelLocator.Instance.CacheRank = ArenaModelLocator.Instance.Rank;

            // The flag stays hidden during the animation and is restored in MyBody's finish
            // callback.
            flagContent.SetActive(false);

            //old pos
            Vector3 from = new Vector3(defaultPos.x + 100, defaultPos.y + 100, defaultPos.z);
            Vector3 to = defaultPos;
            EventDelegate.Callback call = () => this.ClearTween(body.Root);
            // Body moves in from 100 right and 100 up over 0.5 seconds with no delay. On finish,
            // ClearTween snaps it back to defaultPos.
            MoveAndRotAnimation(body.Root, from, to, 0f, 0.5f, false, call);

            //hit eff
            DelayManager.Callback hitEffCall = () =>
            {
                if (hitEffect == null)
                {
                    hitEffect = new UIEffect(FindChild("UIEffect").transform);
                }
                hitEffect.Load("eff_534_zhanwei",UIEffect.EffectLayerType.UI,false,0.44f);
                hitEffect.SetShaderRenderQueue(3800);
            };
            GameUtils.DelayExcute(0.3f,hitEffCall);

            //new pos
            myBody.Root.SetActive(true);
            // MyBody shows the model cached by the last challenge when that cache is not empty,
            // and otherwise falls back to this card's own model.
            string tempModelName = ArenaModelLocator.Instance.CacheArenaFighterTemplateId != string.Empty
                ? ArenaModelLocator.Instance.CacheArenaFighterTemplateId
                : modelName;
            myBody.Load(tempModelName);
            from = defaultPos;

            // MyBody flies from defaultPos to 300 left and 300 up, spinning, over 1 second after a
            // 0.2 second delay.
            to = new Vector3(defaultPos.x - 300, defaultPos.y + 300, defaultPos.z);; 
            EventDelegate.Callback call2 = delegate
            {
                if (hitEffect != null)
                {
                    hitEffect.Clear();
                }
                flagContent.SetActive(true);
                myBody.Root.SetActive(false);
                myBody.Clear();

                // When the flight ends, the scroll view springs to 150 units below its current
                // local position at strength 3.
                Vector3 pos = scrollView.transform.localPosition - new Vector3(0, 150, 0);

                SpringPanel.Begin(scrollView.transform.gameObject, pos, 3f);
            };
            MoveAndRotAnimation(myBody.Root, from, to, 0.2f, 1f, true, call2);
        }

        /// <summary>
        /// delay applies to both tweens, and move is the position tween's duration. With isRot, the
        /// target is first set to zero rotation, then a looping 0.3 second tween turns it toward
        /// 350 degrees on z.
        /// </summary>
        private void MoveAndRotAnimation(GameObject target, Vector3 fromPos, Vector3 toPos, float delay, float move, bool isRot, EventDelegate.Callback onMoveEnd)
        {
            TweenRotation rot = null;
            if (isRot)
            {
                Quaternion q = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                target.transform.localRotation = q;

                Quaternion to = Quaternion.Euler(new Vector3(0f, 0f, 350f));
                rot = TweenRotation.Begin(target, 0.3f, to);
                rot.delay = delay;
                rot.style = UITweener.Style.Loop;
            }

            // The start position is set before TweenPosition.Begin so the tween runs from fromPos,
            // not from wherever the object was.
            target.transform.localPosition = fromPos;
            TweenPosition pos = TweenPosition.Begin(target, move, toPos);
            pos.delay = delay;
            pos.method = UITweener.Method.EaseOut;
            // Finish callbacks from earlier runs are removed, and the new one is added as
            // one-shot.
            pos.onFinished.Clear();
            if (onMoveEnd != null)
            {
                EventDelegate.Add(pos.onFinished, onMoveEnd,true);
            }

        }

        private void SetFlag()
        {
            if (IsMine)
            {
                flag.spriteName = "flag_b";
            }
            else
            {
                // Other fighters ranked 10 or better get the flag_o sprite, the same top-ten bound
                // that OnAreaFight checks.
                bool isTop = arenaFighterData.rank <= 10;
                if (isTop)
                {
                    flag.spriteName = "flag_o";
                }
                else
                {
                    flag.spriteName = "flag_n";
                }
            }
        }

        private void ClearTween(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            // ClearAllTween also calls this for MyBody, so both models are reset to Body's
            // defaultPos.
            obj.transform.localPosition = defaultPos;
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            // Every tweener under the object, not only on it, is disabled and loses its finish
            // callbacks, so no stale callback fires after a reset.
            var tweens = obj.GetComponentsInChildren<UITweener>();
            foreach (var with in tweens)
            {
                with.enabled = false;
                with.onFinished.Clear();
            }
        }

        private void ClearAllTween()
        {
            ClearTween(myBody.Root);
            ClearTween(body.Root);
        }

    }
}
