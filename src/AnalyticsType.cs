using UnityEngine;

/// <summary>
/// 统计上传事件类型
/// </summary>
public class AnalyticsType
{    
    /// <summary>
    /// Field names differ from the event strings, so search by value.
    /// </summary>
    public static string EVT_APP_START = "AppStartTime";

    public static string EVT_FLAUNT = "Flaunt"; 
}

/// <summary>
/// 关卡状态
/// </summary>
public enum LEVEL_STATE
{
    START,
    SUCCESS,
    FAIL
}
