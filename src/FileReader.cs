/*
 * Lets the user pick one file, with the .komodo filter listed first, reads its whole text and
 * hands it to a caller's callback; adminSide uses this to load activation codes.
 */
using UnityEngine;
using SFB;
using System;
using System.IO;

public class FileReader : MonoBehaviour
{
    public static FileReader ins;
    void Awake() {ins = this;}

    // ============================
    // PICK + READ FILE
    // ============================
    public void PickAndReadFile(Action<string> cb)
    {
        var extensions = new[]
        {
            new ExtensionFilter("Komodo File", "komodo"),
            new ExtensionFilter("All Files", "*")
        };

        string[] paths = StandaloneFileBrowser.OpenFilePanel("Open Komodo File", "", extensions, false);

        // A cancelled dialog or an empty path skips the read, so the callback is not invoked at
        // all.
        if (paths.Length > 0 && !string.IsNullOrEmpty(paths[0]))
        {
            string path = paths[0];
            try
            {
                string content = File.ReadAllText(path);
                // The callback runs inside the try, so an exception it throws is also logged as a
                // read error.
                if(cb != null) cb.Invoke(content);
                Debug.Log("Komodo content: " + content);
            }
            catch (Exception e)
            {
                Debug.LogError("Error reading file: " + e.Message);
            }
        }
        else
        {
            Debug.Log("No file selected.");
        }
    }
}
