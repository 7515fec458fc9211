/*
 * On start, removes the return flag, the chosen map key and the captured names.
 */
using UnityEngine;

public class ClearPlayerPrefs : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.DeleteKey("returning_home");
        PlayerPrefs.DeleteKey("map_key");
        SaveManager.ClearCapturedMonsterNames();
    }
}
