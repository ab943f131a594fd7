// Stand-in for the ShareSDK plug-in (cn.sharesdk.unity3d) and its MiniJSON, not the real library: shares send nothing, they print and answer through shareHandler.
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState { Success = 1, Fail = 2, Cancel = 3 }

    public enum ContentType { Image = 2 }

    public enum PlatformType { Facebook = 10, WeChat = 22, WeChatMoments = 23, QQ = 24 }

    public class ShareContent
    {
        internal string imagePath;

        public void SetShareType(int type)
        {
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
        public void ShareContent(PlatformType platform, ShareContent content)
        {
            string path = content.imagePath;
            Debug.Log("[share] " + platform + " " + path);
            var result = new Hashtable();
            bool ok = File.Exists(path);
            if (!ok)
            {
                result["msg"] = "image not found: " + path;
                result["stack"] = "ShareSDK.ShareContent";
            }
            shareHandler?.Invoke(++reqID, ok ? ResponseState.Success : ResponseState.Fail, platform, result);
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
