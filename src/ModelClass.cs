/*
 * Serializable shapes for the level list, key-value config entries, one subject's answer, choices
 * and voice, and title lists.
 */
using System;

[Serializable]
public class LevelInfos
{
	public LevelInfo[] data;
	
}

[Serializable]
public class ConfigInfos
{
	public ConfigInfo[] data;
	
}
[Serializable]
public class ConfigInfo
{
	public string key;
	public string value;
}

[Serializable]
public class LevelInfo
{
	public int level;
	/// <summary>
	/// Count of subjects in the level; GameUtil.TryNextSub stops advancing SltSubNum at this value.
	/// </summary>
	public int subjects;
}

[Serializable]
public class SubInfo
{
	public string answer;
	public string disturb;
	public string source;
	public string voice;
	public string choiceA;
	public string choiceB;
	public string choiceC;
	public string choiceD;
	public string choiceE;
	public string description;
}

[Serializable]
public class TitleInfoData
{
	public TitleInfo[] data;
}

[Serializable]
public class TitleInfo
{
	public string[] data;
}
