/*
 * Copies the text of an input field, a text label or a given string into the system clipboard
 * through GUIUtility.systemCopyBuffer, and logs after each copy.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class CopyToClipBoard : MonoBehaviour
{
    public void CopyFormInput(TMP_InputField inp)
    {
        GUIUtility.systemCopyBuffer = inp.text;
        Debug.Log("Copied!");
    }

    public void CopyFromText(TMP_Text tx)
    {
        GUIUtility.systemCopyBuffer = tx.text;
        Debug.Log("Copied!");
    }

    public void CopyString(string st)
    {
        GUIUtility.systemCopyBuffer = st;
        Debug.Log("Copied!");
    }
}
