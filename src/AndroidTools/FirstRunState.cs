namespace AndroidTools
{
    /// <summary>
    /// Stored in PlayerPrefs; 0, the value of a missing key, means the first run.
    /// </summary>
    public enum FirstRunState
    {
        FirstRun = 0
    }
}
