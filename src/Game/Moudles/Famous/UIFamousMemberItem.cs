/*
 * Shows one featured member on the famous board: name, ranking value, like count, winner badge, a
 * 3D body model and a signature bubble. Members take turns showing their signatures through static
 * state shared by every instance. CurRankOfSign says whose turn it is, and each finished turn
 * broadcasts ShowSignFinished, which makes every active item rerun ShowSign so that only the item
 * with that rank acts. Likes and signature edits are sent as requests, and the matching success
 * notifications update whichever item holds the affected player.
 */
using System;
using System.Collections;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Famous
{
    public class UIFamousMemberItem : UIView
    {
        /// <summary>
        /// Ranks up to 3 get the large badge and a podium floor; lower ranks get a plain number
        /// label.
        /// </summary>
        private const int LWinnerCount = 3;
        /// <summary>
        /// Seconds the signature bubble stays visible, followed by IntervalTime seconds before the
        /// next member's turn.
        /// </summary>
        private const float ShowTime = 2;
        private const float IntervalTime = 1;

        private TextureModel body;

        private UILabel sWinnerIcon;
        private UISprite lWinnerIcon;
        private UISprite floor;
        private UIPlus nameLbl;
        private UILabel infoTitleLbl;
        private UILabel infoValueLbl;
        private UILabel clickPrizeLbl;
        private UILabel signLbl;

        private MyFamousInfoData myFamousInfoData;

        /// <summary>
        /// Counts, within the current pass, the members whose signature was actually shown;
        /// CheckFinish uses it to decide whether to start another pass.
        /// </summary>
        public static int NullEmptySignCount;

        /// <summary>
        /// Number of ranks taking part in the rotation; a pass ends when CurRankOfSign reaches
        /// MemberCount + 1.
        /// </summary>
        public static int MemberCount;

        public UIFamousMemberItem(Transform parent)
        {
            Load("Famous/UIFamousMemberItem", delegate(GameObject o)
                                              {
                                                  GameUtils.MoveToParent(parent, o.transform);
                                              });
        }

        /// <summary>
        /// Rank whose turn it is to show a signature; it is shared by all items and starts at 1.
        /// </summary>
        public static int CurRankOfSign = 1;

        private void ShowSign()
        {
            // Inactive items skip the restart. Running coroutines are stopped first, so each item
            // runs at most one DoShowSign at a time.
            if (IsActive)
            {
                StopAllCoroutines();
                StartCoroutine(DoShowSign());
            }
        }

        /// <summary>
        /// Advances the turn. Example with MemberCount 3 and a signature only on rank 2: rank 1 is
        /// empty and moves the turn to 2, rank 2 shows its bubble and moves it to 3, and rank 3
        /// moves it to 4. Because one signature was shown, the turn then goes back to 1 and a new
        /// pass begins. If no member has a signature, the pass ends at MemberCount + 1 with no
        /// notification and the rotation stops.
        /// </summary>
        private static void CheckFinish()
        {
            CurRankOfSign++;
            if (CurRankOfSign == MemberCount + 1)
            {
                if (NullEmptySignCount > 0)
                {
                    CurRankOfSign = 1;
                    NotificationManager.Instance.Notify("ShowSignFinished", CurRankOfSign);
                }
                NullEmptySignCount = 0;

            }
            else
            {
                CurRankOfSign = CurRankOfSign == MemberCount + 1 ? 1 : CurRankOfSign;
                NotificationManager.Instance.Notify("ShowSignFinished", CurRankOfSign);
            }
        }

        /// <summary>
        /// Does nothing unless it is this item's turn. An empty signature passes the turn on at
        /// once; otherwise the bubble is shown for ShowTime, hidden, and after IntervalTime the
        /// turn passes on.
        /// </summary>
        private IEnumerator DoShowSign()
        {
            if (CurRankOfSign == myFamousInfoData.Rank)
            {
                var famousInfoData = myFamousInfoData.FamousInfoData;
                var signValue = famousInfoData.sign;
                if (string.IsNullOrEmpty(signValue))
                {
                    CheckFinish();
                }
                else
                {
                    NullEmptySignCount++;
                    signLbl.transform.parent.gameObject.SetActive(true);
                    yield return new WaitForSeconds(ShowTime);
                    signLbl.transform.parent.gameObject.SetActive(false);
                    yield return new WaitForSeconds(IntervalTime);
                    CheckFinish();
                }



            }
        }


        public void SetData(MyFamousInfoData infoData)
        {
            // Null data leaves the item showing whatever it had before.
            if (infoData == null || infoData.FamousInfoData == null)
            { return; }

            myFamousInfoData = infoData;

            // Only the player's own entry shows the button for editing the signature.
            bool isMySelf = myFamousInfoData.FamousInfoData.uuid == PlayerModelLocator.Singleton.character.roleUUID;
            modifySign.SetActive(isMySelf);

            var famousInfoData = infoData.FamousInfoData;
            nameLbl.Text = famousInfoData.name;

            var heroTmp = HeroManager.Singleton.GetHeroTemplate(myFamousInfoData.FamousInfoData.leaderTempateId);
            if (heroTmp != null)
            {
                nameLbl.Color = ColorType.GetColorByStar(heroTmp.Star);

            }
            //1 兵力  2 等级
            infoTitleLbl.text = infoData.RankType == 1 ? Lang.GetValue(MoudleName.rank, "powerTitle") : Lang.GetValue(MoudleName.rank, "LevelTitle");
            infoValueLbl.text = DataTypeHelper.formatRound(famousInfoData.rankVal);

            clickPrizeLbl.text = famousInfoData.zan.ToString();
            signLbl.text = famousInfoData.sign;
            // The bubble stays hidden until the rotation reaches this rank.
            signLbl.transform.parent.gameObject.SetActive(false);


            var curRank = myFamousInfoData.Rank;
            var isLargeWinner = curRank <= LWinnerCount;

            lWinnerIcon.enabled = floor.enabled = isLargeWinner;
            sWinnerIcon.enabled = !isLargeWinner;

            if (isLargeWinner)
            {
                lWinnerIcon.spriteName = UIRankTextItem.GetRankSpriteName("text_", infoData.Rank);
                // For example, rank 2 selects bg_site_2.
                floor.spriteName = "bg_site_" + curRank;
            }
            else
            {
                sWinnerIcon.text = infoData.Rank.ToString();
            }

            HeroTemplate heroTemp = HeroManager.Singleton.GetHeroTemplate(famousInfoData.leaderTempateId);
            // The hero template's model is used, with a fixed fallback when no template is found.
            // A nonzero avatar id from extraInfo that resolves to a template overrides both.
            string model = heroTemp == null ? "chengong_01" : heroTemp.Model;
            int avatarId = FashionManager.Singleton.GetJsonAvatarId(famousInfoData.extraInfo);
            if (avatarId != 0)
            {
                AvatarItemTemplate avatarTemplate = ItemManager.Singleton.GetAvatarItemTemplate(avatarId);
                if (avatarTemplate != null)
                {
                    model = avatarTemplate.ModelId;
                }
            }

            body.Load(model);

            // Called last so the rotation sees the new rank and signature.
            ShowSign();
        }

        private void OnFamousZanHander(MessageObject eb)
        {
            // The message value is an object array: element 0 is the liked player's uuid and
            // element 2 is the amount shown in the bubble.
            var arrayParam = (object[])eb.MsgValue;
            var uuid = (long)arrayParam[0];
            var zan = (int)arrayParam[2];
            // A slot that has not been given data yet ignores the like.
            if (myFamousInfoData == null)
            { return; }

            var famousInfoData = myFamousInfoData.FamousInfoData;
            // Every item gets the notification, but only the one holding that player reacts,
            // adding one to its local like count without waiting for fresh data.
            if (famousInfoData.uuid == uuid)
            {
                famousInfoData.zan++;
                clickPrizeLbl.text = famousInfoData.zan.ToString();

                BubbleManager.Instance.ShowBubble(string.Format(Lang.GetValue(MoudleName.friend, "getSliver"), zan));
                uiEffect.Load("eff_528_phbdianzan", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                // The like effect is removed after one second.
                uiEffect.CustomDestroy(1f);
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            body = new TextureModel(FindChildComponent<UITexture>("Body"));

            AddChildMouseClickEvent("ClickPrize", OnClickPrize);

            modifySign = FindChild("ModifySignBtn");
            AddMouseClickEvent(modifySign, OnModifySignHandler);

            lWinnerIcon = FindChildComponent<UISprite>("LWinnerIcon");
            floor = FindChildComponent<UISprite>("Floor");
            sWinnerIcon = FindChildComponent<UILabel>("SWinnerIcon");
            nameLbl = FindChildComponent<UIPlus>("NameLbl");
            infoTitleLbl = FindChildComponent<UILabel>("InfoTitleLbl");
            infoValueLbl = FindChildComponent<UILabel>("InfoValueLbl");
            clickPrizeLbl = FindChildComponent<UILabel>("ClickPrizeLbl");
            signLbl = FindChildComponent<UILabel>("SignLbl");
            uiEffect = new UIEffect(FindChild("UIEffect").transform);

            // These three subscriptions are mirrored in OnDestroy, so a destroyed item stops
            // reacting to notifications.
            NotificationManager.Instance.Subscribe(NotificationType.GC_FAMOUS_ZAN_SUCC, OnFamousZanHander);
            NotificationManager.Instance.Subscribe(NotificationType.GC_FAMOUS_MODIFY_SIGN_SUCC, OnFamousModifySignHander);
            NotificationManager.Instance.Subscribe("ShowSignFinished", ShowSighHandler);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FAMOUS_ZAN_SUCC, OnFamousZanHander);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FAMOUS_MODIFY_SIGN_SUCC, OnFamousModifySignHander);
            NotificationManager.Instance.UnSubscribe("ShowSignFinished", ShowSighHandler);
        }

        /// <summary>
        /// Holds the text from the edit dialog until the server confirms the change through
        /// GC_FAMOUS_MODIFY_SIGN_SUCC.
        /// </summary>
        private string signChanged;
        private GameObject modifySign;
        private UIEffect uiEffect;

        private void OnFamousModifySignHander(MessageObject eb)
        {
            if (myFamousInfoData == null)
            { return; }

            // Only the player's own entry takes the pending text.
            if (myFamousInfoData.FamousInfoData.uuid == PlayerModelLocator.Singleton.character.roleUUID)
            {
                myFamousInfoData.FamousInfoData.sign = signChanged;
                signLbl.text = signChanged;
            }
        }

        private void OnModifySignHandler(object sender, EventArgs e)
        {
            // 修改签名
            WindowAddFriendStyle.OpenAddFriendStyle(
                Lang.GetValue(MoudleName.friend, "changeSign"),
                Lang.GetValue(MoudleName.common, "cancel"),
                Lang.GetValue(MoudleName.friend, "changeSign"),
                Lang.GetValue(MoudleName.friend, "inputSignTip"),
                (string inputStr) =>
                {
                    // The text is kept locally and the request is sent; the label changes only
                    // later, in OnFamousModifySignHander.
                    signChanged = inputStr;
                    FamousCGMessage.CG_FAMOUS_MODIFY_SIGN(inputStr);
                });
        }

        private void ShowSighHandler(MessageObject eb)
        {
            ShowSign();
        }

        private void OnClickPrize(object sender, EventArgs e)
        {
            // The like count is updated later by OnFamousZanHander once the server confirms.
            FamousCGMessage.CG_FAMOUS_ZAN(myFamousInfoData.FamousInfoData.uuid);
        }
    }
}
