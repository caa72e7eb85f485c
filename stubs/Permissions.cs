// Stand-in for the phone's permission prompt (UniAndroidPermission): a request is answered yes.
using System.Collections.Generic;

public enum AndroidPermission
{
    READ_EXTERNAL_STORAGE,
    WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
    private static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission) => granted.Contains(permission);

    // Shows the prompt; the player grants the permission.
    public static void RequestPermission(AndroidPermission permission)
    {
        UnityEngine.Debug.Log("Permission requested: " + permission + " (granted)");
        granted.Add(permission);
    }

    // Forgets every grant, as on a fresh install.
    internal static void Reset()
    {
        granted.Clear();
    }
}
