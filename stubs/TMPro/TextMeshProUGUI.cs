// Stand-in for TextMesh Pro's UI text: the text it holds.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public void SetText(string sourceText) { text = sourceText; }
    }
}
