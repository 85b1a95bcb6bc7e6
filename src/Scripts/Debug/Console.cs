/*
 * Shows Unity log messages in a UI Text. While enabled, Log receives every message and appends it
 * to a static buffer shared by all Console instances. Update copies the buffer into the text while
 * consoleEnabled is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;

public class Console : MonoBehaviour
{
    string output;
    string stack;
    private static string myLog = "";

    public bool consoleEnabled;
    [SerializeField] Text text;

    void Start()
    {
        // Start flips the serialized flag, so a value of true set in the inspector starts the
        // console hidden.
        ChangeVisibility();
    }

    void OnEnable()
    {
        Application.logMessageReceived += Log;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= Log;
    }

    public void Log(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;
        myLog = myLog + "\n" + output;
        // Past 5000 characters only the last 4000 are kept; for example, a 5003-character buffer
        // drops its first 1003.
        if (myLog.Length > 5000)
        {
            myLog = myLog.Substring(myLog.Length - 4000);
        }
    }


    void Update()
    {
        // Deactivating the object stops Update and runs OnDisable, which unsubscribes Log.
        gameObject.SetActive(consoleEnabled);

        if (!consoleEnabled)
        {
            return;
        }
        text.text = myLog;
    }

    public void ChangeVisibility()
    {
        consoleEnabled = !consoleEnabled;
        gameObject.SetActive(consoleEnabled);
    }
}
