/// <summary>
/// Names of the remote config parameters read through PluginManagerUtil.
/// </summary>
public static class RemoteParamName
{
    public const string CAR_DAMAGE_MULTIPLAYER = "CAR_DAMAGE_MULTIPLAYER";
    public const string CAR_PERCENTAGE_HEALTH_THRESHOLD_AFTER_REWIND = "CAR_PERCENTAGE_HEALTH_THRESHOLD_AFTER_REWIND";
    public const string FORCE_FREEROAM_UNLOCK = "FORCE_FREEROAM_UNLOCK";
    public const string VEHICLE_COUNT_TO_UNLOCK_FREEROAM = "VEHICLE_COUNT_TO_UNLOCK_FREEROAM";
}
