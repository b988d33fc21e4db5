using System;
using System.Globalization;
using Settings;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ParkingGame.Tests
{
    /// <summary>
    /// The engine's scene, clock and the game's static settings are shared, so every test starts
    /// from an empty scene and fails on any exception that a message or coroutine threw.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest()
        {
            Host.Reset();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            GameSettings.Instance.levelSettings = new LevelSettings { LevelName = "level01" };
            CarHealth.isDamageEnabled = true;
        }

        public void Dispose()
        {
            Assert.Empty(Host.Exceptions);
        }
    }
}
