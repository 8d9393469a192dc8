/*
 * Supplies relative folder prefixes for JSON and message files, and caches Application.dataPath on
 * the first request.
 */
using UnityEngine;

public class FilePath : MonoBehaviour {

    private static string envPath = null;
    public static string GetEnvPath()
    {
        // Read once; later calls return the cached string.
        if (envPath == null) {
            envPath = Application.dataPath;
        }
        return envPath;
    }

    public static string Root
    {
        get { return string.Empty; }
    }
    public static string Json
    {
        get { return "json/"; }
    }
    public static string Message
    {
        get { return "json/Message/"; }
    }
}
