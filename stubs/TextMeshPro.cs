// Stand-in for TextMesh Pro's text label: only its text. At the end of each frame a label whose text
// has changed is written out as a line, "object: text".
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
        string shown;

        internal void Show()
        {
            if (text != shown) UnityEngine.Debug.Log(gameObject.name + ": " + text?.Replace("\n", " "));
            shown = text;
        }
    }
}
