// Stand-in for the ShareSDK Unity plug-in: ShowPlatformList prints what each platform would get
// and answers shareHandler on the next frame. Nothing leaves this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ContentType
    {
        Text,
        Image,
        Webpage
    }

    public enum PlatformType
    {
        SinaWeibo,
        WeChat,
        WeChatMoments
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel
    }

    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return JsonSerializer.Serialize(json);
        }
    }

    /// <summary>Keeps what its setters get.</summary>
    public class ShareContent
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        internal readonly Dictionary<PlatformType, ShareContent> custom = new Dictionary<PlatformType, ShareContent>();

        public void SetText(string text) { fields["text"] = text; }
        public void SetTitle(string title) { fields["title"] = title; }
        public void SetUrl(string url) { fields["url"] = url; }
        public void SetImagePath(string path) { fields["imagePath"] = path; }
        public void SetImageUrl(string url) { fields["imageUrl"] = url; }
        public void SetObjectID(string id) { fields["objectID"] = id; }
        public void SetShareType(ContentType type) { fields["type"] = type; }
        public void SetEnableClientShare(bool enable) { fields["clientShare"] = enable; }

        public void SetShareContentCustomize(PlatformType platform, ShareContent content)
        {
            custom[platform] = content;
        }

        internal IEnumerable<ShareContent> All { get { return new[] { this }.Concat(custom.Values); } }

        public override string ToString()
        {
            return string.Join(", ", fields.Select(f => f.Key + "=" + f.Value));
        }
    }

    public class ShareSDK : MonoBehaviour
    {
        public Action<int, ResponseState, PlatformType, Hashtable> shareHandler;
        int reqID;

        /// <summary>Success when the content has text and every image path names an existing file, else Fail.</summary>
        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            Console.WriteLine("share: " + content);
            foreach (var c in content.custom)
                Console.WriteLine("share to " + c.Key + ": " + c.Value);
            var id = ++reqID;
            var missing = content.All.Select(c => c.fields.GetValueOrDefault("imagePath") as string)
                .FirstOrDefault(p => p != null && !File.Exists(p));
            var text = content.fields.GetValueOrDefault("text") as string;
            var result = new Hashtable();
            var state = ResponseState.Success;
            if (string.IsNullOrEmpty(text) || missing != null)
            {
                state = ResponseState.Fail;
                result["msg"] = string.IsNullOrEmpty(text) ? "no text" : "no image at " + missing;
            }
            // No menu appears. The answer names the first customised platform, or the enum's first
            // value when there is none, whereas ShareSDK reports the platform the user picks.
            var platform = content.custom.Keys.FirstOrDefault();
            PlayerLoop.NextFrame(() => shareHandler(id, state, platform, result));
        }
    }
}
