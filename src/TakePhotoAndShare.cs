/*
 * Captures the screen to ARCard.jpg in persistent storage, shows it in a preview panel, and shares
 * that file through ShareSDK to WeChat, WeChat Moments or Facebook. Capture and sharing meet only
 * through the file path, so a share sends whatever photo was written last. Start registers the SDK
 * result callbacks. The share callback closes the preview whether sharing succeeds, fails or is
 * cancelled.
 */
using cn.sharesdk.unity3d;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TakePhotoAndShare : MonoBehaviour
{
    public ShareSDK ssdk;
    //拍照上传
    public GameObject btn_TakePhoto;
    public GameObject btn_Share;
    public GameObject Btn_ReSet;
   
    public RawImage photo_Image;
    public GameObject takePhotoAndShare;
    /// <summary>
    /// Shared by the capture and every share handler; each capture overwrites the previous photo.
    /// </summary>
    private string fileName = "ARCard.jpg";

   
  

    //截图上传
    public GameObject btns; //按钮


    //分享按钮
    public GameObject mWechat;
    public GameObject mWechatMonet;
    public GameObject mFaceBook;
  

    public void Start()
    {
        EventTriggerListener.Get(mWechat).onClick = Click_Btn_mWechat;
        EventTriggerListener.Get(mWechatMonet).onClick = Click_mWechatMonet;
        EventTriggerListener.Get(mFaceBook).onClick = Click_Btn_mFaceBook;

        EventTriggerListener.Get(btn_TakePhoto).onClick = Click_Btn_TakePhoto;
        EventTriggerListener.Get(Btn_ReSet).onClick = Click_Btn_ReSet;

            // Replaces the inspector value with the ShareSDK on this same object, which the
            // handler assignments below depend on.
            ssdk = gameObject.GetComponent<ShareSDK>();

        ssdk.authHandler = OnAuthResultHandler;
        ssdk.shareHandler = OnShareResultHandler;
        ssdk.showUserHandler = OnGetUserInfoResultHandler;
        ssdk.getFriendsHandler = OnGetFriendsResultHandler;
        ssdk.followFriendHandler = OnFollowFriendResultHandler;
    }

    void Update()
    {

    }



    #region 保存图片
    void Click_Btn_TakePhoto(GameObject button)
    {
        StartCoroutine(ShareAndCapture());
    }

    IEnumerator ShareAndCapture()
    {
        yield return StartCoroutine(getTexture());
    }

    IEnumerator getTexture()
    {
        // Frees unreferenced assets before allocating a full-screen texture.
        Resources.UnloadUnusedAssets();   //释放资源

        // Buttons are hidden before the frame ends so they are absent from the captured pixels,
        // and they are shown again right after ReadPixels.
        btns.SetActive(false);  //隐藏按钮文本,

        // ReadPixels needs the finished frame, which waiting for end of frame provides.
        yield return new WaitForEndOfFrame();

        // Started without being awaited, so it runs alongside the in-memory capture below.
        StartCoroutine(ScreenshotManager.Save("ARBlocks", "ARBlocks", true));

        // RGB24 drops alpha, and the size follows the screen, e.g. 1080×1920 on a portrait phone.
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);

        t.Apply();

        btns.SetActive(true);   

        // Encoding comes before Compress, so the saved JPG is made from the uncompressed pixels.
        byte[] bt = t.EncodeToJPG();

        File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, bt);

        // Compression only shrinks the in-memory preview texture.
        t.Compress(true);

        photo_Image.texture = t;

        // Opens the preview; Reset or any share result closes it.
        takePhotoAndShare.SetActive(true);


    }

    #endregion

    #region 弹出平台界面 分享
    void Click_Btn_Share(GameObject button)
    {
        ShowShareMenu();
    }

    void ShowShareMenu()
    {
       
    }
    public void HideShareMenu()
    {
        takePhotoAndShare.SetActive(false);
    }
    void Click_Btn_ReSet(GameObject button)
    {
        takePhotoAndShare.SetActive(false);
    }


    void Click_Btn_mWechat(GameObject o)
    {
        ShareContent shareContent = new ShareContent();
        // Each share handler builds the same image-type content from the saved file and differs
        // only in the platform type.
        shareContent.SetShareType((int)ContentType.Image);
        shareContent.SetImagePath(Application.persistentDataPath + "/" + fileName);
        ssdk.ShareContent(PlatformType.WeChat, shareContent);
    }

    void Click_mWechatMonet(GameObject o)
    {
        ShareContent shareContent = new ShareContent();
        shareContent.SetShareType((int)ContentType.Image);
        shareContent.SetImagePath(Application.persistentDataPath + "/" + fileName);
        ssdk.ShareContent(PlatformType.WeChatMoments, shareContent);
    }


    void Click_Btn_mQQ(GameObject o)
    {
        ShareContent shareContent = new ShareContent();
        shareContent.SetShareType((int)ContentType.Image);
        shareContent.SetImagePath(Application.persistentDataPath + "/" + fileName);
        ssdk.ShareContent(PlatformType.QQ, shareContent);
    }

    void Click_Btn_mFaceBook(GameObject o)
    {
        ShareContent shareContent = new ShareContent();
        shareContent.SetShareType((int)ContentType.Image);
        shareContent.SetImagePath(Application.persistentDataPath + "/" + fileName);
        ssdk.ShareContent(PlatformType.Facebook, shareContent);
    }
    #endregion


    #region 平台回调

    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Failure results carry "stack" and "msg" entries, which are printed.
        if (state == ResponseState.Success) { print("authorize success !" + "Platform :" + type); }
        else if (state == ResponseState.Fail) { print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]); }
        else if (state == ResponseState.Cancel) { print("cancel !"); }
    }

    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
            print("Get userInfo success !" + "Platform :" + type);
        }
        else if (state == ResponseState.Fail) { print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]); }
        else if (state == ResponseState.Cancel) { print("cancel !"); }
    }

    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("share successfully - share result :");
            print(MiniJSON.jsonEncode(result));

            // The preview closes on success, failure and cancel alike.
            takePhotoAndShare.SetActive(false);
            HideShareMenu();
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);

            takePhotoAndShare.SetActive(false);
            HideShareMenu();
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");

            takePhotoAndShare.SetActive(false);
            HideShareMenu();
        }

    }

    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get friend list result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success) { print("Follow friend successfully !"); }
        else if (state == ResponseState.Fail) { print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]); }
        else if (state == ResponseState.Cancel) { print("cancel !"); }
    }

    #endregion
}
