/*
 * One name and scale row from ParseModelScaleConfig.
 */
namespace Assets.Scripts.Core.World.Scene.Element
{
    public class ModelScale
    {
        public string Name = string.Empty;
        public float Scale = 1f;
    }
}
