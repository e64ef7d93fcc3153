/*
 * Network model for one effect property: a short key, a float value, a byte method and extra text.
 */
namespace Assets.Scripts.Game.Message.Data
{
	public class WashEffectPropertyData:Assets.Scripts.Game.Net.Model
	{
		public short effectPropKey;
		
		public float effectPropVal;
		
		public byte effectMethod;
		
		public string extraInfo;
	}
}
