// Stand-in for the Unity UI package's Text and Image (UnityEngine.UI): nothing is drawn, the text
// and colour are kept.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Color color;
    }
}
