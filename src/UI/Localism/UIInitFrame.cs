/*
 * Serves as the boot screen. Before base construction it initializes analytics and reports the
 * start time. It then starts WebBroker's request chain, which ends by loading the welcome scene.
 * It also sets a 450 by 800 content scale and preloads an interstitial and a rewarded video.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Localism
{
    public class UIInitFrame:GComponent
    {
        public GImage imgBg;
        public GImage imgHead;

        public const string URL = "ui://elcxha57fjje4";

        public static UIInitFrame CreateInstance()
        {
            return (UIInitFrame)UIPackage.CreateObject("Localism", "InitFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgBg = (GImage)GetChild("imgBg");
            imgHead = (GImage)GetChild("imgHead");
        }

        public override void ConstructFromResource()
        {
            // Analytics are set up and the start time reported before the base class builds the
            // component.
            AnalyticsUtil.inst.Init();
            AnalyticsUtil.inst.ReportAppStartTime();

            base.ConstructFromResource();

            InitLocalData();
            WebBroker.inst.ReqCfgInfo();
            // Scales the UI to a 450 by 800 design size, matching either width or height.
            GRoot.inst.SetContentScaleFactor(450, 800, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);

            AdMobBorker.Inst.RequestInterstitial();
            AdMobBorker.Inst.RequestRewardBasedVideo();

        }

        private void InitLocalData()
        {
            GameModel pModel = GameModel.inst;
        }

    }
}
