/*
 * Registers each Localism package item URL with its generated component class, so FairyGUI builds
 * these classes instead of plain components whenever the package creates those items.
 */
using FairyGUI;
namespace UI.Localism
{
	public class LocalismBinder
	{
		/// <summary>
		/// Call this before any of these items is created; otherwise UIPackage.CreateObject yields
		/// a plain GComponent and each class's CreateInstance cast fails.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UIStageFrame.URL, typeof(UIStageFrame));
			UIObjectFactory.SetPackageItemExtension(UIChallengeFrame.URL, typeof(UIChallengeFrame));
			UIObjectFactory.SetPackageItemExtension(UIInitFrame.URL, typeof(UIInitFrame));
			UIObjectFactory.SetPackageItemExtension(UIStageBtn.URL, typeof(UIStageBtn));
			UIObjectFactory.SetPackageItemExtension(UIStageRender.URL, typeof(UIStageRender));
			UIObjectFactory.SetPackageItemExtension(UIPassFrame.URL, typeof(UIPassFrame));
			UIObjectFactory.SetPackageItemExtension(UIRewardFrame.URL, typeof(UIRewardFrame));
			UIObjectFactory.SetPackageItemExtension(UIWelcomeFrame.URL, typeof(UIWelcomeFrame));
			UIObjectFactory.SetPackageItemExtension(UIAreaFrame.URL, typeof(UIAreaFrame));
			UIObjectFactory.SetPackageItemExtension(UIAreaRender.URL, typeof(UIAreaRender));
			UIObjectFactory.SetPackageItemExtension(UICoinCom.URL, typeof(UICoinCom));
			UIObjectFactory.SetPackageItemExtension(UIOptionFrame.URL, typeof(UIOptionFrame));
			UIObjectFactory.SetPackageItemExtension(UIChoiseFrame.URL, typeof(UIChoiseFrame));
			UIObjectFactory.SetPackageItemExtension(UIChoiseRender.URL, typeof(UIChoiseRender));
		}
	}
}
