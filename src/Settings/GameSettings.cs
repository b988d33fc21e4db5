namespace Settings
{
    /// <summary>
    /// Settings kept across scenes: levelSettings is what the menus choose, loadedLevelSettings the
    /// copy that the level load took of it.
    /// </summary>
    public class GameSettings
    {
        private static GameSettings instance;

        public static GameSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameSettings();
                }
                return instance;
            }
        }

        public LevelSettings levelSettings = new LevelSettings();
        public LevelSettings loadedLevelSettings = new LevelSettings();
    }
}
