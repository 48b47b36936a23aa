// Stand-in for the TextMesh Pro package: a text that keeps its string and colour, and an input
// field with its end-of-edit event. Nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
