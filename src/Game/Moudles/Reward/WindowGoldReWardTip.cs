/*
 * Opens a timed reward tip with a title, text, a half-body character picture, an optional name
 * plate and the rewards. OpenTip stores its arguments in static fields and toggles the window by
 * type with null data, so OnData reads those statics when the window fills in. The rewards may be
 * a reward template id or a ready List<RewardInfo>. The window hides itself after autoHideTime
 * seconds or when the blocking background is clicked.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Reward
{
    internal class WindowGoldRewardTip : UIWindow
    {
        /// <summary>
        /// Shared by every instance; holds the last OpenTip arguments until OnData reads them, and
        /// a later OpenTip overwrites them.
        /// </summary>
        private static object TipData;
        private UILabel titleLbl;
        private UILabel contentLbl;
        private Image npcImage;
        private GameObject nameObj;
        private UILabel nameLabel;
        private DropInfosDisplay prizes;
        private float autoHideTime = 3f;
        private static string Title;
        private static string Content;
        private static string ImageSource;
        private static string PlayerName;
        private static bool ImageReflection;

        public static void OpenTip(object mdata, string title, string desc, string image = "npc6", string name = "", bool imageReflection = false)
        {
            TipData = mdata;
            Title = title;
            Content = desc;
            PlayerName = name;
            ImageSource = image;
            ImageReflection = imageReflection;
            WindowManager.ToggleView(Constant.WindowType.WINDOW_GOLD_REWARD_TIP, null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLbl = FindChildComponent<UILabel>("Label_Title");
            contentLbl = FindChildComponent<UILabel>("Label_Content");
            npcImage = FindChildComponent<Image>("Image_NPC");
            nameObj = FindChild("Name");
            nameLabel = FindChildComponent<UILabel>("Label_Name");

            // Reward tiles show names and counts in Normal style at the default icon size.
            prizes = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal);
            AddChildMouseClickEvent("Sprite_BlockBg", OnClose);
        }

        protected override void OnData()
        {
            base.OnData();
            object mTipData = TipData;
            titleLbl.text = Title;
            contentLbl.text = Content;
            npcImage.Source = ResourcePath.GetCharHalfBody(ImageSource);
            // imageReflection mirrors the picture horizontally; otherwise it is drawn unflipped.
            npcImage.Texture.flip = ImageReflection ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
            nameObj.SetActive(!string.IsNullOrEmpty(PlayerName));
            nameLabel.text = PlayerName;
            // An int is a reward template id resolved through RewardManager; any other type leaves
            // the reward tiles untouched.
            if (mTipData is int)
            {
                int rewardId = (int)mTipData;
                List<RewardInfo> rewards = RewardManager.Instance.GetRewardTemplateById(rewardId).Rewards;
                prizes.ShowDrops(rewards);
            }
            else if (mTipData is List<RewardInfo>)
            {
                List<RewardInfo> rewards = mTipData as List<RewardInfo>;
                prizes.ShowDrops(rewards);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Stopping earlier coroutines first makes each show restart the 3-second countdown
            // rather than run two timers.
            StopAllCoroutines();
            StartCoroutine(DoAutoHide());
        }

        private IEnumerator DoAutoHide()
        {
            yield return new WaitForSeconds(autoHideTime);
            Hide();
        }

        protected virtual void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
