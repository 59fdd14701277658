// Stand-in for Unity's UI (UnityEngine.UI) and TextMesh Pro (TMPro), not those packages: each
// keeps its colour or text, and a change is one line of the stand-in renderer.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        Color c = new(1, 1, 1);
        public Color color { get => c; set => Engine.Set(ref c, value, name, "colour"); }
    }

    public class Image : Graphic { }

    public class RawImage : Graphic { }

    public class Button : Component { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        string t;
        public string text { get => t; set => UnityEngine.Engine.Set(ref t, value, name, "text"); }
    }
}
