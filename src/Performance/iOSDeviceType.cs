namespace Performance
{
    /// <summary>
    /// iOS device models that settings can be given for.
    /// </summary>
    public enum iOSDeviceType
    {
    }
}
