using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Constant;
using Game.Actor;
using Assets.Scripts.Game.Equip;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Monster;
using Assets.Scripts.Game.Moudles.Dynamic.Npc;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Moudles.Role;
using Assets.Scripts.Game.Skill;
using Assets.Scripts.Game.Story;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Widget.Buff;
using LuaInterface;
using ProtoBuf;

using Assets.Scripts.Game.Story.Command;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Game.Moudles.Arena
{
    /// <summary>
    /// Upper bound on arena list entries; ArenaFightList creates exactly this many item views up
    /// front.
    /// </summary>
    public class ArenaConstent
    {
        public const int ARENA_FIGHTERS_NUM = 22;
    }
}
