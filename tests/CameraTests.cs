/*
 * Checks the chase camera (CarCameras) and its helpers on a built GameScene: placement at a
 * distance, following the vehicle's tilt by mode, the speed-based top-view offset, look-at and
 * look-from animations, views chosen by driving direction, HUD elements tied to a camera type,
 * nested mode triggers and the cabin steering wheel. Load turns the intro camera animation off and
 * runs one second of frames. Near compares each component to d decimals, as Vector3.Equals is
 * exact.
 */
using ParkingGame.Cameras;
using ParkingGame.Example;
using UnityEngine;
using Xunit;
using CameraType = ParkingGame.Cameras.CameraType;

namespace ParkingGame.Tests
{
    public class CameraTests : SceneTest
    {
        private static GameScene Load()
        {
            GameScene s = GameScene.Build();
            s.GameManager.levelData.EnableIntroCameraAnim = false;
            GameScene.Run(1f);
            return s;
        }

        private static void Near(Vector3 e, Vector3 a, int d = 3)
        {
            Assert.Equal(e.x, a.x, d);
            Assert.Equal(e.y, a.y, d);
            Assert.Equal(e.z, a.z, d);
        }

        /// <summary>
        /// Eight units back at 20° up gives (0, 8 sin 20°, -8 cos 20°) = (0, 2.73616, -7.51754).
        /// After SetDistance(12) and SetInPlaceImmediately, with no frame run, the same angle at 12
        /// gives (0, 4.10424, -11.27631).
        /// </summary>
        [Fact]
        public void ChaseCameraSitsBehindVehicleAndJumpsToNewDistance()
        {
            GameScene s = Load();
            CarCameras c = s.ChaseCamera;
            Near(new Vector3(0f, 2.73616f, -7.51754f), c.transform.position);

            c.SetDistance(12f);
            c.SetInPlaceImmediately();

            Near(new Vector3(0f, 4.10424f, -11.27631f), c.transform.position);
        }

        /// <summary>
        /// vx and vz tilt the vehicle, ground sets every wheel's contact, and x and z are the
        /// camera's pitch and roll after 5 s. A 30° roll gives the camera 15° in WorldRelative on
        /// the ground and 0 off it. In TargetRelative, a -10° vehicle pitch takes the camera from
        /// 20 to 10.
        /// </summary>
        [Theory]
        [InlineData(CarCameras.CameraMode.WorldRelative, true, 0f, 30f, 20f, 15f)]
        [InlineData(CarCameras.CameraMode.WorldRelative, false, 0f, 30f, 20f, 0f)]
        [InlineData(CarCameras.CameraMode.TargetRelative, true, -10f, 0f, 10f, 0f)]
        public void RigFollowsVehicleTiltByMode(CarCameras.CameraMode m, bool ground, float vx, float vz, float x, float z)
        {
            GameScene s = Load();
            s.ChaseCamera.cameraMode = m;
            s.Vehicle.transform.rotation = Quaternion.Euler(vx, 0f, vz);
            foreach (Wheel w in s.Wheels)
            {
                w.onGroundDown = ground;
            }
            GameScene.Run(5f);

            Vector3 e = s.ChaseCamera.transform.eulerAngles;
            Assert.Equal(x, e.x, 2);
            Assert.Equal(z, e.z, 2);
        }

        /// <summary>
        /// At pitch 85 the offset's z is minus twice the forward speed, floored at -12: 3 gives -6,
        /// 10 gives -20 and so -12, and -1 gives 2. At pitch 80 there is no offset.
        /// </summary>
        [Theory]
        [InlineData(85f, 3f, -6f)]
        [InlineData(85f, 10f, -12f)]
        [InlineData(85f, -1f, 2f)]
        [InlineData(80f, 3f, 0f)]
        public void TopViewOffsetIsTwiceSpeedClampedTo12(float pitch, float v, float z)
        {
            GameScene s = Load();
            s.ChaseCamera.pitchAngle = pitch;
            s.Vehicle.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, v);
            GameScene.Run(0.04f);

            Near(new Vector3(0f, 0f, z), s.ChaseCamera.targetOffset);
        }

