/*
 * Holds the GDT ad identifiers as mutable static strings; GDTMobBorker passes APP_ID with every
 * native call.
 */
using UnityEngine;

public class GdtCfg
{
	public GdtCfg()
	{
	}

    public static string APP_ID = "YOUR_GDT_APP_ID";

    public static string SPLASH_ID = "YOUR_GDT_SPLASH_ID";

    public static string INST_ID_1 = "YOUR_GDT_INTERSTITIAL_ID_1";
    public static string INST_ID_2 = "YOUR_GDT_INTERSTITIAL_ID_2";

    public static string BANNER_ID_1 = "YOUR_GDT_BANNER_ID_1";
    public static string BANNER_ID_2 = "YOUR_GDT_BANNER_ID_2";
    public static string BANNER_ID_3 = "YOUR_GDT_BANNER_ID_3";
}
