/*
 * Stands in for the request library's logger: Info writes a tagged line through Debug.Log.
 */
using UnityEngine;

public static class JulietLogger
{
    public static void Info(string tag, object message)
    {
        Debug.Log("[" + tag + "] " + message);
    }
}
