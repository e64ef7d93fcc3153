/*
 * Base type for one guide step, filled from a step template and built by Create. Create maps
 * GuideType 1 to 6 onto step subclasses and returns null for any other type. Subclasses override
 * ParseParameters to read the string parameters and End to finish, while the base End releases the
 * parameters and asks GuideManager to run the next step.
 */
using System.Collections.Generic;

using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Newbie;
using Assets.Scripts.Game.UI.Event;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class TutorialStep
    {
        public int stepID;

        public int autoJumpTime;

        public int tutorialType;

        public bool hasModal;

        public int rewardId;
        public List<string> parameters;

        private int jumpTime;

        /// <summary>
        /// With a null template no field is set and ParseParameters is not called; otherwise
        /// ParseParameters runs after every field is assigned, so overrides can read them.
        /// </summary>
        public void InitStep(NewbieGuideStepTemplate stepInfo = null)
        {
            if (stepInfo != null)
            {
                stepID = stepInfo.Id;

                autoJumpTime = stepInfo.AutoFinishTime;

                tutorialType = stepInfo.GuideType;

                parameters = stepInfo.Parameters;
                rewardId = stepInfo.RewardId;

                ParseParameters();
            }
        }

        public virtual void Dispose()
        {
            parameters = null;
        }

        protected virtual void ParseParameters() { }

        /// <summary>
        /// Disposes before RunNextStep, so this step's parameters are released before the next step
        /// starts.
        /// </summary>
        protected virtual void End()
        {
            Dispose();
            GuideManager.Singleton.RunNextStep();
        }

        public virtual void Execute()
        {
            if (autoJumpTime != 0)
            {

            }
        }

        /// <summary>
        /// stepInfo is dereferenced without a check, and an unknown GuideType yields null, which
        /// the caller has to handle.
        /// </summary>
        public static TutorialStep Create(NewbieGuideStepTemplate stepInfo)
        {
            switch (stepInfo.GuideType)
            {
                case 1:
                    return new BattleStep(stepInfo);
                case 2:
                    return new JumpStep(stepInfo);
                case 3:
                    return new PointStep(stepInfo);
                case 4:
                    return new TalkStep(stepInfo);
                case 5:
                    return new RewardStep(stepInfo);
                case 6:
                    return new CloseStep(stepInfo);
                default:
                    return null;

            }
        }
    }
}
