// Stand-in for Unity's UI components: only the members the game's scripts call.
namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }

    public class Image : Component {
        public Sprite sprite;
    }

    public class Button : Component {
        /// <summary>The Image on the button's object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }
}
