/*
 * Data model for one raid chapter and its neighbours. The previous, next and branch chapters each
 * carry a name, an id and an image or icon, and the branch also has unlocked and challenged flags.
 * Raids lists RaidInfoData entries, each with its own RaidStageInfoData list.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class RaidChapterInfoData : Model
    {
        public bool isBranch;
        public string previousChapterName;
        public int previousChapterID;
        public int previousBackgroundImage;
        public string nextChapterName;
        public int nextChapterID;
        public int nextBackgroundImage;
        public int chapterID;
        public string chapterName;
        public int backgroundImage;
        public string branchChapterName;
        public bool branchChapterUnlocked;
        public int branchChapterID;//分支章id
        public bool branchChapterChallenged;
        public int branchChapterIcon;
        public bool finished;
        public List<RaidInfoData> raids;
        public string extraInfo;
    }
}
