/*
 * Runs a pick-one-of-three card draw on an existing UIGrid. On show, a coroutine pulses the cards
 * one after another in a loop until the player clicks one. The click records which card was chosen
 * and flips all three. As each flip completes, the card turns face up and a reward item is placed
 * above it. The chosen card gets entry 0 of the drop list inside a glowing container, and the
 * other cards take later entries. When all three flips are done, CardsFlipFinished fires and
 * further input is ignored until the next show.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World;
using UnityEngine;


public class UIChooseCard : UIWindow
{
    #region static props

    private const int CardCount = (3);

    private const float CardInterval = (0.5f);

    /// <summary>
    /// Entry 0 of the drop list is reserved for the clicked card. The other cards read from index 1
    /// onward through curDataIndex.
    /// </summary>
    private const int FinalDataIndex = 0;

    #endregion

    #region  props

    private List<UIChooseCardItem> cardItems;

    private List<DropInfoData> dropInfoDatas;

    private List<UIRewardItem> rewardItems;

    private int clickInexCached;

    private int curDataIndex = 1;

    private int flipFinishedCount;

    /// <summary>
    /// Raised once all three flips have completed, and only if something is attached.
    /// </summary>
    public Action CardsFlipFinished;

    private readonly UIGrid uiGrid;
    #endregion

    #region MyRegion

    private GameObject outerGlow;

    #endregion

    #region Public Methods

    public UIChooseCard(UIGrid grid)
    {
        uiGrid = grid;
        // The grid's GameObject becomes the window root, so the cards are parented to the grid,
        // and Reposition lays them out.
        ViewRoot = grid.gameObject;
    }

    /// <summary>
    /// Must be called before cards flip. Without data, flips only change the card face.
    /// </summary>
    public void Init(List<DropInfoData> datas)
    {
        dropInfoDatas = datas;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Set after the last flip when a listener is attached. It blocks clicks and flip handling
    /// until Reset.
    /// </summary>
    private bool IsChoose;
    #endregion

    #region Methods

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        cardItems = new List<UIChooseCardItem>();
        rewardItems = new List<UIRewardItem>();
        for (var i = 0; i < CardCount; i++)
        {
            var UiChooseCardItem = new UIChooseCardItem(ViewRoot.transform);
            UiChooseCardItem.ViewRoot.name = "Card" + i;
            var card = UiChooseCardItem;
            card.CardClickAction += OnCardClickHandler;
            card.FlipCardComplete += OnFlipCardComplete;
            cardItems.Add(card);
        }
        uiGrid.Reposition();
    }

    protected override void OnShow()
    {
        base.OnShow();
        Reset();
        PlayCardsScale();
    }

    private void Reset()
    {
        // Earlier reward items are destroyed and the cards reset. The counters also go back to
        // their start values so the next draw begins fresh.
        var count = rewardItems.Count;
        for (var i = count - 1; i >= 0; i--)
        {
            var item = rewardItems[i];
            item.Destroy();
        }
        count = cardItems.Count;
        for (var i = 0; i < count; i++)
        {
            var cardItem = cardItems[i];
            cardItem.Reset();
        }
        flipFinishedCount = 0;
        curDataIndex = 1;
        IsChoose = false;
    }

    private void OnFlipCardComplete(UIChooseCardItem sender)
    {
        if (IsChoose)
            return;
        flipFinishedCount++;
        // The third completion fires the callback, and the rest of this handler still runs for
        // that card.
        if (flipFinishedCount == CardCount)
        {
            if (CardsFlipFinished != null)
            {
                IsChoose = true;
                CardsFlipFinished();
            }
        }
        sender.Card.spriteName = "bg_card_face";
        var index = cardItems.IndexOf(sender);
        if (dropInfoDatas == null || dropInfoDatas.Count == 0)
            return;
        // Only the card whose index matches the cached click gets the reserved data and the glow.
        if (index == clickInexCached)
        {
            var data = dropInfoDatas[FinalDataIndex];
            var item = new UIRewardItem(ViewRoot.transform, true, true,
                RewardStyle.Normal, true);
            item.SetNameLabel(UILabel.Overflow.ResizeHeight,120);
            item.SetData((RewardConstent.RewardType)data.dropType, data.dropTemplateId,
                data.dropCount);
            var cardPosition = cardItems[index].ViewRoot.transform.localPosition;
            item.ViewRoot.transform.localPosition = new Vector3(cardPosition.x, cardPosition.y + 25, cardPosition.z);

            // The glow container and its effect are made once. Later chosen rewards are only moved
            // into it.
            if (outerGlow == null)
            {
                outerGlow = new GameObject("outerGlow");
                GameUtils.MoveToParent(item.ViewRoot.transform, outerGlow.transform);
                outerGlow.transform.localPosition = new Vector3(5, -15, 0);


                var effect = new UIEffect(outerGlow.transform);
                effect.Load("eff_564_guangyun_02", UIEffect.EffectLayerType.UI, true, 0.44f);
                effect.SetShaderRenderQueue(3800);
            }
            else
            {
                GameUtils.MoveToParent(item.ViewRoot.transform, outerGlow.transform);
            }

            rewardItems.Add(item);
        }
        else
        {
            try
            {
                // Non-chosen cards take entries in the order their flips finish: the first gets
                // index 1 and the next index 2. If the list is shorter, the exception is logged
                // and that card shows no reward.
                var randomData = dropInfoDatas[curDataIndex ++];
                var item = new UIRewardItem(ViewRoot.transform, true, true,
                    RewardStyle.Normal, true);
                item.SetNameLabel(UILabel.Overflow.ResizeHeight, 120);
                item.SetData((RewardConstent.RewardType)randomData.dropType, randomData.dropTemplateId,
                    randomData.dropCount);
                var cardPosition = cardItems[index].ViewRoot.transform.localPosition;
                item.ViewRoot.transform.localPosition = new Vector3(cardPosition.x, cardPosition.y + 25, cardPosition.z);
                rewardItems.Add(item);
            }
            catch (Exception ex)
            {
                Debug.Log("not found dropInfoDatas" + ex);
                   
            }
            
        }
    }

    private void OnCardClickHandler(UIChooseCardItem sender)
    {
        if (IsChoose)
            return;

        StopCardsScale();
        // The clicked index is stored before any flip starts, because OnFlipCardComplete compares
        // against it.
        clickInexCached = cardItems.IndexOf(sender);
        var count = cardItems.Count;
        for (var i = 0; i < count; i++)
        {
            var cardItem = cardItems[i];
            cardItem.PlayFlipCard();
        }
    }

    private void PlayCardsScale()
    {
        StartCoroutine(DoCardScale());
    }

    private void StopCardsScale()
    {
        // Ends the endless pulse coroutine. Every coroutine on this window stops.
        StopAllCoroutines();
    }

    private IEnumerator DoCardScale()
    {
        var i = 0;
        while (i < CardCount)
        {
            var cardItem = cardItems[i];
            cardItem.PlayTween();
            yield return new WaitForSeconds(CardInterval);
            cardItem.ViewRoot.transform.localScale = Vector3.one;
            cardItem.ViewRoot.transform.localRotation = Quaternion.identity;

            // The index wraps 0, 1, 2, 0 and so on, so the pulse keeps cycling until the coroutine
            // is stopped.
            i = ++i%CardCount;
        }
    }

    #endregion
}
