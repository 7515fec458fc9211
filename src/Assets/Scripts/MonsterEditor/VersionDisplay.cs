/*
 * At Start, sets this object's own text to "Version " followed by Application.version.
 */
using UnityEngine;
using TMPro;

public class VersionDisplay : MonoBehaviour
{
    TextMeshProUGUI display;

    void Start()
    {
        display = GetComponent<TextMeshProUGUI>();
        display.text = "Version " + Application.version;
    }
}
