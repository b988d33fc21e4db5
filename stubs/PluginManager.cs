// Stand-in for the publisher's plugin SDK (remote config served by the publisher's server); not its code.
// The remote values live here: the start or a test sets them with SetRemoteParameter.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class PluginManager
{
    private static readonly Dictionary<string, string> remoteParameters = new Dictionary<string, string>();

    static PluginManager()
    {
        Host.Resetting += Clear;
    }

    public static bool IsPluginManagerReady { get; private set; }

    public static event Action PluginManagerIsReadyEvent;

    /// <summary>
    /// Makes the SDK ready and raises PluginManagerIsReadyEvent; a second call does nothing.
    /// </summary>
    public static void Init()
    {
        if (IsPluginManagerReady)
        {
            return;
        }
        IsPluginManagerReady = true;
        OnPluginManagerIsReadyEvent();
    }

    private static void OnPluginManagerIsReadyEvent()
    {
        if (PluginManagerIsReadyEvent != null)
        {
            PluginManagerIsReadyEvent();
        }
    }

    /// <summary>
    /// The server's value, or string.Empty when the server has none.
    /// </summary>
    public static string GetRemoteParameter(string name)
    {
        string value;
        return remoteParameters.TryGetValue(name, out value) ? value : string.Empty;
    }

    /// <summary>
    /// Host/test side: puts a value on the server; null removes it.
    /// </summary>
    public static void SetRemoteParameter(string name, string value)
    {
        if (value == null)
        {
            remoteParameters.Remove(name);
        }
        else
        {
            remoteParameters[name] = value;
        }
    }

    /// <summary>
    /// The two-letter region of the machine's current culture, read on every call; "DEFAULT" for
    /// the invariant or a neutral culture.
    /// </summary>
    public static string GetDeviceLocalization()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (culture.Name.Length == 0 || culture.IsNeutralCulture)
        {
            return "DEFAULT";
        }
        try
        {
            return new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
        catch (ArgumentException)
        {
            return "DEFAULT";
        }
    }

    private static void Clear()
    {
        remoteParameters.Clear();
        IsPluginManagerReady = false;
        PluginManagerIsReadyEvent = null;
    }
}
