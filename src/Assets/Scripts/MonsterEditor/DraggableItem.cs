/*
 * Lets a UI element carrying a monster display be dragged by the pointer and returned to its
 * anchored start position unless a drop is accepted. Components are fetched lazily by Init, so
 * MonsterDisplay, SetPosition and FaceRight work even before Awake has run. It also remembers the
 * MonsterSlot that holds it and clears the old slot when a different slot takes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    RectTransform rectTransform;
    MonsterDisplayBase monsterDisplay;
    MonsterSlot ownerSlot;
    Vector2 startPosition;
    bool foundLocation = false;

    public MonsterDisplayBase MonsterDisplay
    {
        get
        {
            Init();
            return monsterDisplay;
        }
    }

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
            monsterDisplay = GetComponent<MonsterDisplayBase>();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        foundLocation = false;
        startPosition = rectTransform.anchoredPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        rectTransform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // foundLocation is reset at every drag start, so a drop target must call FoundLocation
        // before this runs for the element to stay where it was dropped.
        if (!foundLocation)
        {
            rectTransform.anchoredPosition = startPosition;
        }
    }

    public void FoundLocation()
    {
        foundLocation = true;
    }

    public void SetPosition(Vector2 anchoredPosition)
    {
        Init();
        rectTransform.anchoredPosition = anchoredPosition;
    }

    public void SetOwnerSlot(MonsterSlot slot)
    {
        if (ownerSlot != null && ownerSlot != slot)
        {
            ownerSlot.ClearMonster();
        }
        ownerSlot = slot;
    }

    public void FaceRight()
    {
        MonsterDisplay.facingRight = true;
        MonsterDisplay.SetFacing();
    }
}
