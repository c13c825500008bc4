// Stand-in for the OneSignal Unity SDK's tags: each tag sent is printed and kept in Tags.
using System.Collections.Generic;

public static class OneSignal
{
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    public static void SendTag(string key, string value)
    {
        Tags[key] = value;
        UnityEngine.Debug.Log("[OneSignal] SendTag " + key + "=" + value);
    }

    public static void Reset()
    {
        Tags.Clear();
    }
}
