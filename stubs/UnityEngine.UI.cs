// Stand-in for UnityEngine.UI, Unity's UI components, with only the members that the scripts call.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        private const float k_lineHeight = 16;

        public string text = string.Empty;

        public float preferredHeight
        {
            // Unity measures the rendered text with its font; this stub counts lines at 16 units
            // each, so "a\nb" gives 32 and empty text gives 16.
            get { return text.Split('\n').Length * k_lineHeight; }
        }
    }

    public class Image : MonoBehaviour
    {
        /// <summary>
        /// This starts as transparent black, while Unity's Image starts white.
        /// </summary>
        public Color color;
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minWidth;
    }

    public class ScrollRect : MonoBehaviour
    {
        public float scrollSensitivity;
        public float horizontalNormalizedPosition;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }
}
