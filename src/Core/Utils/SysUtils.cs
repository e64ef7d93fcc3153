namespace Assets.Scripts.Core.Utils
{
    public static class SysUtils
    {
        /// <summary>True when a and b differ by less than 1e-6.</summary>
        public static bool IsEqual(float a, float b)
        {
            return System.Math.Abs(a - b) < 0.000001f;
        }
    }
}
