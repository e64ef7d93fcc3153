/*
 * Shows one cross-server score war opponent slot: server name, character name, formatted power, a
 * rendered body model, and either a challenge result or a ranking badge. SetData stores the
 * opponent record and picks one of two layouts, depending on whether the shared score war activity
 * info has state 1. Clicking the slot, wired in OnInitComponents, makes OnChallenge read that
 * stored record to start a battle. The window that owns the slot calls SetData once the slot is
 * shown, and calls Clear when it hides the slot to stop its refresh effect.
 */
namespace Assets.Scripts.Game.Moudles.ScoreWar
{
    using Assets.Scripts.Core;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Moudles.Battle;
    using Assets.Scripts.Game.Template.Hero;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Utils;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class UIScoreWarItem : UIView
    {
        public UIScoreWarItem()
        {
            base.Load("ScoreWar/ScoreWarItem", null);
        }

        /// <summary>
        /// Guards against null because effect is only created in OnInitComponents.
        /// </summary>
        public void Clear()
        {
            if (this.effect != null)
            {
                this.effect.Clear();
            }
        }

        /// <summary>
        /// Runs on a click anywhere on the slot root and relies on SetData having stored the
        /// opponent, whose server and character ids pick the battle target. With no challenges left
        /// it only shows a message. Otherwise it requests the battle and hides the score war
        /// window.
        /// </summary>
        private void OnChallenge(object sender, EventArgs e)
        {
            if (Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.leftChallengeTimes <= 0)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.worldboss, "challageNotEnough", new object[0]));
            }
            else
            {
                BattleResult.SetBattleTypeViaPvPType(6);
                BattleResult.RequestScoreWarBattle(this.crossScoreCharMsgInfoData.serverId, this.crossScoreCharMsgInfoData.charId);
                WindowManager.HideWindow(WindowType.WINDOW_SCOREWAR, false, false);
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.serverLabel = base.FindChildComponent<UILabel>("Label_Server");
            this.nameLabel = base.FindChildComponent<UILabel>("Label_Name");
            this.powerLabel = base.FindChildComponent<UILabel>("Label_Power");
            this.bodyModel = new TextureModel(base.FindChildComponent<UITexture>("Body"));
            this.succSprite = base.FindChildComponent<UISprite>("Sprite_Success");
            this.succHonorLabel = base.FindChildComponent<SimpleLabel>("SimpleLabel_SuccHonor");
            this.rankSprite = base.FindChildComponent<UISprite>("Sprite_Rank");
            this.effect = new UIEffect(base.FindChild("UIEffect", null).transform);
            this.diZuoSprite = base.FindChildComponent<UISprite>("Sprite_Dizuo");
            // The whole slot root is the click target. SetData turns its collider off for
            // opponents already challenged and for every slot in the ranking layout.
            UIView.AddMouseClickEvent(base.ViewRoot, new EventHandler<EventArgs>(this.OnChallenge));
        }

        public void SetData(CrossScoreCharMsgInfoData crossScoreCharMsgInfoData, int index, bool isRefesh = false)
        {
            this.crossScoreCharMsgInfoData = crossScoreCharMsgInfoData;
            this.serverLabel.text = CrossScoreWarManager.Singleton.GetServerName(crossScoreCharMsgInfoData.serverId.ToString());
            this.nameLabel.text = crossScoreCharMsgInfoData.charName;
            this.powerLabel.text = Lang.GetValue(MoudleName.scoreWar, "powerTitle", new object[0]) + ":" + DataTypeHelper.formatRound(crossScoreCharMsgInfoData.power);
            // The leader hero's model is the default. It is replaced by the avatar item's model
            // only when extraInfo yields a non-zero avatar id that has an item template; for an id
            // of 0 or an unknown id the hero model stays.
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(crossScoreCharMsgInfoData.leaderTempateId);
            int jsonAvatarId = FashionManager.Singleton.GetJsonAvatarId(crossScoreCharMsgInfoData.extraInfo);
            string model = heroTemplate.Model;
            if (jsonAvatarId != 0)
            {
                AvatarItemTemplate avatarItemTemplate = ItemManager.Singleton.GetAvatarItemTemplate(jsonAvatarId);
                if (avatarItemTemplate != null)
                {
                    model = avatarItemTemplate.ModelId;
                }
            }
            this.bodyModel.Load(model, 0f, 1.5f, 0f, 1f, null, false, TextureLevelEnum.DEFAULT);
            ConsumeActivityInfoData consumeActivityInfoData = Assets.Scripts.Game.Message.ModelLocator.CrossScoreWarModelLocator.Instance.consumeActivityInfoData;
            // State 1 gives the challenge layout: a challenged opponent shows the success sprite,
            // is grayed, and loses its collider so it cannot be clicked again. Any other state, or
            // missing activity info, gives the ranking layout, where the slot is never clickable.
            if ((consumeActivityInfoData != null) && (consumeActivityInfoData.state == 1))
            {
                this.succHonorLabel.Title = Lang.GetValue(MoudleName.scoreWar, "succGetTitle", new object[0]);
                this.succHonorLabel.Content = DataTypeHelper.formatRound(crossScoreCharMsgInfoData.bonusScore);
                this.succSprite.gameObject.SetActive(crossScoreCharMsgInfoData.challenged);
                base.ViewRoot.GetComponent<Collider>().enabled = !crossScoreCharMsgInfoData.challenged;
                StyleManager.Singleton.SetObjectGray(this.bodyModel.Root, crossScoreCharMsgInfoData.challenged);
                this.rankSprite.gameObject.SetActive(false);
                this.diZuoSprite.gameObject.SetActive(false);
            }
            else
            {
                this.succHonorLabel.Title = Lang.GetValue(MoudleName.scoreWar, "scoreTitle", new object[0]);
                this.succHonorLabel.Content = DataTypeHelper.formatRound(crossScoreCharMsgInfoData.bonusScore);
                this.succSprite.gameObject.SetActive(false);
                base.ViewRoot.GetComponent<Collider>().enabled = false;
                StyleManager.Singleton.SetObjectGray(this.bodyModel.Root, false);
                this.rankSprite.gameObject.SetActive(true);
                // index is zero-based, so the first slot gets rank 1. For index 2 the base sprite
                // becomes "bg_site_3".
                int rankNumber = index + 1;
                this.rankSprite.spriteName = UIRankTextItem.GetRankSpriteName("text_", rankNumber);
                this.diZuoSprite.gameObject.SetActive(true);
                this.diZuoSprite.spriteName = "bg_site_" + rankNumber;
            }
            // The window passes true only when no opponent in the list has been challenged yet, so
            // a fresh opponent list plays the refresh effect on each filled slot.
            if (isRefesh)
            {
                this.effect.IsActive = true;
                this.effect.Load("eff_522_sgwsshuaxin", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
        }

        private UILabel serverLabel;
        private UILabel nameLabel;
        private UILabel powerLabel;
        private TextureModel bodyModel;
        private UISprite succSprite;
        private SimpleLabel succHonorLabel;
        private UISprite rankSprite;
        private UIEffect effect;
        private UISprite diZuoSprite;
        private CrossScoreCharMsgInfoData crossScoreCharMsgInfoData;
    }
}
