using UnityEngine;
using TMPro;
using System;

/// <summary>
/// Singleton-style runner: whichever instance last runs Awake becomes Ins.
/// </summary>
public class AndroidAppRunner : MonoBehaviour
{
    public static AndroidAppRunner Ins;
    
    [Tooltip("Masukkan Package Name di sini (contoh: com.instagram.android)")]
    public string appPackageName;

    void Awake()
    {
        Ins = this;

    }

    /// <summary>
    /// Checks appPackageName and logs the result. Off Android this is always false.
    /// </summary>
    public bool Checkinstall()
    {
        bool isInstalled = IsAppInstalled(appPackageName);
        Debug.Log($"Apakah {appPackageName} terinstall? {isInstalled}");
        return isInstalled;
    }

    public void LaunchSetApp()
    {
        LaunchApp(appPackageName);
    }

    /// <summary>
    /// Mengecek apakah aplikasi dengan package name tertentu terinstall di HP.
    /// </summary>
    public bool IsAppInstalled(string packageName)
    {
        // Fitur ini cuma bekerja di Android
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.LogWarning("IsAppInstalled is only supported on Android devices.");
            return false;
        }

        // getPackageInfo throws when the package is absent, so any exception is read as not
        // installed.
        try
        {
            // Every Java proxy sits in a using block so its JNI reference is released even when a
            // call throws.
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
        catch (Exception)
        {
            // Java Android akan otomatis melempar PackageManager.NameNotFoundException jika aplikasi tidak ada.
            // Di Unity, exception tersebut akan ditangkap sebagai System.Exception (atau turunannya).
            return false;
        }
    }

    /// <summary>
    /// Membuka aplikasi Android yang terinstall berdasarkan Package Name-nya.
    /// </summary>
    /// <param name="packageName">Package Name target (cth: com.whatsapp)</param>
    public void LaunchApp(string packageName)
    {
        // Fitur ini cuma bekerja di Android
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.LogWarning("LaunchApp is only supported on Android devices.");
            return;
        }

        // Failures from the Java calls are logged here and never reach the caller.
        try
        {
            // 1. Mendapatkan Current Activity Unity
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    // 2. Mendapatkan Intent Launch untuk aplikasi tersebut
                    using AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);

                    // getLaunchIntentForPackage returns null for a package that is missing or has
                    // no launcher activity. Only a log is written then.
                    if (launchIntent != null)
                    {
                        // 3. Memulai Activity (Membuka aplikasinya)
                        currentActivity.Call("startActivity", launchIntent);
                    }
                    else
                    {
                        Debug.LogError("Could not find launch intent for package: " + packageName + ". Is it installed?");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Error launching app " + packageName + ": " + e.Message);
        }
    }
}
