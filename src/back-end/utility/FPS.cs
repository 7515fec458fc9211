/*
 * Shows a frame-rate counter that refreshes once a second. Its on or off state is stored in
 * PlayerPrefs so the choice survives restarts, and startOn forces it on and saves that.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class FPS : MonoBehaviour
{
    TextMeshProUGUI text;

    public bool startOn = false;

    const string KEY = "fps_display";

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();

        if (startOn)
        {
            TurnOn();
        }
        else if (PlayerPrefs.HasKey(KEY) && PlayerPrefs.GetInt(KEY) == 1)
        {
            TurnOn();
        }
        else
        {
            TurnOff();
        }

        InvokeRepeating("DisplayFPS", 0, 1);
    }

    void DisplayFPS()
    {
        // Uses unscaled time so timeScale changes don't skew it. A 0.016 s frame gives 62, because
        // the cast truncates 62.5.
        int fps = (int)(1/Time.unscaledDeltaTime);

        text.text = fps.ToString();
    }

    public void TurnOn()
    {
        PlayerPrefs.SetInt(KEY, 1);
        text.gameObject.SetActive(true);
    }

    public void TurnOff()
    {
        PlayerPrefs.SetInt(KEY, 0);
        text.gameObject.SetActive(false);
    }

    public void Toggle()
    {
        if (PlayerPrefs.HasKey(KEY) && PlayerPrefs.GetInt(KEY) == 1)
        {
            TurnOff();
        }
        else
        {
            TurnOn();
        }
    }
}
