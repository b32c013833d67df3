/*
 * Installs a Windows program from a user-chosen ZIP: it checks that the archive holds an exe named
 * after namaAplikasi, extracts the archive into an ExtractedApp folder, and saves the exe's path
 * in PlayerPrefs. cekAppReady and LaunchSavedApp read that path, letting form gate its last step
 * and start the program. UnityEvents report a ZIP without the exe and a finished install.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;

using SFB;
using UnityEngine.Events;

public class zipper : MonoBehaviour
{
    public static zipper Ins;
    public string namaAplikasi;

    private string savedExeKey = "SavedExePath";
    private string targetExeName = "aplikasi.exe";
    public UnityEvent onFailedToOpen, onSuccesToInstall;

    void Awake()
    {
        Ins = this;
    }

    void Start()
    {
        // Set in Start, so a PickZip before Start checks for the default name; e.g. namaAplikasi
        // "Komodo" gives "Komodo.exe".
        targetExeName = namaAplikasi + ".exe";
    }

    /// <summary>
    /// Open file dialog → User selects a ZIP file.
    /// </summary>
    public void PickZip()
    { 

        var extensions = new[]
        {
            new ExtensionFilter("ZIP Files", "zip")
        };

        string[] paths = StandaloneFileBrowser.OpenFilePanel("Choose ZIP File", "", extensions, false);

        if (paths.Length > 0)
        {
            CheckZipBeforeInstall(paths[0]);
        }
    }

    /// <summary>
    /// Check if the ZIP contains the target exe before installing.
    /// </summary>
    private void CheckZipBeforeInstall(string zipPath)
    {
        bool hasApp = false;

        // Opening is not guarded, so an unreadable ZIP throws out of PickZip.
        using (ZipArchive archive = ZipFile.OpenRead(zipPath))
        {
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                // Entry.Name drops folder parts and both sides are lowercased, so "bin/KOMODO.exe"
                // matches "Komodo.exe" at any depth.
                if (entry.Name.ToLower() == targetExeName.ToLower())
                {
                    hasApp = true;
                    break;
                }
            }
        }

        if (!hasApp)
        {
            UnityEngine.Debug.LogError("ZIP does NOT contain " + targetExeName + "!");
            if(onFailedToOpen!=null)onFailedToOpen.Invoke();
            return;
        }

        UnityEngine.Debug.Log(targetExeName + " found! Extracting...");


        // ============================================================
        // Extract and finish installation
        // ============================================================

        InstallFromZip(zipPath);
    }

    /// <summary>
    /// Extract the ZIP and save the path of the target exe.
    /// </summary>
    private void InstallFromZip(string zipPath)
    {
        // The folder sits in the parent of Application.dataPath.
        string extractPath = Path.Combine(Directory.GetParent(Application.dataPath).FullName, "ExtractedApp");

        // An earlier extraction is removed first because ExtractToDirectory throws when a file
        // already exists.
        if (Directory.Exists(extractPath))
            Directory.Delete(extractPath, true);

        Directory.CreateDirectory(extractPath);

        ZipFile.ExtractToDirectory(zipPath, extractPath);

        UnityEngine.Debug.Log("Extracted to: " + extractPath);


        // find the target exe inside
        string exePath = FindSpecificExe(extractPath);

        if (exePath != null)
        {
            PlayerPrefs.SetString(savedExeKey, exePath);
            PlayerPrefs.Save();
            UnityEngine.Debug.Log("Saved EXE path: " + exePath);
            if(onSuccesToInstall!=null)onSuccesToInstall.Invoke();
        }
        else
        {
            // No event fires on this path.
            UnityEngine.Debug.LogError("Extraction finished but " + targetExeName + " not found!");
        }
    }

    private string FindSpecificExe(string folder)
    {
        // Searches every subfolder and returns the first match when several copies exist.
        string[] files = Directory.GetFiles(folder, targetExeName, SearchOption.AllDirectories);
        if (files.Length > 0) return files[0];
        return null;
    }

    public void LaunchSavedApp()
    {
        string exePath = PlayerPrefs.GetString(savedExeKey, "");

        // Also checks that the file still exists, since the extracted folder can be deleted after
        // the path was saved.
        if (string.IsNullOrEmpty(exePath) || !File.Exists(exePath))
        {
            UnityEngine.Debug.LogError("Saved EXE not found or missing!");
            return;
        }

        Process.Start(exePath);
    }

    public bool cekAppReady()
    {
        string exePath = PlayerPrefs.GetString(savedExeKey, "");
        // Same test as LaunchSavedApp, so true means a launch will find the file.
        return exePath != string.Empty && File.Exists(exePath);
    }
}
