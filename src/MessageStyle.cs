/// <summary>
/// Styles given to DisplayMessage, with Warning as the only value.
/// </summary>
public enum MessageStyle
{
    Warning
}
