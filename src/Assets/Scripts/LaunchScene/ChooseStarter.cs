/*
 * Lets the player pick one of two starter monsters, builds its stats and shows a capture prompt.
 * On confirmation it writes a new save holding that monster in the first slot, then loads the Home
 * scene. Select must run before Confirm, because Confirm fills in the monsterSave that Select
 * creates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ChooseStarter : MonoBehaviour
{
    public MonsterDisplayBase a;
    public MonsterDisplayBase b;
    public TMP_InputField monsterName;
    public CapturedMonsterPrompt capturedMonsterPrompt;
    private MonsterDisplayBase selected;
    private MonsterSave monsterSave; 

    void Awake()
    {
        // Awake only logs whether a save exists and changes nothing else.
        if (SaveManager.SaveExists())
        {
            Debug.Log("The Save Exists");
            return;
        }
        else
        {
            Debug.Log("The Save No Exists");
        }
    }

    public void SelectA()
    {
        Select(a);
    }

    public void SelectB()
    {
        Select(b);
    }

    private void Select(MonsterDisplayBase monster)
    {
        selected = monster;
        selected.Stats.BuildStats(selected.speciesID, 2, 0);
        monsterSave = new MonsterSave(selected, selected.Stats, "");
        capturedMonsterPrompt.Display(monsterSave);
        capturedMonsterPrompt.gameObject.SetActive(true);
    }

    public void Confirm(string nickname)
    {
        // The nickname is set here because Select created the save with an empty one.
        monsterSave.nickname = nickname;
        SaveData saveData = new SaveData();
        saveData.monsters[0] = monsterSave;
        SaveManager.SetSaveData(saveData);
        SaveManager.Save();        
        SceneManager.LoadScene("Home");
    }
}
