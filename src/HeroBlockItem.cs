/*
 * Represents one draggable hero card in the formation grid, tied to the background object of its
 * current cell. Its DragDropItem drives the drag. DragStart highlights this card's head frame
 * among its siblings, moves the card under the pointer and raises its widget depths. DragRelease
 * hands the card to DragReleaseEvent so the owning window can swap it or snap it back, then
 * restores the depths. SetData fills the icon, name, colour, frame and attack type from the hero
 * template.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Formation;
using Assets.Scripts.Game.UI.Event;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.UI;
using UnityEngine;
using System;

public class HeroBlockItem : UIView
{
    /// <summary>
    /// Added to every child widget depth on drag start and removed on release, so a widget at depth
    /// 5 draws at 25 while dragged.
    /// </summary>
    private const int DepthAdjustWhenMove = 20;

    /// <summary>
    /// BlockBg and CellIndex are rewritten by the owner when cards swap cells.
    /// </summary>
    public GameObject BlockBg;
    public GameObject BlockObj;
    public int CellIndex = -1; 

    private readonly DragDropItem dragDropItem;
    private readonly Image iconImage;
    private UIPlus nameLabel;
    private UISprite headFrame;
    private UISprite framSprite;
    private UISprite attTypeSprite;

    public delegate void DragReleaseCallBack(HeroBlockItem heroBlockItem);
    public event DragReleaseCallBack DragReleaseEvent;

    public HeroBlockItem(GameObject blockObj, GameObject blockBg, int cellIndex)
    {
        BlockObj = blockObj;
        BlockBg = blockBg;
        CellIndex = cellIndex;

        dragDropItem = BlockObj.GetComponent<DragDropItem>();
        // Without a DragDropItem the card gets no drag events.
        if (null != dragDropItem)
        {

            dragDropItem.DragStartEvent += DragStart;

            dragDropItem.DragReleaseEvent += DragRelease;

        }

        iconImage = BlockObj.transform.Find("Icon").GetComponent<Image>();
        nameLabel = BlockObj.transform.Find("Name").GetComponent<UIPlus>();
        headFrame = BlockObj.transform.Find("HeadFrame").GetComponent<UISprite>();
        framSprite = blockObj.transform.Find("Frame").GetComponent<UISprite>();
        attTypeSprite = BlockObj.transform.Find("SpriteAttType").GetComponent<UISprite>();

        // The head frame shows while the card is pressed and hides on release.
        AddMousePressEvent(blockObj, OnBlockPress);
    }

    private void OnBlockPress(object sender, EventArgs e)
    {
        PressEvent pe = e as PressEvent;
        bool isPressed = pe.isPress;
        if (isPressed) 
        {
            headFrame.gameObject.SetActive(true);
        }
        else 
        {
            headFrame.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the background's local position, which places the card on its cell when card and
    /// background share a parent space.
    /// </summary>
    public void AddHeroBlock(Vector3 startPos)
    {
        Vector3 pos = BlockBg.transform.localPosition;
        {
            BlockObj.transform.localPosition = pos;
        }
    }

    private void DragRelease()
    {
        // Raised without a null check, so a handler must be attached before dragging is enabled.
        DragReleaseEvent(this);
        AdjustDepth(false);
        headFrame.gameObject.SetActive(false);
        BlockObj.transform.Find("HeadFrame").gameObject.SetActive(false);
    }
    
    void DragStart()
    {
        string blockName = string.Empty;
        blockName = BlockObj.name;
        int chilCount = BlockObj.transform.parent.childCount;
        // Every sibling must have a HeadFrame child. The dragged card is matched by name, so
        // siblings sharing its name are highlighted too.
        for (int i = 0; i < chilCount; i++)
        {
            string childName = BlockObj.transform.parent.GetChild(i).name;
            Transform headFrame = BlockObj.transform.parent.GetChild(i);
            if (childName != blockName)
            {   
                headFrame.Find("HeadFrame").gameObject.SetActive(false);
            }
            else 
            {
                headFrame.Find("HeadFrame").gameObject.SetActive(true);
            }
        }

        
        // The screen mouse position goes to world space through the UI camera, then into the
        // parent's local space, which centres the card under the pointer.
        Vector3 pos=UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 posReal = BlockObj.transform.parent.InverseTransformPoint(pos);
        BlockObj.transform.localPosition = posReal;
        AdjustDepth(true);
    }

    private void AdjustDepth(bool increase)
    {
        var widgets = BlockObj.GetComponentsInChildren<UIWidget>();
        var length = widgets.Length;
        var value = increase ? 1 : -1;

        for (var i = 0; i < length; i++)
        {
            var widget = widgets[i];
            widget.depth = widget.depth + (DepthAdjustWhenMove * value);
        }
    }

    public void EnableDragAndDrop(bool enabled)
    {
        dragDropItem.enabled = enabled;
    }

    public void SetData(int heroTempId,HeroData heroData)
    {
        var heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroTempId);
        // With no template, the icon source becomes an empty string and the other fields keep
        // their old values.
        iconImage.Source=null != heroTemplate ?ResourcePath.GetCharHead(heroTemplate.Icon.ToString()) : string.Empty;

        bool isPlayerHero = heroData != null ? HeroManager.Singleton.IsPlayerHero(heroData) : false;
        if (heroTemplate != null)
        {
            // The improve level and whether the hero is the player's own both feed into the
            // displayed name.
            var improveLevel = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_IMPROVE_LEVEL);
            string heroname = HeroManager.Singleton.GetHeroName(improveLevel, heroTemplate.Name, isPlayerHero);

            nameLabel.Text = heroname;
            nameLabel.Color = ColorType.GetColorByStar(heroTemplate.Star);
            framSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
            attTypeSprite.spriteName = AttackType.GetHeroTypeSpriteName(heroTemplate.AtkType);
        }

    }
}
