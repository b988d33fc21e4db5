using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using ParkingGame.Levels;
using Settings;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// Runs a level: loads it one frame after Start (so every scene object's Start has run),
    /// starts the game on the player's first throttle or brake, and restarts, finishes and pauses
    /// it.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        public static event Action InstanceInit;

        public LevelData levelData = new LevelData();
        public int vehicleMaxHealth = 100;

        public event Action LevelPreload;
        public event Action VehicleLoaded;
        public event Action LevelLoaded;
        public event Action GameStarted;
        public event Action GameRestart;
        public event Action GameFinished;
        public event Action LevelDataReloaded;

        public Vehicle Vehicle { get; private set; }
        /// <summary>
        /// The trailers the vehicle pulls, set by the scene with the vehicle; null when there are
        /// none.
        /// </summary>
        public GameObject[] Trailers { get; set; }
        public EndGameAnimation EndGameAnimation { get; private set; }
        public bool IsPaused { get; private set; }
        public bool IsLevelLoaded { get; private set; }
        /// <summary>
        /// The number in the loaded level's name ("level07" gives 7); 0 for other names.
        /// </summary>
        public int LevelIndex { get; private set; }
        /// <summary>
        /// True once the level has been finished (FinishGame), not ended by a crash.
        /// </summary>
        public bool NextUnlocked { get; private set; }

        public LevelData CurrentLevelSettings
        {
            get
            {
                return levelData;
            }
        }

        private bool gameStarted;
        private bool gameEnded;
        private Vector3 vehicleStartPosition;
        private Quaternion vehicleStartRotation;

        void Awake()
        {
            Instance = this;
            EndGameAnimation = GetComponent<EndGameAnimation>();
            if (EndGameAnimation == null)
            {
                EndGameAnimation = gameObject.AddComponent<EndGameAnimation>();
            }
            SceneManager.sceneLoaded += HandleSceneLoaded;
            OnInstanceInit();
        }

        void Start()
        {
            if (CrashHandling.Instance != null)
            {
                CrashHandling.Instance.ShouldGameEnd += HandleShouldGameEnd;
            }
            StartCoroutine(LoadLevel());
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= HandleSceneLoaded;
            if (CrashHandling.Instance != null)
            {
                CrashHandling.Instance.ShouldGameEnd -= HandleShouldGameEnd;
            }
        }

        /// <summary>
        /// The stand-in has no scene files and keeps the objects, so loading the game scene again
        /// loads its level again in this scene.
        /// </summary>
        private void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == UnitySceneManager.GameSceneName)
            {
                StartCoroutine(LoadLevel());
            }
        }

        private IEnumerator LoadLevel()
        {
            yield return null;
            // A level loaded again starts afresh, as a new scene would.
            IsLevelLoaded = false;
            gameStarted = false;
            gameEnded = false;
            NextUnlocked = false;
            EndGameAnimation.Stop();
            OnLevelPreload();
            GameSettings.Instance.loadedLevelSettings = GameSettings.Instance.levelSettings.Clone();
            LevelIndex = ParseLevelIndex(GameSettings.Instance.loadedLevelSettings.LevelName);
            OnLevelDataReloaded();
            Vehicle = FindObjectOfType(typeof(Vehicle)) as Vehicle;
            if (Vehicle != null)
            {
                vehicleStartPosition = Vehicle.transform.position;
                vehicleStartRotation = Vehicle.transform.rotation;
                InitVehicleHealth();
                OnVehicleLoaded();
            }
            IsLevelLoaded = true;
            OnLevelLoaded();
        }

        void Update()
        {
            PlayerInput input = PlayerInput.Instance;
            if (IsLevelLoaded && !gameStarted && !gameEnded && input != null && (input.Throttle != 0 || input.Brakes != 0))
            {
                StartGame();
            }
        }

        public void StartGame()
        {
            if (gameStarted)
            {
                return;
            }
            gameStarted = true;
            OnGameStarted();
        }

        /// <summary>
        /// Puts the level back as it started: every LevelElement's state, the vehicle's pose, speed
        /// and health; the game then starts again on the player's input.
        /// </summary>
        public void RestartGame()
        {
            gameStarted = false;
            gameEnded = false;
            NextUnlocked = false;
            EndGameAnimation.Stop();
            foreach (LevelElement element in FindObjectsOfType<LevelElement>())
            {
                element.ResetObjectState();
            }
            if (Vehicle != null)
            {
                Vehicle.transform.position = vehicleStartPosition;
                Vehicle.transform.rotation = vehicleStartRotation;
                Rigidbody body = Vehicle.GetComponent<Rigidbody>();
                if (body != null)
                {
                    body.velocity = Vector3.zero;
                    body.angularVelocity = Vector3.zero;
                }
                InitVehicleHealth();
            }
            OnGameRestart();
        }

        /// <summary>
        /// The player has finished the level: the next one is unlocked.
        /// </summary>
        public void FinishGame()
        {
            EndGame(true);
        }

        public void SetPaused(bool paused)
        {
            IsPaused = paused;
            Time.timeScale = paused ? 0f : 1f;
        }

        /// <summary>
        /// The level after levelIndex. Free roam (Sandbox) has no sequence of its own: its next
        /// level is the first one of the Template levels, and gameMode is changed to that.
        /// </summary>
        public string GetNextLevelName(ref GameMode gameMode, int levelIndex)
        {
            if (gameMode == GameMode.Sandbox)
            {
                gameMode = GameMode.Template;
                levelIndex = 0;
            }
            return "level" + (levelIndex + 1).ToString("00");
        }

        private void HandleShouldGameEnd(CrashHandling.CrashHandlingResult result)
        {
            if (result == CrashHandling.CrashHandlingResult.EndGame)
            {
                EndGame(false);
            }
        }

        private void EndGame(bool levelCompleted)
        {
            if (gameEnded)
            {
                return;
            }
            gameEnded = true;
            NextUnlocked = levelCompleted;
            OnGameFinished();
            EndGameAnimation.Play();
        }

        private void InitVehicleHealth()
        {
            CarHealth carHealth = Vehicle.GetComponent<CarHealth>();
            if (carHealth != null)
            {
                carHealth.Init(vehicleMaxHealth);
            }
        }

        private static int ParseLevelIndex(string levelName)
        {
            int index;
            if (levelName != null && levelName.StartsWith("level") && int.TryParse(levelName.Substring(5), out index))
            {
                return index;
            }
            return 0;
        }

        private void OnLevelPreload()
        {
            if (LevelPreload != null)
            {
                LevelPreload();
            }
        }

        private void OnVehicleLoaded()
        {
            if (VehicleLoaded != null)
            {
                VehicleLoaded();
            }
        }

        private void OnLevelLoaded()
        {
            if (LevelLoaded != null)
            {
                LevelLoaded();
            }
        }

        private void OnGameStarted()
        {
            if (GameStarted != null)
            {
                GameStarted();
            }
        }

        private void OnGameRestart()
        {
            if (GameRestart != null)
            {
                GameRestart();
            }
        }

        private void OnGameFinished()
        {
            if (GameFinished != null)
            {
                GameFinished();
            }
        }

        private void OnLevelDataReloaded()
        {
            if (LevelDataReloaded != null)
            {
                LevelDataReloaded();
            }
        }

        private static void OnInstanceInit()
        {
            if (InstanceInit != null)
            {
                InstanceInit();
            }
        }
    }
}
