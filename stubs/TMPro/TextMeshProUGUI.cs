// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (Unity can't run here).
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }
}
