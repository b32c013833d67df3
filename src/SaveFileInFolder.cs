/*
 * Shows a save dialog with the default name dataActivasi and writes the given text to the chosen
 * path, forcing a .komodo extension.
 */
using System;
using System.IO;
using UnityEngine;
using SFB;

public class SaveFileInFolder : MonoBehaviour
{
    public static SaveFileInFolder ins;

    void Awake() {ins = this;}

    public void SaveFileToFolder(string content)
    {
        var extensions = new[]
        {
            new ExtensionFilter("Komodo File", "komodo"),
            new ExtensionFilter("All Files", "*")
        };

        string path = StandaloneFileBrowser.SaveFilePanel("Save Komodo File", "", "dataActivasi", extensions);
        
        // An empty path means the dialog was cancelled, and nothing is written.
        if (!string.IsNullOrEmpty(path))
        {
            // Pastikan ekstensi benar
            if (!path.ToLower().EndsWith(".komodo"))
                path += ".komodo";

            // The extension check lowercases first, so "a.KOMODO" is kept while "dataActivasi"
            // becomes "dataActivasi.komodo"; the write has no try, so I/O errors reach the caller.
            File.WriteAllText(path, content);
            Debug.Log("Saved (Windows) at: " + path);
        }
        else
        {
            Debug.Log("User canceled save dialog.");
        }
    }
}
