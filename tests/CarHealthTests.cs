/*
 * Drives the car's health through simulated collisions, restarts, game modes, rewinds and remote
 * parameters, and checks the health value, the two health bar scales and the end-of-game events.
 * Each test builds its scene with Load, which runs one second before anything else happens. It
 * then injects crashes with Hit, which sends OnCollisionEnter to the vehicle. Across the tests a
 * hit of speed 4 costs 10 health, 8 costs 20, 16 costs 40 and 20 costs 50, and a hit of 100 leaves
 * health at 0.
 */
using System.Collections.Generic;
using ParkingGame.Example;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class CarHealthTests : SceneTest
    {
        [Theory]
        [InlineData(null, 91)]
        [InlineData("4", 85)]
        public void CollisionWithTheLoadedVehicleLowersHealth(string multiplier, int health)
        {
            // The parameter is set before Load, so the loaded scene sees it; null leaves the
            // default. This sideways hit is expected to cost 9 health by default and 15 with a
            // multiplier of 4.
            PluginManager.SetRemoteParameter(RemoteParamName.CAR_DAMAGE_MULTIPLAYER, multiplier);
            GameScene scene = Load();

            scene.Vehicle.SendMessage("OnCollisionEnter", new Collision(new Vector3(3.9f, 0f, 0f)));

            Assert.Equal(health, scene.CarHealth.Health);
        }

        [Fact]
        public void SecondHitCountsOnlyAfterProtectionTime()
        {
            GameScene s = Load();
            Hit(s, 4f);
            // At 0.5 s after the first hit the second one is still inside the protection window
            // and is ignored; at 0.8 s the third one counts, taking 90 to 80.
            GameScene.Run(0.5f);
            Hit(s, 4f);
            Assert.Equal(90, s.CarHealth.Health);
            GameScene.Run(0.3f);
            Hit(s, 4f);
            Assert.Equal(80, s.CarHealth.Health);
        }

        [Fact]
        public void NoDamageDuringCrashProtectionAfterRestart()
        {
            GameScene s = Load();
            // After a restart, a hit 1 s later is ignored, while one 2.1 s after the restart costs
            // the usual 10.
            s.GameManager.RestartGame();
            GameScene.Run(1f);
            Hit(s, 4f);
            Assert.Equal(100, s.CarHealth.Health);
            GameScene.Run(1.1f);
            Hit(s, 4f);
            Assert.Equal(90, s.CarHealth.Health);
        }

        [Theory]
        [InlineData(GameMode.Template, GameDifficulty.Baby)]
        [InlineData(GameMode.Sandbox, GameDifficulty.Normal)]
        public void NoDamageAndHiddenBarOnBabyAndSandbox(GameMode mode, GameDifficulty difficulty)
        {
            GameSettings.Instance.levelSettings.GameMode = mode;
            GameSettings.Instance.levelSettings.GameDifficulty = difficulty;
            GameScene s = Load();
            Hit(s, 4f);
            Assert.Equal(100, s.CarHealth.Health);
            Assert.False(s.Healthbar.graphicsParent.activeSelf);
        }

        [Fact]
        public void HealthStopsAtZeroAndEndsTheGameOnce()
        {
            GameScene s = Load();
            var ends = new List<CrashHandling.CrashHandlingResult>();
            CrashHandling.Instance.ShouldGameEnd += ends.Add;
            bool finished = false;
            s.GameManager.GameFinished += () => finished = true;
            // The later hit lands with health already at 0; it must neither take health below zero
            // nor raise a second EndGame.
            Hit(s, 100f);
            GameScene.Run(1f);
            Hit(s, 4f);
            Assert.Equal(0, s.CarHealth.Health);
            Assert.Equal(new[] { CrashHandling.CrashHandlingResult.EndGame }, ends);
            Assert.True(finished);
            Assert.False(s.GameManager.NextUnlocked);
        }

        [Fact]
        public void BarSnapsWhileStoppedAndRedTrailsWhileRecording()
        {
            GameScene s = Load();
            // While the game is stopped both bars snap to 0.9 together. Once recording, the green
            // bar drops at once to 0.5 (90 minus 40). The red bar holds 0.9 for at least 0.1 s, is
            // at 0.62 after 0.3 s and reaches 0.5 by 0.8 s.
            Hit(s, 4f);
            Assert.Equal(0.9f, s.Healthbar.greenBar.localScale.x);
            Assert.Equal(0.9f, s.Healthbar.redBar.localScale.x);
            s.GameManager.StartGame();
            GameScene.Run(1f);
            Hit(s, 16f);
            Assert.Equal(0.5f, s.Healthbar.greenBar.localScale.x);
            GameScene.Run(0.1f);
            Assert.Equal(0.9f, s.Healthbar.redBar.localScale.x);
            GameScene.Run(0.2f);
            Assert.Equal(0.62f, s.Healthbar.redBar.localScale.x, 4);
            GameScene.Run(0.5f);
            Assert.Equal(0.5f, s.Healthbar.redBar.localScale.x);
        }

        [Fact]
        public void RewindSetsHealthBackToRecordedValues()
        {
            GameScene s = Load();
            s.GameManager.StartGame();
            Hit(s, 20f);
            GameScene.Run(1f);
            Hit(s, 8f);
            GameScene.Run(1f);
            // Health is 50 after the first hit and 30 after the second. Rewinding keeps 30 at 0.2
            // s, is back to 50 by 0.8 s and at full health by 1.8 s, after which the recorder
            // reports Recording again.
            var states = new List<GameStateRecorder.RecorderState>();
            s.Recorder.StateChanged += states.Add;
            s.Recorder.StartRewind();
            GameScene.Run(0.2f);
            Assert.Equal(30, s.CarHealth.Health);
            GameScene.Run(0.6f);
            Assert.Equal(50, s.CarHealth.Health);
            GameScene.Run(1f);
            Assert.Equal(100, s.CarHealth.Health);
            Assert.Equal(new[] { GameStateRecorder.RecorderState.Rewinding, GameStateRecorder.RecorderState.Recording }, states);
            // The second rewind can only replay what was recorded since the first one ended, all
            // of it at full health.
            GameScene.Run(0.5f);
            s.Recorder.StartRewind();
            GameScene.Run(0.2f);
            Assert.Equal(100, s.CarHealth.Health);
        }

        [Theory]
        [InlineData(null, 28f, 50)]
        [InlineData("0.8", 28f, 80)]
        [InlineData(null, 4f, 90)]
        public void StopRewindRaisesHealthToThreshold(string threshold, float speed, int health)
        {
            PluginManager.SetRemoteParameter(RemoteParamName.CAR_PERCENTAGE_HEALTH_THRESHOLD_AFTER_REWIND, threshold);
            GameScene s = Load();
            s.GameManager.StartGame();
            Hit(s, speed);
            // Rewind starts and stops at once, so only the threshold changes health. A 28-speed
            // hit leaves 30, raised to 50 by default or to 80 with 0.8, while 90 is already above
            // the default and is kept.
            GameScene.Run(0.1f);
            s.Recorder.StartRewind();
            s.Recorder.StopRewind();
            Assert.Equal(health, s.CarHealth.Health);
        }

        private static GameScene Load()
        {
            GameScene s = GameScene.Build();
            GameScene.Run(1f);
            return s;
        }

        private static void Hit(GameScene s, float speed)
        {
            // Only the y component is set, so its value is the hit speed the tests pass in.
            s.Vehicle.SendMessage("OnCollisionEnter", new Collision(new Vector3(0f, speed, 0f)));
        }
    }
}
