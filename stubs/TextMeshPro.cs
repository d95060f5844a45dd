// Stand-in for TextMeshPro (TMPro): a UI text component that holds the text it shows and its colour.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = new Color(1, 1, 1, 1);
    }
}
