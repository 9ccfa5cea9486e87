/*
 * Makes a UI card draggable. On begin it remembers its parent and moves up the hierarchy. It
 * follows the pointer only when draggable and not the computer's turn. On end it returns to
 * parentToreturn.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class draggble : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {

    [SerializeField] private int numcarte;
    [SerializeField] private string typecarte;
    public Transform parentToreturn = null;
    public bool isDraggable = true;
    public bool isSelectable = true;

    public int Numcarte { get { return this.numcarte; } }

    public string Typecarte { get { return this.typecarte; } }

    public bool IsDraggable { get { return isDraggable; } set { isDraggable = value; } }

    public bool IsSelectable { get { return isSelectable; } set { isSelectable = value; } }
    public void OnBeginDrag(PointerEventData pointer){
        parentToreturn = this.transform.parent;
        // Requires four ancestor levels above the card; with fewer, this chain throws.
        this.transform.parent = this.transform.parent.parent.parent.parent;
        // Lets raycasts pass through the card so the DropZone under the pointer gets OnDrop.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData pointer){
        if(isDraggable) {
            if(!singleton<GameManager>.Instance.IsComputerTurn) {
                this.transform.position = pointer.position;
            }
        }
    }

    public void OnEndDrag(PointerEventData pointer){
        // Still the original parent unless a DropZone's OnDrop changed it, which Unity runs before
        // OnEndDrag.
        this.transform.parent = parentToreturn;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
