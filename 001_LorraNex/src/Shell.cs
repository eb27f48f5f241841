using UnityEngine;

/// <summary>
/// The client's side of the server's log, for the protocol files the two share.
/// </summary>
public static class Shell
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
