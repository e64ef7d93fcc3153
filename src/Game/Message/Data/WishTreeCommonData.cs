/*
 * Network model holding a wish tree's time left, point, rank, three package values and extra text.
 */
namespace Assets.Scripts.Game.Message.Data
{
	public class WishTreeCommonData:Assets.Scripts.Game.Net.Model
	{
		public long leftTime;
		
		public int point;
		
		public int rank;
		
		public int goldPackage;
		
		public int redPackage;
		
		public int bluePackage;
		
		public string extraInfo;
	}
}
