// Stand-in for the ScreenshotManager plug-in (the phone's photo album), not the real library: writes the screen as JPEG under persistentDataPath/<album>/.
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static IEnumerator Save(string fileName, string albumName, bool callback)
    {
        var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        texture.Apply();
        string dir = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, fileName + ".jpg");
        File.WriteAllBytes(path, texture.EncodeToJPG());
        Debug.Log(path);
        yield break;
    }
}
