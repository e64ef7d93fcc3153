/*
 * Runs the six-cell formation screen: each cell pairs a draggable hero card (HeroBlockItem) with a
 * rendered hero model (HeroBodyItem), and both are keyed by cell index 0 to 5. OnInitComponents
 * builds all widgets once from children named blockN, BgN and TextureN. OnShow fills them from the
 * player's team and turns dragging on once every filled cell has its data. A card released over
 * another cell goes through ExchangeHeroBlock, which swaps the card, model and texture entries of
 * both cells, snaps them into place and sends the exchanged cell pair to the server. Return clears
 * the models and goes back to the previous view.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class WindowSetFormation : UIWindow
    {
        const int MaxHerosInTeam = 6;

        private readonly List<Transform> posTrans = new List<Transform>();
        /// <summary>
        /// Keyed by cell index. Background objects never change keys, so each one stays the fixed
        /// reference position of its cell.
        /// </summary>
        private readonly Dictionary<int, GameObject> blockBgDict = new Dictionary<int, GameObject>();
        /// <summary>
        /// Keyed by cell index and re-keyed on every swap, so each entry's CellIndex and BlockBg
        /// always match its key.
        /// </summary>
        private readonly Dictionary<int, HeroBlockItem> blockDict = new Dictionary<int, HeroBlockItem>();
        //英雄模型
        private readonly Dictionary<int, HeroBodyItem> heroDict = new Dictionary<int, HeroBodyItem>();
        /// <summary>
        /// Swapped together with heroDict during an exchange, so the texture at a key is the one
        /// showing that cell's model.
        /// </summary>
        private readonly Dictionary<int, GameObject> heroTextureDict = new Dictionary<int, GameObject>();

        /// <summary>
        /// Each entry indexes into teamUuids; an entry's position in this list is the display cell.
        /// </summary>
        private List<byte> teamViews;
        private List<long> teamUuids;
        private List<HeroData> heroDatas;

        /// <summary>
        /// Number of non-empty team slots (uuid other than -1). Dragging is enabled when
        /// loadedCount reaches it.
        /// </summary>
        private int realHeroCount;
        private int loadedCount = 0;

        /// <summary>
        /// These hold only the most recently created items; the dictionaries hold all six.
        /// </summary>
        private HeroBodyItem heroBodykItem;
        private HeroBlockItem heroBlockItem;

        private UIEffect uiEffect_xingkong;
        private UILabel portraitLabel;

        public WindowSetFormation()
        {         
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            portraitLabel = FindChildComponent<UILabel>("changePortraitLabel");
            portraitLabel.text = Lang.GetValue(MoudleName.formation, "portraitTitle");

            uiEffect_xingkong = new UIEffect(FindChild("UIEffect_xingkong", null).transform);

            StopAllCoroutines();
            uiEffect_xingkong.Load("eff_524_buzhen_xingkong", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect_xingkong.SetShaderRenderQueue(4000);

            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;

            // Needs children block0 to block5, Bg0 to Bg5 and Texture0 to Texture5, because the
            // FindChild results are used directly.
            for (var i = 0; i < MaxHerosInTeam; i++)
            {
                CreateHeroWidget(FindChild("block" + i, null), FindChild("Bg" + i, null).gameObject,i);
            }

            for (var i = 0; i < MaxHerosInTeam; i++)
            {
                CreateTextureWidget(FindChild("Texture" + i, null),i);
                Transform pos = FindChildComponent<Transform>("Texture" + i);
                posTrans.Add(pos);
            }

            GameObject btn = FindChild("ReturnBtn");

            AddMouseClickEvent(btn, OnClickReturn);
            UIModelLocator.Singleton.AddUI("btn_setformationclose", new UIPointObject(btn, OnClickReturn, 0));
            // The guide callback swaps the card in cell 2 into cell 3, which relies on the loop
            // above having created both keys.
            var _guidepos=new UIPointObject(FindChild("GuidePos"), (o, e) =>{ExchangeHeroBlock(blockDict[2], 3);}, 0.2f, false, null, true);
            _guidepos.contentOffset=new Vector3(280,130);
            UIModelLocator.Singleton.AddUI("btn_draghero", _guidepos);
        }

        protected override void OnShow()
        {
            base.OnShow();
            teamViews = PlayerModelLocator.Singleton.teamView;
            // Takes the first six team slots, so teamHeroUuids must hold at least six entries; -1
            // marks an empty slot.
            teamUuids = PlayerModelLocator.Singleton.teamHeroUuids.GetRange(0,6);
            realHeroCount = teamUuids.Count(uuid => uuid != -1);
            heroDatas = PlayerModelLocator.Singleton.heros;
            var i=0;
            // Cell i shows the hero in slot teamViews[i]. With teamViews starting 2, 0, cell 0
            // shows teamUuids[2] and cell 1 shows teamUuids[0]. An empty slot hides the card but
            // leaves the model untouched.
            foreach (var pos in teamViews)
            {
                var uuid = teamUuids[pos];
                var active = uuid != -1;
                blockDict[i].BlockObj.SetActive(active);
                if (active)
                {
                    // Find returns null when no owned hero has this uuid, and heroData.templateId
                    // is then read directly, so every team uuid must appear in heroDatas.
                    var heroData = heroDatas.Find(hero => hero.uuid == uuid);
                    var heroTpl = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
                    blockDict[i].SetData(heroTpl.Id, heroData);
                    heroDict[i].SetData(heroTpl.Id, heroData);
                    // Later cells get higher model depths, so they draw above earlier ones.
                    heroDict[i].Depth = i;
                    loadedCount++;
                    // Dragging stays off until the last filled cell has its data: with three
                    // heroes it turns on at the third active cell.
                    if (loadedCount == realHeroCount)
                    {
                        AllModelLoadedHandler();
                    }
                }
                i++;
            }
        }
        private void AllModelLoadedHandler()
        {
            foreach (var kp in blockDict)
            {
                if (kp.Value == null)
                    continue;
                kp.Value.EnableDragAndDrop(true);
            }
        }
        private void OnClickReturn(object sender, System.EventArgs e)
        {
            // Switches the view first, then releases the model resources through Clear.
            WindowManager.CurrentWindow = WindowManager.PreviousView;
            Clear();
        }

        public override void Clear()
        {
            base.Clear();
            foreach (var kp in heroDict)
            {
                if (kp.Value != null)
                {
                    kp.Value.Clear();
                }
            }
        }
        
        private void CreateHeroWidget(GameObject block, GameObject blockBg,int cellIndex)
        {
            heroBlockItem = new HeroBlockItem(block, blockBg,cellIndex);
            if (!blockDict.ContainsKey(cellIndex))
            {
                blockDict.Add(cellIndex,heroBlockItem);
            }
            
            if (!blockBgDict.ContainsKey(cellIndex))
            {
                blockBgDict.Add(cellIndex,blockBg);
            }
            heroBlockItem.EnableDragAndDrop(false);
            heroBlockItem.DragReleaseEvent+=DragReleaseCallBack;
        }

        private void CreateTextureWidget(GameObject texture,int cellIndex)
        {
            heroBodykItem = new HeroBodyItem(texture);
            if (!heroDict.ContainsKey(cellIndex))
            {
                heroDict.Add(cellIndex,heroBodykItem);
            }

            if (!heroTextureDict.ContainsKey(cellIndex))
            {
                heroTextureDict.Add(cellIndex,texture);
            }
        }

        private void DragReleaseCallBack(HeroBlockItem heroBlockItem)
        {
            var go = UICamera.hoveredObject;

            // A release has three outcomes. On another cell's background, the target index is
            // parsed from its name, so "Bg3" gives 3. On another card, its cell is looked up in
            // blockDict. Anywhere else, the card snaps back to its own cell.
            if (go != null && go.CompareTag("HeroBlockBg")&& go!=heroBlockItem.BlockBg)
            {
                int targetCellIndex = int.Parse(go.name.Replace("Bg",string.Empty));
                ExchangeHeroBlock(heroBlockItem,targetCellIndex);
            }
            else if (go != null && go.CompareTag("HeroBlock"))
            {
                // If no card in blockDict matches the hovered object, the target stays 0.
                int targetCellIndex = 0;
                foreach (var pair in blockDict.Where(pair => pair.Value.BlockObj==go))
                {
                    targetCellIndex = pair.Key;
                }
                ExchangeHeroBlock(heroBlockItem,targetCellIndex);
            }
            else
            {
                // Converts the background's world position into the card's parent space, so the
                // card lands exactly back on its own cell.
                Vector3 releasePos = heroBlockItem.BlockObj.transform.parent.InverseTransformPoint(heroBlockItem.BlockBg.transform.position);
                heroBlockItem.BlockObj.transform.localPosition = releasePos;
            }

        }

        private void ExchangeHeroBlock(HeroBlockItem heroBlockItem, int targetCellIndex)
        {
            if (heroBlockItem != null)
            {
                // Read before UpdateBlockList, which overwrites CellIndex with the target.
                var beginCellIndex = heroBlockItem.CellIndex;
                UpdateBlockList(heroBlockItem, targetCellIndex);
                var beginblock = blockDict[beginCellIndex];
                var afterBlock = blockDict[targetCellIndex];
                // Each card is moved onto the background of the cell it now belongs to. Dragging
                // cell 1 onto cell 4 puts the dragged card on Bg4 and the former cell 4 card on
                // Bg1.
                beginblock.AddHeroBlock(beginblock.BlockBg.transform.parent.TransformPoint(beginblock.BlockBg.transform.localPosition));
                afterBlock.AddHeroBlock(afterBlock.BlockBg.transform.parent.TransformPoint(afterBlock.BlockBg.transform.localPosition));
                // The model textures trade positions and dictionary slots too, so heroDict and
                // heroTextureDict stay keyed by cell like blockDict.
                if (heroTextureDict.ContainsKey(beginCellIndex) && heroTextureDict.ContainsKey(targetCellIndex))
                {
                    var texBegin = heroTextureDict[beginCellIndex];
                    var posBegin = texBegin.transform.localPosition;
                    var modelBegin = heroDict[beginCellIndex];

                    var texEnd = heroTextureDict[targetCellIndex];
                    var posEnd = texEnd.transform.localPosition;
                    var modelEnd = heroDict[targetCellIndex];

                    texBegin.transform.localPosition = posEnd;
                    texEnd.transform.localPosition = posBegin;

                    heroTextureDict[beginCellIndex] = texEnd;
                    heroTextureDict[targetCellIndex] = texBegin;

                    heroDict[beginCellIndex] = modelEnd;
                    heroDict[targetCellIndex] = modelBegin;
                    // Depths are reset from the new cell indices rather than carried with the
                    // models, so draw order follows the cell.
                    heroDict[beginCellIndex].Depth = beginCellIndex;
                    heroDict[targetCellIndex].Depth = targetCellIndex;

                    // Sends the two exchanged cell indices to the server; indices 0 to 5 fit in a
                    // byte.
                    TeamCGMessage.CG_TEAM_CHANGE_VIEW((byte)beginCellIndex,(byte)targetCellIndex);
                }
            }
        }

        /// <summary>
        /// Swaps the two cells' cards in blockDict, then rewrites each card's CellIndex and BlockBg
        /// to match its new key. When source and target are the same cell, the card is simply
        /// reassigned to itself.
        /// </summary>
        private void UpdateBlockList(HeroBlockItem heroBlockItem, int targetCellIndex)
        {
            var beginCellIndex = heroBlockItem.CellIndex;
            blockDict[beginCellIndex] = blockDict[targetCellIndex];
            blockDict[targetCellIndex] = heroBlockItem;

            var block1 = blockDict[beginCellIndex];
            block1.CellIndex = beginCellIndex;
            block1.BlockBg = blockBgDict[beginCellIndex];

            var block2 = blockDict[targetCellIndex];
            block2.CellIndex = targetCellIndex;
            block2.BlockBg = blockBgDict[targetCellIndex];
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (blockBgDict!=null)
            {
                blockBgDict.Clear();
            }
            if (blockDict!=null)
            {
                blockDict.Clear();
            }
            if (heroDict!=null)
            {
                heroDict.Clear();
            }
            if (heroTextureDict!=null)
            {
                heroTextureDict.Clear();
            }
            // These fields reach only the last created items; the dictionaries were emptied just
            // above.
            if (heroBodykItem != null)
            {
                heroBodykItem.Destroy();
            }
            if (heroBlockItem != null)
            {
                heroBlockItem.Destroy();
            }
            if (uiEffect_xingkong != null)
            {
                uiEffect_xingkong.Clear();
            }
        }
    }
}
