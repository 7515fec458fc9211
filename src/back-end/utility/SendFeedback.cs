/*
 * Emails the feedback text through Email.SendDirectEmail, optionally attaching log.log from the
 * persistent data path, and switches the Sending, Success and Failure panels. On success it
 * deletes the log file and hides the form a second later.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SendFeedback : MonoBehaviour
{
    public Toggle attachLog;

    public TextMeshProUGUI message;

    public GameObject Sending;
    public GameObject Success;
    public GameObject Failure;

    public DebugLog debugLog;


    public void SendMessage()
    {
        Sending.SetActive(false);

        string attachment = null;

        Sending.SetActive(true);

        if (attachLog.isOn)
        {
            attachment = Path.Combine(Application.persistentDataPath, "log.log");
        }

        Email.SendDirectEmail(message.text, attachment);

        Email.OnMailFailure += Email_OnMailFailure;
        Email.OnMailSuccess += Email_OnMailSuccess;

    }
    private void Email_OnMailSuccess(object sender, System.EventArgs e)
    {
        Sending.SetActive(false);
        Success.SetActive(true);
        Debug.Log("Mail succeeded");

        debugLog.DeleteLogFile();

        // The one-second delay keeps the Success panel visible before CleanUp hides it along with
        // this object.
        Invoke("CleanUp", 1f);

    }

    private void Email_OnMailFailure(object sender, System.EventArgs e)
    {
        Debug.Log("Mail Failed");
        Sending.SetActive(false);
        Failure.SetActive(true);
    }

    void CleanUp()
    {
        Sending.SetActive(false);
        Success.SetActive(false);

        gameObject.SetActive(false);
    }
}
