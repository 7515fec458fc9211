/*
 * A UI drop target that holds one monster display at a time. A DraggableItem dropped on it, or
 * passed to PlaceMonster directly, is snapped to the slot's anchored position and registered with
 * this slot as its owner. The slot remembers the item's MonsterDisplayBase and turns it to the
 * direction given by SetOwned. Start logs a message when SetOwned was not called before it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MonsterSlot : MonoBehaviour, IDropHandler
{
    RectTransform rectTransform;
    MonsterDisplayBase monsterDisplay;

    public MonsterDisplayBase MonsterDisplay
    {
        get
        {
            return monsterDisplay;
        }
    }

    bool isOwned = false;


    void Awake()
    {
        Init();
    }

    void Init()
    {
        // The RectTransform is fetched lazily, so PlaceMonster still works if it runs before Awake
        // has.
        if(rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }

    public void Start()
    {
        
        if(!isOwned)
        {
            Debug.Log("MonsterSlot " + name + " isn't owned by a MonsterSlotController!");
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            DraggableItem dItem = eventData.pointerDrag.GetComponent<DraggableItem>();

            if (dItem != null)
            {
                PlaceMonster(dItem);
            }
        }
    }

    bool faceRight = true;

    public void SetOwned(bool faceRight)
    {
        isOwned = true;
        this.faceRight = faceRight;
    }

    public void PlaceMonster(DraggableItem monster)
    {
        Init();
        Debug.Log("Placing Monster " + monster.MonsterDisplay.monsterName + " into monster slot " + gameObject.name);
        monster.FoundLocation();
        monster.SetPosition(rectTransform.anchoredPosition);
        
        // When the same display is dropped back, the item is only repositioned. Ownership and
        // facing are left as they were.
        if(monsterDisplay != null && monsterDisplay.GetInstanceID() == monster.MonsterDisplay.GetInstanceID())
        {
            return;
        }

        Debug.Log("Is the incoming monster display null? " + (monster.MonsterDisplay == null));
        monsterDisplay = monster.MonsterDisplay;
        monster.SetOwnerSlot(this);
        Debug.Log("Am I supposed to be facing right? " + faceRight);
        monster.MonsterDisplay.facingRight = faceRight;
        monster.MonsterDisplay.SetFacing();
    }

    public void ClearMonster()
    {
        Debug.Log("Clearing out the monster from " + gameObject.name);
        // Only the slot's reference is dropped. The dragged item and its display are not touched.
        monsterDisplay = null;
    }

    public void SetMonsterDisplay(MonsterDisplayBase monsterDisplayBase)
    {
        monsterDisplay = monsterDisplayBase;
    }


    
}
