/*
 * Shows one hero's model rendered into a UITexture, with a name label, for one formation cell. The
 * owner sets Depth from the cell index and calls SetData to load the model and name; Clear
 * releases the loaded model.
 */
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using UnityEngine;

public class HeroBodyItem : UIView
{
    private TextureModel body;
    private UITexture texture;
    private UILabel label;
    private UIPlus nameLabel;
    public int CellIndex = -1; 
    public int Depth
    {
        set
        {
            // Each cell takes two depth steps, texture then label: cell 0 gives 4 and 5, and cell
            // 3 gives 10 and 11, so neighbouring cells never share a depth.
            int depth = 4 + value * 2;
              texture.depth = depth;
               label.depth=depth+1;
        }
    }

    public HeroBodyItem(GameObject textureObj)
    {
        // ViewRoot is the existing texture object; OnInitComponents looks up the components under
        // it.
        ViewRoot = textureObj;
    }

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
         texture = FindChildComponent<UITexture>("Body");
        body = new TextureModel(texture);
        label = FindChildComponent<UILabel>("NameLabel");
        // label and nameLabel are two components on the same NameLabel object. The object stays
        // hidden until SetData finds a template.
        nameLabel = FindChildComponent<UIPlus>("NameLabel");
        nameLabel.gameObject.SetActive(false);
    }

    public void SetData(int tempId,HeroData heroData)
    {

        var heroTemplate = HeroManager.Singleton.GetHeroTemplate(tempId);
        bool isPlayerHero = heroData != null ? HeroManager.Singleton.IsPlayerHero(heroData) : false;
        if (heroTemplate != null)
        {

            nameLabel.gameObject.SetActive(true);
            body.Load(heroTemplate.Model, 240, 1, 0);
      
            var improveLevel = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_IMPROVE_LEVEL);
            string heroname = HeroManager.Singleton.GetHeroName(improveLevel, heroTemplate.Name, isPlayerHero);

            nameLabel.Text = heroname;
            nameLabel.Color = ColorType.GetColorByStar(heroTemplate.Star);
        }
    }

    public override void Clear()
    {
        base.Clear();
        if (body != null)
        {
            body.Clear();
        }
    }
}
