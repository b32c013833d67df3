using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using SFB;
using System.Diagnostics;

public class BrowsingApp : MonoBehaviour
{

    public string exe1Path;
    void Start()
    {
        // Restores the path picked in an earlier session. It is an empty string when nothing was
        // saved.
        exe1Path = PlayerPrefs.GetString("app1", "");
    }

    public void PickApp()
    {
        var extensions = new[]
        {
            new ExtensionFilter("Executable Files", "exe")
        };

        // Multiselect is off, so only the first path is ever used.
        string[] paths = StandaloneFileBrowser.OpenFilePanel("Choose an Application", "", extensions, false);

        if (paths.Length > 0)
        {
            string resultPath = paths[0];
            exe1Path = resultPath;
            // Stored under "app1" so Start restores it on the next launch.
            PlayerPrefs.SetString("app1", resultPath);
        }
        else
        {
            UnityEngine.Debug.Log("No file selected.");
        }
    }

    /// <summary>
    /// Same as the public overload, but for any given path.
    /// </summary>
    void LaunchApp(string exePath)
    {
        try
        {
            Process.Start(exePath);
            UnityEngine.Debug.Log("Launched: " + exePath);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("Launch failed: " + e.Message);
        }
    }

    /// <summary>
    /// An empty or invalid stored path makes Process.Start throw, and that is only logged.
    /// </summary>
    public void LaunchApp()
    {
        try
        {
            Process.Start(exe1Path);
            UnityEngine.Debug.Log("Launched: " + exe1Path);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("Launch failed: " + e.Message);
        }
    }

    /// <summary>
    /// Mengecek apakah aplikasi dengan package name tertentu terinstall di HP.
    /// </summary>
    public bool IsAppInstalled(string packageName)
    {
        // Fitur ini cuma bekerja di Android
        if (Application.platform != RuntimePlatform.Android)
        {
            UnityEngine.Debug.LogWarning("IsAppInstalled is only supported on Android devices.");
            return false;
        }

        // Any exception, including the one for a missing package, is read as not installed.
        try
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    // Request untuk mencari aplikasi
                    using AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);

                    // Jika cuplikan kode di atas tidak error (throw exception), artinya aplikasi terinstal!
                    return packageInfo != null;
                }
            }
        }
        catch (System.Exception)
        {
            // Java Android akan otomatis melempar PackageManager.NameNotFoundException jika aplikasi tidak ada.
            // Di Unity, exception tersebut akan ditangkap sebagai System.Exception (atau turunannya).
            return false;
        }
    }
}
