/*
 * Drives one city slot on the territory map by wrapping an existing scene object. The owning
 * window calls InitTemplate once with the slot's template, then calls SetData on each server
 * reply. SetData chooses which of the lock, attack, add, reward and riot markers to show, based on
 * the data, the unlock flag and whether LingDiManager is viewing the player's own territory or a
 * friend's. A patrolling city (status 2) starts a countdown whose completion sets status 3 and
 * redraws the slot. Clicks open the city info window or show a tip, depending on the same state.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class UILingDiItem : UIView
    {
        Image itemImage;

        UILabel nameLabel;

        UILabel timeLabel;

        GameObject lockObj;

        GameObject attackObj;
        UIEffect attackEffect;

        GameObject addObj;

        GameObject rewardObj;

        GameObject riotObj;
        UIEffect riotEffect;

        LingdiInfoData lingdiInfoData;

        LingdiTemplate lingdiTemplate;

        bool isUnlock;

        TimerClock clock;

        public UILingDiItem(GameObject obj)
        {
            // The view root is an existing child of the parent window, so no layout is loaded
            // here.
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemImage = FindChildComponent<Image>("Image_Item");
            nameLabel = FindChildComponent<UILabel>("Label_ItemName");
            timeLabel = FindChildComponent<UILabel>("Label_Time");
            lockObj = FindChild("State_Lock");
            attackObj = FindChild("State_Attack");
            // The effects hang under the marker objects, and an effect is loaded only when SetData
            // shows its marker.
            attackEffect = new UIEffect(attackObj.transform);
            addObj = FindChild("State_Add");
            rewardObj = FindChild("State_Reward");
            riotObj = FindChild("State_Riot");
            riotEffect = new UIEffect(riotObj.transform);

            // All markers start hidden; SetData decides which ones appear.
            lockObj.SetActive(false);
            attackObj.SetActive(false);
            addObj.SetActive(false);
            rewardObj.SetActive(false);
            riotObj.SetActive(false);

            // The whole slot root is clickable, not just one child button.
            UIView.AddMouseClickEvent(ViewRoot, OnClickItem);
        }

        public void InitTemplate(LingdiTemplate lingdiTemplate)
        {
            this.lingdiTemplate = lingdiTemplate;
            nameLabel.text = lingdiTemplate.Name;
        }

        /// <summary>
        /// Any previous countdown is stopped and unhooked first, so a slot that gets new data stops
        /// reacting to its old timer.
        /// </summary>
        public void SetData(LingdiInfoData lingdiInfoData, bool isUnlock = true)
        {
            this.lingdiInfoData = lingdiInfoData;
            this.isUnlock = isUnlock;
            ClockClear();

            timeLabel.text = string.Empty;

            // A null entry means an empty slot. In the player's own view, a locked empty slot
            // shows the lock marker and an unlocked one shows the attack marker with its effect.
            // In a friend's view, neither marker appears.
            if (lingdiInfoData == null)
            {
                lockObj.SetActive(!isUnlock && LingDiManager.Singleton.currentType == LingDiManager.LingdiType.self);

                bool openAttack = isUnlock && LingDiManager.Singleton.currentType == LingDiManager.LingdiType.self;
                attackObj.SetActive(openAttack);
                if(openAttack)
                {
                    attackEffect.Load("eff_523_sgwsguanka", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                    attackEffect.SetShaderRenderQueue(2900);
                }

                addObj.SetActive(false);
                rewardObj.SetActive(false);
                riotObj.SetActive(false);
            }
            else
            {
                lockObj.SetActive(false);
                attackObj.SetActive(false);

                // Status drives the markers: 1 shows add, 3 shows reward (both only in the
                // player's own view), and 2 starts the patrol countdown below.
                addObj.SetActive(lingdiInfoData.status == 1 && LingDiManager.Singleton.currentType == LingDiManager.LingdiType.self);
                rewardObj.SetActive(lingdiInfoData.status == 3 && LingDiManager.Singleton.currentType == LingDiManager.LingdiType.self);
                bool isRiot = LingDiManager.Singleton.IsCityRioting(lingdiInfoData);

                riotObj.SetActive(isRiot);
                
                if(isRiot)
                {
                    riotEffect.Load("eff_545_baodong", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                    riotEffect.SetShaderRenderQueue(2900);
                }

                if (lingdiInfoData.status == 2)
                {
                    // The timer key joins the patrol clock prefix with the template id, and
                    // patrolRestTime is scaled by 0.001, so 90000 gives 90.
                    clock = TimerManager.Instance.Add(LingDiManager.Clock_LingdiPartol + lingdiInfoData.tempateId, lingdiInfoData.patrolRestTime * 0.001f, -1, 1, 1000);
                    clock.OnUpdate += UpdateHandler;
                    clock.OnComplete += CompletedHandler;
                }
            }

            // Locked slots are greyed out, whether or not they hold data.
            StyleManager.Singleton.SetObjectGray(itemImage.gameObject, !isUnlock);
        }

        private void UpdateHandler(float obj)
        {
            timeLabel.text = clock.LeftTimeString;
        }

        /// <summary>
        /// When the countdown ends, the status becomes 3 locally and SetData runs again; that
        /// clears this clock and shows the reward marker in the player's own view, with isUnlock
        /// back to its default of true.
        /// </summary>
        private void CompletedHandler()
        {
            timeLabel.text = string.Empty;
            lingdiInfoData.status = 3;
            SetData(lingdiInfoData);
        }

        void OnClickItem(object sender, System.EventArgs e)
        {
            // In a friend's view, only patrolling cities (status 2) open the info window; empty
            // slots and any other status show the same tip.
            if (LingDiManager.Singleton.currentType == LingDiManager.LingdiType.friend)
            {
                if (lingdiInfoData == null)
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.lingdi, "lockTip3"), null, Styles.STYLE_GREEN_TIP_Label);
                }
                else
                {
                    if (lingdiInfoData.status == 2)
                    {
                        LingDiManager.Singleton.currentLingdiInfoData = lingdiInfoData;
                        WindowManager.ShowWindow(Constant.WindowType.WINDOW_CITY_INFO, lingdiInfoData);
                    }
                    else
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.lingdi, "lockTip3"), null, Styles.STYLE_GREEN_TIP_Label);
                        return;
                    }
                }
            }
            else
            {
                // A locked slot shows a tip naming the preceding city, or shows nothing if there
                // is no preceding template; either way the click goes no further.
                if (!isUnlock)
                {
                    LingdiTemplate previousLingdiTemplate = LingDiManager.Singleton.GetPreviousLingdiTemplate(this.lingdiTemplate.Id);
                    if (previousLingdiTemplate != null)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.lingdi, "lockTip", previousLingdiTemplate.Name), null, Styles.STYLE_GREEN_TIP_Label);
                    }
                    return;
                }

                // An empty unlocked slot opens the info window with its template and clears
                // currentLingdiInfoData. A filled slot opens it with its data and stores that
                // data. Both paths reset selectHeroTemplateId to 0.
                if (lingdiInfoData == null)
                {
                    LingDiManager.Singleton.selectHeroTemplateId = 0;
                    LingDiManager.Singleton.currentLingdiInfoData = null;

                    WindowManager.ShowWindow(Constant.WindowType.WINDOW_CITY_INFO, lingdiTemplate);
                }
                else
                {
                    LingDiManager.Singleton.selectHeroTemplateId = 0;
                    LingDiManager.Singleton.currentLingdiInfoData = lingdiInfoData;

                    WindowManager.ShowWindow(Constant.WindowType.WINDOW_CITY_INFO, lingdiInfoData);
                }
               
            }
        }

        /// <summary>
        /// Called by SetData before each redraw and by the window's OnDestroy. The clock field is
        /// kept, so later calls act on the same clock again.
        /// </summary>
        public void ClockClear()
        {
            if (clock != null)
            {
                clock.Stop();
                clock.OnUpdate -= UpdateHandler;
                clock.OnComplete -= CompletedHandler;
            }
        }

        internal void SetIndex(int i)
        {
            // Registers the slot with UIModelLocator under an index-based key, for example index 0
            // gives "btn_lingdiitem0", and passes the same click handler.
            UIModelLocator.Singleton.AddUI("btn_lingdiitem" + i, new UIPointObject(this.ViewRoot, OnClickItem, 0f, false, null, false, false));
        }
    }
}