        /// <summary>
        /// done counts LookAtAnimationFinished, which both animations raise. The look-at ends
        /// within 5 s with the camera facing p. The look-from ends between 0.46 s and 0.5 s and
        /// leaves the camera's local rotation facing forward.
        /// </summary>
        [Fact]
        public void LookAtTurnsCameraToPointAndLookFromTurnsItBack()
        {
            GameScene s = Load();
            CarCameras c = s.ChaseCamera;
            int done = 0;
            c.LookAtAnimationFinished += () => done++;
            Vector3 p = new Vector3(10f, 0f, 0f);

            c.StartLookAtAnimation(p, 100f);
            GameScene.Run(5f);
            Assert.Equal(1, done);
            Near((p - c.transform.position).normalized, c.camera.transform.forward, 2);

            c.StartLookFromAnimation();
            GameScene.Run(0.46f);
            Assert.Equal(1, done);
            GameScene.Run(0.04f);
            Assert.Equal(2, done);
            Near(Vector3.forward, c.camera.transform.localRotation * Vector3.forward);

            // A look-from, a look-at and another look-from in a row raise two more finishes in
            // all, for 4.
            c.StartLookFromAnimation();
            c.StartLookAtAnimation(p, 100f);
            GameScene.Run(5f);
            c.StartLookFromAnimation();
            GameScene.Run(1f);
            Assert.Equal(4, done);
        }

        /// <summary>
        /// Back is yaw 0, pitch 20, distance 8; Front is yaw 180, pitch 25, distance 9. Speeds of
        /// ±1 along z keep the current view and ±1.2 switch it. n counts CameraPositionChanged only
        /// from after the starting view is set.
        /// </summary>
        [Theory]
        [InlineData(RelativeCameraPosition.Back, -1.2f, RelativeCameraPosition.Front, 180f, 25f, 9f)]
        [InlineData(RelativeCameraPosition.Back, -1f, RelativeCameraPosition.Back, 0f, 20f, 8f)]
        [InlineData(RelativeCameraPosition.Front, 1.2f, RelativeCameraPosition.Back, 0f, 20f, 8f)]
        [InlineData(RelativeCameraPosition.Front, 1f, RelativeCameraPosition.Front, 180f, 25f, 9f)]
        public void DrivingDirectionBeyondDeadBandSwitchesView(RelativeCameraPosition from, float v, RelativeCameraPosition to, float yaw, float pitch, float dist)
        {
            GameScene s = Load();
            CameraSettingsManager m = s.CameraSettings;
            m.SetOutsideCameraPosition(from);
            int n = 0;
            m.CameraPositionChanged += (p, t) => n++;
            s.Vehicle.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, v);
            GameScene.Run(0.5f);

