/*
 * Collects school, contact, address, teacher and invoice details, joins them with this device's ID
 * and type into a '>'-separated string, and encrypts it with encryptor2 using the invoice as key
 * to make an activation code. The shown panel in objStep is saved in PlayerPrefs under "step" and
 * the code under "endata", so both survive restarts. Step 2 is only reachable once zipper reports
 * an installed app.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;

public class form : MonoBehaviour
{

    /// <summary>
    /// Index of the panel in objStep now shown; ToStep may set it lower than the one requested.
    /// </summary>
    public int nStep;
    public TMP_InputField inputSekolah;
    public TMP_InputField inputWa;
    public TMP_InputField inputNoDevice;
    public TMP_InputField inputAddress;

    public TMP_InputField inputDeviceID;
    public TMP_InputField inputDeviceType;
    public TMP_InputField inputTeacher;
    public TMP_InputField inputInvice;
    string myDeviceID;

    public TMP_InputField inputActiveationCode;
    public GameObject[] objStep;

    public GameObject objPanelSalahFile;

    public Button btnSubmit;
    public TMP_Text txNamaSekolah;

    public string nomorWA;
    public string enData;


    public GameObject[] objEskWin;
    public GameObject[] objEskAnd;

    void setEnableObjEsklusif()
    {
        foreach (var item in objEskAnd)
        {
            item.SetActive(false);
        }
        foreach (var item in objEskWin)
        {
            item.SetActive(true);
        }
    }
    void Start()
    {
        {
            // This block runs unconditionally, so every launch treats the device as Windows.
            Debug.Log("Running on Windows!");
            inputDeviceType.text = "PC (Windows)";
            setEnableObjEsklusif();
        }
        Debug.Log("saved step (" + PlayerPrefs.HasKey("step") + ") = " + PlayerPrefs.GetInt("step"));

        myDeviceID = SystemInfo.deviceUniqueIdentifier;
        inputDeviceID.text = myDeviceID;

        // A saved 2 falls back to 1 inside ToStep when no app is installed.
        nStep = PlayerPrefs.GetInt("step", 0);
        ToStep(nStep);

        enData = PlayerPrefs.GetString("endata", string.Empty);
        inputActiveationCode.text = enData;
        // A stored code enables submit at once and skips cekAllfill, which would otherwise reset
        // the saved step to 0 when a field is blank.
        if (inputActiveationCode.text != string.Empty)
        {
            btnSubmit.interactable = true;
            return;
        }

        cekAllfill();

    }

    public void cekAllfill()
    {
        if (cekIsAllfill())
        {
            btnSubmit.interactable = true;
            return;
        }

        btnSubmit.interactable = false;
        PlayerPrefs.SetInt("step", 0);
        PlayerPrefs.Save();
        Debug.Log("saved step in cekfill = " + PlayerPrefs.GetInt("step"));
    }
    /// <summary>
    /// inputNoDevice, inputDeviceID and inputDeviceType are not part of this check.
    /// </summary>
    public bool cekIsAllfill()
    {
        return
        inputSekolah.text != string.Empty &&
         inputWa.text != string.Empty &&
          inputAddress.text != string.Empty &&
           inputTeacher.text != string.Empty &&
            inputInvice.text != string.Empty;
    }

    public void Submit()
    {
            // The field order must match adminSide.parseDecrypt: sekolah, wa, address, deviceID,
            // teacher, invoice, deviceType.
            string plainText = inputSekolah.text + ">" + inputWa.text + ">" + inputAddress.text + ">" + inputDeviceID.text + ">" + inputTeacher.text + ">" + inputInvice.text + ">" + inputDeviceType.text;

        if (cekIsAllfill())
        {
            enData = encryptor2.Encrypt(plainText, inputInvice.text);
            Debug.Log("hasil en = " + enData);
            inputActiveationCode.text = enData;
            PlayerPrefs.SetString("endata", enData);
        }

        // Step 1 is saved even when a field is blank and no new code was made.
        PlayerPrefs.SetInt("step", 1);
        PlayerPrefs.Save();
        Debug.Log("saved step (" + PlayerPrefs.HasKey("step") + ") = " + PlayerPrefs.GetInt("step"));
    }





    public void Submit2()
    {
            string plainText = inputSekolah.text + ">" + inputWa.text + ">" + inputAddress.text + ">" + inputDeviceID.text + ">" + inputTeacher.text + ">" + inputInvice.text + ">" + inputDeviceType.text;

        if (cekIsAllfill())
        {
            enData = encryptor2.Encrypt(plainText, inputInvice.text);

            // The appended "<" and invoice let adminSide.ambilKodeDariFile2 and baca2 recover the
            // key, since Base64 never contains '<'.
            enData = enData + "<" + inputInvice.text;

            
            Debug.Log("hasil en = " + enData);
            inputActiveationCode.text = enData;
            PlayerPrefs.SetString("endata", enData);
        }

        PlayerPrefs.SetInt("step", 1);
        PlayerPrefs.Save();
        Debug.Log("saved step (" + PlayerPrefs.HasKey("step") + ") = " + PlayerPrefs.GetInt("step"));
    }

    public void ToStep(int st)
    {
        int tmpToStep = st;

        // Deactivates each panel whose index differs from st and activates the one at tmpToStep;
        // e.g. st = 2 with no installed app activates objStep[1] and saves step 1, and an st out
        // of range deactivates every panel.
        for (int i = 0; i < objStep.Length; i++)
        {
            if (st == i)
            {
                //step 3 akan gagal jika game belum install
                if (st == 2 && !cekAppReady())
                {
                    tmpToStep = 1;
                    // SetInt without Save; the value persists on a later Save or when the app
                    // quits.
                    PlayerPrefs.SetInt("step",tmpToStep);
                }
                objStep[tmpToStep].SetActive(true);
            }
            else
            {
                objStep[i].SetActive(false);
            }
        }
        nStep = tmpToStep;
    }

    public void stepReady()
    {
        // Saving 2 first lets ToStep overwrite it with 1 when the app is missing.
        PlayerPrefs.SetInt("step", 2);
        ToStep(2);
    }

    public void LaunchGame()
    {
        zipper.Ins.LaunchSavedApp();
    }

    public bool cekAppReady()
    {
        // Relies on zipper.Ins, set in zipper's Awake, so a zipper must be in the scene.
        return zipper.Ins.cekAppReady();

    }

    public void cekAppAndroidWObjectFailed(GameObject objFailed)
    {
        if (cekAppReady())
        {
            ToStep(2);
            return;
        }
        objFailed.SetActive(true);
    }

    public void openLink(string ln)
    {
        Application.OpenURL(ln);
    }
    public void openWA()
    {
        string msg = "Berikut Kode aktivasi aplikasi Petualangan di Pulau Komodo :\n" + enData;
        // Escaping keeps newlines and the code's '+', '/' and '=' intact inside the text query
        // parameter of the chat link built from nomorWA.
        string url = "https://wa.me/" + nomorWA + "?text=" + UnityWebRequest.EscapeURL(msg);
        Debug.Log(url);
        Application.OpenURL(url);
    }

    public void saveCodeToFile()
    {
        // Saves the last code made or restored from PlayerPrefs, through a save dialog.
        SaveFileInFolder.ins.SaveFileToFolder(enData);
    }

    void Update()
    {

    }
}
