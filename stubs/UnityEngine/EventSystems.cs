// Stand-in for Unity's EventSystems: the pointer click a tap on a scene object delivers.
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
