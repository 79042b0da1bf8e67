// Stand-in for Unity's UI components (UnityEngine.UI) and for TextPic of the UI extensions: the
// fields the scripts read and write, nothing drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Button : Behaviour { }

    public class ScrollRect : Behaviour { }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>A Text with links: tapping one raises onHrefClick with the link's name.</summary>
    public class TextPic : Text
    {
        public UnityEvent<string> onHrefClick = new UnityEvent<string>();
    }
}
