/*
 * Sends the player exploring. The monsters are saved and SampleScene loads only when the monster
 * slot controller reports a team member; otherwise a warning is logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Explore : MonoBehaviour
{
    public MonsterSlotController monsterSlotController;

    public void GoExplore()
    {
        if (monsterSlotController.HasTeamMember())
        {
            monsterSlotController.SaveMonsters();
            SceneManager.LoadScene("SampleScene");
        }
        else
        {
            Debug.LogWarning("Hey, you don't have any monsters on your team!");
        }
    }
}
