/*
 * Starts text and screenshot shares through ShareMob.Inst. For a screenshot, it deletes the old
 * file and requests a new capture. A coroutine on Core.Inst then polls every half second until the
 * file exists before opening the share list.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class ShareUtil {
	const string IMG_SHARE_SCREEN_SHOT = "sharescreenshot.png";

	public ShareUtil () {
	}

	static public void ShareWithText(string txtDec, string txtUrl)
	{
		ShareMob.Inst.ShareText (txtDec, txtUrl);
	}

	static public void ShareShareScreenshotWithText(string txtDec,  string url, DelegateDefine.VoidCallee callee)
	{
		// The poll watches this path, so it must be where the capture of the relative file name
		// below is written.
		var imgPath = Application.persistentDataPath + "/"+ IMG_SHARE_SCREEN_SHOT;
		if(File.Exists(imgPath))
		{
			// Deleted first so the poll cannot pick up a previous screenshot.
			File.Delete (imgPath);
		}

		Debug.Log ("DelayShare:" + imgPath);
		ScreenCapture.CaptureScreenshot (IMG_SHARE_SCREEN_SHOT);
		Core.Inst.StartCoroutine (DelayShare (imgPath, txtDec, url, callee));
	}
	
	static IEnumerator DelayShare(string screenShotPath, string text, string url, DelegateDefine.VoidCallee callee)
	{
		while(!File.Exists(screenShotPath))
		{
			yield return new WaitForSeconds (0.5f);
		}
		Debug.Log ("DelayShare");
		ShareMob.Inst.ShareWithImg (screenShotPath, text, url);
		// Replaces any earlier success callback on ShareMob.
		ShareMob.Inst.calleeSuccess = callee;
	}
}
