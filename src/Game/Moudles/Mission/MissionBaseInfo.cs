/*
 * Fills the stage information panel from a RaidStageTemplate given as Data: the stage model with
 * its taunt line, energy cost, name, silver and experience drops, and an optional voice clip. It
 * wraps an existing GameObject handed in by its owner instead of loading its own. It owns a
 * UIMissionModelInfo, and OnShow and Clear forward to it.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    public class MissionBaseInfo : UIWindow
    {
        RaidStageTemplate stageTemplate;

        UILabel energyCost;
        UILabel missionName;
        UILabel sliverLbl;
        UILabel expLbl;
        UIMissionModelInfo missionModelInfo;

        public MissionBaseInfo(GameObject go)
        {
            ViewRoot = go;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // The model view is parented under this panel's root and placed at a fixed local
            // offset to the left.
            missionModelInfo = new UIMissionModelInfo(ViewRoot.transform);
            missionModelInfo.LocalPostion = new Vector3(-311f, -50f, 0f);
            missionName = FindChildComponent<UILabel>("MonsterName");
            energyCost = FindChildComponent<UILabel>("EnergyCostValue");
            sliverLbl = FindChildComponent<UILabel>("SilverCount");
            expLbl = FindChildComponent<UILabel>("ExpCount");
        }

        protected override void OnData()
        {
            base.OnData();

            // Data of any other type leaves every label as it was.
            RaidStageTemplate sd = Data as RaidStageTemplate;
            if (sd != null)
            {
                stageTemplate = sd;

                // Cry is a format string, and the player's character name is substituted into it
                // before it is shown.
                missionModelInfo.SetData(stageTemplate.ModelId, string.Format(sd.Cry, PlayerModelLocator.Singleton.character.name));

                if (energyCost != null)
                    energyCost.text = stageTemplate.CostEnergy.ToString();

                RaidTemplate rt = RaidManager.Instance.GetRaidTemplate(stageTemplate.RaidId);
                // Only raid type 2 gets the elite suffix in full-width brackets; a missing raid
                // template falls back to the plain stage name.
                if (rt != null && rt.RaidType == 2)
                {
                    missionName.text = stageTemplate.StageName + "（" + Lang.GetValue(MoudleName.raid, "eliteContent") + "）";
                }
                else
                {
                    missionName.text = stageTemplate.StageName;
                }

                if (sliverLbl != null)
                {
                    int level = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
                    // Silver uses the first entry of DifficultyGroup together with the player's
                    // current character level.
                    sliverLbl.text = RaidManager.Instance.GetSliverDropCount(stageTemplate, stageTemplate.DifficultyGroup[0], level) + "";
                }

                if (expLbl != null)
                    expLbl.text = RaidManager.Instance.GetExpDropCount(stageTemplate) + "";

                // The voice clip plays only when the template names one.
                if (!string.IsNullOrEmpty(sd.Voice))
                {
                    AudioManager.Instance.PlayCustomSound(sd.Voice, CustomSoundAudioDefine.CustomSoundType.Npc, true);
                }
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            missionModelInfo.PlayAnimation();
        }

        public override void Clear()
        {
            base.Clear();
            missionModelInfo.Clear();
        }



    }
}
