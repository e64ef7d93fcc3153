/*
 * Texture level choices, with DEFAULT listed after LOW, MEDIUM and HIGH.
 */
namespace Assets.Scripts.Core.World.RenderUI {
	public enum TextureLevelEnum {
		LOW,
		MEDIUM,
		HIGH,
		DEFAULT
	}
}
