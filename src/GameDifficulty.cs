/// <summary>
/// Two difficulty levels, where Baby has the underlying value 0 and Normal has 1.
/// </summary>
public enum GameDifficulty
{
    Baby,
    Normal
}
