/*
 * The menus' level choice; GameManager copies it into loadedLevelSettings when a level loads.
 */
using ParkingGame.Gameplay;

namespace Settings
{
    /// <summary>
    /// The level chosen to play and how.
    /// </summary>
    public class LevelSettings
    {
        public string LevelName = string.Empty;
        public GameMode GameMode = GameMode.Template;
        public GameDifficulty GameDifficulty = GameDifficulty.Normal;
        public VehicleType VehicleType;

        public bool IsModeSandbox()
        {
            return GameMode == GameMode.Sandbox;
        }

        public LevelSettings Clone()
        {
            // A shallow copy, so later reassignments of levelSettings fields leave the loaded copy
            // unchanged.
            return (LevelSettings)MemberwiseClone();
        }
    }
}
