/*
 * Builds faction dynamic-record entries and a guild flag picker. Each Content class wraps a view
 * the caller already created. Its SetData takes a record list whose first entry is a name and
 * whose second is a hero template id, and that hero's star colours the name. WindowFactionFlag
 * creates one FlagItem per guild flag template, listens for the flag-change notification to show a
 * result bubble, and stops listening when destroyed. A FlagItem click checks the hall level, moves
 * the highlight through the window's callback, hides the window and sends the set-flag request.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    /// <summary>
    /// Shows a leader-change record: fixed text from the language table, plus the actor's name
    /// coloured by hero star.
    /// </summary>
    public class ContentToLeader : UIWindow
    {
        private SimpleLabel labelDesc;

        /// <summary>
        /// Binds to an existing GameObject rather than loading a prefab, so the caller owns and
        /// places it.
        /// </summary>
        public ContentToLeader(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            labelDesc = this.FindChildComponent<SimpleLabel>("SimpleLabel_desc", null);
            // The fixed text goes into Content here, so OnInitComponents must run before SetData,
            // which fills only Title.
            labelDesc.Content = Lang.GetValue(MoudleName.faction, "itemToLeader");
        }

        public void SetData(List<string> recordParams)
        {
            // Needs at least two entries; shorter or null lists leave the label unchanged.
            if (recordParams == null || recordParams.Count <= 1) return;
            int star = 0;
            // int.Parse throws on a non-numeric id. A missing template leaves star at 0. For
            // example, ["Ann", "1005"] with a template of star 4 gives GetColorByStar(4, "Ann",
            // true).
            var hero = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
            if (hero != null)
            {
                star = hero.Star;
            }
            labelDesc.Title = ColorType.GetColorByStar(star, recordParams[0], true);
        }
    }

    /// <summary>
    /// Same layout as ContentToLeader, with a different language key and false as the last colour
    /// argument.
    /// </summary>
    public class ContentToDeputy : UIWindow
    {
        private SimpleLabel labelDesc;

        public ContentToDeputy(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            labelDesc = this.FindChildComponent<SimpleLabel>("SimpleLabel_desc", null);
            labelDesc.Content = Lang.GetValue(MoudleName.faction, "itemToDeputy");
        }

        public void SetData(List<string> recordParams)
        {
            if (recordParams == null || recordParams.Count <= 1) return;

            int star = 0;
            var hero = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
            if (hero != null)
            {
                star = hero.Star;
            }
            labelDesc.Title = ColorType.GetColorByStar(star, recordParams[0], false);
        }
    }

    /// <summary>
    /// Matches ContentToDeputy apart from the language key.
    /// </summary>
    public class ContentRecall : UIWindow
    {
        private SimpleLabel labelDesc;

        public ContentRecall(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            labelDesc = this.FindChildComponent<SimpleLabel>("SimpleLabel_desc", null);
            labelDesc.Content = Lang.GetValue(MoudleName.faction, "itemRecall");
        }

        public void SetData(List<string> recordParams)
        {
            if (recordParams == null || recordParams.Count <= 1) return;

            int star = 0;
            var hero = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
            if (hero != null)
            {
                star = hero.Star;
            }
            labelDesc.Title = ColorType.GetColorByStar(star, recordParams[0], false);
        }
    }

    /// <summary>
    /// Writes the coloured name and the fixed text into a single UILabel, with no SimpleLabel
    /// title/content split.
    /// </summary>
    public class ContentCourage : UIWindow
    {
        private UILabel infoLabel;
        private string infoStr;

        public ContentCourage(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            infoLabel = this.FindChildComponent<UILabel>("InfoLabel", null);
        }

        public void SetData(List<string> recordParams)
        {
            // Lists with fewer than two entries leave the label's previous text in place.
            if (recordParams == null || recordParams.Count <= 1) return;

            int star = 0;
            var hero = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
            if (hero != null)
            {
                star = hero.Star;
            }
            // Plain assignment, then an append, so infoStr is rebuilt on each call and never
            // accumulates.
            infoStr = ColorType.GetColorByStar(star, recordParams[0], true);
            infoStr += Lang.GetValue(MoudleName.faction, "itemCourage");

            infoLabel.text = infoStr;
        }
    }

    /// <summary>
    /// Same shape as ContentCourage, with the impeachment text appended after the name.
    /// </summary>
    public class ContentImpeach : UIWindow
    {
        private UILabel infoLabel;
        private string infoStr;

        public ContentImpeach(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            infoLabel = this.FindChildComponent<UILabel>("InfoLabel", null);
        }

        public void SetData(List<string> recordParams)
        {
            if (recordParams == null || recordParams.Count <= 1) return;

            int star = 0;
            var hero = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
            if (hero != null)
            {
                star = hero.Star;
            }
            infoStr = ColorType.GetColorByStar(star, recordParams[0], true);
            infoStr += Lang.GetValue(MoudleName.faction, "impeachDynamic");

            infoLabel.text = infoStr;
        }
    }

    /// <summary>
    /// Lets the player choose a guild flag from a grid holding one item per flag template.
    /// </summary>
    public class WindowFactionFlag : UIWindow
    {
        private UILabel titleLabel;
        private UILabel tipLabel;
        private UIGrid Grid;
        /// <summary>
        /// Cached once at init. SelectCallBack loops up to it, so flagList must keep this count.
        /// </summary>
        private int FlagsCount;
        private List<FlagItem> flagList = new List<FlagItem>();
        private List<GuildFlagTemplate> flagTemplates;

        public WindowFactionFlag() { }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = this.FindChildComponent<UILabel>("Label_Title", null);
            tipLabel = this.FindChildComponent<UILabel>("Label_Tip", null);
            Grid = this.FindChildComponent<UIGrid>("Grid", null);
            titleLabel.text = Lang.GetValue(MoudleName.faction, "factionFlag");
            tipLabel.text = Lang.GetValue(MoudleName.faction, "flagTip");

            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // Each FlagItem looks this list up again by its loop index, so both calls must return
            // templates in the same order.
            flagTemplates = GuildManager.Singleton.GetGuildFlagTemplates();
            FlagsCount = flagTemplates.Count;

            for (int i = 0; i < FlagsCount; i++)
            {
                FlagItem flagItem = new FlagItem(Grid.transform, i, SelectCallBack);
                flagItem.SetData();
                flagList.Add(flagItem);
            }
            // Laid out once, after every item has been added to the grid.
            Grid.repositionNow = true;
            Grid.Reposition();
            // Paired with the UnSubscribe in OnDestroy, so the handler does not outlive the
            // window.
            NotificationManager.Instance.Subscribe("GC_GUILD_FLAG_CHANGE", GC_GUILD_FLAG_CHANGE);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_FLAG_CHANGE", GC_GUILD_FLAG_CHANGE);
        }

        /// <summary>
        /// Expects MsgValue to be an object[] whose first element is a bool; any other shape makes
        /// a cast throw. It only shows a bubble and does not re-run SetData on the items.
        /// </summary>
        private void GC_GUILD_FLAG_CHANGE(MessageObject eb)
        {
            if (eb == null) return;
            var obj = (object[])eb.MsgValue;
            var res = (bool)obj[0];
            if (res)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "changeFlagSuccess"));
            }
            else
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "changeFlagFail"));
            }
        }

        /// <summary>
        /// Leaves the highlight on the clicked item only. With 3 flags and index 1, the items get
        /// false, true, false. The window then hides.
        /// </summary>
        private void SelectCallBack(int index)
        {
            for (int i = 0; i < FlagsCount; i++)
            {
                if (index == i)
                    flagList[i].OnSelectedSet(true);
                else
                    flagList[i].OnSelectedSet(false);
            }
            Hide();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }

    /// <summary>
    /// One selectable flag cell showing its required hall level, its icon and a highlight for the
    /// guild's current flag.
    /// </summary>
    public class FlagItem : UIView
    {
        private SimpleLabel levelLabel;
        private UISprite selectSprite;
        private UISprite spriteFlag;
        private Action<int> SelectCallBack;
        private int Index;
        private GuildFlagTemplate flagTemplate;

        public FlagItem(Transform parent, int index, Action<int> selectCallBack)
        {
            // Loads the FlagItem prefab, and the callback moves the loaded object under the grid.
            Load("Faction/FlagItem", (obj) => { GameUtils.MoveToParent(parent, obj.transform); });
            Index = index;
            var flagTemplates = GuildManager.Singleton.GetGuildFlagTemplates();
            // Throws if index is outside the template list; the window passes only 0 to Count-1.
            flagTemplate = flagTemplates[Index];
            SelectCallBack = selectCallBack;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Lv", null);
            selectSprite = this.FindChildComponent<UISprite>("Sprite_Select", null);
            spriteFlag = this.FindChildComponent<UISprite>("Sprite_Country", null);
            AddChildMouseClickEvent(ViewRoot.gameObject.name, OnSelectFlag);

        }

        /// <summary>
        /// Compares the Faction_Hall building level with the flag's required level. With hall level
        /// 3 and FlagLevel 5 the check fails, so both label parts use FF4532 NGUI colour markup
        /// instead of FBD783.
        /// </summary>
        public void SetData()
        {
            if (flagTemplate != null)
            {
                var templevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
                if (templevel >= flagTemplate.FlagLevel)
                {
                    levelLabel.Title = "[FBD783]Lv.[-]";
                    levelLabel.Content = string.Format("[{0}]{1}[-]", "FBD783", flagTemplate.FlagLevel);
                }
                else
                {
                    levelLabel.Title = "[FF4532]Lv.[-]";
                    levelLabel.Content = string.Format("[{0}]{1}[-]", "FF4532", flagTemplate.FlagLevel);
                }
                // The sprite name is the icon number turned into a string.
                spriteFlag.spriteName = flagTemplate.FlagIcon.ToString();
                // Only the flag matching the guild's stored flagId starts highlighted.
                if (flagTemplate.FlagId == GuildModelLocator.Singleton.guidData.flagId)
                {
                    selectSprite.gameObject.SetActive(true);
                }
                else selectSprite.gameObject.SetActive(false);
            }
        }

        private void OnSelectFlag(object sender, EventArgs e)
        {
            // Clicking the flag already in use does nothing: no request, no bubble.
            if (flagTemplate.FlagId == GuildModelLocator.Singleton.guidData.flagId) return;

            var templevel = GuildManager.Singleton.GetBuildingCurLevelByBuildingId(FactionBuildingType.Faction_Hall);
            // Same level rule as SetData, so a flag shown in the FF4532 colour is refused with the
            // levelLow tip.
            if (templevel >= flagTemplate.FlagLevel)
            {
                // The callback runs first, moving the highlight and hiding the window before the
                // request is sent. The server's answer arrives later through GC_GUILD_FLAG_CHANGE.
                SelectCallBack(Index);
                GuildCGMessage.CG_GUILD_SET_FLAG(flagTemplate.FlagId);
            }
            else
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "levelLow"), null, Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
            }
        }

        /// <summary>
        /// Called only by the window's SelectCallBack to set or clear this cell's highlight.
        /// </summary>
        public void OnSelectedSet(bool active)
        {
            selectSprite.gameObject.SetActive(active);
        }
    }
}
