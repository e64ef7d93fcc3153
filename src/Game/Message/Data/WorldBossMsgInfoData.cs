/*
 * Network model for a world boss's template, level, byte status, rest time, and long current and
 * maximum hp.
 */
namespace Assets.Scripts.Game.Message.Data
{
	public class WorldBossMsgInfoData:Assets.Scripts.Game.Net.Model
	{
		public int bossTmplId;
		
		public int level;
		
		public byte status;
		
		public int restTime;
		
		public long curHp;
		
		public long maxHp;
		
		public string extraInfo;
	}
}
