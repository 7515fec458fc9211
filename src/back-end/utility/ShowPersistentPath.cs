/*
 * Shows where a file sits, e.g. filename "save" and extension "json" give
 * persistentDataPath/save.json, below a heading line.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class ShowPersistentPath : MonoBehaviour
{
    [SerializeField]
    string filename;

    [SerializeField]
    string extension;
    
    TextMeshProUGUI text;

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();

        text.text = "Location of " + filename + "\n" + Application.persistentDataPath+ "/" + filename + "." + extension;
    }

}
