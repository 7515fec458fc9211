/*
 * Fills the labels with one move's data and keeps its id in MoveID; the int overload looks the
 * move up in Database and passes it on.
 */
using UnityEngine;
using TMPro;

public class MoveDisplay : MonoBehaviour
{
    public TextMeshProUGUI element;
    public TextMeshProUGUI moveName;
    public TextMeshProUGUI basePower;
    public TextMeshProUGUI MP;
    public TextMeshProUGUI description;

    int moveID;
    public int MoveID
    {
        get
        {
            return moveID;
        }
    }

    public void Init(MoveBaseData moveBaseData)
    {
        moveID = moveBaseData.id;
        // The element name comes from a second Database lookup, using the move's element value.
        ElementBaseData elemData = Database.GetElementBaseData(moveBaseData.element);
        element.text = "[" + elemData.name + "]";
        moveName.text = moveBaseData.name;
        basePower.text = moveBaseData.damage.ToString();
        MP.text = moveBaseData.MP_cost.ToString();
        description.text = moveBaseData.description;
    }

    public void Init(int moveId)
    {
        Init(Database.GetMoveBaseData(moveId));
    }
}
