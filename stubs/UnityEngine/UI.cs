// Stand-in for the Unity engine: UI data holders (Text, Image, Slider, InputField, Canvas), the event-system pointer
// interfaces and RectTransformUtility. Nothing is drawn.
namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleLeft = 3,
        MiddleCenter = 4
    }

    public class Font : Object
    {
    }

    public class Canvas : Behaviour
    {
        public float planeDistance = 100f;
        public string sortingLayerName = "Default";
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // plain: the screen point less the rectangle's position
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;

        // kept within 0..1, as Unity's
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        /// <summary>
        /// Does nothing in this stub, while Unity resizes the RectTransform to the sprite's pixel
        /// size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field here, with no clamping to a range and no change event, unlike Unity's
        /// Slider.
        /// </summary>
        public float value;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
