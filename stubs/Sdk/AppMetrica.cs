// Stand-in for the Yandex AppMetrica Unity SDK: each reported event is printed and kept, its name in
// Events and a copy of its parameters (null when none) at the same index in EventParameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class YandexAppMetricaConfig
{
}

public class AppMetrica
{
    public static readonly List<string> Events = new List<string>();
    public static readonly List<Dictionary<string, object>> EventParameters = new List<Dictionary<string, object>>();

    public static AppMetrica Instance { get; } = new AppMetrica();

#pragma warning disable CS0414 // never raised: nothing activates AppMetrica here
    public event Action<YandexAppMetricaConfig> OnActivation;
#pragma warning restore CS0414

    public void ReportEvent(string message)
    {
        Events.Add(message);
        EventParameters.Add(null);
        UnityEngine.Debug.Log("[AppMetrica] ReportEvent " + message);
    }

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        Events.Add(message);
        EventParameters.Add(new Dictionary<string, object>(parameters));
        UnityEngine.Debug.Log("[AppMetrica] ReportEvent " + message + " {"
            + string.Join(", ", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}");
    }

    public void SendEventsBuffer() { }

    public static void Reset()
    {
        Events.Clear();
        EventParameters.Clear();
        Instance.OnActivation = null;
    }
}
