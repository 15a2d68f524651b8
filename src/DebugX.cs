/*
 * Thin wrappers over Unity's logger whose calls, arguments included, are compiled out unless the
 * calling code defines ACTIVE_DEBUG.
 */
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class DebugX
{
    [Conditional("ACTIVE_DEBUG")]
    public static void Log(object msg)
    {
        Debug.Log(msg);
    }

    [Conditional("ACTIVE_DEBUG")]
    public static void LogWarning(object msg)
    {
        Debug.LogWarning(msg);
    }

    [Conditional("ACTIVE_DEBUG")]
    public static void LogError(object msg)
    {
        Debug.LogError(msg);
    }
}
