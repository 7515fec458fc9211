/*
 * Shows one move as a draggable battle card. SetMoveData loads the move and, if the monster can't
 * pay its MP cost, shows the warning image and disables the component, which makes Usable false.
 * Starting a drag hands the move to BattleCore, and ending the drag or re-enabling the card
 * returns it to where the drag began.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableMove : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject badImage;
    public TextMeshProUGUI moveName;
    public BattleCore battleCore;

    private MoveBaseData moveBaseData;
    private bool canAfford = false;
    private bool dragging = false;
    private Vector3 startPosition;

    public MoveBaseData MoveBaseData => moveBaseData;
    public bool Usable => enabled && canAfford;

    private void OnEnable()
    {
        //A card used on a monster is hidden before its drag ends.
        ReturnToStart();
    }

    public bool SetMoveData(int moveID, int monsterMP)
    {
        moveBaseData = Database.GetMoveBaseData(moveID);
        moveName.text = moveBaseData.name;

        // Equal MP is enough: 5 MP against a cost of 5 gives true.
        canAfford = monsterMP >= moveBaseData.MP_cost;
        badImage.SetActive(!canAfford);
        enabled = canAfford;

        return canAfford;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = transform.position;
        dragging = true;
        battleCore.SetMoveInfo(moveBaseData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ReturnToStart();
    }

    private void ReturnToStart()
    {
        // The guard keeps OnEnable from moving a card that is not mid-drag, whose startPosition
        // may be stale or never set.
        if (dragging)
        {
            transform.position = startPosition;
            dragging = false;
        }
    }
}
