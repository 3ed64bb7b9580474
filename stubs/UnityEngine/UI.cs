// Stands in for Unity's UI and event system: the members that the project and the example call.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public int fontSize;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public void OnSelect(BaseEventData eventData)
        {
        }
    }

    /// <summary>
    /// A click puts the field into edit mode until it loses the selection.
    /// </summary>
    public class InputField : Selectable, IPointerClickHandler
    {
        public bool isFocused { get; internal set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            isFocused = true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Sends no deselect or select events, unlike Unity; it only ends editing in a previously
        /// selected InputField when the selection moves elsewhere.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData eventData)
        {
            InputField inputField = currentSelectedGameObject?.GetComponent<InputField>();
            if (inputField != null && selected != currentSelectedGameObject)
            {
                inputField.isFocused = false;
            }
            currentSelectedGameObject = selected;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
