/*
 * Lists the subjects of the level selected in GameModel. InitModel builds the list of subject
 * numbers, so it must run before InitStage sets the item count. An item is enabled up to the last
 * subject reached. Clicking an item stores its number and asks WebBroker for that subject, and
 * WebBroker then loads the next scene.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace UI.Localism
{
    public class UIStageFrame:GComponent
    {
        private GameModel _modelGame;

        private int _lastLv;
        private int _lastNum;

        private int _level;
        private int _subjects;

        private List<int> lstStageNum = new List<int>(); 

        public GImage imgTitle;
        public GButton btnClose;
        public GTextField lblTitle;
        public GList lstStage;

        public const string URL = "ui://elcxha57100nl1";

        public static UIStageFrame CreateInstance()
        {
            return (UIStageFrame)UIPackage.CreateObject("Localism", "StageFrame");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgTitle = (GImage)GetChild("imgTitle");
            btnClose = (GButton)GetChild("btnClose");
            lblTitle = (GTextField)GetChild("lblTitle");
            lstStage = (GList)GetChild("lstStage");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.InitModel();
            this.InitStage();
            AdMobBorker.Inst.RequestBanner(OnUpdateBanner, GdtCfg.BANNER_ID_2);
            this.onAddedToStage.Add(OnFrm2Stage);
            OnFrm2Stage(null);
        }

        public override void Dispose()
        {
            _modelGame = null;
            AdMobBorker.Inst.CleanCallees();
            base.Dispose();
        }

        private void InitModel()
        {
            _modelGame = GameModel.inst;
            // _lastNum is compared against zero-based item indexes in OnStageRenderer.
            _lastNum = _modelGame.GetLastSubNum(_modelGame.SltStageLv);

            GenStageList();

        }

        private void InitStage()
        {
            lstStage.itemRenderer = OnStageRenderer;
            lstStage.onClickItem.Add(OnStageClick);

            // Titles are zero-based while levels start at 1.
            lblTitle.text = _modelGame.arrTitles[_modelGame.SltStageLv - 1];

            // Setting numItems makes the list call OnStageRenderer once for each item.
            lstStage.numItems = lstStageNum.Count;

            btnClose.onClick.Add(OnCloseClick);
        }

        private void GenStageList()
        {
            // Reads the subject count of the selected level; levels start at 1 while data is
            // zero-based.
            _subjects = _modelGame.levelInfos.data[_modelGame.SltStageLv-1].subjects;

            lstStageNum.Clear();
            // Produces the numbers 1 to _subjects; a count of 0 leaves the list empty.
            for (int i = 0; i < _subjects; i++)
            {
                lstStageNum.Add(i + 1);
            }
        }

        private void OnStageClick(EventContext context)
        {
            // For onClickItem, context.data carries the clicked item.
            GButton pItem = context.data as GButton;
            if (pItem == null)
            {
                return;
            }

            // The button text is the number that OnStageRenderer wrote, so parsing it recovers the
            // subject number.
            _modelGame.SltSubNum = int.Parse(pItem.text);
            WebBroker.inst.ReqSubInfo(_modelGame.SltStageLv, _modelGame.SltSubNum);
        }

        private void OnCloseClick(EventContext context)
        {
            SceneManager.LoadScene(GameScene.AREA);
        }

        private void OnStageRenderer(int index, GObject item)
        {
            GButton pItemButton = item as GButton;
            // With _lastNum 3, indexes 0 to 3 are enabled, which are subjects 1 to 4.
            pItemButton.enabled = index <= _lastNum;
            pItemButton.text = lstStageNum[index].ToString();
        }

        private void OnFrm2Stage(EventContext context)
        {
            HackScreen.SetSizeForBanner(this, AdMobBorker.Inst.CurBannerHeight);
            Debug.Log("OnFrm2Stage");

        }
        private void OnUpdateBanner(object obj)
        {
            HackScreen.SetSizeForBanner(this, (int)obj);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Escape always returns to the area scene.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCloseClick(null);
            }
        }
    }
}
