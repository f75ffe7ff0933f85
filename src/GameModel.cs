using System;
using UnityEngine;

/// <summary>
/// Global game state; coin and progress values are stored in PlayerPrefs and the rest lives in
/// memory.
/// </summary>
public sealed class GameModel
{
	static readonly GameModel _inst;
	static GameModel()
	{
		_inst = new GameModel ();
	}

	private GameModel() 
	{ 

	}

	public static GameModel inst
	{ 
		get
		{ 
			return _inst; 
		} 
	}

	public int NewRecordReward = 5;
	public string strAnswer = "这是说啥呢";
	public string strCamouflage = "解四缩傻捏尼根";
	public string strCoverage = "屮";
	public string strWebPath = "http://fangyan.example/api/q/1/";
	public string strWebProducts = "http://fangyan.example/api/q/products/1/titles";
	public string strVoicePath = "";
	public string strVoiceFrom = "";
	public string strShareLink = "http://game.example/game/fydzz";
	/// <summary>
	/// A format string; {0} is the voice file name.
	/// </summary>
	public string VoicesPath{get{ return strVoicePath + "{0}"; }}
	/// <summary>
	/// {0} is the stage level and {1} is the subject number, for example subjects/2/5.
	/// </summary>
	public string SubInfoUrl{get{ return strWebPath + "subjects/{0}/{1}"; }}

	public int CurCoin
	{
		
		get
		{ 
			// Defaults to 0 when nothing has been saved. Set writes to PlayerPrefs but does not
			// call Save.
			return PlayerPrefs.HasKey ("CurCoin") ? PlayerPrefs.GetInt ("CurCoin") : 0;

		}
		set
		{ 
			PlayerPrefs.SetInt ("CurCoin", value); 
		}
	}

	/// <summary>
	/// Returns the highest subject passed for a level, or 0 if none.
	/// </summary>
	public int GetLastSubNum(int level)
	{
		var saveKey = string.Format ("LastSubNum{0}", level);
		return PlayerPrefs.HasKey (saveKey) ? PlayerPrefs.GetInt (saveKey) : 0;
	}

	public void SetLastSubNum(int level, int num)
	{
		var saveKey = string.Format ("LastSubNum{0}", level);
		PlayerPrefs.SetInt (saveKey, num);
	}

	/// <summary>
	/// Stores the value only if it is higher than before. Returns true on a new record, which is
	/// what decides the NewRecordReward.
	/// </summary>
	public bool SavePassInfo(int level, int num)
	{
		var lastNum = GetLastSubNum (level);
		if (lastNum < num) {
			SetLastSubNum (level, num);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule as SavePassInfo but without reporting whether a record was set.
	/// </summary>
	public void SaveChoisePassInfo(int level, int num)
	{
		var lastNum = GetLastSubNum (level);
		if (lastNum < num) {
			SetLastSubNum (level, num);
		}
	}

	/// <summary>
	/// The stage level is 1-based; values below 1 mean no stage has been chosen.
	/// </summary>
	public int SltStageLv;
	public int SltSubNum;
	public string strVoiceFile;
	public SubInfo curSubInfo;
	public string version;
	public LevelInfos levelInfos;

	public string[] arrTitles;

	/// <summary>
	/// The levelInfos entry of the highest level in which a subject has been passed; null when there
	/// is none or the levels are not loaded.
	/// </summary>
	public LevelInfo FetchLastLevelInfo()
	{
		if (levelInfos == null || levelInfos.data == null)
			return null;
		LevelInfo last = null;
		foreach (var info in levelInfos.data)
		{
			if (GetLastSubNum (info.level) > 0 && (last == null || info.level > last.level))
				last = info;
		}
		return last;
	}

	/// <summary>
	/// More titles than levels: only the first levelInfos.data.Length titles are kept, so each
	/// listed title has its level.
	/// </summary>
	public void FormateLevelInfo()
	{
		if (arrTitles == null || levelInfos == null || levelInfos.data == null || arrTitles.Length == levelInfos.data.Length)
			return;
		if (arrTitles.Length > levelInfos.data.Length)
			Array.Resize (ref arrTitles, levelInfos.data.Length);
	}

	public bool GetChoiseFirstClick(int level, int num)
	{
		var saveKey = "Choise1st";
		if (!PlayerPrefs.HasKey (saveKey) || PlayerPrefs.GetString(saveKey) == null)
			return true;
		// Keys look like l1n2 and each starts with l, so a mark ends where the next l or the string
		// ends; l1n2 is not found inside l1n23.
		var markLine = string.Format ("l{0}n{1}", level, num);
		return (PlayerPrefs.GetString (saveKey) + "l").IndexOf (markLine + "l") == -1;
	}

	public void MarkChoiseFirstClick(int level, int num)
	{
		var saveKey = "Choise1st";
		var markLine = string.Format ("l{0}n{1}", level, num);
		if (!PlayerPrefs.HasKey (saveKey) || PlayerPrefs.GetString (saveKey) == null) {
			PlayerPrefs.SetString (saveKey, markLine);
		} else {
			var oldInfo = PlayerPrefs.GetString (saveKey);
			// Keys are appended with no separator, so the stored string grows with every mark.
			oldInfo += markLine;
			PlayerPrefs.SetString (saveKey, oldInfo);
		}
	}
}

public class GameScene
{
	public static string INIT = "Init";
	public static string WELCOME = "Welcome";
	public static string TIPS = "FirstTips";
	public static string STAGE = "Stage";
	public static string CHALLENGE = "Challenge";
	public static string AREA = "Area";
	public static string CHOISE = "Choise";
}
