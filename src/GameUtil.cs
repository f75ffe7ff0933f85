/*
 * Moves to the next subject of the selected level, or returns to the area scene once the level's
 * last subject is done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameUtil
{
	public GameUtil (){}

	static public void TryNextSub()
	{
		var gm = GameModel.inst;
		if (gm.SltStageLv < 1)
			return;
		// SltStageLv is 1-based, so level 2 reads data[1]; with 10 subjects and SltSubNum 10, the
		// area scene loads.
		var totalNum = gm.levelInfos.data[gm.SltStageLv - 1].subjects;
		if (totalNum > gm.SltSubNum) {
			gm.SltSubNum++;
			WebBroker.inst.ReqSubInfo (gm.SltStageLv, gm.SltSubNum);
		} else {
			SceneManager.LoadScene(GameScene.AREA);
		}
	}
}
