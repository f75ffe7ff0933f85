/*
 * Typed wrapper for the ChoiseRender item of the Localism package, exposing its choice controller,
 * background image and label.
 */
using FairyGUI;
namespace UI.Localism
{
	public class UIChoiseRender : GComponent
	{
		public Controller ctrlChoise;
		public GImage imgBg;
		public GTextField lblChoise;
		public const string URL = "ui://elcxha57v35jn8";
		public static UIChoiseRender CreateInstance()
		{
			return (UIChoiseRender)UIPackage.CreateObject("Localism", "ChoiseRender");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			// The base call builds the children first, so the lookups below can find them.
			base.ConstructFromXML(xml);
			ctrlChoise = GetController("ctrlChoise");
			imgBg = (GImage)GetChild("imgBg");
			lblChoise = (GTextField)GetChild("lblChoise");
		}
	}
}
