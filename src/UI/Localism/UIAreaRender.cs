/*
 * One row of the area list. It shows a level title and, when clicked, selects that level in
 * GameModel and loads the Stage scene. UIAreaFrame's item renderer calls UpdateInfo with the row
 * index, which is stored as a 1-based level.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UI.Localism;
using UnityEngine.SceneManagement;

namespace UI.Localism
{
	public class UIAreaRender : GComponent
	{
		public GImage imgBg;
		public GTextField lblTitle;

		public const string URL = "ui://elcxha57v35jmz";

		int _level;

		public UIAreaRender()
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// The handler is added once at construction, so a click uses whatever level UpdateInfo
			// last stored.
			onClick.Add (OnAreaClick);
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public void UpdateInfo(string title, int index)
		{
			// Row 0 becomes level 1, matching GameUtil's data[SltStageLv - 1].
			_level = index + 1;
			lblTitle.text = title;
		}

		void OnAreaClick(EventContext context)
		{
			// Sets the selection before the scene load so the Stage scene reads this level.
			GameModel.inst.SltStageLv = _level;
			SceneManager.LoadScene (GameScene.STAGE);
		}

		#region 控件绑定
		/// <summary>
		/// 创建一个新实例。通过 UIPackage.CreateObject("Localism", "AreaRender") 创建。
		/// 游戏开发者不应该直接 new 一个界面对象。
		/// </summary>
		public static UIAreaRender CreateInstance()
		{
			return (UIAreaRender)UIPackage.CreateObject("Localism", "AreaRender");
		}

		/// <summary>
		/// 构造界面元件树。
		/// 游戏开发者可以自行进行布局，也可以通过 FairyGUIEditor 辅助布局。
		/// </summary>
		override public void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			imgBg = (GImage)GetChild("imgBg");
			lblTitle = (GTextField)GetChild("lblTitle");
		}
		#endregion
	}
}
