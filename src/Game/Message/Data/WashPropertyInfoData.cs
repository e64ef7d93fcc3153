/*
 * Network model for one property entry with a key plus current, maximum and added integer values.
 */
namespace Assets.Scripts.Game.Message.Data
{
	public class WashPropertyInfoData:Assets.Scripts.Game.Net.Model
	{
		public short key;
		
		public int value;
		
		public int maxValue;
		
		public int addValue;
		
		public string extraInfo;
	}
}
