/*
 * Network model pairing a package id with an integer state and extra text.
 */
namespace Assets.Scripts.Game.Message.Data
{
	public class WishTreePackageData:Assets.Scripts.Game.Net.Model
	{
		public int packageId;
		
		public int packageState;
		
		public string extraInfo;
	}
}
