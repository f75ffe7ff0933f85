/*
 * Renders one level's block of subject buttons. UpdateInfo sets the level and subject count,
 * rebuilds the numbers 1 to count, and refreshes the label and list size. A click stores the level
 * and subject in GameModel and either opens the tips scene or asks WebBroker for the subject.
 * Which buttons are enabled depends on how the level compares with _lastLv.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace UI.Localism
{
    public class UIStageRender:GComponent
    {
        private int _lastLv;
        private int _lastNum;

        private int _level;
        private int _subjects;

        private GameModel _modelGame;

        private List<int> lstStageNum = new List<int>(); 

        public GImage imgTitle;
        public GList lstStage;
        public GTextField lblLevel;

        public const string URL = "ui://elcxha57h5lqlw";

        public static UIStageRender CreateInstance()
        {
            return (UIStageRender)UIPackage.CreateObject("Localism", "StageRender");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            imgTitle = (GImage)GetChild("imgTitle");
            lstStage = (GList)GetChild("lstStage");
            lblLevel = (GTextField)GetChild("lblLevel");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.InitModel();
            this.InitStage();
        }

        public override void Dispose()
        {
            _modelGame = null;
            base.Dispose();
        }

        public void UpdateInfo(LevelInfo info)
        {
            _level = info.level;
            _subjects = info.subjects;
            GenStageList();
            RefreshStage();
        }

        private void InitModel()
        {
            _modelGame = GameModel.inst;
            // Both values are fixed at 1 here, and nothing else in this class changes them.
            _lastLv    = 1;
            _lastNum   = 1;
        }

        private void InitStage()
        {
            lstStage.itemRenderer = OnStageRenderer;
            lstStage.onClickItem.Add(OnStageClick);
        }

        private void GenStageList()
        {
            lstStageNum.Clear();
            for (int i = 0; i < _subjects; i++)
            {
                lstStageNum.Add(i + 1);
            }
        }

        private void RefreshStage()
        {

            lblLevel.text = _level.ToString();

            lstStage.numItems = lstStageNum.Count;
            // Shrinks or grows the list so it shows exactly that many items.
            lstStage.ResizeToFit(lstStageNum.Count);
        }

        private void OnStageClick(EventContext context)
        {
            GButton pItem = context.data as GButton;
            if (pItem==null)
            {
                return;
            }

            // The level must be stored before the request, because WebBroker builds the cache path
            // from SltStageLv and SltSubNum.
            _modelGame.SltStageLv = _level;

            _modelGame.SltSubNum  = int.Parse(pItem.text);


            // Level 1, subject 1 opens the tips scene instead of requesting the subject.
            if (_level == 1&& _modelGame.SltSubNum==1)
            {
                SceneManager.LoadScene(GameScene.TIPS);
            }
            else
            {
                WebBroker.inst.ReqSubInfo(_level, _modelGame.SltSubNum);
            }
        }

        private void OnStageRenderer(int index, GObject item)
        {

            GButton pItemButton = item as GButton;


            if (_lastLv > _level)//---以前Level
            {
                pItemButton.enabled = true;
            }
            else if (_lastLv == _level)//--开放的Level
            {
                // With _lastNum 1, indexes 0 and 1 are enabled, which are subjects 1 and 2.
                pItemButton.enabled = index <= _lastNum;
            }
            else if ((_lastLv + 1) == _level)
            {
                LevelInfo info = _modelGame.FetchLastLevelInfo();

                // For the level right after _lastLv, only the first item can be enabled, and only
                // if FetchLastLevelInfo returns a level whose subject count equals _lastNum.
                pItemButton.enabled = index == 0 && info != null && (info.subjects - _lastNum == 0);
            }
            else
            {
                pItemButton.enabled = false;
            }


            pItemButton.text = lstStageNum[index].ToString();
        }
    }
}
