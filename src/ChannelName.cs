public class ChannelName {

	public ChannelName ()
	{
	}

	static public string FetchCurChannelName()
	{
		#if UNITY_IOS
		return "APP_STORE";
		#endif
		return "YING_YONG_BAO";
	}
}
