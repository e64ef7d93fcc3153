/*
 * Pairs a famous-map entry with its epic state, so that UIEpicItem.OnEpic can pass both to the
 * epic mission window as one payload.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.ModelLocator;

public class FamousMissonData
{
    public FamousMapData MapData;
    public RaidConstent.EpicState EpicState;
}
