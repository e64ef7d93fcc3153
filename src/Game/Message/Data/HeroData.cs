/*
 * Data model for one hero: uuid, template, improve level, level, exp, fate level, lock flag, byte
 * team position, a bool list for awakeAbility and KeyValuePairIntData properties.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
    public class HeroData : Model
    {
        public long uuid;
        public int templateId;
        public int improveLevel;
        public int level;
        public int exp;
        public int fateLevel;
        public bool locked;
        public byte teamPosition;
        public List<bool> awakeAbility;
        public List<KeyValuePairIntData> intProperties;
        public string extraInfo;
    }
}
