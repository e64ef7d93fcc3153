/*
 * Shows the full ranking list for power or level, plus a separate row for the current player.
 * OnShow requests type 1 and selects the first tab. Each GC_FAMOUS_RANK reply first fills the
 * player's row, then caches the list for its type and hands it to the scrolling list. Tab switches
 * redraw from the cache, or request type 2 when the level list is missing. Closing drops both
 * caches.
 */
namespace Assets.Scripts.Game.Moudles.Famous
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Game;
    using Game.Constant;
    using Game.Message;
    using Game.Message.Data;
    using Game.Message.ModelLocator;
    using Game.Message.Message;
    using Game.UI;
    using Game.Widget;

    /// <summary>
    /// 名人堂窗口
    /// </summary>
    public class WindowFamousRank : UIWindow
    {
        private ToggleGroup menuGroup;
        private UIList rankList;
        /// <summary>
        /// Per-tab caches that stay null until a reply of that type arrives and become null again
        /// after OnClose.
        /// </summary>
        private List<MyFamousRankInfoData> powerFamousRankInfoDatas;
        private List<MyFamousRankInfoData> lvlFamousRankInfoDatas;
        private UIMyselfFamousRankItem myselfFamousRankItem;

        #region 继承子类        
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.rankList = this.FindChildComponent<UIList>("RankList");
            this.rankList.Initialize<UIFamousRankItem>(5);

            // 切换组件
            this.menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
            this.menuGroup.OnChange += OnChanged;
            SimpleButton[] buttons = menuGroup.GetComponentsInChildren<SimpleButton>();
            buttons[0].Label = Lang.GetValue(MoudleName.rank, "powerTitle");
            buttons[1].Label = Lang.GetValue(MoudleName.rank, "LevelTitle");

            this.AddChildMouseClickEvent("Sprite_Exit", this.OnClose);

            // The player's row is bound to the existing CurRank child rather than created as a
            // list item.
            myselfFamousRankItem = new UIMyselfFamousRankItem(this.FindChild("CurRank"));

            NotificationManager.Instance.Subscribe(NotificationType.GC_FAMOUS_RANK, OnGCFamousRankHander);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FAMOUS_RANK, OnGCFamousRankHander);
        }

        private void OnGCFamousRankHander(MessageObject eb)
        {
            this.SetLoading(false);

            var body = (object[])eb.MsgValue;
            // The payload holds the ranking type followed by the ranking list. Type 1 goes to the
            // power cache and any other value to the level cache.
            int rankType = (int)body[0];
            List<FamousRankInfoData> rankInofDatas = (List<FamousRankInfoData>)body[1];
            // The player's row is filled from the raw reply, before the entries are wrapped, using
            // the same type.
            this.SetMyselfData(rankInofDatas, rankType);
            if (rankType == 1)
            {
                // Rank is the 1-based IndexOf position, so the first entry gets rank 1.
                powerFamousRankInfoDatas = rankInofDatas.Select(data => { return new MyFamousRankInfoData() { FamousRankInfoData = data, Rank = rankInofDatas.IndexOf(data) + 1 , RankType = rankType}; }).ToList();
                rankList.SetDataProvider(powerFamousRankInfoDatas);
            }
            else
            {
                lvlFamousRankInfoDatas = rankInofDatas.Select(data => { return new MyFamousRankInfoData() { FamousRankInfoData = data, Rank = rankInofDatas.IndexOf(data) + 1 , RankType = rankType}; }).ToList();
                rankList.SetDataProvider(lvlFamousRankInfoDatas);
            }
        }

        /// <summary>
        /// Index -1 means the player is not in the list, so the player's own power or level
        /// property is read. Otherwise the power or level field of that list entry is returned.
        /// </summary>
        private int GetRankValue(List<FamousRankInfoData> dataList, int index, bool isPower)
        {
            if (index == -1)
                return isPower ? PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_POWER) : PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_LEVEL);
            return isPower ? dataList[index].pwoer : dataList[index].level;
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Clearing both caches makes the next open and the next tab switch fetch from the
            // server again.
            WindowManager.HideWindow(Constant.WindowType.WINDOW_FAMOUS_RANK);
            this.powerFamousRankInfoDatas = null;
            this.lvlFamousRankInfoDatas = null;
        }

        protected override void OnShow()
        {
            base.OnShow();
            this.SetLoading(true);
            FamousCGMessage.CG_FAMOUS_RANK(1);
            // The first tab is selected to match the type 1 request sent just before.
            this.menuGroup.SelectIndex = 0;
        }

        private void OnChanged()
        {
            if (menuGroup.SelectIndex == 0)
            {
                if (powerFamousRankInfoDatas != null)
                {
                    this.rankList.SetDataProvider(powerFamousRankInfoDatas);
                    // SetMyselfData takes raw entries, so the wrapped cache is unwrapped before
                    // the player's row is refreshed.
                    List<FamousRankInfoData> dataList = powerFamousRankInfoDatas.Select(o => o.FamousRankInfoData).ToList();
                    SetMyselfData(dataList, 1);
                }
                return;
            }
            if (this.lvlFamousRankInfoDatas == null)
            {
                // The reply returns through OnGCFamousRankHander with type 2, which caches and
                // shows the list.
                FamousCGMessage.CG_FAMOUS_RANK(2);
                return;
            }
            this.rankList.SetDataProvider(lvlFamousRankInfoDatas);
            this.SetMyselfData(lvlFamousRankInfoDatas.Select(o => o.FamousRankInfoData).ToList(), 2);
        }

        /// <summary>
        /// Finds the player by role UUID and passes index plus one as the rank. A player at index 4
        /// shows rank 5 with that entry's value. A player who is missing gives index -1, so the row
        /// shows rank 0 with the player's own property value.
        /// </summary>
        private void SetMyselfData(List<FamousRankInfoData> rankInofDatas, int rankType)
        {
            long myselfUuid = PlayerModelLocator.Singleton.character.roleUUID;
            int index = rankInofDatas.FindIndex(data => { return data.uuid == myselfUuid; });
            this.myselfFamousRankItem.SetData(index + 1, rankType, GetRankValue(rankInofDatas, index, rankType == 1));
        }
        #endregion
    }

    /// <summary>
    /// 我的排名
    /// </summary>
    public class UIMyselfFamousRankItem : UIView
    {
        private UILabel rankLbl;
        private UILabel rankTitleLbl;
        private UILabel rankValueLbl;

        /// <summary>
        /// Binds the view to an existing scene object instead of loading a prefab of its own.
        /// </summary>
        public UIMyselfFamousRankItem(GameObject root)
        {
            this.ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.rankLbl = this.FindChildComponent<UILabel>("RankValue");
            this.rankTitleLbl = this.FindChildComponent<UILabel>("ContentTitleLbl");
            this.rankValueLbl = this.FindChildComponent<UILabel>("ContentValueLbl");
        }

        /// <summary>
        /// A rank of 0 shows the not-ranked text; any other rank is formatted into the rankCount
        /// text. Type 1 picks the power title and any other type picks the level title.
        /// </summary>
        public void SetData(int rank, int rankType, int rankValue)
        {
            this.rankLbl.text = rank == 0 ? Lang.GetValue(MoudleName.rank, "weiShangbang") : Lang.GetValue(MoudleName.rank, "rankCount", rank);
            this.rankValueLbl.text = rankValue.ToString();
            bool isPower = rankType == 1;
            this.rankTitleLbl.text = isPower ? Lang.GetValue(MoudleName.rank, "powerTitle") : Lang.GetValue(MoudleName.rank, "LevelTitle");
        }
    }
}
