/*
 * Writes text to the fixed file DataAktivasi.komodo in a KomodokuData folder under
 * Application.dataPath, creating the folder first when it is absent.
 */
using System;
using System.IO;
using UnityEngine;

public class SaveFileInAndroid : MonoBehaviour
{
    public static SaveFileInAndroid ins;

    private string folderName = "KomodokuData";
    private string fileName = "DataAktivasi.komodo";

    void Awake() {ins = this;}

    public async void SaveKomodo(string content)
    {
        string targetFolder = Path.Combine(Application.dataPath, folderName);
        if (!Directory.Exists(targetFolder)) Directory.CreateDirectory(targetFolder);
        
        string targetPath = Path.Combine(targetFolder, fileName);
        
        try
        {
            // WriteAllText replaces any earlier content, so each save overwrites the previous one;
            // the folder creation above is outside this catch.
            File.WriteAllText(targetPath, content);
            Debug.Log("Saved at: " + targetPath);
        }
        catch (Exception e)
        {
            Debug.LogError("Save failed: " + e.Message);
        }
    }
}
