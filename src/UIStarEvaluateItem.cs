/*
 * Shows the star result of a battle: a star row from a Stars child, when present, and a
 * descriptive text chosen by star count and battle type. SetShowVars must be called before
 * SetData, because SetData reads the stored flags to decide whether each part is visible. Both
 * parts tolerate a prefab without the matching child, since each is checked for null before use.
 */
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Battle.Windows;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

public class UIStarEvaluateItem : UIView
{
    BattleResultStarsItem battleResultStarsItem;
    UILabel evaluateDescLbl;
    /// <summary>
    /// These flags are set through SetShowVars; both stay false until it is called, which hides the
    /// stars and the text.
    /// </summary>
    bool showStars;
    bool showDesc;
    RaidConstent.PveBattleType battleType;

    public UIStarEvaluateItem(GameObject root)
    {
        ViewRoot = root;
    }

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        GameObject starGo = FindChild("Stars");
        if (starGo != null)
        {
            battleResultStarsItem = new BattleResultStarsItem(starGo.transform);
        }
        evaluateDescLbl = FindChildComponent<UILabel>("StarEvaluateValue");
    }

    /// <summary>
    /// 设置一些状态变量
    /// </summary>
    /// <param name="resultShow"></param>
    /// <param name="starsShow"></param>
    /// <param name="descShow"></param>
    public void SetShowVars(bool resultShow, bool starsShow, bool descShow)
    {
        // Only the star and description flags are stored.
        showStars = starsShow;
        showDesc = descShow;
    }

    /// <summary>
    /// 设置评星结果
    /// </summary>
    /// <param name="starCount"></param>
    /// <param name="type"></param>
    public void SetData(byte starCount, RaidConstent.PveBattleType type = RaidConstent.PveBattleType.Normal)
    {
        battleType = type;
        ShowStars(starCount);
        ShowEvlauteDesc(starCount);
    }

    /// <summary>
    /// 显示评星
    /// </summary>
    /// <param name="starCount"></param>
    private void ShowStars(byte starCount)
    {
        if (battleResultStarsItem != null)
        {
            battleResultStarsItem.Show(showStars);
            if (showStars)
            {
                // The star count is assigned only when stars are shown; hidden stars keep their
                // old count.
                battleResultStarsItem.StarCount = starCount;
            }
        }
    }

    /// <summary>
    /// 显示描述文本
    /// </summary>
    /// <param name="starCount"></param>
    private void ShowEvlauteDesc(byte starCount)
    {
        if (evaluateDescLbl != null)
        {
            // Visibility is applied to the label's parent, so the whole description block shows or
            // hides together.
            evaluateDescLbl.transform.parent.gameObject.SetActive(showDesc);
            if (showDesc)
            {
                // Elite battles read the eliteStarResultDesc keys and every other type reads the
                // starResultDesc keys; for example, an elite 2-star result shows
                // eliteStarResultDesc2.
                if (battleType == RaidConstent.PveBattleType.Elite)
                {
                    // Star counts other than 1, 2 or 3, such as 0, leave the previous text
                    // unchanged.
                    switch (starCount)
                    {
                        case 1:
                            evaluateDescLbl.text = Lang.GetValue(MoudleName.raid, "eliteStarResultDesc1");
                            break;
                        case 2:
                            evaluateDescLbl.text = Lang.GetValue(MoudleName.raid, "eliteStarResultDesc2");
                            break;
                        case 3:
                            evaluateDescLbl.text = Lang.GetValue(MoudleName.raid, "eliteStarResultDesc3");
                            break;
                    }
                }
                else
                {
                    switch (starCount)
                    {
                        case 1:
                            evaluateDescLbl.text = Lang.GetValue(MoudleName.raid, "starResultDesc1");
                            break;
                        case 2:
                            evaluateDescLbl.text = Lang.GetValue(MoudleName.raid, "starResultDesc2");
                            break;
                        case 3:
                            evaluateDescLbl.text = Lang.GetValue(MoudleName.raid, "starResultDesc3");
                            break;
                    }
                }
            }                      
        }
    }
}
