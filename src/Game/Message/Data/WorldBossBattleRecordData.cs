/*
 * Network model for one world boss battle record, with a player name and level, a boss name, a
 * type and a list of drops.
 */
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
	public class WorldBossBattleRecordData:Model
	{
		public string name;
		
		public int level;
		
		public string bossName;
		
		public int type;
		
		public List<DropInfoData> bonusList;
		
		public string extraInfo;
	}
}
