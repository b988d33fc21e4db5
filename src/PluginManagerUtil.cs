using System.Globalization;

/// <summary>
/// Typed reads of the remote parameters; the default when the server has none or the value does
/// not parse. Numbers are read with the invariant culture ("2.5").
/// </summary>
public static class PluginManagerUtil
{
    public static bool GetRemoteParamBool(string name, bool defaultValue)
    {
        bool value;
        return bool.TryParse(PluginManager.GetRemoteParameter(name), out value) ? value : defaultValue;
    }

    public static float GetRemoteParameterFloat(string name, float defaultValue)
    {
        float value;
        return float.TryParse(PluginManager.GetRemoteParameter(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static int GetRemoteParameterInt(string name, int defaultValue)
    {
        int value;
        return int.TryParse(PluginManager.GetRemoteParameter(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }
}
