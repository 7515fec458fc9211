/*
 * Captures every Unity log message in an in-memory list while enabled. It writes that list to a
 * file through DataSaver when the component is disabled or the app loses focus or pauses, and
 * clears the list after each write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugLog : MonoBehaviour
{

    [Serializable]
    public struct Logs
    {
        public string condition;
        public string stackTrace;
        public LogType type;
        public string dateTime;

        public Logs(string condition, string stackTrace, LogType type, string dateTime)
        {
            this.condition = condition;
            this.stackTrace = stackTrace;
            this.type = type;
            this.dateTime = dateTime;
        }
    }

    [Serializable]
    public class LogInfo
    {
        public void Clear()
        {
            logInfoList.Clear();
        }

        public List<Logs> logInfoList = new List<Logs>();
    }
    private LogInfo logs = new LogInfo();

    private void OnEnable()
    {
        Application.logMessageReceived += LogCallback;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= LogCallback;

        Save();
    }

    private void LogCallback(string condition, string stackTrace, LogType type)
    {
        // The timestamp is local time in ISO 8601 form with the UTC offset appended.
        Logs logs = new Logs(condition, stackTrace, type, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
        this.logs.logInfoList.Add(logs);
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            Save();
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Save();
        }
    }

    private void Save()
    {
        DataSaver.SaveData<LogInfo>(logs, "log", "log", true);
        // Clearing after each save means every call writes only the entries logged since the
        // previous save.
        logs.Clear();
    }

    public void DeleteLogFile()
    {
        // SendFeedback attaches log.log from the persistent data path and calls this after a
        // successful send.
        DataSaver.deleteData("log.log");
    }
}
