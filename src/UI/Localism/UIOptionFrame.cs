/*
 * Typed wrapper for the Localism OptionFrame item: CreateInstance builds it from the package, and
 * ConstructFromXML caches its two images and five buttons by child name so callers can hook them
 * up.
 */
using FairyGUI;
namespace UI.Localism
{
	public class UIOptionFrame : GComponent
	{
		public GImage imgBg;
		public GImage imgShow;
		public GButton btnClose;
		public GButton btnLike;
		public GButton btnMoreGame;
		public GButton btnShare;
		public GButton btnUs;
		public const string URL = "ui://elcxha57v35jn3";
		public static UIOptionFrame CreateInstance()
		{
			return (UIOptionFrame)UIPackage.CreateObject("Localism", "OptionFrame");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// These names must match the child names in the package item exactly.
			imgBg = (GImage)GetChild("imgBg");
			imgShow = (GImage)GetChild("imgShow");
			btnClose = (GButton)GetChild("btnClose");
			btnLike = (GButton)GetChild("btnLike");
			btnMoreGame = (GButton)GetChild("btnMoreGame");
			btnShare = (GButton)GetChild("btnShare");
			btnUs = (GButton)GetChild("btnUs");
		}
	}
}
