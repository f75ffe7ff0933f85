/*
 * Defines a button component that binds four image children by name once built from XML. stageLv
 * is a public field that the caller sets; nothing in this class reads it.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;


namespace UI.Localism
{
    public class UIStageBtn : GButton
    {
        //对应的区Lv
        public int stageLv;

        public GImage imgN1;
        public GImage imgN2;
        public GImage imgN3;
        public GImage imgN4;

        public const string URL = "ui://elcxha57h5lqlt";

        public static UIStageBtn CreateInstance()
        {
            return (UIStageBtn)UIPackage.CreateObject("Localism", "StageBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgN1 = (GImage)GetChild("imgN1");
            imgN2 = (GImage)GetChild("imgN2");
            imgN3 = (GImage)GetChild("imgN3");
            imgN4 = (GImage)GetChild("imgN4");
        }
    }
}
