// Stand-in for the game server's newbie guide: where each role stands in the guide (finished guides, the
// current guide and step), the step confirmations the guide's tops wait for, and the guide rewards, given once.
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Finished guide ids; the guide and step running when the role last played.</summary>
        public List<int> GuidesDone = new List<int>();
        public int GuideId, GuideStep;
        /// <summary>Guide steps whose reward was given.</summary>
        public HashSet<int> GuideRewards = new HashSet<int>();
    }

    public partial class Session
    {
        /// <summary>Where the role stands (GuideManager starts or resumes from it), sent on entering the game
        /// and after each finished guide.</summary>
        void SendGuide()
        {
            var o = new Out().Short(role.GuidesDone.Count);
            foreach (int id in role.GuidesDone) o.Int(id);
            Send(GC_FINISH_NEWBIE_STEP, o.Int(role.GuideId).Int(role.GuideStep).Str(""));
        }

        [On(CG_FINISH_NEWBIE_STEP)]
        void FinishGuides(In r)
        {
            int count = r.Short();
            for (int i = 0; i < count; i++)
            {
                int id = r.Int();
                if (!role.GuidesDone.Contains(id)) role.GuidesDone.Add(id);
                if (id == role.GuideId) role.GuideId = role.GuideStep = 0;
            }
            SendGuide();
        }

        [On(CG_FINISH_CURRENT_NEWBIE_STEP)]
        void FinishGuideStep(In r)
        {
            role.GuideId = r.Int();
            role.GuideStep = r.Int();
        }

        /// <summary>A guide top asks to go on from a step: the step and the click count are confirmed back.</summary>
        [On(CG_REQUEST_CURRENTNEWBIE)]
        void ConfirmGuideStep(In r)
        {
            int step = r.Int(), clicks = r.Int();
            Send(GC_REQUEST_CURRENTNEWBIE, new Out().Int(step).Int(clicks).Str(""));
        }

        /// <summary>The guide's battle (PvpBattleType.Guide): the role's team against the monsters of the first stage.</summary>
        [OnPvp(4)]
        void GuideBattle(long target)
        {
            var monsters = Monsters(state.Rows("Raid", "RaidStageTmpls").Min(s => s.Id));
            Fight(0, LineUp(role), monsters[0].Name, monsters);
        }

        /// <summary>The reward of a guide's reward step (Newbie NewBieGuideStepTmpls RewardId), given once.</summary>
        [On(CG_REQUEST_NEWBIE_REWARD)]
        void GuideReward(In r)
        {
            int guide = r.Int(), step = r.Int();
            var guideRow = state.Row("Newbie", "NewBieGuideTmpls", guide);
            var stepRow = state.Row("Newbie", "NewBieGuideStepTmpls", step);
            bool inGuide = guideRow != null && guideRow.Value.GetProperty("GuideSteps").EnumerateArray().Any(s => s.GetInt32() == step);
            int reward = stepRow?.GetProperty("RewardId").GetInt32() ?? 0;
            bool give = inGuide && reward != 0 && role.GuideRewards.Add(step);
            if (give) GiveReward(reward);
            Send(GC_NEWBIE_REWARD_RESULT, new Out().Bool(give).Str(""));
        }
    }
}
