/*
 * Runs one listening puzzle. The player hears a voice clip and spells its answer by moving letters
 * from a shuffled grid of 24 options into a row of answer slots. Two arrays carry the state:
 * _lstOption holds the shuffled letters, and _lstAnswerIdx maps each answer slot to an option
 * index or -1. Every change to a slot goes through SetAnswer, which redraws both lists and calls
 * CheckCorrect. Coins pay for the delete and tip helpers; rewarded videos, shares and new pass
 * records add coins through UpdateCoin. The ctrlState controller switches pages: index 0 for play,
 * 1 after a pass and 2 for the add-coin offer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.Localism
{
    public class UIChallengeFrame : GComponent
    {
        private GameModel _modelGame;

        /// <summary>
        /// Number of letter buttons in the option grid. InitOptionsModel pads or cuts the letter
        /// pool to exactly this length.
        /// </summary>
        private const int MAX_COUNT = 24;
        /// <summary>
        /// Coin prices of the delete and tip helpers. Each is charged only when its helper actually
        /// changes something.
        /// </summary>
        private const int DEL_COST = 5;
        private const int TIP_COST = 15;
        /// <summary>
        /// Shuffled option letters. An option's index here equals its child index in lstWordMix.
        /// </summary>
        private char[] _lstOption;
        /// <summary>
        /// One entry per answer letter, holding the option index placed in that slot, or -1 when
        /// the slot is empty.
        /// </summary>
        private int[] _lstAnswerIdx;
        /// <summary>
        /// Option indices hidden by HideOpByIdx, so RandomDelOp never picks one of them again.
        /// </summary>
        private List<int> _lstHide;
        /// <summary>
        /// Level id sent to analytics when the puzzle starts and when it is solved.
        /// </summary>
        private string _strStage;
        private static System.Random rdm = new System.Random();
        /// <summary>
        /// Handle of the delayed first playback, kept so Dispose can stop it.
        /// </summary>
        private Coroutine cteFst;
        public Controller ctrlState;
        public GImage imgBg;
        public GTextField lblCoin;
        public GButton btnAddCoin;
        public GButton btnClose;
        public GButton btnDel;
        public GTextField lblSoundFrom;
        public GTextField lblStageNum;
        public GButton btnBack;
        public GButton btnShare;
        public GButton btnTips;
        public GList lstWordMix;
        public GList lstAnswer;
        public GLoader btnPlay;
        public UIPassFrame frmPass;
        public UIRewardFrame frmGetReward;
        public Transition twError;
        public const string URL = "ui://elcxha57fjje3";

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // The model must be built first: InitView sets numItems, which renders items that read
            // _lstOption and _lstAnswerIdx.
            InitModel();
            InitView();
            InitControl();

            // Plays the clip automatically after a two-second delay; see FirstPlay.
            cteFst = Core.Inst.StartCoroutine(FirstPlay());

            GlobalAudio.Inst.PlayStart();

            // OnUpdateBanner resizes the frame whenever the banner reports a height.
            AdMobBorker.Inst.RequestBanner(OnUpdateBanner, GdtCfg.BANNER_ID_3);

            // Applies the current banner height right away, before the frame is added to the
            // stage.
            OnFrm2Stage(null);
            AnalyticsUtil.inst.ReportLevel(_strStage, LEVEL_STATE.START);
        }

        public override void Dispose()
        {
            // The coroutine runs on Core, not on this frame, so it must be stopped here if the
            // frame closes before the delay ends.
            if (cteFst != null)
                Core.Inst.StopCoroutine(cteFst);
            AdMobBorker.Inst.CleanCallees();
            base.Dispose();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitModel()
        {
            _modelGame = GameModel.inst;
            InitOptionsModel();
            InitAnswerModel();
            _lstHide = new List<int>();
            // Example: level 2, subject 5 gives "lv2num5".
            _strStage = string.Format("lv{0}num{1}", _modelGame.SltStageLv, _modelGame.SltSubNum);
        }

        /// <summary>
        /// 初始化显示
        /// </summary>
        private void InitView()
        {
            lblCoin.text = _modelGame.CurCoin.ToString();
            lblStageNum.text = _modelGame.SltSubNum.ToString();
            this.lblSoundFrom.text = string.Format("来自·{0}", _modelGame.strVoiceFrom);
            InitOptionView();
            InitAnswerView();
        }

        private void InitControl()
        {
            btnClose.onClick.Add(OnCloseClick);
            btnAddCoin.onClick.Add(OnAddCoinClick);
            btnPlay.onClick.Add(OnPlayClick);
            btnDel.onClick.Add(OnDelClick);
            btnTips.onClick.Add(OnTipsClick);
            btnShare.onClick.Add(OnAskHelpClick);
            btnBack.onClick.Add(OnBackClick);
            // Applies the banner size again each time the frame enters the stage.
            onAddedToStage.Add(OnFrm2Stage);
            frmPass.btnPlay.onClick.Add(OnNextClick);
            frmPass.btnFlaunt.onClick.Add(OnFlauntClick);
            frmGetReward.btnClose.onClick.Add(OnRwdClose);
            frmGetReward.btnPlay.onClick.Add(OnPlayAd);
        }

        private void OnRwdClose(EventContext context)
        {
            ctrlState.SetSelectedIndex(0);
        }

        private void OnPlayAd(EventContext context)
        {
            // Returns to the play page first; RewardCoin adds whatever amount the video callback
            // passes back.
            ctrlState.SetSelectedIndex(0);
            AdMobBorker.Inst.ShowRewardBasedVideo(RewardCoin);
        }

        /// <summary>
        /// 过关炫耀
        /// </summary>
        private void OnFlauntClick(EventContext context)
        {
            // The pass frame is hidden while the share call runs and shown again once that call
            // returns.
            frmPass.visible = false;
            // Stage levels count from 1 here: level 1 reads arrTitles[0].
            var strShareContent = string.Format("虽然我的英语过不了四级，但是我的“{0}”可以过八级！", _modelGame.arrTitles[_modelGame.SltStageLv - 1]);
            ShareUtil.ShareShareScreenshotWithText(strShareContent, _modelGame.strShareLink, OnShareSuccess);
            AnalyticsUtil.inst.ReportFlaunt();
            frmPass.visible = true;
        }

        /// <summary>
        /// 求助朋友
        /// </summary>
        private void OnAskHelpClick(EventContext context)
        {
            var strShareContent = "比“我系古天乐，我系渣渣辉”更奇幻的…这是说的啥！求老铁帮忙翻译！";
            ShareUtil.ShareShareScreenshotWithText(strShareContent, _modelGame.strShareLink, OnShareSuccess);
            AnalyticsUtil.inst.ReportFlaunt();
        }

        /// <summary>
        /// 退格
        /// </summary>
        private void OnBackClick(EventContext context)
        {
            // Walks from the last slot backward and clears the first filled slot it meets,
            // skipping slots disabled by a tip. Example: with slots [3, -1, 7 placed by tip], slot
            // 2 is locked and slot 1 is empty, so slot 0 is cleared and option 3 reappears in the
            // grid.
            int count = _lstAnswerIdx.Length;
            for (int i = count - 1; i >= 0; i--)
            {
                var slt = lstAnswer.GetChildAt(i);
                if (slt == null || !slt.enabled)
                    continue;
                var data = _lstAnswerIdx[i];
                if (data == -1)
                    continue;
                SetAnswer(i, -1);
                return;
            }
        }

        /// <summary>
        /// 提示
        /// </summary>
        private void OnTipsClick(EventContext context)
        {
            int coin = _modelGame.CurCoin;
            if (coin < TIP_COST)
            {
                OpenAddCoin();
                return;
            }
            // Clearing wrong letters comes first. Only when no placed letter is wrong is one
            // correct letter filled in. The fee is taken only if one of the two steps changed
            // something.
            bool suc = RemoveErrorSlt();
            if (!suc)
                suc = RandomSltCrtOption();

            if (suc)
            {
                // Adds a negative amount, so 40 coins become 25.
                UpdateCoin(-TIP_COST, append: true);
            }
        }

        /// <summary>
        /// 删除选项
        /// </summary>
        private void OnDelClick(EventContext context)
        {
            int coin = _modelGame.CurCoin;
            if (coin < DEL_COST)
            {
                OpenAddCoin();
                return;
            }
            // The balance read before the delete is set back absolutely, so 12 coins become 7.
            // Nothing is charged when no option can be hidden.
            var suc = RandomDelOp();
            if (suc)
                UpdateCoin(coin - DEL_COST);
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

        private void PlaySound()
        {
            // With no clip name there is nothing to play.
            if (_modelGame.strVoiceFile == null || _modelGame.strVoiceFile == string.Empty)
                return;
            // VoicesPath is a format string whose {0} takes the clip file name.
            var url = string.Format(_modelGame.VoicesPath, _modelGame.strVoiceFile);
            MP3Player.inst.PlayUrl(url);
        }

        #region 选项

        /// <summary>
        /// 初始化选项数据
        /// </summary>
        private void InitOptionsModel()
        {
            // Builds the pool from the answer plus decoy letters, then appends the filler string
            // until the pool has at least 24 letters, then cuts it to 24. Example: a 4-letter
            // answer and 6 decoys give 10; an 8-letter filler makes 18, then 26, which is cut to
            // 24.
            string strTmp = _modelGame.strAnswer + _modelGame.strCamouflage;
            while (strTmp.Length < MAX_COUNT)
            {
                strTmp += _modelGame.strCoverage;
            }
            if (strTmp.Length > MAX_COUNT)
                strTmp = strTmp.Substring(0, MAX_COUNT);
            _lstOption = strTmp.ToCharArray();
            IComparer comparer = new RandomComparer();
            // The comparer gives each option a random key, so the sort serves as a shuffle.
            Array.Sort(_lstOption, comparer);
        }

        private void InitOptionView()
        {
            lstWordMix.itemRenderer = OnMixItemRender;
            lstWordMix.numItems = _lstOption.Length;
            lstWordMix.onClickItem.Add(OnMixItemClick);
        }

        private void OnMixItemRender(int index, GObject item)
        {
            var slot = item as GButton;
            slot.text = _lstOption[index].ToString();
            // An option is shown only while no slot holds its index. Placing it hides it, and
            // clearing its slot shows it again.
            slot.visible = Array.IndexOf(_lstAnswerIdx, index) == -1;
        }

        private void OnMixItemClick(EventContext context)
        {
            // Fills the first empty slot from the left; when every slot is full the click is
            // ignored.
            int idxOption = Array.IndexOf(_lstAnswerIdx, -1);
            if (idxOption == -1)
                return;
            // The clicked button's child index is its option index.
            var idxChild = lstWordMix.GetChildIndex(context.data as GObject);
            SetAnswer(idxOption, idxChild);
        }
        #endregion

        #region 答案

        /// <summary>
        /// 初始化答案数据
        /// </summary>
        private void InitAnswerModel()
        {
            // There is one slot per answer letter, and every slot starts empty (-1).
            int lenAnswer = _modelGame.strAnswer.Length;
            _lstAnswerIdx = new int[lenAnswer];
            for (int i = 0; i < lenAnswer; i++)
            {
                _lstAnswerIdx[i] = -1;
            }
        }

        private void InitAnswerView()
        {
            lstAnswer.itemRenderer = OnAnswerItemRender;
            lstAnswer.numItems = _lstAnswerIdx.Length;
            lstAnswer.onClickItem.Add(OnAnswerClick);
        }

        private void OnAnswerClick(EventContext context)
        {
            // Clicking a slot clears it. SetAnswer returns false without redrawing anything when
            // the slot is already empty.
            int idxChild = lstAnswer.GetChildIndex(context.data as GObject);
            SetAnswer(idxChild);
        }

        private void OnAnswerItemRender(int index, GObject item)
        {
            var slot = item as GButton;
            var data = _lstAnswerIdx[index];
            if (data != -1)
                slot.text = _lstOption[data].ToString();
            else
                slot.text = string.Empty;
        }

        /// <summary>
        /// Stores the option in the slot and redraws the slot. Then it redraws the old option,
        /// which is shown again, and the new one, which is hidden, and checks for completion. It
        /// returns false and changes nothing when the slot already holds idxOption, so clearing an
        /// empty slot does nothing.
        /// </summary>
        private bool SetAnswer(int idxAsw, int idxOption = -1, bool autoCrt = false)
        {
            var oldOption = _lstAnswerIdx[idxAsw];
            if (oldOption == idxOption)
                return false;
            _lstAnswerIdx[idxAsw] = idxOption;
            var child = lstAnswer.GetChildAt(idxAsw);
            OnAnswerItemRender(idxAsw, child);
            // Slots filled by a tip are disabled so that backspace skips them; any other set
            // enables the slot again.
            child.enabled = !autoCrt;

            if (oldOption != -1)
                OnMixItemRender(oldOption, lstWordMix.GetChildAt(oldOption));

            if (idxOption != -1)
                OnMixItemRender(idxOption, lstWordMix.GetChildAt(idxOption));


            CheckCorrect();
            return true;
        }

        private void CheckCorrect()
        {
            // Judging waits until every slot is filled.
            if (Array.IndexOf(_lstAnswerIdx, -1) != -1)
                return;
            string strResult = string.Empty;
            int lenAnswer = _lstAnswerIdx.Length;
            for (int i = 0; i < lenAnswer; i++)
            {
                // Letters are compared, not option indices, so either of two identical letters
                // counts as right.
                strResult += _lstOption[_lstAnswerIdx[i]];
            }
            if (strResult != _modelGame.strAnswer)
            {
                GlobalAudio.Inst.PlayLose();
                // Plays the error transition twice; the slots stay filled so the player can fix
                // them.
                twError.Play(2);
                return;
            }
            AnalyticsUtil.inst.ReportLevel(_strStage, LEVEL_STATE.SUCCESS);
            GlobalAudio.Inst.PlayWin();

            AdMobBorker.Inst.ShowInterstitial(GdtCfg.INST_ID_1);
            // SavePassInfo's result decides whether the new-record coin reward is added after
            // switching to the pass page.
            var newRecord = _modelGame.SavePassInfo(_modelGame.SltStageLv, _modelGame.SltSubNum);
            ctrlState.SetSelectedIndex(1);
            if (newRecord)
                UpdateCoin(_modelGame.NewRecordReward, append: true);
        }
        #endregion

        /// <summary>
        /// Clears every filled slot whose letter differs from the answer letter at that position,
        /// and returns whether any slot was cleared. A cleared letter that appears nowhere in the
        /// answer is also hidden from the grid. Example: answer "cat" with slots "cot" clears slot
        /// 1 and hides the 'o' button.
        /// </summary>
        private bool RemoveErrorSlt()
        {
            string strAnswer = _modelGame.strAnswer;
            int option;
            char ch;
            bool suc = false;
            for (int i = 0; i < _lstAnswerIdx.Length; i++)
            {
                option = _lstAnswerIdx[i];
                if (option == -1)
                    continue;
                ch = _lstOption[option];
                if (ch == strAnswer[i])
                    continue;
                SetAnswer(i);
                if (strAnswer.IndexOf(ch) == -1)
                {
                    // Must come after SetAnswer: clearing the slot redraws the option as visible,
                    // and hiding it afterwards keeps it out of the grid.
                    HideOpByIdx(option);
                }
                suc = true;
            }
            return suc;
        }

        /// <summary>
        /// 选中一个答案，选中后按钮不可点
        /// </summary>
        private bool RandomSltCrtOption()
        {
            // Collects the empty slots and picks one at random. With no empty slot the tip has
            // nothing to place.
            var lst = new List<int>();
            var lenAnswer = _lstAnswerIdx.Length;
            for (int i = 0; i < lenAnswer; i++)
            {
                if (_lstAnswerIdx[i] == -1)
                    lst.Add(i);
            }
            int sltAns = -1;
            if (lst.Count == 0)
                return false;
            else if (lst.Count == 1)
                sltAns = lst[0];
            else
                sltAns = lst[rdm.Next(lst.Count)];

            // Finds the first unused option carrying that slot's answer letter. If there is none,
            // sltOp stays -1, and SetAnswer on an empty slot with -1 returns false, so no coins
            // are charged.
            char ch = _modelGame.strAnswer[sltAns];
            int sltOp = -1;
            int lenOption = _lstOption.Length;
            for (int i = 0; i < lenOption; i++)
            {
                if (ch != _lstOption[i])
                    continue;
                if (Array.IndexOf(_lstAnswerIdx, i) != -1)
                    continue;
                sltOp = i;
                break;
            }
            return SetAnswer(sltAns, sltOp, autoCrt: true);
        }

        /// <summary>
        /// 随机隐藏一个选项
        /// </summary>
        private bool RandomDelOp()
        {
            // Starts from the answer and removes one occurrence of each placed letter, whether or
            // not it sits in the right slot, leaving the letters still needed. Example: answer
            // "book" with one 'o' placed leaves "bok".
            string strAnserCopy = _modelGame.strAnswer;
            int lenAnswer = _lstAnswerIdx.Length;
            for (int i = 0; i < lenAnswer; i++)
            {
                if (_lstAnswerIdx[i] == -1)
                    continue;
                var ch = _lstOption[_lstAnswerIdx[i]];
                var idx = strAnserCopy.IndexOf(ch);
                if (idx == -1)
                    continue;
                strAnserCopy = strAnserCopy.Remove(idx, 1);
            }
            var lstIdx = new List<int>();
            var lenOption = _lstOption.Length;
            // Candidates are options that are neither placed nor already hidden and whose letter
            // is not still needed; one of them is hidden at random. Spare copies of a still-needed
            // letter are never candidates.
            for (int i = 0; i < lenOption; i++)
            {
                if (Array.IndexOf(_lstAnswerIdx, i) != -1 || _lstHide.IndexOf(i) != -1)
                    continue;
                if (strAnserCopy.IndexOf(_lstOption[i]) != -1)
                    continue;
                lstIdx.Add(i);
            }
            if (lstIdx.Count == 0)
                return false;
            var idxLst = rdm.Next(lstIdx.Count);
            idxLst = lstIdx[idxLst];
            return HideOpByIdx(idxLst);
        }

        private bool HideOpByIdx(int idx)
        {
            // Returns false when there is no button at that index, and leaves _lstHide unchanged.
            var target = lstWordMix.GetChildAt(idx);
            if (target != null)
            {
                target.visible = false;
                _lstHide.Add(idx);
                return true;
            }
            return false;
        }

        #region 广告相关

        private void TryGoNextSub()
        {
            var arrInfo = _modelGame.levelInfos.data;
            var lenInfo = arrInfo.Length;
            int lv = -1;
            int num = -1;
            for (int i = 0; i < lenInfo; i++)
            {
                if (arrInfo[i].level == _modelGame.SltStageLv)
                {
                    if (arrInfo[i].subjects == _modelGame.SltSubNum)
                    {
                        if (_modelGame.SltStageLv + 1 > lenInfo)
                        {
                            lv = _modelGame.SltStageLv;
                            num = _modelGame.SltSubNum;
                        }
                        else
                        {
                            lv = _modelGame.SltStageLv + 1;
                            num = 1;
                        }
                        break;
                    }
                    lv = _modelGame.SltStageLv;
                    num = _modelGame.SltSubNum + 1;
                    break;
                }

            }
            if (lv == -1)
            {
                lv = _modelGame.SltStageLv;
                num = _modelGame.SltSubNum;
            }
            else
            {
                _modelGame.SltStageLv = lv;
                _modelGame.SltSubNum = num;
            }
            WebBroker.inst.ReqSubInfo(lv, num);
        }

        private void OpenAddCoin()
        {
            // If no rewarded video is ready, one is requested now, before OnPlayAd tries to show
            // it.
            ctrlState.SetSelectedIndex(2);
            if (!AdMobBorker.Inst.IsVideoAvailable())
            {
                AdMobBorker.Inst.RequestRewardBasedVideo();
            }
        }

        private void RewardCoin(object obj)
        {
            // A boxed int from a share, a boxed double from the rewarded video.
            UpdateCoin(Convert.ToInt32(obj), true);
        }

        /// <summary>
        /// With append, value is added to the balance, and a negative value spends coins. Otherwise
        /// value replaces the balance. The label is refreshed from the model in both cases.
        /// </summary>
        private void UpdateCoin(int value, bool append = false)
        {
            if (append)
            {
                _modelGame.CurCoin += value;
            }
            else
            {
                _modelGame.CurCoin = value;
            }
            lblCoin.text = _modelGame.CurCoin.ToString();
        }
        #endregion

        private IEnumerator FirstPlay()
        {
            yield return new WaitForSeconds(2);
            PlaySound();
            // The play button is enabled only after the automatic playback call.
            btnPlay.enabled = true;
        }

        private void OnFrm2Stage(EventContext context)
        {
            // Uses the banner height known at this moment.
            HackScreen.SetSizeForBanner(this, AdMobBorker.Inst.CurBannerHeight);
        }

        private void OnUpdateBanner(object h)
        {
            // The callback value must be a boxed int, or this cast fails.
            HackScreen.SetSizeForBanner(this, (int)h);
        }

        private void OnShareSuccess()
        {
            // A successful share grants 10 coins.
            RewardCoin(10);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Escape leaves for the stage scene only on page 0; on the pass and add-coin pages it
            // does nothing.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (ctrlState.selectedIndex == 0)
                    OnCloseClick(null);
            }
        }
        public static UIChallengeFrame CreateInstance()
        {
            // Builds the frame from the Localism package's ChallengeFrame component. The cast
            // fails if that component is not created as this class.
            return (UIChallengeFrame)UIPackage.CreateObject("Localism", "ChallengeFrame");
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Binds each field to the layout child of the same name. A cast throws
            // InvalidCastException if that child has a different type.
            ctrlState = GetController("ctrlState");
            imgBg = (GImage)GetChild("imgBg");
            lblCoin = (GTextField)GetChild("lblCoin");
            btnAddCoin = (GButton)GetChild("btnAddCoin");
            btnClose = (GButton)GetChild("btnClose");
            btnDel = (GButton)GetChild("btnDel");
            lblSoundFrom = (GTextField)GetChild("lblSoundFrom");
            lblStageNum = (GTextField)GetChild("lblStageNum");
            btnBack = (GButton)GetChild("btnBack");
            btnShare = (GButton)GetChild("btnShare");
            btnTips = (GButton)GetChild("btnTips");
            lstWordMix = (GList)GetChild("lstWordMix");
            lstAnswer = (GList)GetChild("lstAnswer");
            btnPlay = (GLoader)GetChild("btnPlay");
            frmPass = (UIPassFrame)GetChild("frmPass");
            frmGetReward = (UIRewardFrame)GetChild("frmGetReward");
            twError = GetTransition("twError");
        }
    }
}
