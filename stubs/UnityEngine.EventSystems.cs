// Stand-in for Unity's event system, which is not rebuilt here: the drag handlers, and the host's drag of one
// object onto another.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerDrag;
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public interface IDropHandler { void OnDrop(PointerEventData eventData); }

    public static class EventSystem
    {
        // calls the handlers in Unity's order, the pointer at the target's position
        public static void Drag(GameObject dragged, GameObject target)
        {
            PointerEventData pointer = new PointerEventData { pointerDrag = dragged, position = target.transform.position };
            foreach (IBeginDragHandler handler in dragged.components.OfType<IBeginDragHandler>().ToList())
            {
                handler.OnBeginDrag(pointer);
            }
            foreach (IDragHandler handler in dragged.components.OfType<IDragHandler>().ToList())
            {
                handler.OnDrag(pointer);
            }
            foreach (IDropHandler handler in target.components.OfType<IDropHandler>().ToList())
            {
                handler.OnDrop(pointer);
            }
            foreach (IEndDragHandler handler in dragged.components.OfType<IEndDragHandler>().ToList())
            {
                handler.OnEndDrag(pointer);
            }
        }
    }
}
