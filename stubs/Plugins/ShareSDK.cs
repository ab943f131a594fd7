// Stand-in for the ShareSDK plug-in (cn.sharesdk.unity3d) and its MiniJSON, not the real library: shares send nothing, they print and answer through shareHandler.
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }

    public enum ContentType { Auto = 0, Text = 1, Image = 2, Webpage = 4 }

    public enum PlatformType { Facebook = 10, WeChat = 22, WeChatMoments = 23, QQ = 24 }

    public class ShareContent
    {
        internal int shareType;
        internal string imagePath;

        public void SetShareType(int type)
        {
            shareType = type;
        }

        public void SetImagePath(string path)
        {
            imagePath = path;
        }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        static int reqID;

        // Sends nothing: Success when the image file exists, else Fail with "msg" and "stack".
        public int ShareContent(PlatformType platform, ShareContent content)
        {
            int id = ++reqID;
            string path = content.imagePath;
            Debug.Log("[share] " + platform + " " + path);
            var result = new Hashtable();
            bool ok = !string.IsNullOrEmpty(path) && File.Exists(path);
            if (!ok)
            {
                result["msg"] = "image not found: " + path;
                result["stack"] = "ShareSDK.ShareContent";
            }
            shareHandler?.Invoke(id, ok ? ResponseState.Success : ResponseState.Fail, platform, result);
            return id;
        }
    }

    public class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return JsonMapper.ToJson(json);
        }
    }
}
