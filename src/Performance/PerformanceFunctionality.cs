/*
 * The functionality that a DisabledFunctionalityParams entry gives per-class and per-device
 * parameters for.
 */
namespace Performance
{
    public enum PerformanceFunctionality
    {
        NONE,
        QUALITY_SETTINGS
    }
}
