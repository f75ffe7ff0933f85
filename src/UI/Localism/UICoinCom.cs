/*
 * Typed wrapper for the Localism CoinCom item, caching its coin label and add-coin button after
 * construction.
 */
using FairyGUI;
namespace UI.Localism
{
	public class UICoinCom : GComponent
	{
		public GTextField lblCoin;
		public GButton btnAddCoin;
		public const string URL = "ui://elcxha57v35jn1";
		public static UICoinCom CreateInstance()
		{
			return (UICoinCom)UIPackage.CreateObject("Localism", "CoinCom");
		}
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// If a child has a different type, these casts throw.
			lblCoin = (GTextField)GetChild("lblCoin");
			btnAddCoin = (GButton)GetChild("btnAddCoin");
		}
	}
}
