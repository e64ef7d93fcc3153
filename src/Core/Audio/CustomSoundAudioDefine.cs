/*
 * Kinds of custom sound; Skill and Npc choose the folder clips load from.
 */
namespace Assets.Scripts.Core.Audio
{
    public class CustomSoundAudioDefine
    {
        public enum CustomSoundType
        {
            None,
            Skill,
            Npc,
        }

    }
}
