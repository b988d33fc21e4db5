namespace Performance
{
    /// <summary>
    /// Device performance classes, slowest first, so a smaller value is a slower device.
    /// </summary>
    public enum DevicePerformanceClass
    {
        Slow_Medium,
        Medium_Slow,
        Fast_UltraFast_SuperFast
    }
}
