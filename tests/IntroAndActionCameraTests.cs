/*
 * Checks the intro camera sweep and the action camera triggers through intro events, the chase
 * camera's pose and which cameras are enabled. Load builds a scene and lets a caller change the
 * level data before the first frame. It counts intro start and finish events in st and fin,
 * snapshots the pose at start, and runs 0.04 s. These fields start fresh in every test because
 * xUnit creates a new class instance per test. Trig builds an action camera trigger with marker
 * children, and Drive sends the vehicle into a trigger first at rest and then while moving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ParkingGame.Cameras;
using ParkingGame.Example;
using Settings;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class IntroAndActionCameraTests : SceneTest
    {
        private int st;
        private int fin;
        private Vector3 start;
        private GameScene s;

        /// <summary>
        /// Yaw 0, pitch 20, distance 8: the pose every test expects once the intro is over or
        /// skipped.
        /// </summary>
        private static readonly Vector3 Back = new Vector3(0f, 20f, 8f);

        /// <summary>
        /// Packs the chase camera's yaw, pitch and distance into one vector so a whole pose can be
        /// compared in one assert.
        /// </summary>
        private Vector3 Pose()
        {
            CarCameras c = s.ChaseCamera;
            return new Vector3(c.yawAngle, c.pitchAngle, c.distance);
        }

        private void Load(Action<ParkingGame.Levels.LevelData> set = null)
        {
            s = GameScene.Build();
            set?.Invoke(s.GameManager.levelData);
            s.Intro.IntroCameraAnimationStarted += () => { st++; start = Pose(); };
            s.Intro.IntroCameraAnimationFinished += () => fin++;
            GameScene.Run(0.04f);
        }

        private static ActionCameraTriggerController Trig(string n, params Vector3[] m)
        {
            GameObject go = new GameObject(n);
            foreach (Vector3 p in m)
            {
                GameObject c = new GameObject("Marker");
                c.transform.position = p;
                c.transform.parent = go.transform;
            }
            // The controller is added while the object is inactive, and the object is activated
            // only once all marker children are in place.
            go.SetActive(false);
            ActionCameraTriggerController t = go.AddComponent<ActionCameraTriggerController>();
            go.SetActive(true);
            return t;
        }

        [Theory]
        [InlineData(3f)]
        [InlineData(1f)]
        public void IntroSweepsFromStartPoseToBackAndGameStartEndsIt(float t)
        {
            Load();
            // The default start pose is yaw 120, pitch 60, distance 30. The sweep finishes by
            // itself somewhere between 1 and 3 s; the 2.2 cut-off only chooses the expected count
            // for the two cases. Throttle then starts the game, which ends a running sweep, so
            // finish is raised exactly once either way and the camera settles at Back with its
            // gameplay limits and obstacle check on.
            Assert.Equal(new Vector3(120f, 60f, 30f), start);
            GameScene.Run(t);
            Assert.Equal(t > 2.2f ? 1 : 0, fin);
            s.Input.Throttle = 1f;
            GameScene.Run(1f);
            Assert.Equal(new[] { 1, 1 }, new[] { st, fin });
            Assert.Equal(Back, Pose());
            Assert.Equal(new Vector3(5f, 4f, 20f), new Vector3(s.ChaseCamera.targetPositionDampening, s.ChaseCamera.distanceMin, s.ChaseCamera.distanceMax));
            Assert.True(s.ChaseCamera.GetComponent<ObstaclesCheck>().enabled);
        }

        [Fact]
        public void RestartDuringEaseBackLeavesCameraAtBack()
        {
            Load();
            GameScene.Run(1f);
            s.Input.Throttle = 1f;
            GameScene.Run(0.1f);
            // A restart while the camera eases back after the game start must still leave it at
            // Back, with health reset to 100.
            s.GameManager.RestartGame();
            GameScene.Run(1f);

            Assert.Equal(100, s.CarHealth.Health);
            Assert.Equal(RelativeCameraPosition.Back, s.CameraSettings.CurrentCameraPosition);
            Assert.Equal(Back, Pose());
        }

        [Theory]
        [InlineData(true, 90f, 0.4f, 12f, 90f, 60f, 12f)]
        [InlineData(false, 90f, 45f, 12f, 120f, 60f, 30f)]
        public void LevelOverridesStartPoseOnlyWhenOnAndNonZero(bool on, float y, float p, float d, float ey, float ep, float ed)
        {
            // With the override on, yaw 90 and distance 12 are taken but pitch is expected to stay
            // at 60 despite the 0.4; with the override off all defaults stay.
            Load(l => { l.EnableOverwriteCameraAnimData = on; l.YawAngleStart = y; l.PitchAngleStart = p; l.DistanceStart = d; });
            Assert.Equal(new Vector3(ey, ep, ed), start);
        }

        [Theory]
        [InlineData(false, "Sweep", 1, false)]
        [InlineData(true, "Nope", 0, true)]
        public void WithoutSweepCameraIsAtBackAtOnce(bool on, string name, int f, bool warned)
        {
            // Console output is captured to look for the missing-animation warning, and it is
            // restored in finally so later tests keep the real writer.
            TextWriter o = Console.Out;
            StringWriter w = new StringWriter();
            Console.SetOut(w);
            try
            {
                Load(l => { l.EnableIntroCameraAnim = on; l.LastSelectedIntroCameraAnimation = name; });
            }
            finally
            {
                Console.SetOut(o);
            }
            // Neither case raises a start event. A disabled sweep still raises one finish, while a
            // missing animation name raises none. The expected warning has two spaces before is.
            Assert.Equal(new[] { 0, f }, new[] { st, fin });
            Assert.Equal(Back, Pose());
            Assert.Equal(warned, w.ToString().Contains("Nope  is Missing"));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void RestartFreeMoveOrPositionChangeStopsSweep(int k)
        {
            Load();
            GameScene.Run(1f);
            // Each branch interrupts the sweep one second in: a restart, a free-move drag, or a
            // switch to the front position. The pose must then hold for two seconds, with one
            // finish event and the gameplay distance limit of 20.
            if (k == 0)
            {
                s.GameManager.RestartGame();
            }
            else if (k == 1)
            {
                CameraFreeMove.Instance.Move(10f, 0f);
            }
            else
            {
                s.CameraSettings.SetCameraPosition(RelativeCameraPosition.Front);
            }
            Vector3 p = Pose();
            GameScene.Run(2f);
            Assert.Equal(p, Pose());
            Assert.Equal(1, fin);
            Assert.Equal(20f, s.ChaseCamera.distanceMax);
        }

        [Theory]
        [InlineData(true, "level01", 1)]
        [InlineData(false, "level01", 2)]
        [InlineData(true, "level02", 2)]
        public void DisableIntroAfterRestartSkipsSameLevelLoadedAgain(bool off, string level, int n)
        {
            Load();
            s.Intro.disableIntroAfterRestart = off;
            // Three seconds lets the first intro finish before the level loads again. With the
            // flag on and the name level01, the second load skips the intro and only adds a finish
            // (1 start, 2 finishes). With the flag off or another level, a second intro starts and
            // is still running after 0.04 s (2 starts, 1 finish).
            GameScene.Run(3f);
            GameSettings.Instance.levelSettings.LevelName = level;
            LevelLoader.LoadLevel(UnitySceneManager.GameSceneName);
            GameScene.Run(0.04f);
            Assert.Equal(new[] { n, 3 - n }, new[] { st, fin });
        }

        /// <summary>
        /// The first entry happens with the vehicle at rest and must not switch the action camera
        /// on. After leaving, driving for a second and entering again, callers expect it on. The
        /// collider is returned so a test can send further trigger messages with it.
        /// </summary>
        private Collider Drive(ActionCameraTriggerController t)
        {
            Collider v = s.Vehicle.AddComponent<BoxCollider>();
            t.gameObject.SendMessage("OnTriggerEnter", v);
            Assert.False(s.ActionCamera.cam.enabled);
            t.gameObject.SendMessage("OnTriggerExit", v);
            s.Input.Throttle = 1f;
            GameScene.Run(1f);
            t.gameObject.SendMessage("OnTriggerEnter", v);
            return v;
        }

        [Theory]
        [InlineData(CameraType.Outside)]
        [InlineData(CameraType.Cabin)]
        public void MovingVehicleInTriggerTurnsActionCameraOnForFiveSeconds(CameraType type)
        {
            Load();
            s.CameraSettings.SetCameraType(type);
            // The camera that was live before depends on the chosen type, and it is the one
            // expected back when the action camera turns off.
            Camera prev = type == CameraType.Cabin ? s.CabinCamera : s.ChaseCamera.camera;
            Vector3[] m = { new Vector3(5f, 2f, 10f), new Vector3(-5f, 2f, 20f) };
            Drive(Trig("Trials_ActionCamInTrigger", m));
            // The action camera is placed on one of the markers and stays on for about five
            // seconds: still on at 4.9 s and off by 5.1 s.
            Assert.Contains(s.ActionCamera.transform.position, m);
            Assert.Equal(new[] { true, false }, new[] { s.ActionCamera.cam.enabled, prev.enabled });
            GameScene.Run(4.9f);
            Assert.True(s.ActionCamera.cam.enabled);
            GameScene.Run(0.2f);
            Assert.Equal(new[] { false, true }, new[] { s.ActionCamera.cam.enabled, prev.enabled });
        }

    
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void OutTriggerRewindOrCrashEndTurnsActionCameraOff(int k)
        {
            Load();
            ActionCameraTriggerController o = Trig("Trials_ActionCamOutTrigger");
            Collider v = Drive(Trig("Trials_ActionCamInTrigger", Vector3.one));
            Assert.True(s.ActionCamera.cam.enabled);
            // k picks the event that ends the action camera: the out trigger, a rewind, or a hard
            // frontal collision at speed 50. Each must hand the view back to the chase camera.
            if (k == 0)
            {
                o.gameObject.SendMessage("OnTriggerEnter", v);
            }
            else if (k == 1)
            {
                s.Recorder.StartRewind();
            }
            else
            {
                s.Vehicle.SendMessage("OnCollisionEnter", new Collision(new Vector3(0f, 0f, -50f)));
            }
            Assert.Equal(new[] { false, true }, new[] { s.ActionCamera.cam.enabled, s.ChaseCamera.camera.enabled });
        }

        [Fact]
        public void OutTriggerLeavesCabinViewAloneWhileActionCameraIsOff()
        {
            Load();
            s.CameraSettings.SetCameraType(CameraType.Cabin);
            // With no action camera running, the out trigger must not switch the cabin view over
            // to the chase camera.
            Trig("Trials_ActionCamOutTrigger").gameObject.SendMessage("OnTriggerEnter", s.Vehicle.AddComponent<BoxCollider>());
            Assert.Equal(new[] { true, false }, new[] { s.CabinCamera.enabled, s.ChaseCamera.camera.enabled });
        }

        [Fact]
        public void LevelWithoutLevelSettingsLoadsWithCameraAtBack()
        {
            s = GameScene.Build();
            // Clearing levelData before the first frame checks that loading without level settings
            // still puts the camera at Back.
            s.GameManager.levelData = null;
            GameScene.Run(0.04f);
            Assert.Equal(Back, Pose());
        }

        [Fact]
        public void InTriggerPositionsSurviveSaveAndLoad()
        {
            Vector3[] m = { new Vector3(1f, 2f, 3f), new Vector3(4f, 5f, 6f) };
            ActionCameraTriggerController a = Trig("Trials_ActionCamInTrigger", m);
            ActionCameraTriggerController b = Trig("Trials_ActionCamInTrigger", Vector3.zero);
            // One frame lets both triggers initialise before a's saved data replaces b's single
            // marker at the origin.
            Host.Frame(0.02f);
            b.LoadParameters(a.SaveParameters());
            Assert.Equal(m, b.camPositions);
            // Entries 1 and 2 are the two children rebuilt from a's positions, each renamed Camera
            // Position.
            Transform[] c = b.GetComponentsInChildren<Transform>();
            Assert.Equal(new[] { "Camera Position", "Camera Position" }, new[] { c[1].name, c[2].name });
            Assert.Equal(m, new[] { c[1].position, c[2].position });
        }
    }
}
