/// <summary>
/// Forwards each analytics call to both the TalkingData and Umeng wrappers, so one call reports to
/// both services; Init starts both services and each report method passes its arguments unchanged
/// to both.
/// </summary>
public sealed class AnalyticsUtil
{
	static readonly AnalyticsUtil _inst;
	static AnalyticsUtil()
	{
		_inst = new AnalyticsUtil ();
	}

	AnalyticsUtil()
	{

	}

	public static AnalyticsUtil inst
	{
		get
		{
			return _inst;
		}
	}

	public void Init()
	{
		TDUtil.inst.Init ();
		UMengUtil.inst.Start ();
	}

	public void ReportAppStartTime()
	{
		TDUtil.inst.ReportAppStartTime ();
		UMengUtil.inst.ReportAppStartTime ();
	}

	public void ReportFlaunt()
	{
		TDUtil.inst.ReportFlaunt ();
		UMengUtil.inst.ReportFlaunt ();
	}

	public void ReportLevel(string lv, LEVEL_STATE state)
	{
		TDUtil.inst.ReportLevel (lv, state);
		UMengUtil.inst.ReportLevel (lv, state);
	}
}
