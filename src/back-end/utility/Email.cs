/*
 * Mails a message with an optional file attachment over SMTP, using host, port, addresses and
 * subject parsed as JSON from the "email" text asset in Resources. The blocking send runs in a
 * Task.Run task, and its outcome is reported through the static OnMailSuccess or OnMailFailure
 * event with a null sender.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Threading.Tasks;
using UnityEngine;

public static class Email
{
    [Serializable]
    private class EmailSettings
    {
        public string host;
        public int port;
        public string from;
        public string to;
        public string subject;
    }

    public static event EventHandler OnMailSuccess;
    public static event EventHandler OnMailFailure;

    //Sends on another thread; the result comes back on the main thread after this returns.
    public static async void SendDirectEmail(string message, string attachment)
    {
        EmailSettings settings = JsonUtility.FromJson<EmailSettings>(Resources.Load<TextAsset>("email").ToString());
        try
        {
            await Task.Run(() => Send(settings, message, attachment));
            Debug.Log("Mailed the feedback to " + settings.to);
            OnMailSuccess?.Invoke(null, EventArgs.Empty);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Could not mail the feedback: " + e.Message);
            OnMailFailure?.Invoke(null, EventArgs.Empty);
        }
    }

    private static void Send(EmailSettings settings, string message, string attachment)
    {
        using (SmtpClient client = new SmtpClient(settings.host, settings.port))
        using (MailMessage mail = new MailMessage(settings.from, settings.to, settings.subject, message))
        {
            // A null or nonexistent attachment path is skipped and the mail is sent without an
            // attachment.
            if (attachment != null && File.Exists(attachment))
            {
                mail.Attachments.Add(new Attachment(attachment));
            }
            client.Send(mail);
        }
    }
}
