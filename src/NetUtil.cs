/*
 * Returns true unless the device reports no network reachability.
 */
using UnityEngine;

public class NetUtil
{
	public NetUtil ()
	{
	}

	static public bool NetAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
