// Stand-in for UnityEngine.EventSystems: the pointer-down handler that EngineHost.Click calls, no raycasting.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }
}
