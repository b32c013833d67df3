/*
 * Decrypts an activation code made by form with encryptor2, using the invoice number as key, shows
 * its seven fields, and posts the data to apiURL. Code and key come from a file or from the input
 * fields, either as two separate fields or as one "code<invoice" string. submitKeWeb decrypts
 * again but reads device ID, device type and invoice from the displayed fields, so baca or baca2
 * should fill them first.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class adminSide : MonoBehaviour
{
    [Header("Config")]
    public string apiURL = "https://activation.example/api/submit-customer.php";

    [Header("Activation Input")]
    public TMP_InputField inputActiveationCode; 
      /// <summary>
      /// Holds the invoice number that baca and submitKeWeb pass to encryptor2 as the key.
      /// </summary>
      public TMP_InputField inputInvoice2; 

    [Header("Decrypted Data")]
    public TMP_InputField inputSekolah;
    public TMP_InputField inputWa;
    public TMP_InputField inputAddress;
    public TMP_InputField inputDeviceID;
    public TMP_InputField inputTeacher;
    public TMP_InputField inputInvice;
    public TMP_InputField inputDeviceType;

    public void ambilKodeDariFile()
    {
        FileReader.ins.PickAndReadFile(data =>
        {
            inputActiveationCode.text = data;

            
        });
    }

    public void ambilKodeDariFile2()
    {
        FileReader.ins.PickAndReadFile(data =>
        {
            // Base64 text never contains '<', so the first '<' separates code from invoice;
            // anything after a second '<' is dropped.
            string[] splits = data.Split('<');
            // A file with no '<' leaves both fields unchanged.
            if(splits.Length < 2) return;

            inputActiveationCode.text =splits[0];
            inputInvoice2.text =splits[1];

            
        });
    }

    public void baca()
    {
        string hasilDec  = encryptor2.Decrypt(inputActiveationCode.text,inputInvoice2.text);
        parseDecrypt(hasilDec);
    }

    public void baca2()
    {
        string[] splits = inputActiveationCode.text.Split('<');
        if(splits.Length < 2){
            return;
        }

        string hasilDec = encryptor2.Decrypt(splits[0], splits[1]);
        parseDecrypt(hasilDec);
    }

    void parseDecrypt(string dec)
    {
        // form joins the fields with '>', so "S>W>A>D>T>I>P" splits into seven parts in the order
        // below; with fewer parts every field is left unchanged.
        string[] splits = dec.Split('>');
        if (splits.Length < 7)
        {
            Debug.LogError("FORMAT DATA SALAH");
            return;
        }

        // INDEX:
        // 0 = sekolah
        // 1 = wa
        // 2 = address
        // 3 = deviceID
        // 4 = teacher
        // 5 = invoice
        // 6 = deviceType

        inputSekolah.text = splits[0];
        inputWa.text = splits[1];
        inputAddress.text = splits[2];
        inputDeviceID.text = splits[3];
        inputTeacher.text = splits[4];
        inputInvice.text = splits[5];
        inputDeviceType.text = splits[6];
    }

    // =========================
    // SUBMIT DATA
    // =========================
    public void submitKeWeb()
    {
        string hasilDec = encryptor2.Decrypt(inputActiveationCode.text, inputInvoice2.text);
        StartCoroutine(kirimKeServer(hasilDec));
    }

    /// <summary>
    /// Posts the decrypted text plus values read from the input fields; platform and app_version
    /// describe the app running this code, not the device in the code.
    /// </summary>
    IEnumerator kirimKeServer(string decryptedData)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", decryptedData);
        form.AddField("device_id", inputDeviceID.text);
        form.AddField("device_type", inputDeviceType.text);
        form.AddField("invoice", inputInvice.text);
        form.AddField("platform", Application.platform.ToString());
        form.AddField("app_version", Application.version);

        UnityWebRequest www = UnityWebRequest.Post(apiURL, form);
        yield return www.SendWebRequest();

        // 409 is tested before result because Unity reports an HTTP error status as a failed
        // result, which would otherwise land in the generic error branch.
        if (www.responseCode == 409)
        {
            Debug.LogWarning("DATA SUDAH TERDAFTAR (DEVICE / INVOICE DOBEL)");
        }
        else if (www.result == UnityWebRequest.Result.Success)
        {
            Debug.Log("DATA BERHASIL DIKIRIM KE SERVER");
        }
        else
        {
            Debug.LogError("ERROR KIRIM DATA: " + www.error);
        }
    }
}
