// Stand-in for Unity UI and TextMesh Pro: the fields that src/ sets. UnityEngine.U2D is only named by src/.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Stand-in only: a namespace with no type is not exported.</summary>
    static class Placeholder { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
