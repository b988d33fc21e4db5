/*
 * How a level is played; GetNextLevelName turns Sandbox into Template.
 */
namespace ParkingGame.Gameplay
{
    public enum GameMode
    {
        Template,
        Sandbox
    }
}
