/*
 * One model config row, filled field by field by ParseModelConfig and keyed there by Type.
 */
namespace Assets.Scripts.Core.World.Scene.Element
{
    public class ModelData
    {
        public int Type = 0;
        public int Rotation = 0;
        public float Scale = 1;
        public float Offset = 0;
        public float OffsetY = 0;
        public float Pos = 0.2f;
        public float Height = 1f;
        public float TextureScale = 1f;
    }
}
