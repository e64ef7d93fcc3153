/*
 * Network model that identifies one Zhanhun entry by a long id and a template id, with level, exp,
 * team position and max level.
 */
namespace Assets.Scripts.Game.Message.Data
{
	public class ZhanhunData:Assets.Scripts.Game.Net.Model
	{
		public long zhanhunId;
		
		public int templateId;
		
		public int level;
		
		public int exp;
		
		public int teamPosition;
		
		public int maxLevel;
		
		public string extraInfo;
	}
}
