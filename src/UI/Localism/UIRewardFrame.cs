/*
 * Typed wrapper for the Localism RewardFrame item, caching its two images, its close and play
 * buttons, and its coin label once it is built from XML.
 */
using FairyGUI;
namespace UI.Localism
{
	public class UIRewardFrame : GComponent
	{
		public GImage imgBg;
		public GImage imgShow;
		public GButton btnClose;
		/// <summary>
		/// Text field for the coin amount, set only in ConstructFromXML.
		/// </summary>
		public GTextField lblCoin;
		public GButton btnPlay;
		public const string URL = "ui://elcxha57p1avmo";
		public static UIRewardFrame CreateInstance()
		{
			return (UIRewardFrame)UIPackage.CreateObject("Localism", "RewardFrame");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			imgBg = (GImage)GetChild("imgBg");
			imgShow = (GImage)GetChild("imgShow");
			btnClose = (GButton)GetChild("btnClose");
			lblCoin = (GTextField)GetChild("lblCoin");
			btnPlay = (GButton)GetChild("btnPlay");
		}
	}
}
