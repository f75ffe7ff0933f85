using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebTool
{
    /// <summary>
    /// Callbacks are keyed by URL; a second Get for the same URL adds its callbacks to the first
    /// one's, the first response calls them all, and the second finds none.
    /// </summary>
    static readonly Dictionary<string, Action<string>> _callBackList = new Dictionary<string, Action<string>>();
    static readonly Dictionary<string, Action<string>> _errorBackList = new Dictionary<string, Action<string>>();
    /// <summary>
    /// 发送GET请求，获取网站上的数据
    /// </summary>
    public static void Get(string _url, Action<string> callBack, Action<string> errorBack = null)
    {
        Action<string> earlier;
        _callBackList.TryGetValue(_url, out earlier);
        _callBackList[_url] = earlier + callBack;
        // A null errorBack leaves any earlier error callback for this URL in place.
        if (errorBack != null)
        {
            _errorBackList.TryGetValue(_url, out earlier);
            _errorBackList[_url] = earlier + errorBack;
        }       

        // Needs Core.Inst to exist, because the coroutine runs on its persistent object.
        Core.Inst.StartCoroutine(SendGet(_url));
    }

    static IEnumerator SendGet(string _url)
    {
        WWW getData = new WWW(_url);

        yield return getData;

        // On failure the error callback gets the error message, and the success callback is
        // dropped uncalled.
        if (getData.error != null && getData.error != string.Empty)
        {
            Debug.LogError("获取PHP数据失败： " + _url + "  " + getData.error);

            if (_callBackList.ContainsKey(_url))
            {
                _callBackList.Remove(_url);
            }
            if (_errorBackList.ContainsKey(_url))
            {
                var curDel = _errorBackList[_url];
                if (curDel != null)
                {
                    // Both entries are removed before the call, so the callback can start a new
                    // Get for the same URL without losing it.
                    _errorBackList.Remove(_url);
                    curDel(getData.error);
                }
            }
        }
        else
        {
            if (_callBackList.ContainsKey(_url))
            {
                var curDel = _callBackList[_url];
                if (curDel != null)
                {
                    _callBackList.Remove(_url);
                    curDel(getData.text);
                }
            }
            if (_errorBackList.ContainsKey(_url))
            {
                _errorBackList.Remove(_url);
            }
        }
        getData.Dispose();
    }

    static IEnumerator SendPost(string _url, WWWForm _wForm)
    {
        WWW postData = new WWW(_url, _wForm);

        yield return postData;

        if (postData.error != null)
        {
            Debug.Log(postData.error);
        }
        else
        {
            Debug.Log(postData.text);
        }
    }
}
