using Assets.Scripts.Game.Template.Skill;

namespace Assets.Scripts.Game.Moudles.Battle.BattleAction
{
    /// <summary>
    /// An attack or skill: the attacker plays "attack" (plain near attack) or "skill", the result
    /// lands when the clip is done and the action ends a moment later.
    /// </summary>
    public class SkillAction : BaseAction
    {
        public SkillTemplate SkillTemplate;

        private const float DefaultClipLength = 0.8f;

        protected override void Begin()
        {
            if (attacker == null)
            {
                base.Begin();
                return;
            }
            string clip = attackDisplayType == AttackDisplayType.NEAR_ATTACK ? "attack" : "skill";
            attacker.PlayAni(clip);
            float length = attacker.model != null && attacker.model.anim != null ? attacker.model.anim.GetAnimLength(clip) : 0f;
            if (length <= 0f)
            {
                length = DefaultClipLength;
            }
            CommitResult(1, 1, length);
            CommitEnd(length + 0.5f);
        }

        public override void Update()
        {
            UpdateEffects();
        }
    }
}
