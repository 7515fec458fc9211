/*
 * Shows one monster assembled from child MonsterDisplayPart objects, each showing one option whose
 * colors come from a shared MonsterColors. A fresh monster is randomized in Start. FromSave
 * instead rebuilds parts and colors from a MonsterSave and sets created, so Start leaves the
 * monster alone. Init returns early once parts is set, so repeated calls from Awake, FromSave and
 * Randomize gather components only once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class MonsterDisplayBase : MonoBehaviour, IDropHandler
{
    public bool facingRight = false;
    public int speciesID;
    public string monsterName;
    private MonsterDisplayPart[] parts;
    private RectTransform rectTransform;
    private MonsterAnimator monsterAnimator;
    private MonsterColors monsterColors = new MonsterColors();
    /// <summary>
    /// Set only by FromSave; while it is false, Start randomizes the monster.
    /// </summary>
    private bool created = false;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI nameText;

    [SerializeField]
    private MonsterStats monsterStats;
    public MonsterStats Stats
    {
        get
        {
            return monsterStats;
        }
    }

    /// <summary>
    /// The transforms that SetFacing rotates.
    /// </summary>
    public RectTransform[] stuffToFlip;

    void Awake()
    {
        Init();
    }
    public void Start()
    {
        if(!created)
        {
            Randomize();
        }
    }

    private void Init()
    {
        if(parts != null)
        {
            return;
        }

        parts = GetComponentsInChildren<MonsterDisplayPart>();
        rectTransform = GetComponent<RectTransform>();
        monsterAnimator = GetComponent<MonsterAnimator>();
        SetFacing();
    }

    /// <summary>
    /// A level of 0 leaves the text unchanged.
    /// </summary>
    private void Update()
    {
        if(Stats.level != 0)
        {
            levelText.text = Stats.level.ToString();
        }
    }

    /// <summary>
    /// Adds to the current MonsterColors rather than replacing it. Part i reads
    /// save.partIndexes[i], so the saved index order must match the order in which
    /// GetComponentsInChildren returns the parts.
    /// </summary>
    public void FromSave(MonsterSave save)
    {
        Init();

        monsterName = save.nickname;
        nameText.text = monsterName;

        gameObject.name = monsterName;

        speciesID = save.speciesID;

        foreach(int i in save.partIndexes)
        {
            monsterColors.AddPartIndex(i);
        }
        foreach(MonsterColorSave cS in save.monsterColors)
        {
            monsterColors.AddMonsterColor(cS.id, "FIX LATER", new Color(cS.r, cS.g, cS.b));
        }

        for(int i = 0; i < parts.Length; ++i)
        {
            parts[i].FromSave(save, i);
        }

        created = true;
    }

    /// <summary>
    /// Builds a new MonsterColors in two passes. First, each part picks an option and adds its
    /// colors. Only after every part has done so does the second pass set dependant colors, so a
    /// part can draw on colors added by parts after it. The shown name comes from the species base
    /// data, not from monsterName.
    /// </summary>
    public void Randomize()
    {
        Init();

        Debug.Log("Running Randomize!");

        monsterColors = new MonsterColors();
        for(int i = 0; i < parts.Length; ++i)
        {
            monsterColors = parts[i].Randomize(monsterColors);
        }

        for(int i = 0; i < parts.Length; ++i)
        {
            parts[i].SetDependantColors(monsterColors);
        }

        var monsterBase = Database.GetMonsterBaseData(speciesID);
        nameText.text = monsterBase.UpperName;
    }

    /// <summary>
    /// When facingRight is true, each listed transform is rotated 180 degrees about Y, mirroring
    /// it; otherwise the rotation is reset to 0.
    /// </summary>
    public void SetFacing()
    {
        float rot = facingRight ? 180 : 0;
        for(int i = 0; i < stuffToFlip.Length; ++i)
        {
            stuffToFlip[i].transform.eulerAngles = new Vector3(0, rot, 0);
        }
    }

    public void SetPosition(RectTransform target)
    {
        rectTransform.anchoredPosition = target.anchoredPosition;
    }

    /// <summary>
    /// Returns the live object that MonsterSave reads when saving.
    /// </summary>
    public MonsterColors GetMonsterColors()
    {
        return monsterColors;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if(eventData.pointerDrag != null)
        {
            bool isMove = eventData.pointerDrag.GetComponent<DraggableMove>() != null;
        }
    }

    public void ShowNameAndLevel(bool show)
    {
        levelText.gameObject.SetActive(show);
        nameText.gameObject.SetActive(show);
    }
}
