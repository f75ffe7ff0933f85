/*
 * Sizes a FairyGUI object to fill the screen minus a banner height in pixels.
 */
using FairyGUI;
using UnityEngine;

public class HackScreen
{
    /// <summary>
    /// 为banner下方保留，修改界面尺寸
    /// </summary>
    public static void SetSizeForBanner(GObject obj, int h)
    {
        if (obj != null)
        {
            // Divides by the scale factor to convert pixels to UI units, rounding up.
            obj.height = Mathf.CeilToInt((Screen.height - h) / UIContentScaler.scaleFactor);
        }
    }

}
