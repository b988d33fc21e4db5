/*
 * Checks three camera-target controls on a built GameScene whose chase camera follows
 * SensorCenter. SensorCenter is a child placed 1 unit above the vehicle, and the vehicle is then
 * moved to x = 10, which puts SensorCenter at (10, 1, 0). Load sets the CAN_DISABLE_GUI remote
 * parameter before the build and runs 0.1 s. Add makes each control on an inactive object, and
 * Controls makes one of each.
 */
using ParkingGame.Cameras;
using ParkingGame.Example;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class CameraTargetControlTests : SceneTest
    {
        private GameScene s;
        private Transform sc;

        private void Load(string p = "true")
        {
            PluginManager.SetRemoteParameter("CAN_DISABLE_GUI", p);
            s = GameScene.Build();
            sc = new GameObject("SensorCenter").transform;
            sc.parent = s.Vehicle.transform;
            sc.localPosition = new Vector3(0f, 1f, 0f);
            s.Vehicle.transform.position = new Vector3(10f, 0f, 0f);
            GameScene.Run(0.1f);
        }

        /// <summary>
        /// Button and T are added and the axis is set while the object is inactive, so a
        /// MoveCameraTargetCommand becomes active with its axis already chosen. Only that type
        /// takes the axis.
        /// </summary>
        private static T Add<T>(CameraDirectionAxis axis = CameraDirectionAxis.none) where T : MonoBehaviour
        {
            GameObject g = new GameObject(typeof(T).Name);
            g.SetActive(false);
            g.AddComponent<Button>();
            T c = g.AddComponent<T>();
            if (c is MoveCameraTargetCommand m)
            {
                m.ButtonAxis = axis;
            }
            g.SetActive(true);
            return c;
        }

        private static MonoBehaviour[] Controls()
        {
            return new MonoBehaviour[] { Add<MoveCameraTargetCommand>(), Add<DisconnectCameraTargetCommand>(), Add<DisableGuiCameraButton>() };
        }

        [Fact]
        public void HoldingMoveButtonShiftsTargetLocallyEachFrame()
        {
            Load();
            Button b = Add<MoveCameraTargetCommand>(CameraDirectionAxis.Minus_Y_Axis).GetComponent<Button>();
            b.Press();
            GameScene.Run(0.04f);
            // Cancel ends the hold: the 0.1 s after it adds no nudge, or y would fall below 0.85.
            b.Cancel();
            GameScene.Run(0.1f);
            // The press and two frames each nudge it by 0.05.
            Assert.Equal(0.85f, sc.localPosition.y, 4);
            // A press on an axis-none button puts SensorCenter back on the vehicle's origin.
            // Assert.Equal goes through the exact Vector3.Equals, not the tolerant ==.
            Add<MoveCameraTargetCommand>().GetComponent<Button>().Press();
            Assert.Equal(new Vector3(10f, 0f, 0f), sc.position);
        }

        /// <summary>
        /// Release toggles. The first moves the chase camera to a copy named TMPDisconnectTarget at
        /// SensorCenter's world point, which stays put when the vehicle moves, and locks the
        /// settings. The next Release returns SensorCenter and unlocks them. After a third Release,
        /// StartGame reconnects.
        /// </summary>
        [Fact]
        public void DisconnectFreezesCameraOnCopyAndReconnects()
        {
            Load();
            Button b = Add<DisconnectCameraTargetCommand>().GetComponent<Button>();
            CameraSettingsManager m = s.CameraSettings;
            b.Release();
            Transform t = s.ChaseCamera.target;
            s.Vehicle.transform.position = Vector3.zero;
            Assert.Equal("TMPDisconnectTarget", t.name);
            Assert.Equal(new Vector3(10f, 1f, 0f), t.position);
            Assert.True(m.isInLockedState);
            b.Release();
            Assert.Same(sc, s.ChaseCamera.target);
            Assert.False(m.isInLockedState);
            b.Release();
            s.GameManager.StartGame();
            Assert.Same(sc, s.ChaseCamera.target);
        }

        /// <summary>
        /// RestartGame sets the held button back to Up. The Release after it disconnects again,
        /// which a toggle left in its disconnected state would not do.
        /// </summary>
        [Fact]
        public void RestartResetsDisconnectButtonState()
        {
            Load();
            Button b = Add<DisconnectCameraTargetCommand>().GetComponent<Button>();
            b.Release();
            b.Press();
            s.GameManager.RestartGame();
            Assert.Equal(Button.ButtonState.Up, b.buttonState);
            b.Release();
            Assert.Equal("TMPDisconnectTarget", s.ChaseCamera.target.name);
        }

        /// <summary>
        /// After one frame, releasing a touch on the control's ObserverCollider turns the GUI
        /// camera off. A MenuWindow named Options leaves it off; one named PauseMenu turns it back
        /// on.
        /// </summary>
        [Fact]
        public void TouchHidesGuiCameraUntilPauseMenuOpens()
        {
            Load();
            ObserverCollider c = Add<DisableGuiCameraButton>().GetComponent<ObserverCollider>();
            Host.Frame(0.02f);
            Camera cam = DragObserver.Instance.Cam;
            c.ReleaseTouch(new ObserverTouch());
            Assert.False(cam.enabled);
            MenuManager.Instance.OpenMenu(new GameObject("Options").AddComponent<MenuWindow>());
            Assert.False(cam.enabled);
            MenuManager.Instance.OpenMenu(new GameObject("PauseMenu").AddComponent<MenuWindow>());
            Assert.True(cam.enabled);
        }

        /// <summary>
        /// Made after Load, the controls show with a local-network connection and "true", and hide
        /// with carrier data and "false" or with no connection and "true". Made before Load, they
        /// still show with no connection and "false".
        /// </summary>
        [Theory]
        [InlineData(false, NetworkReachability.ReachableViaLocalAreaNetwork, "true", true)]
        [InlineData(false, NetworkReachability.ReachableViaCarrierDataNetwork, "false", false)]
        [InlineData(false, NetworkReachability.NotReachable, "true", false)]
        [InlineData(true, NetworkReachability.NotReachable, "false", true)]
        public void GateShowsControlsOnlyWhenInitializedOnlineAndAllowed(bool early, NetworkReachability net, string p, bool shown)
        {
            Application.internetReachability = net;
            MonoBehaviour[] cs = early ? Controls() : null;
            Load(p);
            cs = cs ?? Controls();
            Host.Frame(0.02f);
            Assert.All(cs, c => Assert.Equal(shown, c.gameObject.activeSelf));
        }
    }
}
