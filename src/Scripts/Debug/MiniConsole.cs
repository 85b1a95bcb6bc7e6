/*
 * Captures log messages like Console but without a visibility toggle. Each message received while
 * enabled is appended to this class's own static buffer. That buffer is trimmed the same way and
 * copied into a TextMeshPro text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MiniConsole : MonoBehaviour
{
    string output;
    string stack;
    /// <summary>
    /// Static, so it survives individual instances and holds messages gathered by any MiniConsole.
    /// </summary>
    private static string myLog = "";

    [SerializeField] TMP_Text text;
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
        if (myLog.Length > 5000)
        {
            myLog = myLog.Substring(myLog.Length - 4000);
        }
    }


    void Update()
    {
        text.text = myLog;
    }
}
