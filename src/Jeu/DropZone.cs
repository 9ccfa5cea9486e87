/*
 * Becomes the new home of a dropped draggble: if that card is draggable, OnDrop makes this
 * transform the parent OnEndDrag restores.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IDropHandler{

    public void OnDrop(PointerEventData pointer){
        draggble drag = pointer.pointerDrag.GetComponent<draggble>();

        if(drag != null && drag.isDraggable)
        {
            drag.parentToreturn = this.transform;
        }
    }
}
