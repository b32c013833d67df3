using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class tersalinAnim : MonoBehaviour
{
    public GameObject disableAtTheEnd;
    void Start()
    {
    }
    public void End()
    {
        // disableAtTheEnd must be assigned in the Inspector.
        disableAtTheEnd.SetActive(false);
    }
    void Update()
    {
        
    }
}
