/*
 * Data model for one hero's template id, level and exp; a smaller shape than HeroData, with no
 * uuid.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class TopHeroData : Model
    {
        public int    templateId;	//英雄模板ID
        public int	  level;	//英雄等级
        public int    exp;	//英雄经验值
        public string extraInfo;
    }
}
