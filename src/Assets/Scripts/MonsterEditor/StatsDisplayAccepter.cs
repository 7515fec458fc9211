/*
 * When a dragged object is dropped on this one, it turns on statsDisplay and shows the monster of
 * that object's DraggableItem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StatsDisplayAccepter : MonoBehaviour, IDropHandler
{
    public StatsDisplay statsDisplay;

    public void OnDrop(PointerEventData eventData)
    {
        if(eventData.pointerDrag != null)
        {
            DraggableItem dItem = eventData.pointerDrag.GetComponent<DraggableItem>();

            statsDisplay.gameObject.SetActive(true);
            statsDisplay.Display(dItem.MonsterDisplay);
            
            
        }
    }

   
}
