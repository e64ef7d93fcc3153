/// <summary>
/// Names the curve shapes that UITools.GetUiCurve builds as Unity AnimationCurves, each running
/// from value 0 at time 0 to value 1 at time 1, except the two pop types, for which GetUiCurve
/// returns null.
/// </summary>
public enum UICurveType
{
    SUI_CURVE_REVERSE_ONE,
    SUI_CURVE_BOUNCE_IN,
    SUI_CURVE_BOUNCE_OUT,
    SUI_CURVE_POP_IN,
    SUI_CURVE_POP_OUT,
    SUI_CURVE_BOUNCE_LITE_IN,
    SUI_CURVE_BOUNCE_LITE_OUT,
};

public class UITools : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Builds the default overshoot curve first, rising to 1.1 at time 0.75 and settling at 1;
    /// REVERSE_ONE and any other type not matched below return this curve.
    /// </summary>
    public static UnityEngine.AnimationCurve GetUiCurve(UICurveType curveType)
    {
        UnityEngine.Keyframe[] keys = {
                                          new UnityEngine.Keyframe(0f, 0f, 0, 1f),
                                          new UnityEngine.Keyframe(0.75f, 1.1f, 0, 0),
                                          new UnityEngine.Keyframe(1,1,0,0),
                                      };
        UnityEngine.AnimationCurve curve = new UnityEngine.AnimationCurve(keys);
        // The in-variant stays low at first, 0.3 at half time, then overshoots to 1.1 at 0.8 and
        // settles at 1.
        if (curveType == UICurveType.SUI_CURVE_BOUNCE_IN)
        {
            UnityEngine.Keyframe[] keyframes = {
                                                   new UnityEngine.Keyframe(0f, 0f, 0, 0f),
                                                   new UnityEngine.Keyframe(0.5f, 0.3f, 2f, 2f),
                                                   new UnityEngine.Keyframe(0.8f, 1.1f, 0, 0),
                                                   new UnityEngine.Keyframe(1,1,0,0),
                                               };
            curve = new UnityEngine.AnimationCurve(keyframes);
        }
        else if (curveType == UICurveType.SUI_CURVE_BOUNCE_OUT)
        {
            // The out-variant first dips to -0.1 at time 0.2, then climbs steeply through 0.5 at
            // 0.75 to end at 1.
            UnityEngine.Keyframe[] keyframes = {
                                                   new UnityEngine.Keyframe(0f, 0f, 0, 0),
                                                   new UnityEngine.Keyframe(0.2f, -0.1f, 0, 0),
                                                   new UnityEngine.Keyframe(0.75f, 0.5f, 3f, 3f),
                                                   new UnityEngine.Keyframe(1, 1, 0, 0),
                                               };
            curve = new UnityEngine.AnimationCurve(keyframes);
        }

        // This is a separate if chain, so BOUNCE_IN and BOUNCE_OUT pass through it unmatched and
        // reach the final return.
        if (curveType == UICurveType.SUI_CURVE_BOUNCE_LITE_IN)
        {
            // Same shape as BOUNCE_IN, but with a smaller overshoot of 1.018 at time 0.9.
            UnityEngine.Keyframe[] keyframes = {
                                                   new UnityEngine.Keyframe(0f, 0f, 0, 0f),
                                                   new UnityEngine.Keyframe(0.5f, 0.3f, 2f, 2f),
                                                   new UnityEngine.Keyframe(0.9f, 1.018f, 0, 0),
                                                   new UnityEngine.Keyframe(1,1,0,0),
                                               };
            return new UnityEngine.AnimationCurve(keyframes);
        }
        else if (curveType == UICurveType.SUI_CURVE_BOUNCE_LITE_OUT)
        {
            // Same shape as BOUNCE_OUT, but the dip comes earlier, at time 0.15.
            UnityEngine.Keyframe[] keyframes = {
                                                   new UnityEngine.Keyframe(0f, 0f, 0, 0),
                                                   new UnityEngine.Keyframe(0.15f, -0.1f, 0, 0),
                                                   new UnityEngine.Keyframe(0.75f, 0.5f, 3f, 3f),
                                                   new UnityEngine.Keyframe(1, 1, 0, 0),
                                               };
            return new UnityEngine.AnimationCurve(keyframes);
        }
        else if (curveType == UICurveType.SUI_CURVE_POP_IN || curveType == UICurveType.SUI_CURVE_POP_OUT)
        {
            // Callers must handle null for both pop types, since no curve is built for them.
            return null;
        }

        return curve;
    }
}
