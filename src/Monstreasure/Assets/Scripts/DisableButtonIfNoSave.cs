/*
 * Makes the attached Button clickable at startup only when a save file already exists on disk.
 */
using UnityEngine;
using UnityEngine.UI;


public class DisableButtonIfNoSave : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Button>().interactable = SaveManager.SaveExists();
    }

    void Update()
    {
        
    }
}
