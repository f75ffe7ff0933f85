using FairyGUI;
namespace UI.Localism
{
	public class LocalismBinder
	{
		/// <summary>
		/// Run this before any item below is created. Each CreateInstance casts to its type, and an
		/// unbound item comes back as a plain GComponent, so the cast throws.
		/// </summary>
		public static void BindAll()
		{
			// Each URL must match its item in the Localism package, or that item is built as a
			// plain component.
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57100nl1", typeof(UIStageFrame));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57fjje3", typeof(UIChallengeFrame));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57fjje4", typeof(UIInitFrame));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57h5lqlt", typeof(UIStageBtn));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57h5lqlw", typeof(UIStageRender));
			UIObjectFactory.SetPackageItemExtension(UIPassFrame.URL, typeof(UIPassFrame));
			UIObjectFactory.SetPackageItemExtension(UIRewardFrame.URL, typeof(UIRewardFrame));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57uso10", typeof(UIWelcomeFrame));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57v35jmy", typeof(UIAreaFrame));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57v35jmz", typeof(UIAreaRender));
			UIObjectFactory.SetPackageItemExtension(UICoinCom.URL, typeof(UICoinCom));
			UIObjectFactory.SetPackageItemExtension(UIOptionFrame.URL, typeof(UIOptionFrame));
			UIObjectFactory.SetPackageItemExtension("ui://elcxha57v35jn7", typeof(UIChoiseFrame));
			UIObjectFactory.SetPackageItemExtension(UIChoiseRender.URL, typeof(UIChoiseRender));
		}
	}
}
