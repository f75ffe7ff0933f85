/*
 * Typed wrapper for the Localism PassFrame item, caching its background and show images plus its
 * play and flaunt buttons once it is built from XML.
 */
using FairyGUI;
namespace UI.Localism
{
	public class UIPassFrame : GComponent
	{
		public GImage imgBg;
		public GImage imgShow;
		public GButton btnPlay;
		public GButton btnFlaunt;
		public const string URL = "ui://elcxha57loccl6";
		public static UIPassFrame CreateInstance()
		{
			// This cast holds only after BindAll has registered this URL.
			return (UIPassFrame)UIPackage.CreateObject("Localism", "PassFrame");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			imgBg = (GImage)GetChild("imgBg");
			imgShow = (GImage)GetChild("imgShow");
			btnPlay = (GButton)GetChild("btnPlay");
			btnFlaunt = (GButton)GetChild("btnFlaunt");
		}
	}
}
