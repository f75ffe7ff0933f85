/*
 * Shows the title screen. Play loads the area scene. The like and more-game buttons get handlers
 * but are hidden. Like the other frames, it requests a banner, resizes itself to the banner height
 * now and whenever it is added to the stage, and clears the ad callees on Dispose.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.Localism
{
    public class UIWelcomeFrame:GComponent
    {
        public GButton btnPlay;
        public GButton btnLike;
        public GButton btnMoreGame;

        public const string URL = "ui://elcxha57uso10";

        public static UIWelcomeFrame CreateInstance()
        {
            return (UIWelcomeFrame)UIPackage.CreateObject("Localism", "WelcomeFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            btnPlay = (GButton)GetChild("btnPlay");
            btnLike = (GButton)GetChild("btnLike");
            btnMoreGame = (GButton)GetChild("btnMoreGame");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.InitControl();
            AdMobBorker.Inst.RequestBanner(OnUpdateBanner, GdtCfg.BANNER_ID_1);
            OnFrm2Stage(null);
        }

        public override void Dispose()
        {
            AdMobBorker.Inst.CleanCallees();
            base.Dispose();
        }

        private void InitControl()
        {
            btnLike.onClick.Add(OnLikeClick);
            btnMoreGame.onClick.Add(OnMoreGameClick);

            // Both buttons are hidden after their handlers are attached, so neither can be
            // clicked.
            btnMoreGame.visible = false;
            btnLike.visible = false;

            btnPlay.onClick.Add(OnPlayClick);

            this.onAddedToStage.Add(OnFrm2Stage);
        }
        
        private void OnPlayClick(EventContext context)
        {
            SceneManager.LoadScene(GameScene.AREA);
        }

        private void OnMoreGameClick(EventContext context)
        {

        }

        private void OnFrm2Stage(EventContext context)
        {
            HackScreen.SetSizeForBanner(this, AdMobBorker.Inst.CurBannerHeight);
        }

        private void OnUpdateBanner(object obj)
        {
            HackScreen.SetSizeForBanner(this, (int)obj);
        }

        private void OnLikeClick(EventContext context)
        {
            // Opens a market: URL through Application.OpenURL.
            Application.OpenURL("market://details?id=org.dalnoro.localism");
        }
    }
}
