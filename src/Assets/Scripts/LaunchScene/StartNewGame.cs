/*
 * Shows a save warning if a save exists; otherwise, or later from the warning through NewGame,
 * loads LaunchScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartNewGame : MonoBehaviour
{
    public GameObject saveWarning;

    public void CheckNewGame()
    {
        if (SaveManager.SaveExists())
        {
            saveWarning.SetActive(true);
        }
        else
        {
            NewGame();
        }
    }

    public void NewGame()
    {
        SceneManager.LoadScene("LaunchScene");
    }
}
