/*
 * Builds the parking game's scene in code and keeps references to the parts a caller reads or
 * drives. It creates an application object, a managers object holding the singleton managers and
 * the vehicle camera and intro settings, the chase, cabin, action, GUI and intro cameras, a health
 * bar hierarchy and a wheeled vehicle. Components wake as they are added, so the order of
 * AddComponent calls is the order their Awake methods run. Build only creates the objects, and Run
 * then advances the simulation in fixed frames.
 */
using System.Collections.Generic;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.IntroCameraAnimation;
using ParkingGame.VehicleSettings;
using Performance;
using UnityEngine;

namespace ParkingGame.Example
{
    /// <summary>
    /// The engine's part: builds the game scene as its scene file would, with every object and
    /// the values that the inspector would hold. The game's own classes do the rest.
    /// </summary>
    public class GameScene
    {
        public GameManager GameManager;
        public CameraSettingsManager CameraSettings;
        public GameStateRecorder Recorder;
        public PlayerInput Input;
        public CarCameras ChaseCamera;
        public Camera CabinCamera;
        public ActionCameraController ActionCamera;
        public IntroCameraAnimations Intro;
        public Healthbar Healthbar;
        public GameObject Vehicle;
        public CarHealth CarHealth;
        /// <summary>
        /// Its length sets how many wheel objects BuildVehicle creates, and it is filled in place
        /// during Build.
        /// </summary>
        public Wheel[] Wheels = new Wheel[4];

        /// <summary>
        /// Builds the scene; the level loads in the frames that follow (two are enough).
        /// </summary>
        public static GameScene Build()
        {
            GameScene scene = new GameScene();

            // ApplicationInitialization sets up the device performance only in its Start, after
            // everything built here has woken, so components checking it in Awake wait for its
            // event.
            GameObject application = new GameObject("Application");
            application.AddComponent<DevicePerformance>();
            application.AddComponent<ApplicationInitialization>();

            GameObject managers = new GameObject("GameManager");
            // The camera manager wakes first: HUD elements set themselves up when GameManager wakes.
            scene.CameraSettings = managers.AddComponent<CameraSettingsManager>();
            scene.GameManager = managers.AddComponent<GameManager>();
            // This is the same name as the entry added to the intro animation data below.
            scene.GameManager.levelData.EnableIntroCameraAnim = true;
            scene.GameManager.levelData.LastSelectedIntroCameraAnimation = "Sweep";
            scene.Recorder = managers.AddComponent<GameStateRecorder>();
            managers.AddComponent<CrashHandling>();
            scene.Input = managers.AddComponent<PlayerInput>();
            managers.AddComponent<CameraFreeMove>();
            managers.AddComponent<MenuManager>();
            managers.AddComponent<MessageDisplayManager>();
            // These settings belong to the manager just added and are changed in place.
            // SetOutsideCameraPosition takes the first entry whose RelativePosition matches, so
            // any other position leaves the chase camera's pose as it is.
            VehicleCameraSettings cameraSettings = managers.AddComponent<VehicleSettingsManager>().CurrentVehicleSettings.CameraSettings;
            cameraSettings.OutsideMinDistance = 4f;
            cameraSettings.OutsideMaxDistance = 20f;
            cameraSettings.OutsideCameraPositions.Add(new OutsideCameraSetting { RelativePosition = RelativeCameraPosition.Back, YawAngle = 0f, PitchAngle = 20f, Distance = 8f });
            cameraSettings.OutsideCameraPositions.Add(new OutsideCameraSetting { RelativePosition = RelativeCameraPosition.Front, YawAngle = 180f, PitchAngle = 25f, Distance = 9f });
            managers.AddComponent<IntroCameraAnimDataManager>().animations.Add(new IntroCameraAnimData
            {
                name = "Sweep",
                yawAnimEnable = true, yawSpeed = 0.5f, yawAngleStart = 120f,
                pitchAnimEnable = true, pitchSpeed = 0.5f, pitchAngleStart = 60f,
                distanceAnimEnable = true, distanceSpeed = 0.5f, distanceStart = 30f
            });

            GameObject chaseRig = new GameObject("CarCamera");
            // The camera is parented before CarCameras is added, so it is already a child when
            // that component wakes.
            new GameObject("Camera").AddComponent<Camera>().transform.parent = chaseRig.transform;
            scene.ChaseCamera = chaseRig.AddComponent<CarCameras>();
            // SetOutsideCameraPosition reaches the obstacle check through CarCamera.GetComponent,
            // so it must share the rig's object.
            chaseRig.AddComponent<ObstaclesCheck>();

            GameObject cabin = new GameObject("CabCamera");
            scene.CabinCamera = cabin.AddComponent<Camera>();
            // The camera type starts as Outside, and SetCameraType enables this camera only for
            // Cabin.
            scene.CabinCamera.enabled = false;
            scene.CameraSettings.cabCamera = cabin;

            GameObject action = new GameObject("ActionCamera");
            action.AddComponent<Camera>().enabled = false;
            scene.ActionCamera = action.AddComponent<ActionCameraController>();

            GameObject gui = new GameObject("GuiCamera");
            gui.AddComponent<Camera>();
            // DragObserver takes the Camera of its own object in Awake, so the camera comes first.
            gui.AddComponent<DragObserver>();

            scene.Intro = new GameObject("IntroCamera").AddComponent<IntroCameraAnimations>();

            GameObject bar = new GameObject("Healthbar");
            scene.Healthbar = bar.AddComponent<Healthbar>();
            // Red and Green both become children of Graphics, and Program prints the green bar's x
            // scale.
            scene.Healthbar.graphicsParent = new GameObject("Graphics");
            scene.Healthbar.graphicsParent.transform.parent = bar.transform;
            scene.Healthbar.redBar = new GameObject("Red").transform;
            scene.Healthbar.redBar.parent = scene.Healthbar.graphicsParent.transform;
            scene.Healthbar.greenBar = new GameObject("Green").transform;
            scene.Healthbar.greenBar.parent = scene.Healthbar.graphicsParent.transform;
            scene.Healthbar.animateBar = true;
            scene.Healthbar.animationSpeed = 2f;
            scene.Healthbar.animationDelay = 0.2f;

            scene.Vehicle = BuildVehicle(scene.Wheels);
            scene.CarHealth = scene.Vehicle.GetComponent<CarHealth>();
            return scene;
        }

