// Stand-in for TextMeshPro's input field and text (a Unity UI part): their text, and the edit event that the
// host raises when a user has typed into a field.
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text
    {
        public string text = "";
    }

    public class TMP_InputField
    {
        public string text = "";
        public UnityEvent onEndEdit = new UnityEvent();
    }
}
