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

            statsDisplay.Display(dItem.MonsterDisplay);
            statsDisplay.gameObject.SetActive(true);
            
            
        }
    }

   
}
