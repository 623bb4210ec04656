// Stand-in for TextMesh Pro: a text that holds its string, size and colour.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize;
    }
}
