namespace AndroidTools
{
    /// <summary>
    /// State of the low-quality button, stored in PlayerPrefs.
    /// </summary>
    public enum ButtonQualityState
    {
    }
}
