/*
 * Drives the area screen: a scrollable list of level titles from GameModel.arrTitles, a coin
 * counter, an options panel and a reward panel, switched by the ctrlState controller. Child fields
 * are bound in ConstructFromXML. ConstructFromResource then requests a banner ad, resizes for the
 * banner, fills the list and attaches the button handlers. Watching a rewarded video adds its
 * reward to the coins stored through GameModel.CurCoin.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UI.Localism;
using UnityEngine.SceneManagement;

namespace UI.Localism
{
	public class UIAreaFrame : GComponent
	{
		public Controller ctrlState;
		public GImage imgTitle;
		public GList lstStage;
		public UICoinCom comCoin;
		public GButton btnOption;
		public UIOptionFrame frmOption;
		public UIRewardFrame frmGetReward;

		public const string URL = "ui://elcxha57v35jmy";

		GameModel _modelGame;

		/// <summary>
		/// Page indices of ctrlState: the list, the reward offer and the options.
		/// </summary>
		const int STATE_LT = 0;
		const int STATE_RW = 1;
		const int STATE_OP = 2;

		public UIAreaFrame()
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			_modelGame = GameModel.inst;
			// The callback resizes the frame once the broker reports a banner height.
			AdMobBorker.Inst.RequestBanner (OnUpdateBanner, GdtCfg.BANNER_ID_2);
			// Resizes now for the current banner height, and again each time the frame is re-added
			// to the stage.
			onAddedToStage.Add (OnFrm2Stage);
			OnFrm2Stage (null);


			InitArea ();
			InitControl ();
		}

		public override void Dispose()
		{
			_modelGame = null;
			// Asks the ad broker to drop its callbacks before the frame goes away.
			AdMobBorker.Inst.CleanCallees ();
			base.Dispose();
		}

		void InitControl()
		{
			btnOption.onClick.Add (OnOptionClick);
			comCoin.btnAddCoin.onClick.Add (OnAddCoinClick);
			frmOption.btnClose.onClick.Add (OnOptionClose);
			frmOption.btnLike.onClick.Add (OnLikeClick);
			frmOption.btnMoreGame.onClick.Add (OnMoreClick);
			frmOption.btnShare.onClick.Add (OnShareClick);
			frmOption.btnUs.onClick.Add (OnUsClick);

			frmGetReward.btnClose.onClick.Add (OnRwdClose);
			frmGetReward.btnPlay.onClick.Add (OnPlayAd);
		}

		void OnUsClick(EventContext context)
		{
			Application.OpenURL (_modelGame.strShareLink);
		}

		void OnShareClick(EventContext context)
		{
			ShareUtil.ShareWithText ("这是说的啥？你懂你来啊！", _modelGame.strShareLink);
		}

		void OnMoreClick(EventContext context)
		{
		}

		void OnLikeClick(EventContext context)
		{
		}

		void InitArea()
		{
			comCoin.lblCoin.text = _modelGame.CurCoin.ToString ();
			lstStage.itemRenderer = OnStageRenderer;
			// One row per title, so FormateLevelInfo trimming arrTitles also trims this list.
			lstStage.numItems = _modelGame.arrTitles.Length;
			// SltStageLv is 1-based and 0 when none is chosen: level 3 scrolls to row 2, and level
			// 0 to row 0.
			var stepIndex = _modelGame.SltStageLv < 1 ? 0 : _modelGame.SltStageLv - 1;
			lstStage.ScrollToView (stepIndex);
			// More games and like are hidden, and their click handlers are empty.
			frmOption.btnMoreGame.visible = false;
			frmOption.btnLike.visible = false;
			ctrlState.SetSelectedIndex (STATE_LT);
		}

		void OnRwdClose(EventContext context)
		{
			ctrlState.SetSelectedIndex (STATE_LT);
		}

		void OnOptionClose(EventContext context)
		{
			ctrlState.SetSelectedIndex (STATE_LT);
		}

		void OnOptionClick(EventContext context)
		{
			ctrlState.SetSelectedIndex (STATE_OP);
		}

		void OnAddCoinClick(EventContext context)
		{
			ctrlState.SetSelectedIndex (STATE_RW);
		}

		void OnStageRenderer(int index, GObject item)
		{
			var render = item as UIAreaRender;
			// The row records index + 1 as its level, so row 0 opens level 1.
			render.UpdateInfo (_modelGame.arrTitles[index], index);
		}

		void OnPlayAd(EventContext context)
		{
			// Returns to the list before the video; RewardCoin later adds whatever amount the
			// broker passes back.
			ctrlState.SetSelectedIndex (STATE_LT);
			AdMobBorker.Inst.ShowRewardBasedVideo (RewardCoin);
		}

		void RewardCoin(object obj)
		{
			// obj is converted to int, so 5 adds five coins.
			UpdateCoin (System.Convert.ToInt32 (obj), true);
		}

		void UpdateCoin(int value, bool append = false)
		{
			// Reads the stored coins and writes back the sum: 10 stored plus 5 stores 15.
			if (append)
				_modelGame.CurCoin += value;
			else
				_modelGame.CurCoin = value;
			comCoin.lblCoin.text = _modelGame.CurCoin.ToString ();
		}

		private void OnUpdateBanner(object h)
		{
			// h is the banner height, cast to int.
			HackScreen.SetSizeForBanner (this, (int)h);
		}

		void OnFrm2Stage(EventContext context)
		{
			HackScreen.SetSizeForBanner (this, AdMobBorker.Inst.CurBannerHeight);
			Debug.Log ("OnFrm2Stage");
		}

		#region 控件绑定
		/// <summary>
		/// 创建一个新实例。通过 UIPackage.CreateObject("Localism", "AreaFrame") 创建。
		/// 游戏开发者不应该直接 new 一个界面对象。
		/// </summary>
		public static UIAreaFrame CreateInstance()
		{
			return (UIAreaFrame)UIPackage.CreateObject("Localism", "AreaFrame");
		}

		/// <summary>
		/// 构造界面元件树。
		/// 游戏开发者可以自行进行布局，也可以通过 FairyGUIEditor 辅助布局。
		/// </summary>
		override public void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Children are found by their editor names; a missing child gives null, and a child of
			// another type fails the cast.
			ctrlState = GetController("ctrlState");
			imgTitle = (GImage)GetChild("imgTitle");
			lstStage = (GList)GetChild("lstStage");
			comCoin = (UICoinCom)GetChild("comCoin");
			btnOption = (GButton)GetChild("btnOption");
			frmOption = (UIOptionFrame)GetChild("frmOption");
			frmGetReward = (UIRewardFrame)GetChild("frmGetReward");
		}
		#endregion
	}
}
