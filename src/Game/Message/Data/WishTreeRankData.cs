/*
 * Network model for one wish tree ranking row: rank type and position, name, level, point, reward
 * id, icon, leader template and rounds.
 */
namespace Assets.Scripts.Game.Message.Data
{
	public class WishTreeRankData:Assets.Scripts.Game.Net.Model
	{
		public int rankType;
		
		public int rank;
		
		public string name;
		
		public int level;
		
		public int point;
		
		public int rewardId;
		
		public int Icon;
		
		public int leaderTempateId;
		
		public int rounds;
		
		public string extraInfo;
	}
}
