/*
 * Each button stands for one map key. Initialize stores the key, the label, the shared slot
 * controller and the sign. Activate either launches the World scene for that map or shows a sign
 * when the team is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class ExploreButton : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image newImage;
    private MonsterSlotController monsterSlotController;
    private GameObject sign;
    private TextMeshProUGUI signText;


    public string MapKey { get; set; }

    public void Initialize(string name, MonsterSlotController msc, GameObject sign, TextMeshProUGUI signText)
    {
        monsterSlotController = msc;
        MapKey = name;
        text.text = name;
        this.sign = sign;
        this.signText = signText;
        List<FogSaveInfo> fogRemains = SaveManager.GetFogInfo(name);
        // The new marker is hidden as soon as any saved fog info exists for this map.
        if (fogRemains.Count != 0)
        {
            newImage.gameObject.SetActive(false);
        }
    }

    public void Activate()
    {
        if (monsterSlotController.HasTeamMember())
        {
            // The key is written to PlayerPrefs before the scene change so it outlives this scene.
            PlayerPrefs.SetString("map_key", MapKey);
            monsterSlotController.SaveMonsters();
            SceneManager.LoadScene("World");
        }
        else
        {
            SignBaseData baseData = Database.GetSignBaseData(4);
            signText.text = baseData.text;
            sign.SetActive(true);
        }
    }

}
