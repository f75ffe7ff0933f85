/*
 * Wraps the ShareSDK component on the same object to show the platform picker for a text share, or
 * for a screenshot share with custom content per platform. Awake makes the first instance Inst and
 * routes the SDK's results to OnShareResultHandler. calleeSuccess, set by callers such as
 * ShareUtil, runs only when a share succeeds.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

public class ShareMob : MonoBehaviour
{
	public static ShareMob Inst{private set; get;}

	public DelegateDefine.VoidCallee calleeSuccess;
	private ShareSDK ssdk;
	public void Awake()
	{
		// Later instances return early, leaving the first as Inst and their own ssdk unset.
		if (Inst != null)
			return;
		Inst = this;
		// Requires a ShareSDK component on this GameObject.
		ssdk = this.gameObject.GetComponent<ShareSDK>();
		ssdk.shareHandler = OnShareResultHandler;
		DontDestroyOnLoad(this.gameObject);
	}

	public void ShareText(string txtContent, string txtUrl)
	{
		//分享一个文本 参数1：分享文本 参数2：分享网址
		ShareContent content = new ShareContent();
		// The link is appended to the text and also set as the URL, so platforms that show only
		// text still carry it.
		content.SetText(txtContent + txtUrl);
		content.SetUrl(txtUrl);
		content.SetShareType(ContentType.Text);
		content.SetEnableClientShare(true);
		ssdk.ShowPlatformList(null, content, 100, 100);
	}

	public void ShareWithImg(string imgPath, string txtContent, string txtUrl)
	{
		//分享一张图片 参数1：分享文件路径 参数2：分享文本 参数3：分享网址
		ShareContent content = new ShareContent();
		content.SetImagePath(imgPath);
		content.SetText(txtContent + txtUrl);
		// Weibo, WeChat and WeChat Moments get their own content; other platforms use the image
		// and text set above.
		ShareContent sina = this.GenSinaWeiboContent(imgPath, txtContent, txtUrl);
		content.SetShareContentCustomize(PlatformType.SinaWeibo, sina);
		content.SetShareContentCustomize(PlatformType.WeChat, this.GenWeixinContent(imgPath, txtContent, txtUrl));
		content.SetShareContentCustomize(PlatformType.WeChatMoments, this.GenWeixinMomentsContent(imgPath, txtContent, txtUrl));
		content.SetEnableClientShare(true);
		ssdk.ShowPlatformList(null, content, 100, 100);
	}

	private ShareContent GenSinaWeiboContent(string imgPath, string txtContent, string txtUrl)
	{
		ShareContent content = new ShareContent();
		content.SetTitle(string.Empty);
		content.SetUrl(string.Empty);
		content.SetImageUrl(imgPath);
		content.SetText(txtContent + txtUrl);
		content.SetImagePath(imgPath);
		// Weibo posts as an image share, with the link only inside its text because its URL is
		// left empty.
		content.SetShareType(ContentType.Image);
		content.SetObjectID("YOUR_WEIBO_OBJECT_ID");
		return content;
	}

	private ShareContent GenWeixinContent(string imgPath, string txtContent, string txtUrl)
	{
		ShareContent content = new ShareContent();
		content.SetText(txtContent);
		content.SetImageUrl(imgPath);
		content.SetTitle(string.Empty);
		content.SetUrl(txtUrl);
		// WeChat shares as a webpage pointing at txtUrl, with an empty title.
		content.SetShareType(ContentType.Webpage);
		return content;
	}

	private ShareContent GenWeixinMomentsContent(string imgPath, string txtContent, string txtUrl)
	{
		ShareContent content = new ShareContent();
		content.SetText(txtContent);
		content.SetImageUrl(imgPath);
		// Unlike WeChat, Moments uses the share text as the title as well.
		content.SetTitle(txtContent);
		content.SetUrl(txtUrl);
		content.SetShareType(ContentType.Webpage);
		return content;
	}

	/// <summary>
	/// Success logs the result as JSON and runs calleeSuccess if set; it is not cleared afterward,
	/// so it runs again on a later success unless replaced. Fail logs the result's stack and msg
	/// entries, and cancel only logs.
	/// </summary>
	void OnShareResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			print ("share successfully - share result :");
			print (MiniJSON.jsonEncode(result));
			if (calleeSuccess != null)
				calleeSuccess ();
		}
		else if (state == ResponseState.Fail)
		{
			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("cancel !");
		}
	}
}
