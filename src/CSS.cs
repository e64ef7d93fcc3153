/*
 * Defines a fixed table of label text styles. The Styles enum numbers each style, and a string
 * constant with the same identifier holds that style's settings as a one-line JSON object. Every
 * object has the same nine keys: type, name, color, fontSize, effectStyle, effectColor, gradient,
 * topColor and bottomColor. All values are quoted strings, and each color is four comma-separated
 * numbers between 0 and 1. Each enum member from 1 to 49 has a matching constant whose name field
 * repeats the identifier, and None (0) has none, so adding a style takes both an enum member and a
 * constant.
 */
using System;
/// <summary>
/// 样式表 CSS css
/// 与NGUI字体样式文件配合使用
/// 对应UIFont字段
/// </summary>
public class CSS
{

	/// <summary>
	/// Values are explicit and run without gaps from 0 to 49, in the same order as the constants
	/// below. Each member's identifier equals its constant's name field, so
	/// Styles.STYLE_GOLDEN_Label (7).ToString() yields "STYLE_GOLDEN_Label", which is the name in
	/// the seventh constant. Because every value is written out, adding a member at 50 leaves 0 to
	/// 49 unchanged.
	/// </summary>
	public enum Styles
	{
		// 默认样式
		None							=0,
		
		// 白色样式
		STYLE_WHITE_Label				=1,
		// 绿色样式
		STYLE_GREEN_Label				=2,
		// 蓝颜色
		STYLE_BLUE_Label				=3,
		// 紫颜色
		STYLE_PURPLE_Label				=4,
		// 橙颜色
		STYLE_ORANGE_Label				=5,
		// 红颜色
		STYLE_RED_Label					=6,
		//金色颜色
		STYLE_GOLDEN_Label				=7,
		// 灰色颜色
		STYLE_GRAY_Label				=8,
		//STYLE_YELLOW_TEXT1_Label
		STYLE_YELLOW_TEXT1_Label		=9,
		//STYLE_YELLOW_TEXT2_Label
		STYLE_YELLOW_TEXT2_Label		=10,
		// tab样式
		STYLE_TABUP_Label				=11,
		// tab样式
		STYLE_TABDOWN_Label				=12,
		// 窗口标题
		STYLE_WINDOW_TITLE_Label		=13,
		// 绿色按钮
		STYLE_BUTTON_GREEN_Label		=14,
		// 黄色按钮
		STYLE_BUTTON_YELLOW_Label		=15,
		// 红色按钮
		STYLE_BUTTON_RED_Label			=16,
		// 白橙色
		STYLE_WHITEORANGE_Label			=17,
		// 白棕色
		STYLE_WHITEBROWN_Label			=18,
		// 浅棕色
		STYLE_LIGHTBROWN_Label			=19,
		// 棕色
		STYLE_BROWN_Label				=20,
		// 红棕色
		STYLE_REDBROWN_Label			=21,
		// 浅橙色
		STYLE_LIGHTORANGE_Label			=22,
		// 暗黑色
		STYLE_BLACK_Label				=23,
		//叶子窗口标题
		STYLE_CHILD_TITLE_Label			=24,
		// 浅黑色
		STYLE_LIGHTBLACK_Label			=25,
		// 浅绿色
		STYLE_LIGHTGREEN_Label			=26,
		// 白色阴影黑色
		STYLE_WHITE_SHADOW_BLACK_Label  =27,
		/// <summary>
		/// 28 pairs with STYLE_YELLOW_TEXT3_Label. Members 28 to 43 carry no description comment,
		/// so their look is known only from their constants.
		/// </summary>
		STYLE_YELLOW_TEXT3_Label        =28,
		/// <summary>
		/// 29 pairs color 1,0.863,0.671 with effectStyle 3 and effectColor 0.565,0.412,0.259.
		/// </summary>
		STYLE_YELLOW_OUTLINE_BROWN_Label=29,
		/// <summary>
		/// 30 belongs to four white styles (1, 27, 30, 38) whose strings differ only in name and
		/// effectStyle; this one uses 0.
		/// </summary>
		STYLE_WHITE_TEXT_Label          =30,
		/// <summary>
		/// 31 and 32 are the only styles with gradient True at fontSize 24; every other gradient
		/// style uses 18.
		/// </summary>
		STYLE_YELLOW_TEXT4_Label        =31,
		/// <summary>
		/// 32's topColor and bottomColor are repeated in 33, 36 and 37, which all set gradient
		/// False.
		/// </summary>
		STYLE_YELLOW_TEXT5_Label        =32,
		/// <summary>
		/// 33 keeps 32's effectColor 0.361,0.227,0.122 but drops the gradient and uses effectStyle
		/// 0.
		/// </summary>
		STYLE_YELLOW_TEXT6_Label        =33,
		/// <summary>
		/// 34 copies color and effectColor from STYLE_RED_Label (6); only effectStyle differs, 0
		/// here against 3 there.
		/// </summary>
		STYLE_RED_TEXT_Label            =34,
		/// <summary>
		/// 35 is a different blue from STYLE_BLUE_Label (3): color 0.114,0.953,0.996 instead of
		/// 0,1,0.965, with its own effectColor.
		/// </summary>
		STYLE_BLUE_TEXT_Label           =35,
		/// <summary>
		/// 36 and 37 both use effectStyle 3 with gradient False and differ in color and
		/// effectColor.
		/// </summary>
		STYLE_YELLOW_TEXT7_Label        =36,
		/// <summary>
		/// 37 keeps the topColor and bottomColor shared by 32, 33 and 36.
		/// </summary>
		STYLE_YELLOW_TEXT8_Label        =37,
		/// <summary>
		/// 38 is the effectStyle 2 member of the white group with 1, 27 and 30.
		/// </summary>
		STYLE_WHITE_OUTLINE_BLACK_Label =38,
		/// <summary>
		/// 39 uses color 0.624,0.137,0.004, each component lower than STYLE_RED_Label's
		/// 0.937,0.196,0.243, but keeps that style's effectColor.
		/// </summary>
		STYLE_RED_TEXT2_Label		    =39,
		/// <summary>
		/// 40 shares its effectColor with STYLE_ORANGE_Label (5) and uses effectStyle 0.
		/// </summary>
		STYLE_ORANGE_TEXT_Label		    =40,
		/// <summary>
		/// 41 is the only title style at fontSize 24; 13 and 24 use 18 with gradient True.
		/// </summary>
		STYLE_DIALOG_TITLE_Label		    =41,	
		/// <summary>
		/// 42 and 43 share effectColor 0.973,0.247,0.188 and differ in effectStyle, 1 against 0.
		/// </summary>
		STYLE_RED_TEXT3_Label		    =42,	
		/// <summary>
		/// 43 pairs color 0.173,0.086,0.027 with effectStyle 0.
		/// </summary>
		STYLE_BROWN_TEXT1_Label		    =43,	
		// tab样式
		STYLE_TABDOWN1_Label			    =44,
		// tab样式
		STYLE_TABUP1_Label				    =45,
		/// <summary>
		/// 46, 47 and 48 are the only styles at fontSize 30.
		/// </summary>
		STYLE_WHITE_GRAY_Label			    =46,
		/// <summary>
		/// 47 shares 46's effectColor, topColor and bottomColor but uses effectStyle 0 and its own
		/// color.
		/// </summary>
		STYLE_GREEN_TEXT_Label			    =47,
		/// <summary>
		/// 48 uses effectStyle 2 with the gray effectColor 0.059,0.059,0.059.
		/// </summary>
		STYLE_LIGHT_GRAY_TEXT_Label	    =48,
		/// <summary>
		/// 49 is the highest value and returns to fontSize 24.
		/// </summary>
		STYLE_GREEN_TIP_Label			    =49,
	}

