/*
 * Holds the newbie guide and dialogue tables as plain public fields with no logic, each keyed by
 * int. Every list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.Newbie
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Newbie.json.
    /// </summary>
    public class Newbie
    {
        public Dictionary<int, DialogueStepTemplate> DialogueStepTmpls = new Dictionary<int, DialogueStepTemplate>();
        public Dictionary<int, DialogueTemplate> DialogueTmpls = new Dictionary<int, DialogueTemplate>();
        public Dictionary<int, NewbieGuideStepTemplate> NewBieGuideStepTmpls = new Dictionary<int, NewbieGuideStepTemplate>();
        public Dictionary<int, NewbieGuideTemplate> NewBieGuideTmpls = new Dictionary<int, NewbieGuideTemplate>();
        public Dictionary<int, NewBieShowTemplate> NewBieShowTmpls = new Dictionary<int, NewBieShowTemplate>();
    }

    /// <summary>
    /// Only this class carries System.Serializable, which lets serializers that need the mark, such
    /// as Unity's, store it.
    /// </summary>
    [System.Serializable]
    public class NewbieGuideTemplate
    {
        public int CloseLvl;
        /// <summary>
        /// GuideSteps and Triggers are plain int lists; nothing here checks them against the step
        /// table.
        /// </summary>
        public List<int> GuideSteps = new List<int>();
        public int Id;
        public List<int> Triggers = new List<int>();
    }

    public class NewbieGuideStepTemplate
    {
        public int AutoFinishTime;
        public int GuideType;
        public int Id;
        /// <summary>
        /// The parameters are strings, kept as given.
        /// </summary>
        public List<string> Parameters = new List<string>();
        public int RewardId;
        public bool Skip;
        /// <summary>
        /// SkipAndStart is a string stored beside the Skip flag.
        /// </summary>
        public string SkipAndStart;
    }

    public class DialogueTemplate
    {
        /// <summary>
        /// A plain list of int step ids, with no other fields.
        /// </summary>
        public List<int> DialogueSteps = new List<int>();
    }

    public class DialogueStepTemplate
    {
        /// <summary>
        /// The contents are a list of strings, each with the same half-body settings.
        /// </summary>
        public List<string> Contents = new List<string>();
        public int HalfBodyID;
        public int HalfBodyPosition;
        public int HalfBodyType;
    }

    public class NewBieShowTemplate
    {
        public string Content;
        public int DialogueId;
        public int Icon;
    }
}
