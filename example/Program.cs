/*
 * Runs a scripted twelve-second session. It builds the scene, and at the start of each simulated
 * second it may change the throttle, send a collision or start or stop a rewind, then runs that
 * second's frames and prints one status line.
 */
using System;
using System.Globalization;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;

namespace ParkingGame.Example
{
    /// <summary>
    /// The start: builds the game scene and runs its frames as the engine would, feeding the
    /// player's input and one collision; every value printed is computed by the game's classes.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Any formatting that is given no culture, here or in the game's classes, then writes
            // decimals with a point.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            GameSettings.Instance.levelSettings = new LevelSettings { LevelName = "level01" };
            GameScene scene = GameScene.Build();
            for (int second = 1; second <= 12; second++)
            {
                if (second == 5)
                {
                    scene.Input.Throttle = 1f;
                }
                if (second == 7)
                {
                    scene.Input.Throttle = 0f;
                    // The collision's relative velocity has magnitude 12, which is the amount
                    // CrashHandling.HandleCollision passes to ApplyDamage.
                    scene.Vehicle.SendMessage("OnCollisionEnter", new Collision(new Vector3(0f, 0f, -12f)));
                }
                if (second == 9)
                {
                    // The rewind runs through second 9's frames. With the default rewindSpeed of
                    // 2, it moves the recording clock back by about two seconds, but never below
                    // zero.
                    scene.Recorder.StartRewind();
                }
                if (second == 10)
                {
                    scene.Recorder.StopRewind();
                }
                // At the default frame length of 0.02 this is 50 frames.
                GameScene.Run(1f);
                Print(second, scene);
            }
            foreach (Exception exception in Host.Exceptions)
            {
                Console.WriteLine("exception: " + exception.Message);
            }
        }

        private static void Print(int second, GameScene scene)
        {
            // The recorder state is left-aligned in nine characters, the length of "Rewinding", so
            // the columns after it stay aligned.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "t={0,2}s health={1,3} bar={2:0.00} recorder={3,-9} camera={4}/{5} chase=({6:0.0}, {7:0.0}, {8:0.0}) speed={9:0.0}",
                second, scene.CarHealth.Health, scene.Healthbar.greenBar.localScale.x, scene.Recorder.State,
                scene.CameraSettings.CurrentCamType, scene.CameraSettings.CurrentCameraPosition,
                scene.ChaseCamera.transform.position.x, scene.ChaseCamera.transform.position.y, scene.ChaseCamera.transform.position.z,
                scene.Vehicle.GetComponent<Vehicle>().Velocity));
        }
    }
}
