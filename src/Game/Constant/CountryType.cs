/*
 * Integer codes for four countries plus a none value, with a lookup that reads the localized
 * country name from the atlas language module.
 */
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Constant
{
    class CountryType
    {
        public const int COUNTRY_WEI = 1;

        public const int COUNTRY_SHU = 2;
            
        public const int COUNTRY_WU = 3;
            
        public const int COUNTRY_QUN = 4;

	    public const int COUNTRY_NONE = 5;

	    /// <summary>
	    /// COUNTRY_NONE (5) and any other unmatched code fall through the switch and return the
	    /// empty string set at the start.
	    /// </summary>
	    public static string GetCountryName(int country)
	    {
			string name = string.Empty;

		    switch (country)
		    {
				case CountryType.COUNTRY_WEI:
					name = Lang.GetValue(MoudleName.atlas, "SimpleButtonWei");
				    break;
				case CountryType.COUNTRY_SHU:
					name = Lang.GetValue(MoudleName.atlas, "SimpleButtonShu");
				    break;
				case CountryType.COUNTRY_WU:
					name = Lang.GetValue(MoudleName.atlas, "SimpleButtonWu");
				    break;
				case CountryType.COUNTRY_QUN:
					name = Lang.GetValue(MoudleName.atlas, "SimpleButtonQunXiong");
				    break;
		    }

		    return name;
	    }
    }
}
