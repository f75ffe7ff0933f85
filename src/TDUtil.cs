/*
 * Reports analytics to TalkingData GA. Init starts the session with the channel name and sets an
 * anonymous account keyed by the device id. The report methods then record the app start time, the
 * flaunt event, and level begin, completion or failure.
 */
using UnityEngine;
using System.Collections.Generic;

sealed class TDUtil
{
	static readonly TDUtil _inst;
	static TDUtil()
	{
		_inst = new TDUtil ();
	}

	private TDUtil() 
	{ 
		
	}

	public static TDUtil inst
	{ 
		get
		{ 
			return _inst; 
		} 
	}

	private TDGAAccount account;

	public void Init()
	{
		TalkingDataGA.OnStart ("YOUR_TALKINGDATA_APP_ID", ChannelName.FetchCurChannelName());
		account = TDGAAccount.SetAccount (TalkingDataGA.GetDeviceId ());
		account.SetAccountType (AccountType.ANONYMOUS);
	}

	public void ReportAppStartTime()
	{
		var ret = new Dictionary<string, object> ();
		// Seconds since startup, sent as text, for example "3.25".
		ret.Add ("startTimeInSec", Time.realtimeSinceStartup.ToString ());
		TalkingDataGA.OnEvent (AnalyticsType.EVT_APP_START, ret);
	}

	public void ReportFlaunt()
	{
		TalkingDataGA.OnEvent (AnalyticsType.EVT_FLAUNT, null);
	}

	public void ReportLevel(string lv, LEVEL_STATE state)
	{
		switch(state)
		{
		    case LEVEL_STATE.START:
			    TDGAMission.OnBegin (lv);
			    break;
		    case LEVEL_STATE.SUCCESS:
			    TDGAMission.OnCompleted (lv);
			    break;
		    case LEVEL_STATE.FAIL:
			    // A failure carries an empty reason; states other than these three are ignored.
			    TDGAMission.OnFailed (lv, string.Empty);
			    break;
		    default:
			    break;
		}
	}
}
