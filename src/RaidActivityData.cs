/*
 * Pairs an activity raid template with whether the player may enter it.
 */
using Assets.Scripts.Game.Template.Raid;

public class RaidActivityData
{
    public RaidActivityTemplate RaidActivityTemplate;
    public bool IsOpen;

    public RaidActivityData()
    {
    }
}
