/*
 * Plays a level's intro camera flight for the outside car camera and then returns that camera to
 * its default back position. When the vehicle loads, it takes the vehicle's Back
 * OutsideCameraSetting as the goal, loads the level's named IntroCameraAnimData (optionally
 * overridden by level settings) and snaps the camera to the start pose. When the level loads, a
 * coroutine eases yaw, pitch, distance and target offset toward the goal with SmoothStep, while
 * obstacle checking is off and distance limits are widened. When the game starts, it ends the
 * intro and runs a second coroutine that eases back to the setting. Preload, restart, a crash
 * restart, free camera movement and position changes after load stop all animations. The running
 * flags tell the Finish methods whether there is anything to stop.
 */
using System;
using System.Collections;
using System.Linq;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.VehicleSettings;
using Settings;
using UnityEngine;
using CameraType = ParkingGame.Cameras.CameraType;

namespace ParkingGame.IntroCameraAnimation
{
    public class IntroCameraAnimations : MonoBehaviour
    {
        /// <summary>
        /// The instance is found with FindObjectOfType on first use and then cached. The getter
        /// returns null if the scene has none.
        /// </summary>
        public static IntroCameraAnimations Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType(typeof (IntroCameraAnimations)) as IntroCameraAnimations;
                return instance;
            }
        }

        private static IntroCameraAnimations instance;
        public float goBackPitch = 4f;
        public float goBackDistance = 4f;
        public float goBackYaw = 4f;
        public float goBackOffset = 4f;
        public float restorePositionDampeningSpeed = 2f;
        public bool disableIntroAfterRestart;

        /// <summary>
        /// The 15 is only an initial value. Start replaces it with the camera's own dampening, and
        /// the code restores this value after the intro lowers the dampening.
        /// </summary>
        private float camPosDampeningDef = 15f;
        /// <summary>
        /// This flag prevents a second LoadAnimation coroutine from starting while one waits for a
        /// camera target.
        /// </summary>
        private bool _loadingAnimation;
        /// <summary>
        /// Clearing this flag ends the intro loop, and FinishIntroCameraAnimation uses it to return
        /// early when no intro is running.
        /// </summary>
        private bool _introCameraAnimationRunning;
        private bool _backToDefaultAnimationRunning;
        private bool _restorePositionDampeningCor;
        private float dt;
        /// <summary>
        /// Holds the level name recorded on the last level load. ShouldShowIntro compares it with
        /// the current level when disableIntroAfterRestart is set.
        /// </summary>
        private string lastLoadedLevel;

        private CarCameras cam;
        private IntroCameraAnimData introAnim;
        private OutsideCameraSetting setting;
        private ObstaclesCheck _obstaclesCheck;

        public event Action IntroCameraAnimationFinished;
        public event Action IntroCameraAnimationStarted;

        private void OnDestroy()
        {
            // Each handler added in Awake or Start is removed, with each source checked for null
            // first.
            StopAllCoroutines();
            if (GameManager.Instance != null)
            {
                GameManager.Instance.LevelPreload -= GameManager_Instance_LevelPreload;
                GameManager.Instance.GameRestart -= GameManager_Instance_GameRestart;
                GameManager.Instance.LevelLoaded -= GameManager_Instance_LevelLoaded;
                GameManager.Instance.VehicleLoaded -= GameManager_Instance_VehicleLoaded;
                GameManager.Instance.GameStarted -= GameManager_Instance_GameStarted;
            }
            if (CrashHandling.Instance != null)
                CrashHandling.Instance.ShouldGameEnd -= CrashHandling_Instance_ShouldGameEnd;
            if (CameraSettingsManager.Instance != null)
            {
                CameraSettingsManager.Instance.CameraPositionChanged -= CameraSettingsManager_Instance_CameraPositionChanged;
                CameraSettingsManager.Instance.cameraTypeChange -= Instance_CameraTypeChange;
            }
            if (CameraFreeMove.Instance != null)
                CameraFreeMove.Instance.CameraMoved -= CameraFreeMove_Instance_CameraMoved;
            if (cam)
                cam.DistanceChanged -= Cam_DistanceChanged;
        }

        /// <summary>
        /// The Finish methods do nothing when their animation is not running. Calling this when
        /// idle therefore only restores dampening, clears the extra offset and turns obstacle
        /// checking back on.
        /// </summary>
        public void StopAllAnimations()
        {
            if (cam != null)
            {
                cam.targetPositionDampening = camPosDampeningDef;
                cam.targetOffset_2 = Vector3.zero;
            }
            FinishIntroCameraAnimation();
            FinishBackToDefaultAnimation();
            EnableObstaclesCheck = true;
        }

        private IEnumerator RestorePositionDampeningCor()
        {
            _restorePositionDampeningCor = true;
            while (_restorePositionDampeningCor)
            {
                // The target is one above the default so that the value can actually reach the
                // default. With a small t each frame, SmoothStep only moves part of the way.
                cam.targetPositionDampening = Mathf.SmoothStep(cam.targetPositionDampening, camPosDampeningDef + 1f, Time.deltaTime * restorePositionDampeningSpeed);
                yield return new WaitForEndOfFrame();
                // The loop stops once the dampening passes 10 or reaches the default, and the
                // dampening then snaps to the exact default. For example, with a default of 15 and
                // a start of 0.5, it snaps to 15 as soon as it exceeds 10.
                if (cam.targetPositionDampening > 10f || cam.targetPositionDampening >= camPosDampeningDef)
                {
                    _restorePositionDampeningCor = false;
                    cam.targetPositionDampening = camPosDampeningDef;
                }
            }
            // The flag is also cleared here, so RestorePositionDampening can start a new run
            // later.
            _restorePositionDampeningCor = false;
        }

        /// <summary>
        /// Captures the camera's current yaw, pitch, distance and extra offset, then eases each one
        /// to the Back setting (offset to zero) with its own speed. Each progress counter grows by
        /// deltaTime times its speed, so goBackYaw 4 finishes the yaw in about 0.25 s.
        /// </summary>
        private IEnumerator BackToDefaultAnimation()
        {
            _backToDefaultAnimationRunning = true;
            var animTime_Yaw = 0f;
            var animTime_Pitch = 0f;
            var animTime_Distance = 0f;
            var animTime_Offset = 0f;
            var _yawAngle = cam.yawAngle;
            var _pitch = cam.pitchAngle;
            var _distance = cam.distance;
            var _tempOffsetVec = cam.targetOffset_2;
            var _tempOffsetVecStart = cam.targetOffset_2;
            while (_backToDefaultAnimationRunning)
            {
                dt = Time.deltaTime;
                if (animTime_Yaw <= 1.0f)
                {
                    animTime_Yaw += dt * goBackYaw;
                    cam.yawAngle = Mathf.SmoothStep(_yawAngle, setting.YawAngle, animTime_Yaw);
                }
                if (animTime_Pitch <= 1.0f)
                {
                    animTime_Pitch += dt * goBackPitch;
                    cam.pitchAngle = Mathf.SmoothStep(_pitch, setting.PitchAngle, animTime_Pitch);
                }
                if (animTime_Distance <= 1.0f)
                {
                    animTime_Distance += dt * goBackDistance;
                    cam.distance = Mathf.SmoothStep(_distance, setting.Distance, animTime_Distance);
                }
                if (animTime_Offset < 1f)
                {
                    animTime_Offset += dt * goBackOffset;
                    _tempOffsetVec.x = Mathf.SmoothStep(_tempOffsetVecStart.x, 0f, animTime_Offset);
                    _tempOffsetVec.y = Mathf.SmoothStep(_tempOffsetVecStart.y, 0f, animTime_Offset);
                    _tempOffsetVec.z = Mathf.SmoothStep(_tempOffsetVecStart.z, 0f, animTime_Offset);
                    cam.targetOffset_2 = _tempOffsetVec;
                }
                // When every counter has reached 1, the loop exits after this pass.
                if (animTime_Offset >= 1f && animTime_Distance >= 1f && animTime_Yaw >= 1f && animTime_Pitch >= 1f)
                    _backToDefaultAnimationRunning = false;
                if (GameManager.Instance.IsPaused)
                    yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                // Dampening is kept at the default for the whole return.
                if (cam != null)
                    cam.targetPositionDampening = camPosDampeningDef;
            }
            EnableObstaclesCheck = true;
            yield return new WaitForEndOfFrame();
            // One frame after the loop, the Back position and the vehicle's distance limits are
            // applied.
            ResetCamera();
        }

        /// <summary>
        /// The setter acts only on a real change. When it enables the check, it takes the current
        /// camera distance as the preferred distance and restores the vehicle's clamp, so checking
        /// resumes from where the animation left the camera.
        /// </summary>
        private bool EnableObstaclesCheck
        {
            set
            {
                if (_obstaclesCheck != null && _obstaclesCheck.enabled != value)
                {
                    if (value)
                    {
                        _obstaclesCheck.preferedDistance = cam.distance;
                        ResetDistanceClamp();
                    }
                    _obstaclesCheck.enabled = value;
                }
            }
        }

        private IEnumerator IntroCameraAnimationCor()
        {
            // The ObstaclesCheck is fetched on each run from the car camera's own GameObject.
            _obstaclesCheck = CameraSettingsManager.Instance.CarCamera.gameObject.GetComponent<ObstaclesCheck>();
            EnableObstaclesCheck = false;
            _introCameraAnimationRunning = true;
            OnIntroCameraAnimationStarted();
            var animTime_Yaw = 0f;
            var animTime_Pitch = 0f;
            var animTime_Distance = 0f;
            var animTime_Offset = 0f;
            // Low dampening and 0..200 limits apply for the intro only. FinishIntroCameraAnimation
            // and ResetDistanceClamp put the vehicle limits back.
            cam.targetPositionDampening = .5f;
            cam.distanceMax = 200f;
            cam.distanceMin = 0f;
            var _tempOffsetVec = introAnim.targetOffsetStart.Position;
            var _tempOffsetVecStart = introAnim.targetOffsetStart.Position;
            while (_introCameraAnimationRunning)
            {
                // While the game is paused, or timeScale is 0, the loop polls every 0.2 s of real
                // time without advancing any counter.
                if (GameManager.Instance.IsPaused || Time.timeScale == 0)
                {
                    yield return new WaitForSecondsRealtime(0.2f);
                    continue;
                }
                yield return new WaitForEndOfFrame();
                dt = Time.deltaTime;
                // Each enabled channel eases from its start value to the Back setting. A disabled
                // channel's counter is set to 2, so it counts as finished at once.
                if (introAnim.yawAnimEnable)
                {
                    animTime_Yaw += dt * introAnim.yawSpeed;
                    cam.yawAngle = Mathf.SmoothStep(introAnim.yawAngleStart, setting.YawAngle, animTime_Yaw);
                }
                else animTime_Yaw = 2f;
                if (introAnim.pitchAnimEnable)
                {
                    animTime_Pitch += dt * introAnim.pitchSpeed;
                    cam.pitchAngle = Mathf.SmoothStep(introAnim.pitchAngleStart, setting.PitchAngle, animTime_Pitch);
                }
                else animTime_Pitch = 2f;
                if (introAnim.distanceAnimEnable)
                {
                    animTime_Distance += dt * introAnim.distanceSpeed;
                    cam.distance = Mathf.SmoothStep(introAnim.distanceStart, setting.Distance, animTime_Distance);
                }
                else animTime_Distance = 2f;
                if (introAnim.targetOffsetAnimEnable)
                {
                    animTime_Offset += dt * introAnim.targetOffsetSpeed;
                    _tempOffsetVec.x = Mathf.SmoothStep(_tempOffsetVecStart.x, 0f, animTime_Offset);
                    _tempOffsetVec.y = Mathf.SmoothStep(_tempOffsetVecStart.y, 0f, animTime_Offset);
                    _tempOffsetVec.z = Mathf.SmoothStep(_tempOffsetVecStart.z, 0f, animTime_Offset);
                    cam.targetOffset_2 = _tempOffsetVec;
                    // While the offset animates, dampening rises from 0.5 toward the default at a
                    // rate of dt * 0.4.
                    cam.targetPositionDampening = Mathf.SmoothStep(cam.targetPositionDampening, camPosDampeningDef, dt * .4f);
                }
                else animTime_Offset = 2f;
                // Once every channel is past 1, a 0.1 s real-time pause comes before
                // FinishIntroCameraAnimation clears the flag and ends this loop.
                if (animTime_Offset > 1f && animTime_Distance > 1f && animTime_Yaw > 1f && animTime_Pitch > 1f)
                {
                    yield return new WaitForSecondsRealtime(0.1f);
                    FinishIntroCameraAnimation();
                }
            }
        }

        private void FinishBackToDefaultAnimation()
        {
            if (_backToDefaultAnimationRunning == false)
                return;
            // Stopping by name works because GameManager_Instance_GameStarted starts this
            // coroutine by its name.
            StopCoroutine("BackToDefaultAnimation");
            ResetCamera();
            _backToDefaultAnimationRunning = false;
            EnableObstaclesCheck = true;
        }

        private void ResetCamera()
        {
            CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Back);
            ResetDistanceClamp();
        }

        /// <summary>
        /// Returns early if no intro is running, which also keeps the finished event from firing
        /// twice.
        /// </summary>
        private void FinishIntroCameraAnimation()
        {
            if (!_introCameraAnimationRunning)
                return;
            _introCameraAnimationRunning = false;
            StopCoroutine("IntroCameraAnimationCor");
            OnIntroCameraAnimationFinished();
            // The camera is moved to the Back position only when the intro ended with a yaw that
            // rounds to 0.
            if (Mathf.RoundToInt(cam.yawAngle) == 0)
                ResetCamera();
            if (cam != null)
                cam.targetPositionDampening = camPosDampeningDef;
            // Only the maximum distance is restored here. The minimum stays at 0 until
            // ResetDistanceClamp runs.
            cam.distanceMax = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideMaxDistance;
        }

        private void StartIntroCameraAnimation()
        {
            // When the intro is already running, or no animation data was loaded, the camera is
            // sent to the Back position instead.
            if (!_introCameraAnimationRunning && introAnim != null)
                StartCoroutine("IntroCameraAnimationCor");
            else CameraSettingsManager.Instance.SetCameraPosition(RelativeCameraPosition.Back);
        }

        public bool ShouldShowIntro
        {
            get
            {
                // Example: reloading the level whose name is already in lastLoadedLevel skips the
                // intro, while a different level shows it.
                if (disableIntroAfterRestart)
                    return lastLoadedLevel != GameSettings.Instance.loadedLevelSettings.LevelName;
                return true;
            }
        }

        private void LoadAnimData(string anim)
        {
            if (IntroCameraAnimDataManager.Instance == null)
                return;
            // The camera target is switched to the sensor centre even when the animation then
            // turns out to be missing.
            CameraSettingsManager.Instance.CarCamera.target = CameraSettingsManager.Instance.SelectCameraTarget(CameraTarget.SensorCenter);
            introAnim = null;
            var animList = IntroCameraAnimDataManager.Instance.GetAnimList();
            var exist = false;
            foreach (var animItem in animList)
                if (animItem == anim)
                    exist = true;
                    
            // If the name is not in the manager's list, introAnim stays null, so
            // GameManager_Instance_VehicleLoaded and StartIntroCameraAnimation skip the intro.
            if (!exist)
            {
                Debug.LogWarning(anim + "  is Missing   <<<<<<<<<<<<<<<<<   Intro camera animation saved in level: " + GameSettings.Instance.loadedLevelSettings.LevelName + "    doesn't exist !! >>>>>>>>>>>>>>>>> ");
                return;
            }
            introAnim = IntroCameraAnimDataManager.Instance.LoadAnim(anim);
            if (!GameManager.Instance.CurrentLevelSettings.EnableOverwriteCameraAnimData)
                return;
            // A level value replaces the loaded start value only when it does not round to 0. A
            // level yaw of 0.4, for example, leaves the animation's own start yaw in place.
            if (Mathf.RoundToInt(GameManager.Instance.CurrentLevelSettings.YawAngleStart) != 0)
                introAnim.yawAngleStart = GameManager.Instance.CurrentLevelSettings.YawAngleStart;
            if (Mathf.RoundToInt(GameManager.Instance.CurrentLevelSettings.PitchAngleStart) != 0)
                introAnim.pitchAngleStart = GameManager.Instance.CurrentLevelSettings.PitchAngleStart;
            if (Mathf.RoundToInt(GameManager.Instance.CurrentLevelSettings.DistanceStart) != 0)
                introAnim.distanceStart = GameManager.Instance.CurrentLevelSettings.DistanceStart;
            if (GameManager.Instance.CurrentLevelSettings.TargetOffsetStart.Position != Vector3.zero)
                introAnim.targetOffsetStart.Position = GameManager.Instance.CurrentLevelSettings.TargetOffsetStart.Position;
        }

        private IEnumerator LoadAnimation()
        {
            _loadingAnimation = true;
            // This waits, one frame at a time, until the car camera has a target.
            while (cam.target == null)
                yield return new WaitForEndOfFrame();
            cam.distanceMax = 200f;
            cam.distanceMin = 0f;
            // Enabled channels start at the animation's start values. Disabled ones take their
            // final values (yaw 0, setting pitch and distance, zero offset), so they have nothing
            // to animate.
            if (introAnim.yawAnimEnable)
                cam.yawAngle = introAnim.yawAngleStart;
            else cam.yawAngle = 0f;
            if (introAnim.pitchAnimEnable)
                cam.pitchAngle = introAnim.pitchAngleStart;
            else cam.pitchAngle = setting.PitchAngle;
            if (introAnim.distanceAnimEnable)
                cam.SetDistance(introAnim.distanceStart);
            else cam.SetDistance(setting.Distance);
            if (introAnim.targetOffsetAnimEnable)
                cam.targetOffset_2 = introAnim.targetOffsetStart.Position;
            else cam.targetOffset_2 = Vector3.zero;
            // Applies the start pose at once, so the intro begins from it and not from a
            // transition.
            cam.SetInPlaceImmediately();
            _loadingAnimation = false;
        }

        public void ResetDistanceClamp()
        {
            if (cam != null)
            {
                // The distance limits come from the current vehicle's outside camera settings.
                // Other handlers call this after camera type, distance or position changes, and
                // after free movement.
                cam.distanceMax = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideMaxDistance;
                cam.distanceMin = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideMinDistance;
            }
        }

        private void RestorePositionDampening()
        {
            // Only one dampening-restore coroutine runs at a time.
            if (!_restorePositionDampeningCor)
                StartCoroutine("RestorePositionDampeningCor");
        }

        private void OnIntroCameraAnimationFinished()
        {
            if (IntroCameraAnimationFinished != null)
                IntroCameraAnimationFinished();
        }

        private void OnIntroCameraAnimationStarted()
        {
            if (IntroCameraAnimationStarted != null)
                IntroCameraAnimationStarted();
        }

        private void Awake()
        {
            // LevelPreload is subscribed in Awake, so a preload that comes before Start still
            // stops animations.
            GameManager.Instance.LevelPreload += GameManager_Instance_LevelPreload;
        }

        private void Start()
        {
            introAnim = new IntroCameraAnimData();
            cam = CameraSettingsManager.Instance.CarCamera;
            // The default dampening is taken from the camera as configured, and it replaces the
            // field's initial 15.
            camPosDampeningDef = cam.targetPositionDampening;
            CrashHandling.Instance.ShouldGameEnd += CrashHandling_Instance_ShouldGameEnd;
            GameManager.Instance.VehicleLoaded += GameManager_Instance_VehicleLoaded;
            GameManager.Instance.LevelLoaded += GameManager_Instance_LevelLoaded;
            GameManager.Instance.GameRestart += GameManager_Instance_GameRestart;
            GameManager.Instance.GameStarted += GameManager_Instance_GameStarted;
            CameraSettingsManager.Instance.CameraPositionChanged += CameraSettingsManager_Instance_CameraPositionChanged;
            CameraSettingsManager.Instance.cameraTypeChange += Instance_CameraTypeChange;
            CameraFreeMove.Instance.CameraMoved += CameraFreeMove_Instance_CameraMoved;
            if (cam)
                cam.DistanceChanged += Cam_DistanceChanged;
        }

        private void GameManager_Instance_LevelPreload()
        {
            StopAllAnimations();
        }

        private void CrashHandling_Instance_ShouldGameEnd(CrashHandling.CrashHandlingResult obj)
        {
            // Only a crash result of RESTARTED stops the animations.
            if (obj == CrashHandling.CrashHandlingResult.RESTARTED)
                StopAllAnimations();
        }

        private void GameManager_Instance_GameRestart()
        {
            StopAllAnimations();
        }

        private void GameManager_Instance_VehicleLoaded()
        {
            if (!cam)
                cam = CameraSettingsManager.Instance.CarCamera;
            if (cam)
            {
                // The limits are widened before any intro pose is applied.
                cam.distanceMax = 200.0f;
                cam.distanceMin = 0.0f;
            }
            // This takes the vehicle's Back outside position as the goal. FirstOrDefault gives
            // null if the vehicle defines none.
            setting = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideCameraPositions.FirstOrDefault((x => x.RelativePosition == RelativeCameraPosition.Back));
            if (ShouldShowIntro && GameManager.Instance.CurrentLevelSettings != null && GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim)
            {
                LoadAnimData(GameManager.Instance.CurrentLevelSettings.LastSelectedIntroCameraAnimation);
                // LoadAnimation starts only if the data loaded and no earlier LoadAnimation is
                // still waiting.
                if (!_loadingAnimation && introAnim != null)
                    StartCoroutine("LoadAnimation");
            }
            else
            {
                // With no intro to show, the camera goes straight to Back and snaps there. The
                // finished event still fires, so listeners continue as if an intro had ended.
                ResetCamera();
                cam.SetInPlaceImmediately();
                OnIntroCameraAnimationFinished();
            }
        }

        private void GameManager_Instance_LevelLoaded()
        {
            // The level name is recorded when the intro starts or when the level has no intro. If
            // the intro is skipped because the level repeats, lastLoadedLevel already holds the
            // name.
            if (ShouldShowIntro && GameManager.Instance.CurrentLevelSettings != null && GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim)
            {
                lastLoadedLevel = GameSettings.Instance.loadedLevelSettings.LevelName;
                StartIntroCameraAnimation();
            }
            else if (GameManager.Instance.CurrentLevelSettings == null || !GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim)
                lastLoadedLevel = GameSettings.Instance.loadedLevelSettings.LevelName;
        }

        private void GameManager_Instance_GameStarted()
        {
            // Dampening is brought back up, any intro or return is cut short, and the camera then
            // eases back to its default. If the camera sits at Front, only the dampening and the
            // obstacle check are restored.
            RestorePositionDampening();
            FinishIntroCameraAnimation();
            FinishBackToDefaultAnimation();
            if (CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Front)
                StartCoroutine("BackToDefaultAnimation");
            else
            {
                if (cam != null)
                    cam.targetPositionDampening = camPosDampeningDef;
                EnableObstaclesCheck = true;
            }
        }

        private void Instance_CameraTypeChange(CameraType obj)
        {
            ResetDistanceClamp();
        }

        private void Cam_DistanceChanged(bool obj)
        {
            ResetDistanceClamp();
        }

        private void CameraFreeMove_Instance_CameraMoved()
        {
            // When the player moves the camera, all animations are cancelled and the limits are
            // restored.
            StopAllAnimations();
            ResetDistanceClamp();
        }

        private void CameraSettingsManager_Instance_CameraPositionChanged(RelativeCameraPosition arg1, CameraType arg2)
        {
            Debug.Log("???????? CameraSettingsManager_Instance_CameraPositionChangedCameraTypeChange: " + arg1 + "       ---  " + arg2);
            // Position changes stop the animations only after the level has loaded.
            if (GameManager.Instance.IsLevelLoaded)
                StopAllAnimations();
            ResetDistanceClamp();
        }
    }
}
