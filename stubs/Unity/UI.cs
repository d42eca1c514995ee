// Stand-in for the Unity engine's UI and event system: the components the scripts use, drawing nothing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// These UI components only hold values: nothing here draws them or handles input, unlike
    /// Unity's UI.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Outline : MonoBehaviour
    {
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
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
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
