/*
 * Shows the multiple-choice screen for the subject selected in GameModel. On construction it reads
 * the current subject, fills the question and up to four options, wires every button, plays the
 * voice clip after a delay and sizes itself for the banner. Coins are spent on a tip or on hiding
 * a wrong option. Coins are earned from a share, a rewarded video, or a first correct answer.
 * ctrlState drives the screen: 0 is normal play, 1 is entered on a correct answer, and 2 is the
 * add-coin state that OpenAddCoin opens and the reward frame's buttons close.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.Localism
{
    public class UIChoiseFrame : GComponent
    {

        private GameModel _modelGame;
        private SubInfo _curSubInfo;
        private string _strStage;

        /// <summary>
        /// Maps a render's ctrlChoise index to the letter compared with the answer; choiseC is
        /// given index 2, so it checks "C".
        /// </summary>
        string[] Options = new string[] { "A", "B", "C", "D" };
        /// <summary>
        /// A purchase only goes ahead when CurCoin is at least the cost; otherwise the add-coin
        /// state opens instead.
        /// </summary>
        private const int DEL_COST = 15;
        private const int TIP_COST = 15;

        /// <summary>
        /// Kept so Dispose can stop the delayed first play if the frame is destroyed before the two
        /// seconds pass.
        /// </summary>
        private Coroutine cteFst;

        public Controller ctrlState;
        public GImage imgBg;
        public GTextField lblCoin;
        public GButton btnAddCoin;
        public GButton btnClose;
        public GButton btnDel;
        public GTextField lblStageNum;
        public GButton btnShare;
        public GButton btnTips;
        public GLoader btnPlay;
        public GTextField lblQuestion;
        public GTextField lblTips;
        public UIChoiseRender choiseA;
        public UIChoiseRender choiseB;
        public UIChoiseRender choiseC;
        public UIChoiseRender choiseD;
        public UIPassFrame frmPass;
        public UIRewardFrame frmGetReward;

        public const string URL = "ui://elcxha57v35jn7";

        public static UIChoiseFrame CreateInstance()
        {
            return (UIChoiseFrame)UIPackage.CreateObject("Localism", "ChoiseFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            ctrlState = GetController("ctrlState");
            imgBg = (GImage)GetChild("imgBg");
            lblCoin = (GTextField)GetChild("lblCoin");
            btnAddCoin = (GButton)GetChild("btnAddCoin");
            btnClose = (GButton)GetChild("btnClose");
            btnDel = (GButton)GetChild("btnDel");
            lblStageNum = (GTextField)GetChild("lblStageNum");
            btnShare = (GButton)GetChild("btnShare");
            btnTips = (GButton)GetChild("btnTips");
            btnPlay = (GLoader)GetChild("btnPlay");
            lblQuestion = (GTextField)GetChild("lblQuestion");
            lblTips = (GTextField)GetChild("lblTips");
            choiseA = (UIChoiseRender)GetChild("choiseA");
            choiseB = (UIChoiseRender)GetChild("choiseB");
            choiseC = (UIChoiseRender)GetChild("choiseC");
            choiseD = (UIChoiseRender)GetChild("choiseD");
            frmPass = (UIPassFrame)GetChild("frmPass");
            frmGetReward = (UIRewardFrame)GetChild("frmGetReward");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // InitModel must come first, because InitView and InitOptionView read _modelGame and
            // _curSubInfo.
            this.InitModel();
            this.InitView();
            this.InitControl();

            // The coroutine runs on Core.Inst rather than on this component, which is why Dispose
            // stops it through Core.Inst.
            cteFst = Core.Inst.StartCoroutine(FirstPlay());


            GlobalAudio.Inst.PlayStart();
            AdMobBorker.Inst.RequestBanner(OnUpdateBanner, GdtCfg.BANNER_ID_3);
            // Applies the banner height known now; OnUpdateBanner applies a later height, and
            // OnFrm2Stage reapplies it whenever the frame is added to the stage.
            OnFrm2Stage(null);

            // Paired with the SUCCESS report in CheckCorrect; both use the same _strStage key.
            AnalyticsUtil.inst.ReportLevel(_strStage, LEVEL_STATE.START);
        }

        

        public override void Dispose()
        {
            if (cteFst!=null)
            {
                Core.Inst.StopCoroutine(cteFst);
            }
            AdMobBorker.Inst.CleanCallees();
            base.Dispose();
        }

        private void InitModel()
        {
            _modelGame = GameModel.inst;
            _curSubInfo = _modelGame.curSubInfo;
            // For level 2, subject 5 this gives "lv2num5".
            _strStage = string.Format("lv{0}num{1}", _modelGame.SltStageLv, _modelGame.SltSubNum);
        }

        private void InitView()
        {
            lblCoin.text = _modelGame.CurCoin.ToString();
            lblStageNum.text = _modelGame.SltSubNum.ToString();

            lblQuestion.text = _curSubInfo.description;

            // The tip label stays empty until a tip is bought in OnTipsClick.
            lblTips.text = string.Empty; 

            InitOptionView();
        }

        private void InitControl()
        {
            btnClose.onClick.Add(OnCloseClick);
            btnAddCoin.onClick.Add(OnAddCoinClick);

            btnPlay.onClick.Add(OnPlayClick);
            btnDel.onClick.Add(OnDelClick);
            btnTips.onClick.Add(OnTipsClick);
            btnShare.onClick.Add(OnAskHelpClick);


            onAddedToStage.Add(OnFrm2Stage);

            frmPass.btnPlay.onClick.Add(OnNextClick);
            frmPass.btnFlaunt.onClick.Add(OnFlauntClick);

            frmGetReward.btnClose.onClick.Add(OnRwdClose);
            frmGetReward.btnPlay.onClick.Add(OnPlayAd);
        }

        private void InitOptionView()
        {
            // The index set here is what OnOptionClick later uses to look up the option's letter
            // in Options.
            choiseA.ctrlChoise.selectedIndex = 0;
            choiseA.lblChoise.text = _curSubInfo.choiceA;
            // Only an exactly empty string hides an option; a null choice still counts as visible.
            choiseA.visible = _curSubInfo.choiceA != string.Empty;
            choiseA.onClick.Add(OnOptionClick);

            choiseB.ctrlChoise.selectedIndex = 1;
            choiseB.lblChoise.text = _curSubInfo.choiceB;
            choiseB.visible = _curSubInfo.choiceB != string.Empty;
            choiseB.onClick.Add(OnOptionClick);

            choiseC.ctrlChoise.selectedIndex = 2;
            choiseC.lblChoise.text = _curSubInfo.choiceC;
            choiseC.visible = _curSubInfo.choiceC != string.Empty;
            choiseC.onClick.Add(OnOptionClick);

            choiseD.ctrlChoise.selectedIndex = 3;
            choiseD.lblChoise.text = _curSubInfo.choiceD;
            choiseD.visible = _curSubInfo.choiceD != string.Empty;
            choiseD.onClick.Add(OnOptionClick);
        }

        private void OnRwdClose(EventContext context)
        {
            ctrlState.SetSelectedIndex(0);
        }

        private void OnPlayAd(EventContext context)
        {
            // Leaves the add-coin state before the video plays; RewardCoin then adds whatever
            // amount the video callback passes.
            ctrlState.SetSelectedIndex(0);
            AdMobBorker.Inst.ShowRewardBasedVideo(RewardCoin);
        }



        private void OnFlauntClick(EventContext context)
        {
            frmPass.visible = false;


            // Titles are zero-based while levels start at 1, so level 1 reads arrTitles[0].
            string strText = string.Format("虽然我的英语过不了四级，但是我的“{0}”可以过八级！",
                _modelGame.arrTitles[_modelGame.SltStageLv - 1]);


            // On success, OnShareSuccess adds 10 coins.
            ShareUtil.ShareShareScreenshotWithText(strText, _modelGame.strShareLink,OnShareSuccess);
            AnalyticsUtil.inst.ReportFlaunt();

            // The pass frame is hidden only for the duration of the share call and shown again
            // right after it returns.
            frmPass.visible = true;
        }

        private void OnAskHelpClick(EventContext context)
        {
            string strText = "比“我系古天乐，我系渣渣辉”更奇幻的…这是说的啥！求老铁帮忙翻译！";

            ShareUtil.ShareShareScreenshotWithText(strText, _modelGame.strShareLink, OnShareSuccess);
            // Asking for help is reported with the same ReportFlaunt event as the pass-screen
            // share.
            AnalyticsUtil.inst.ReportFlaunt();
        }

        private void OnTipsClick(EventContext context)
        {
            int curCoin = _modelGame.CurCoin;
            // With 14 coins and a cost of 15, the tip is not bought and the add-coin state opens
            // instead.
            if (curCoin < TIP_COST)
            {
                OpenAddCoin();
            }
            else
            {
                lblTips.text = "提示·" + _curSubInfo.disturb;
                // Disabling the button limits the tip to one purchase per frame.
                btnTips.enabled = false;

                // append is false, so this stores the new total directly: 40 coins becomes 25.
                UpdateCoin(curCoin - TIP_COST, false);
            }
        }

        private void OnDelClick(EventContext context)
        {
            int curCoin = _modelGame.CurCoin;
            if (curCoin < DEL_COST)
            {
                OpenAddCoin();
            }
            else
            {
                // Coins are taken only if an option was actually hidden; once only the answer is
                // left visible, nothing is charged.
                bool isDelSuccess = RandomDelOp();
                if (isDelSuccess)
                {
                    UpdateCoin(curCoin - DEL_COST, false);
                }
            }
        }

        private void OnPlayClick(EventContext context)
        {
            PlaySound();
        }

        private void OnAddCoinClick(EventContext context)
        {
            OpenAddCoin();
        }

        private void OnCloseClick(EventContext context)
        {
            SceneManager.LoadScene(GameScene.STAGE);
        }

        private void OnNextClick(EventContext context)
        {
            GameUtil.TryNextSub();
        }

        private void OnOptionClick(EventContext context)
        {
            // Any sender that is not an option render is ignored.
            UIChoiseRender pItem = context.sender as UIChoiseRender;
            if (pItem == null)
            {
                return;
            }

            // The first-click flag is read before MarkChoiseFirstClick records this click, so
            // CheckCorrect sees the state as it was before the click.
            CheckCorrect(Options[pItem.ctrlChoise.selectedIndex], _modelGame.GetChoiseFirstClick(_modelGame.SltStageLv, _modelGame.SltSubNum));
            _modelGame.MarkChoiseFirstClick(_modelGame.SltStageLv, _modelGame.SltSubNum);
        }

        /// <summary>
        /// 检测选项是否OK
        /// </summary>
        /// <param name="Option"></param>
        private void CheckCorrect(string Option, bool isFirstClick)
        {
            // The answer was upper-cased in WebBroker.ProcSubInfo, so it compares directly with
            // the letters in Options.
            string correct = _curSubInfo.answer;
            if (Option != correct)
            {
                GlobalAudio.Inst.PlayLose();
            }
            else
            {
                // Reports the level passed; opening the subject reported LEVEL_STATE.START.
                AnalyticsUtil.inst.ReportLevel(_strStage, LEVEL_STATE.SUCCESS);

                GlobalAudio.Inst.PlayWin();
                // An interstitial is requested on every correct answer, not only the first one.
                AdMobBorker.Inst.ShowInterstitial(GdtCfg.INST_ID_1);

                _modelGame.SaveChoisePassInfo(_modelGame.SltStageLv, _modelGame.SltSubNum);

                // Entering state 1 also stops Escape from closing the screen, because OnUpdate
                // only reacts in state 0.
                ctrlState.SetSelectedIndex(1);

                if (isFirstClick)
                {
                    // The record reward is added on top of the current coins, and only when
                    // isFirstClick is true.
                    UpdateCoin(_modelGame.NewRecordReward, true);
                }
            }
        }

        /// <summary>
        /// Not random: it checks A to D in order and hides the first visible option that is not the
        /// answer, returning false when none is left.
        /// </summary>
        private bool RandomDelOp()
        {
            if (choiseA.visible && !("A" == _curSubInfo.answer))
            {
                choiseA.visible = false;
                return true;
            }

            if (choiseB.visible && !("B" == _curSubInfo.answer))
            {
                choiseB.visible = false;
                return true;
            }

            if (choiseC.visible && !("C" == _curSubInfo.answer))
            {
                choiseC.visible = false;
                return true;
            }

            if (choiseD.visible && !("D" == _curSubInfo.answer))
            {
                choiseD.visible = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 因为某种原因手动播一下
        /// </summary>
        /// <returns></returns>
        private IEnumerator FirstPlay()
        {
            // After two seconds the clip plays and btnPlay becomes clickable.
            yield return new WaitForSeconds(2f);
            PlaySound();
            btnPlay.enabled = true;
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        private void PlaySound()
        {
            // With no voice file set, nothing plays, and the button click does nothing either.
            if (_modelGame.strVoiceFile==null ||
                _modelGame.strVoiceFile==string.Empty)
            {
                return;
            }

            // VoicesPath is used as a format string whose {0} receives the voice file name.
            string strPath = string.Format(_modelGame.VoicesPath, _modelGame.strVoiceFile);
            MP3Player.inst.PlayUrl(strPath);
        }

        private void OnFrm2Stage(EventContext context)
        {
            HackScreen.SetSizeForBanner(this, AdMobBorker.Inst.CurBannerHeight);
        }

        private void OnUpdateBanner(object obj)
        {
            // The callback value must be a boxed int; any other boxed type makes this cast throw.
            HackScreen.SetSizeForBanner(this, (int)obj);
        }
        
        private void OnShareSuccess()
        {
            // A successful share is worth a fixed 10 coins.
            RewardCoin(10);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Escape closes only in state 0, so it does nothing while the pass or add-coin states
            // are shown.
            if (Input.GetKeyDown(KeyCode.Escape)&& ctrlState.selectedIndex==0)
            {
                OnCloseClick(null);
            }
        }

        /// <summary>
        /// Takes an object because the amount arrives boxed: an int from a share, a double from the
        /// rewarded video.
        /// </summary>
        private void RewardCoin(object obj)
        {
            // Convert.ToInt32 accepts both boxed types and rounds a double to the nearest even
            // number (2.5 becomes 2), whereas an (int) unboxing cast would throw on a double.
            UpdateCoin(System.Convert.ToInt32(obj), true);
        }


        private void UpdateCoin(int value, bool append = false)
        {
            // With append the value is added to CurCoin; otherwise it replaces CurCoin. Either way
            // the label is refreshed from the model.
            if (append)
            {
                _modelGame.CurCoin += value;
            }
            else
            {
                _modelGame.CurCoin = value;
            }
            this.lblCoin.text = _modelGame.CurCoin.ToString();
        }


        #region AddCoin
        private void OpenAddCoin()
        {
            // Loads a rewarded video only when none is ready, so the add-coin state can offer one.
            ctrlState.SetSelectedIndex(2);
            if (!AdMobBorker.Inst.IsVideoAvailable())
            {
                AdMobBorker.Inst.RequestRewardBasedVideo();
            }
        }

        #endregion

    }
}
