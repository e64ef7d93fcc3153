namespace Assets.Scripts.Game.Constant
{
    /// <summary>
    /// 特效资源名
    /// </summary>
    public class EffectConst
    {
        /// <summary>
        /// 判军背景环境特效
        /// </summary>
        public const string UI_536_BJHUANJING = "eff_536_bjhuanjing";
    }
}
