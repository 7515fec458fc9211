/*
 * A draggable UI item that follows the pointer and always springs back to its start position on
 * release. It carries a settable DragID and a Used flag set by Use and cleared by ClearUse,
 * neither of which drag events change.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableSimple : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private bool used = false;
    private Vector3 startPosition;

    public int DragID { get; set; }
    public bool Used => used;

    public void Use()
    {
        used = true;
    }

    public void ClearUse()
    {
        used = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.position = startPosition;
    }
}
