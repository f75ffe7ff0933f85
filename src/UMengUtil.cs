/*
 * Reports the same events as TDUtil through Umeng. Start sets the app key and the channel name.
 * The report methods then send the app start time, the flaunt event, and level start, finish or
 * failure.
 */
using UnityEngine;

sealed class UMengUtil
{
	static readonly UMengUtil _inst;
	static UMengUtil()
	{
		_inst = new UMengUtil ();
	}

	private UMengUtil() 
	{ 

	}

	public static UMengUtil inst
	{ 
		get
		{ 
			return _inst; 
		} 
	}
		
	public void Start()
	{
		//初始化友盟
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", ChannelName.FetchCurChannelName ());
		Debug.Log ("UMengUtil.Start with channel name :"  + ChannelName.FetchCurChannelName ());
	}

	public void ReportAppStartTime()
	{
		// The start time is the event's label, as seconds since startup in text.
		Umeng.Analytics.Event (AnalyticsType.EVT_APP_START, Time.realtimeSinceStartup.ToString ());
	}

	public void ReportFlaunt()
	{
		Umeng.Analytics.Event (AnalyticsType.EVT_FLAUNT);
	}

	public void ReportLevel(string lv, LEVEL_STATE state)
	{
		switch(state)
		{
		    case LEVEL_STATE.START:
			    Umeng.GA.StartLevel (lv);
			    break;
		    case LEVEL_STATE.SUCCESS:
			    Umeng.GA.FinishLevel (lv);
			    break;
		    case LEVEL_STATE.FAIL:
			    Umeng.GA.FailLevel (lv);
			    break;
		    // States other than these three send nothing.
		    default:
			    break;
		}
	}
}
