/*
 * Holds the sign table as plain data: an int-keyed dictionary of SignTemplate rows, each made of
 * four ints and a VipDouble flag, with no logic or validation.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.sign
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/Sign.json.
    /// </summary>
    public class Sign
    {
        public Dictionary<int, SignTemplate> SignTmpls = new Dictionary<int, SignTemplate>();
    }

    public class SignTemplate
    {
        public int RewardId;
        public int SignIndex;
        public int SignType;
        public bool VipDouble;
        public int VipLevel;
    }
}
