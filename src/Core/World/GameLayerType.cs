/*
 * Numbered layers for game views; numbers are sparse, jumping from 2 to 5, 12, 14 and 15.
 */
namespace Assets.Scripts.Core.World
{
	public  enum GameLayerType
	{
		BackGroundLayer = 0,
        SceneLayer = 1,
		FaceLayer = 2,
		WindowLayer = 5,
		TipLayer = 12,
		LoadingLayer = 14,
		TopLayer = 15
	}
}
