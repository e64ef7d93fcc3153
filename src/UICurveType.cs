/// <summary>
/// Curve names for UI motion, with NONE as the zero default.
/// </summary>
public enum UICurveType 
{
	NONE,
	SUI_CURVE_BOUNCE_IN,
	SUI_CURVE_BOUNCE_OUT,
	SUI_CURVE_POP_IN,
	SUI_CURVE_POP_OUT,
	SUI_CURVE_BOUNCE_LITE_IN,
	SUI_CURVE_BOUNCE_LITE_OUT,
}