	// 白色样式
	public const String STYLE_WHITE_Label				=" {\"type\":\"label\",\"name\":\"STYLE_WHITE_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 绿色样式
	public const String STYLE_GREEN_Label				=" {\"type\":\"label\",\"name\":\"STYLE_GREEN_Label\",\"color\":\"0.6941177,1,0.2078431,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.1921569,0.2666667,0.04705882,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 蓝颜色
	public const String STYLE_BLUE_Label				=" {\"type\":\"label\",\"name\":\"STYLE_BLUE_Label\",\"color\":\"0,1,0.9647059,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.04313726,0.03137255,0.227451,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 紫颜色
	public const String STYLE_PURPLE_Label				=" {\"type\":\"label\",\"name\":\"STYLE_PURPLE_Label\",\"color\":\"0.9137255,0.4901961,0.9294118,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.2431373,0.09803922,0.01568628,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 橙颜色
	public const String STYLE_ORANGE_Label				=" {\"type\":\"label\",\"name\":\"STYLE_ORANGE_Label\",\"color\":\"1,0.6705883,0.2313726,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.2431373,0.09803922,0.02352941,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 红颜色
	public const String STYLE_RED_Label					=" {\"type\":\"label\",\"name\":\"STYLE_RED_Label\",\"color\":\"0.9372549,0.1960784,0.2431373,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.254902,0.09803922,0.01568628,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	//金颜色
	public const String STYLE_GOLDEN_Label				=" {\"type\":\"label\",\"name\":\"STYLE_GOLDEN_Label\",\"color\":\"1,0.8235294,0.2078431,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.2431373,0.09803922,0.01568628,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.6235294,0.2705882,1\"}";
	// 灰色颜色
	public const String STYLE_GRAY_Label				=" {\"type\":\"label\",\"name\":\"STYLE_GRAY_Label\",\"color\":\"0.2666667,0.2627451,0.2627451,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	//YELLOW_TEXT1
	public const String STYLE_YELLOW_TEXT1_Label		=" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT1_Label\",\"color\":\"1,0.5960785,0.1176471,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	//YELLOW_TEXT2
	public const String STYLE_YELLOW_TEXT2_Label		=" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT2_Label\",\"color\":\"0.9607843,0.9294118,0.4980392,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// tab样式
	public const String STYLE_TABUP_Label				=" {\"type\":\"label\",\"name\":\"STYLE_TABUP_Label\",\"color\":\"0.9960784,0.9960784,0.9960784,1\",\"fontSize\":\"18\",\"effectStyle\":\"3\",\"effectColor\":\"0.2431373,0.09803922,0.01568628,1\",\"gradient\":\"True\",\"topColor\":\"0.8196079,0.5843138,0.2588235,1\",\"bottomColor\":\"0.972549,0.7647059,0.345098,1\"}";
	// tab样式
	public const String STYLE_TABDOWN_Label				=" {\"type\":\"label\",\"name\":\"STYLE_TABDOWN_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"18\",\"effectStyle\":\"3\",\"effectColor\":\"0.2431373,0.09803922,0.01568628,1\",\"gradient\":\"True\",\"topColor\":\"0.9803922,1,0.4352941,1\",\"bottomColor\":\"0.9960784,0.6705883,0.145098,1\"}";
	// 窗口标题
	public const String STYLE_WINDOW_TITLE_Label		=" {\"type\":\"label\",\"name\":\"STYLE_WINDOW_TITLE_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"18\",\"effectStyle\":\"2\",\"effectColor\":\"0.1843137,0.1019608,0.01960784,1\",\"gradient\":\"True\",\"topColor\":\"0.9960784,0.9843137,0.09411765,1\",\"bottomColor\":\"0.9960784,0.6745098,0,1\"}";
	// 绿色按钮
	public const String STYLE_BUTTON_GREEN_Label		=" {\"type\":\"label\",\"name\":\"STYLE_BUTTON_GREEN_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.1691176,0.3382353,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,1,0.1176471,1\"}";
	// 黄色按钮
	public const String STYLE_BUTTON_YELLOW_Label		=" {\"type\":\"label\",\"name\":\"STYLE_BUTTON_YELLOW_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.6235294,0.4117647,0.06666667,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.6235294,0.2705882,1\"}";
	// 红按钮
	public const String STYLE_BUTTON_RED_Label			=" {\"type\":\"label\",\"name\":\"STYLE_BUTTON_RED_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.6235294,0.2705882,1\"}";
	// 白橙色
	public const String STYLE_WHITEORANGE_Label			=" {\"type\":\"label\",\"name\":\"STYLE_WHITEORANGE_Label\",\"color\":\"0.9529412,0.8823529,0.6470588,1\",\"fontSize\":\"24\",\"effectStyle\":\"2\",\"effectColor\":\"0.254902,0.09411765,0.02352941,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 白棕色
	public const String STYLE_WHITEBROWN_Label			=" {\"type\":\"label\",\"name\":\"STYLE_WHITEBROWN_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.3568628,0.2078431,0.05490196,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.6235294,0.2705882,1\"}";
	// 浅棕色
	public const String STYLE_LIGHTBROWN_Label			=" {\"type\":\"label\",\"name\":\"STYLE_LIGHTBROWN_Label\",\"color\":\"1,0.8352941,0.4784314,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0.2784314,0.145098,0.03529412,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.6235294,0.2705882,1\"}";
	// 棕色
	public const String STYLE_BROWN_Label				=" {\"type\":\"label\",\"name\":\"STYLE_BROWN_Label\",\"color\":\"0.2509804,0.1254902,0.02745098,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 红棕色
	public const String STYLE_REDBROWN_Label			=" {\"type\":\"label\",\"name\":\"STYLE_REDBROWN_Label\",\"color\":\"0.4156863,0.1372549,0,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 浅橙色
	public const String STYLE_LIGHTORANGE_Label			=" {\"type\":\"label\",\"name\":\"STYLE_LIGHTORANGE_Label\",\"color\":\"1,0.8941177,0.6627451,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0.2784314,0.145098,0.03529412,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.6235294,0.2705882,1\"}";
	// 暗黑色
	public const String STYLE_BLACK_Label				=" {\"type\":\"label\",\"name\":\"STYLE_BLACK_Label\",\"color\":\"0,0,0,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	//叶子窗口标题
	public const String STYLE_CHILD_TITLE_Label			=" {\"type\":\"label\",\"name\":\"STYLE_CHILD_TITLE_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"18\",\"effectStyle\":\"1\",\"effectColor\":\"0.1686275,0.1176471,0.08235294,1\",\"gradient\":\"True\",\"topColor\":\"0.9803922,1,0.4039216,1\",\"bottomColor\":\"1,0.6156863,0.1176471,1\"}";
	// 浅黑色
	public const String STYLE_LIGHTBLACK_Label			=" {\"type\":\"label\",\"name\":\"STYLE_LIGHTBLACK_Label\",\"color\":\"0.345098,0.2392157,0.1568628,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	// 浅绿色
	public const String STYLE_LIGHTGREEN_Label			=" {\"type\":\"label\",\"name\":\"STYLE_LIGHTGREEN_Label\",\"color\":\"0.6941177,1,0.2078431,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.3490196,0.3882353,0.1803922,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	//白色阴影黑色
	public const String STYLE_WHITE_SHADOW_BLACK_Label  =" {\"type\":\"label\",\"name\":\"STYLE_WHITE_SHADOW_BLACK_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"1\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// Like every constant here, the string begins with a space before the brace, so any code that
	/// compares exact text or checks the first character must skip it. Here color 0.745,0.404,0.008
	/// goes with effectStyle 0 and a black effectColor.
	/// </summary>
	public const String STYLE_YELLOW_TEXT3_Label        =" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT3_Label\",\"color\":\"0.7450981,0.4039216,0.007843138,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// The only style whose effectColor is 0.565,0.412,0.259. It is drawn with effectStyle 3 around
	/// color 1,0.863,0.671.
	/// </summary>
	public const String STYLE_YELLOW_OUTLINE_BROWN_Label=" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_OUTLINE_BROWN_Label\",\"color\":\"1,0.8627451,0.6705883,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.5647059,0.4117647,0.2588235,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// Apart from the name, this matches STYLE_WHITE_Label except for effectStyle, which is 0 here
	/// and 3 there. It has the same white color, black effectColor, size 24 and the same
	/// unused-gradient pair 1,1,1,1 / 1,0.710,0.176.
	/// </summary>
	public const String STYLE_WHITE_TEXT_Label          =" {\"type\":\"label\",\"name\":\"STYLE_WHITE_TEXT_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// The text color is white, and topColor 0.922,0.769,0.271 and bottomColor 0.886,0.616,0.208
	/// are set with gradient True at size 24, drawn with effectStyle 2.
	/// </summary>
	public const String STYLE_YELLOW_TEXT4_Label        =" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT4_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"2\",\"effectColor\":\"0.3254902,0.06666667,0.01176471,1\",\"gradient\":\"True\",\"topColor\":\"0.9215686,0.7686275,0.2705882,1\",\"bottomColor\":\"0.8862745,0.6156863,0.2078431,1\"}";
	/// <summary>
	/// Gradient True with topColor 0.988,0.949,0.498 and bottomColor 1,0.635,0.122. These two
	/// colors recur unchanged in TEXT6, TEXT7 and TEXT8.
	/// </summary>
	public const String STYLE_YELLOW_TEXT5_Label        =" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT5_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"2\",\"effectColor\":\"0.3607843,0.227451,0.1215686,1\",\"gradient\":\"True\",\"topColor\":\"0.9882353,0.9490196,0.4980392,1\",\"bottomColor\":\"1,0.6352941,0.1215686,1\"}";
	/// <summary>
	/// The string still carries TEXT5's topColor and bottomColor, but gradient is False, so only
	/// color 1,0.804,0.208 and effectStyle 0 set it apart.
	/// </summary>
	public const String STYLE_YELLOW_TEXT6_Label        =" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT6_Label\",\"color\":\"1,0.8039216,0.2078431,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0.3607843,0.227451,0.1215686,1\",\"gradient\":\"False\",\"topColor\":\"0.9882353,0.9490196,0.4980392,1\",\"bottomColor\":\"1,0.6352941,0.1215686,1\"}";
	/// <summary>
	/// Same color 0.937,0.196,0.243 and effectColor as STYLE_RED_Label. The effectStyle of "0"
	/// against "3" is the only value that differs besides the name.
	/// </summary>
	public const String STYLE_RED_TEXT_Label            =" {\"type\":\"label\",\"name\":\"STYLE_RED_TEXT_Label\",\"color\":\"0.9372549,0.1960784,0.2431373,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0.254902,0.09803922,0.01568628,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// Its effectColor 0.196,0.263,0.047 is close to STYLE_GREEN_Label's 0.192,0.267,0.047 rather
	/// than STYLE_BLUE_Label's 0.043,0.031,0.227.
	/// </summary>
	public const String STYLE_BLUE_TEXT_Label           =" {\"type\":\"label\",\"name\":\"STYLE_BLUE_TEXT_Label\",\"color\":\"0.1137255,0.9529412,0.9960784,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.1960784,0.2627451,0.04705882,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// Uses effectStyle 3 with effectColor 0.369,0.176,0.008 over color 0.992,0.875,0.490, and
	/// gradient False.
	/// </summary>
	public const String STYLE_YELLOW_TEXT7_Label        =" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT7_Label\",\"color\":\"0.9921569,0.8745098,0.4901961,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.3686275,0.1764706,0.007843138,1\",\"gradient\":\"False\",\"topColor\":\"0.9882353,0.9490196,0.4980392,1\",\"bottomColor\":\"1,0.6352941,0.1215686,1\"}";
	/// <summary>
	/// Uses effectStyle 3 with effectColor 0.463,0.322,0.169 over color 0.824,0.788,0.204, and
	/// gradient False.
	/// </summary>
	public const String STYLE_YELLOW_TEXT8_Label        =" {\"type\":\"label\",\"name\":\"STYLE_YELLOW_TEXT8_Label\",\"color\":\"0.8235294,0.7882353,0.2039216,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.4627451,0.3215686,0.1686275,1\",\"gradient\":\"False\",\"topColor\":\"0.9882353,0.9490196,0.4980392,1\",\"bottomColor\":\"1,0.6352941,0.1215686,1\"}";
	/// <summary>
	/// The effectStyle 2 variant of the white group; every other value matches
	/// STYLE_WHITE_TEXT_Label.
	/// </summary>
	public const String STYLE_WHITE_OUTLINE_BLACK_Label =" {\"type\":\"label\",\"name\":\"STYLE_WHITE_OUTLINE_BLACK_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"24\",\"effectStyle\":\"2\",\"effectColor\":\"0,0,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// Keeps STYLE_RED_Label's effectColor 0.255,0.098,0.016 but has effectStyle 0.
	/// </summary>
	public const String STYLE_RED_TEXT2_Label		    =" {\"type\":\"label\",\"name\":\"STYLE_RED_TEXT2_Label\",\"color\":\"0.6235294,0.1372549,0.003921569,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0.254902,0.09803922,0.01568628,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// Color 0.976,0.396,0.208 with effectStyle 0; the effectColor equals STYLE_ORANGE_Label's
	/// 0.243,0.098,0.024.
	/// </summary>
	public const String STYLE_ORANGE_TEXT_Label		    =" {\"type\":\"label\",\"name\":\"STYLE_ORANGE_TEXT_Label\",\"color\":\"0.9764706,0.3960784,0.2078431,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0.2431373,0.09803922,0.02352941,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
	/// <summary>
	/// Unlike the two window title styles, this one uses size 24, gradient False and effectStyle 3
	/// with effectColor 0.216,0.047,0.
	/// </summary>
	public const String STYLE_DIALOG_TITLE_Label	    =" {\"type\":\"label\",\"name\":\"STYLE_DIALOG_TITLE_Label\",\"color\":\"1,0.8745098,0.6117647,1\",\"fontSize\":\"24\",\"effectStyle\":\"3\",\"effectColor\":\"0.2156863,0.04705882,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";	
	/// <summary>
	/// Pure red color 1,0,0,1 with effectStyle 1 and effectColor 0.973,0.247,0.188.
	/// </summary>
	public const String STYLE_RED_TEXT3_Label		    =" {\"type\":\"label\",\"name\":\"STYLE_RED_TEXT3_Label\",\"color\":\"1,0,0,1\",\"fontSize\":\"24\",\"effectStyle\":\"1\",\"effectColor\":\"0.972549,0.2470588,0.1882353,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";	
	/// <summary>
	/// Reuses TEXT3's effectColor 0.973,0.247,0.188 but with effectStyle 0.
	/// </summary>
	public const String STYLE_BROWN_TEXT1_Label	    	=" {\"type\":\"label\",\"name\":\"STYLE_BROWN_TEXT1_Label\",\"color\":\"0.172549,0.08627451,0.02745098,1\",\"fontSize\":\"24\",\"effectStyle\":\"0\",\"effectColor\":\"0.972549,0.2470588,0.1882353,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";	
	/// <summary>
	/// Size 18 with gradient True from 0.957,0.957,0.388 to 0.984,0.6,0.082, and effectStyle 3 with
	/// a near-black effectColor of 0.029 in each channel.
	/// </summary>
	public const String STYLE_TABDOWN1_Label			    =" {\"type\":\"label\",\"name\":\"STYLE_TABDOWN1_Label\",\"color\":\"0.9960784,0.9960784,0.9960784,1\",\"fontSize\":\"18\",\"effectStyle\":\"3\",\"effectColor\":\"0.02941179,0.02941179,0.02941179,1\",\"gradient\":\"True\",\"topColor\":\"0.9568627,0.9568627,0.3882353,1\",\"bottomColor\":\"0.9843137,0.6,0.08235294,1\"}";
	/// <summary>
	/// Size 18 with gradient True from 0.961,0.929,0.918 to 1,0.648,0.265. The next three constants
	/// repeat this topColor and bottomColor.
	/// </summary>
	public const String STYLE_TABUP1_Label				    =" {\"type\":\"label\",\"name\":\"STYLE_TABUP1_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"18\",\"effectStyle\":\"3\",\"effectColor\":\"0.02205884,0.02164496,0.02141006,1\",\"gradient\":\"True\",\"topColor\":\"0.9607843,0.9294118,0.9176471,1\",\"bottomColor\":\"1,0.6475809,0.2647059,1\"}";
	/// <summary>
	/// Size 30 and effectStyle 3 with effectColor 0.663,0.282,0.004, which is shared with
	/// STYLE_GREEN_TEXT_Label.
	/// </summary>
	public const String STYLE_WHITE_GRAY_Label			    =" {\"type\":\"label\",\"name\":\"STYLE_WHITE_GRAY_Label\",\"color\":\"1,1,1,1\",\"fontSize\":\"30\",\"effectStyle\":\"3\",\"effectColor\":\"0.6627451,0.282353,0.003921569,1\",\"gradient\":\"False\",\"topColor\":\"0.9607843,0.9294118,0.9176471,1\",\"bottomColor\":\"1,0.6475809,0.2647059,1\"}";
	/// <summary>
	/// Size 30 with color 0.686,0.996,0.506 and effectStyle 0. Its other values match
	/// STYLE_WHITE_GRAY_Label.
	/// </summary>
	public const String STYLE_GREEN_TEXT_Label			    =" {\"type\":\"label\",\"name\":\"STYLE_GREEN_TEXT_Label\",\"color\":\"0.6862745,0.9960784,0.5058824,1\",\"fontSize\":\"30\",\"effectStyle\":\"0\",\"effectColor\":\"0.6627451,0.282353,0.003921569,1\",\"gradient\":\"False\",\"topColor\":\"0.9607843,0.9294118,0.9176471,1\",\"bottomColor\":\"1,0.6475809,0.2647059,1\"}";
	/// <summary>
	/// Size 30 with color 0.706,0.701,0.701 and effectStyle 2 over effectColor 0.059 in each
	/// channel.
	/// </summary>
	public const String STYLE_LIGHT_GRAY_TEXT_Label	    =" {\"type\":\"label\",\"name\":\"STYLE_LIGHT_GRAY_TEXT_Label\",\"color\":\"0.7058823,0.700692,0.700692,1\",\"fontSize\":\"30\",\"effectStyle\":\"2\",\"effectColor\":\"0.05882353,0.05882353,0.05882353,1\",\"gradient\":\"False\",\"topColor\":\"0.9607843,0.9294118,0.9176471,1\",\"bottomColor\":\"1,0.6475809,0.2647059,1\"}";
	/// <summary>
	/// Back at size 24, with color 0.910,1,0.310 and effectStyle 2 over effectColor 0.024,0.098,0.
	/// </summary>
	public const String STYLE_GREEN_TIP_Label			    =" {\"type\":\"label\",\"name\":\"STYLE_GREEN_TIP_Label\",\"color\":\"0.9098039,1,0.3098039,1\",\"fontSize\":\"24\",\"effectStyle\":\"2\",\"effectColor\":\"0.02352941,0.09803922,0,1\",\"gradient\":\"False\",\"topColor\":\"1,1,1,1\",\"bottomColor\":\"1,0.7098039,0.1764706,1\"}";
}
