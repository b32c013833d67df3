/*
 * Compares this device's unique identifier with an expected ID taken from the inspector, and on a
 * mismatch loads a warning scene instead of staying here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class Chacker : MonoBehaviour
{
    [SerializeField] string stInputDeviceID;
    /// <summary>
    /// Static, so an ID assigned in one scene stays set for later instances whose own inspector
    /// field is left empty.
    /// </summary>
    static string deviceID;
    [SerializeField] string stInputSceneWarning;
    static string stSceneWarning;

    string myDeviceID;
    void Start()
    {
        myDeviceID = SystemInfo.deviceUniqueIdentifier;
        #region null cek
        if(stInputDeviceID != string.Empty && stInputDeviceID != "" && stInputDeviceID != "null"){
                                deviceID = stInputDeviceID;

        }
        if(stInputSceneWarning != string.Empty && stInputSceneWarning != "" && stInputSceneWarning != null){
            stSceneWarning = stInputSceneWarning;
        }
        #endregion

        // Any difference, including no ID ever being assigned, loads stSceneWarning, or the scene
        // named "Warning" when that is empty.
        if(deviceID != myDeviceID){
            Debug.Log("Waduh ga cocok");
            SceneManager.LoadScene(!string.IsNullOrEmpty(stSceneWarning) ? stSceneWarning : "Warning");
        }

    }

    void Update()
    {

    } 
}
