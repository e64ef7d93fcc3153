/*
 * Tutorial step that points at a named UI element and is built either from a guide template or
 * directly in code. Execute waits until UIModelLocator returns the element, then passes it to
 * GuideManager together with the end callback.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Newbie;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class PointStep : TutorialStep
    {
        public string uiName;
        public string tip;
        public int pos;
        public int itemId;

        private bool hasModel;
        private bool isGuide;
        private System.Action onEnd;

        private UIPointObject uiInstance;

        public PointStep(NewbieGuideStepTemplate stepInfo = null)
        {
            InitStep(stepInfo);
        }

        public PointStep(string uiName, int pos, string tipMsg = null, bool hasModel = true, bool isGuide = true, System.Action onEnd = null)
        {
            this.uiName = uiName;
            this.pos = pos;
            tip = tipMsg;
            this.hasModel = hasModel;
            this.isGuide = isGuide;
            // In guide mode the step's own End is the callback and any onEnd passed in is ignored;
            // outside guide mode only the caller's onEnd runs.
            if (isGuide)
            {
                this.onEnd = End;
            }
            else
            {
                this.onEnd = onEnd;
            }
        }

        protected override void ParseParameters()
        {
            base.ParseParameters();
            uiName = parameters[0];
            tip = parameters[1];
            pos = string.IsNullOrEmpty(parameters[2]) ? 0 : int.Parse(parameters[2]);
            itemId = string.IsNullOrEmpty(parameters[3]) ? 0 : int.Parse(parameters[3]);
			// Parameter 4 is not read. hasModel is true when parameter 5 is empty or 0, so a value
			// of 1 turns it off.
			hasModel = string.IsNullOrEmpty(parameters[5]) ? true : int.Parse(parameters[5]) == 0;
            isGuide = true;
            onEnd = End;
        }

        public override void Execute()
        {
            base.Execute();
            Core.Utils.Logger.Log(uiName);
            uiInstance = UIModelLocator.Singleton.GetUI(uiName);
            if (uiInstance == null)
            {
                // Tries again after 0.1, logging the name on each attempt, for as long as the
                // named UI is missing.
                GameUtils.DelayExcute(0.1f, () => { Execute(); });
            }
            else
            {
                GuideManager.Singleton.ShowPoint(uiInstance, pos, tip, hasModel, itemId, onEnd, isGuide);
            }
        }
    }
}
