// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): the pointer handler interfaces,
// PointerEventData and EventSystem (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>What a pointer event carries (the scripts read nothing from it).</summary>
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>The one event system of the scene; nothing is drawn, so no selection is kept.</summary>
    public class EventSystem
    {
        private static readonly EventSystem instance = new EventSystem();

        public static EventSystem current { get { return instance; } }

        public void SetSelectedGameObject(GameObject selected)
        {
        }
    }
}