        /// <summary>
        /// Adds the body and drive components, then one child per wheels element, then the
        /// components that come after the wheels, which are already in the hierarchy when those
        /// components wake.
        /// </summary>
        private static GameObject BuildVehicle(Wheel[] wheels)
        {
            GameObject vehicle = new GameObject("Vehicle");
            vehicle.layer = LayerMask.NameToLayer("Vehicle");
            vehicle.AddComponent<Rigidbody>().mass = 1200f;
            vehicle.AddComponent<Vehicle>();
            vehicle.AddComponent<CarController>();
            vehicle.AddComponent<Drivetrain>();
            vehicle.AddComponent<Axles>();
            for (int i = 0; i < wheels.Length; i++)
            {
                GameObject wheel = new GameObject("Wheel" + i);
                wheel.transform.parent = vehicle.transform;
                // Even indices get x = -0.8 and odd ones 0.8, and indices 0 and 1 get z = 1.3
                // while the rest get -1.3. For example, wheel 2 sits at (-0.8, 0, -1.3) and wheel
                // 3 at (0.8, 0, -1.3).
                wheel.transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0f, i < 2 ? 1.3f : -1.3f);
                wheels[i] = wheel.AddComponent<Wheel>();
                wheels[i].onGroundDown = true;
            }
            vehicle.AddComponent<CarDynamics>();
            vehicle.AddComponent<CarHealth>();
            vehicle.AddComponent<CarHealthRecorder>();
            vehicle.AddComponent<Alignhelper>();
            vehicle.AddComponent<VehicleAutomaticCamera>();
            return vehicle;
        }

        /// <summary>
        /// Runs frames of the given length for the given simulated seconds.
        /// </summary>
        public static void Run(float seconds, float frame = 0.02f)
        {
            // The half-frame margin absorbs floating-point drift in t. For 1 second at 0.02, the
            // fiftieth frame runs at t ≈ 0.98, and the next t, near 1.0, fails t < 0.99, so
            // exactly 50 frames run. Zero or negative seconds run none.
            for (float t = 0f; t < seconds - frame / 2f; t += frame)
            {
                Host.Frame(frame);
            }
        }
    }
}