            Assert.Equal(to, m.CurrentCameraPosition);
            Assert.Equal(from == to ? 0 : 1, n);
            Assert.Equal(yaw, s.ChaseCamera.yawAngle);
            Assert.Equal(pitch, s.ChaseCamera.pitchAngle);
            Assert.Equal(dist, s.ChaseCamera.distance);
        }

        /// <summary>
        /// stateWithCamera is the object's active state while the type is Cabin, and its opposite
        /// otherwise. The object is built inactive so both fields are set first, and it already
        /// reads !with before any SetCameraType.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HudElementShowsOnlyWithItsCameraType(bool with)
        {
            GameScene s = Load();
            GameObject o = new GameObject("Hud");
            o.SetActive(false);
            ShowElementWithCameraType e = o.AddComponent<ShowElementWithCameraType>();
            e.cameraType = CameraType.Cabin;
            e.stateWithCamera = with;
            o.SetActive(true);
            Assert.Equal(!with, o.activeSelf);

            s.CameraSettings.SetCameraType(CameraType.Cabin);
            Assert.Equal(with, o.activeSelf);
            s.CameraSettings.SetCameraType(CameraType.Outside);
            Assert.Equal(!with, o.activeSelf);
        }

        private static GameObject Trigger()
        {
            return new GameObject("T").AddComponent<VehicleCameraModeTrigger>().gameObject;
        }

        /// <summary>
        /// Only the vehicle's collider counts. Entering a switches to TargetRelative. With b also
        /// entered, leaving a keeps that mode, and only leaving the last trigger restores
        /// WorldRelative. A trigger entered while the mode is already TargetRelative restores
        /// TargetRelative on leaving.
        /// </summary>
        [Fact]
        public void NestedTriggersRestoreModeOnlyWhenLastIsLeft()
        {
            GameScene s = Load();
            Collider v = s.Vehicle.AddComponent<BoxCollider>();
            GameObject a = Trigger(), b = Trigger();
            CarCameras c = s.ChaseCamera;

            a.SendMessage("OnTriggerEnter", new GameObject("Other").AddComponent<BoxCollider>());
            Assert.Equal(CarCameras.CameraMode.WorldRelative, c.cameraMode);
            a.SendMessage("OnTriggerEnter", v);
            Assert.Equal(CarCameras.CameraMode.TargetRelative, c.cameraMode);
            b.SendMessage("OnTriggerEnter", v);
            a.SendMessage("OnTriggerExit", v);
            Assert.Equal(CarCameras.CameraMode.TargetRelative, c.cameraMode);
            b.SendMessage("OnTriggerExit", v);
            Assert.Equal(CarCameras.CameraMode.WorldRelative, c.cameraMode);

            c.cameraMode = CarCameras.CameraMode.TargetRelative;
            a.SendMessage("OnTriggerEnter", v);
            a.SendMessage("OnTriggerExit", v);
            Assert.Equal(CarCameras.CameraMode.TargetRelative, c.cameraMode);
        }

        /// <summary>
        /// Were a still counted as entered, leaving b would keep TargetRelative, as in the nested
        /// test. WorldRelative shows that RestartGame, or destroying a followed by one frame, drops
        /// it.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RestartOrDestroyForgetsTriggerVehicleWasIn(bool destroy)
        {
            GameScene s = Load();
            Collider v = s.Vehicle.AddComponent<BoxCollider>();
            GameObject a = Trigger(), b = Trigger();
            a.SendMessage("OnTriggerEnter", v);
            if (destroy)
            {
                Object.Destroy(a);
                Host.Frame(0.02f);
            }
            else
            {
                s.GameManager.RestartGame();
            }

            b.SendMessage("OnTriggerEnter", v);
            b.SendMessage("OnTriggerExit", v);

            Assert.Equal(CarCameras.CameraMode.WorldRelative, s.ChaseCamera.cameraMode);
        }

        /// <summary>
        /// In Cabin, steering 0.5 held for 5 s turns the wheel to local z 270 and sets Left, never
        /// Right. In Outside the wheel stays at 0 with neither set.
        /// </summary>
        [Theory]
        [InlineData(CameraType.Cabin, 270f, true, 0.4f, -1.8f)]
        [InlineData(CameraType.Outside, 0f, false, 0f, 0f)]
        public void CabinWheelTurnsWithSteeringAndUnwindsOnReleaseOnlyInCabin(CameraType t, float z, bool left, float speed, float back)
        {
            GameScene s = Load();
            GameObject o = new GameObject("Wheel");
            o.transform.parent = s.Vehicle.transform;
            o.AddComponent<CabinWheel>();
            Animator an = o.AddComponent<Animator>();
            an.Play(Animator.StringToHash("Base.Idle"), 0, 0f);
            o.AddComponent<CabinWheelAnimation>();
            s.CameraSettings.SetCameraType(t);
            s.Input.Steering = 0.5f;
            GameScene.Run(5f);

            Assert.Equal(z, o.transform.localEulerAngles.z, 2);
            Assert.Equal(left, an.GetBool("Left"));
            Assert.False(an.GetBool("Right"));
            // Played from halfway through Base.Left, Speed is 0.4 after 1 s in Cabin, and -1.8
            // once steering is back at 0, the unwinding in the test's name. Outside keeps 0
            // throughout.
            an.Play(Animator.StringToHash("Base.Left"), 0, 0.5f);
            GameScene.Run(1f);
            Assert.Equal(speed, an.GetFloat("Speed"), 3);
            s.Input.Steering = 0f;
            GameScene.Run(1f);
            Assert.Equal(back, an.GetFloat("Speed"), 3);
        }
    }
}
