/*
 * Tests menu and garage controls: the next-car-level button, the free-roam launcher with its lock,
 * and the garage planes whose smoke follows the current culture. Buttons are pressed through
 * Release. Loaded reports which scene, if any, finished loading during a press, and listens to
 * UnitySceneManager.LoadSceneFinished only for that call. FreeRoam and Planes build their
 * components with the fields the tests read, then run a frame or activate them.
 */
using System;
using System.Globalization;
using System.Linq;
using Garage;
using IAP;
using ParkingGame.Example;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class MenuTests : SceneTest
    {
        [Theory]
        [InlineData(CurrencyMenus.VehicleType.Dump, "level01")]
        [InlineData(CurrencyMenus.VehicleType.Pickup, "level26")]
        [InlineData((CurrencyMenus.VehicleType)10, "level01")]
        public void NextCarLevelLoadsTheVehiclesFirstLevel(CurrencyMenus.VehicleType t, string level)
        {
            GameScene.Build();
            Button b = new GameObject("Next").AddComponent<LoadNewCarLevelCommand>().GetComponent<Button>();
            CurrencyMenus.vehicleType = t;

            Assert.Equal(UnitySceneManager.GameSceneName, Loaded(b.Release));
            Assert.Equal(level, GameSettings.Instance.levelSettings.LevelName);
        }

        [Fact]
        public void NextCarLevelButtonShowsWhenUnlockedAndStartsTheNextLevel()
        {
            GameScene s = GameScene.Build();
            GameObject b = new GameObject("Next");
            b.AddComponent<LoadNewCarLevelCommand>();
            GameScene.Run(1f);

            // The button stays hidden until the game is finished. Pressing it for a Flatbed then
            // loads level06 and starts the game once throttle is applied.
            Assert.False(b.activeSelf);
            s.GameManager.FinishGame();
            Assert.True(b.activeSelf);

            bool started = false;
            s.GameManager.GameStarted += () => started = true;
            CurrencyMenus.vehicleType = CurrencyMenus.VehicleType.Flatbed;
            b.GetComponent<Button>().Release();
            s.Input.Throttle = 1f;
            GameScene.Run(0.1f);
            Assert.Equal("level06", GameSettings.Instance.loadedLevelSettings.LevelName);
            Assert.True(started);
        }

        [Fact]
        public void FreeRoamUnlocksAtTheFifthOwnedVehicleAndLaunches()
        {
            // Nothing is owned at first, so 5 vehicles remain. Four purchases bring the count down
            // to 1, and buying the selected Sedan unlocks free roam.
            PlayFreeRoam f = FreeRoam(VehicleType.Sedan);
            Assert.True(f.stateLocked.activeSelf);
            Assert.Equal("5", f.remainingCount.Text);

            foreach (IAPItemID i in new[] { IAPItemID.FlatDeck, IAPItemID.Pickup, IAPItemID.Van, IAPItemID.Dump })
            {
                StoreManager.Instance.RecordPurchase(i);
            }
            Assert.Equal("1", f.remainingCount.Text);
            StoreManager.Instance.RecordPurchase(IAPItemID.Sedan);
            Assert.False(f.stateLocked.activeSelf);
            Assert.True(f.stateUnlocked.activeSelf);

            Assert.Equal(UnitySceneManager.GameSceneName, Loaded(() => f.GetComponent<Button>().Release()));
            LevelSettings l = GameSettings.Instance.levelSettings;
            // Launching sets the level to FreeRoam in Sandbox mode at Normal difficulty with the
            // selected vehicle.
            Assert.Equal(("FreeRoam", GameMode.Sandbox, GameDifficulty.Normal, VehicleType.Sedan), (l.LevelName, l.GameMode, l.GameDifficulty, l.VehicleType));
        }

        [Theory]
        [InlineData("3", null, "2")]
        [InlineData("1", null, null)]
        [InlineData(null, "true", null)]
        public void FreeRoamLockFollowsTheRemoteCountAndFlag(string count, string force, string remaining)
        {
            PluginManager.SetRemoteParameter(RemoteParamName.VEHICLE_COUNT_TO_UNLOCK_FREEROAM, count);
            PluginManager.SetRemoteParameter(RemoteParamName.FORCE_FREEROAM_UNLOCK, force);
            // One owned Bumper against a remote count of 3 leaves 2, and a count of 1 is already
            // met. The force flag unlocks at the default count. When unlocked the label may be
            // null or empty, so both sides are compared as empty.
            StoreManager.Instance.RecordPurchase(IAPItemID.Bumper);
            PlayFreeRoam f = FreeRoam(VehicleType.Bumper);

            Assert.Equal(remaining != null, f.stateLocked.activeSelf);
            Assert.Equal(remaining ?? "", f.remainingCount.Text ?? "");
        }

        [Theory]
        [InlineData(VehicleType.Amphiuv, "true", "FreeRoam")]
        [InlineData(VehicleType.Van, "true", "level01")]
        [InlineData(VehicleType.Amphiuv, null, "level01")]
        public void FreeRoamLaunchesOnlyAnOwnedVehicleOrAmphiuvWhenUnlocked(VehicleType v, string force, string level)
        {
            PluginManager.SetRemoteParameter(RemoteParamName.FORCE_FREEROAM_UNLOCK, force);
            PlayFreeRoam f = FreeRoam(v);

            // Only an unlocked launcher with an owned vehicle or the Amphiuv loads a scene.
            // Otherwise Loaded returns null and the level name stays level01.
            string scene = Loaded(() => f.GetComponent<Button>().Release());
            Assert.Equal(level == "FreeRoam" ? UnitySceneManager.GameSceneName : null, scene);
            Assert.Equal(level, GameSettings.Instance.levelSettings.LevelName);
        }

        [Fact]
        public void GaragePlanesTakeTheRegionsFlagAndFlyInALoop()
        {
            PlanesOnGarage p = Planes("fr-FR", 7);
            Color[] c = p.particleEmiters.Select(e => e.startColor).ToArray();
            // Seven emitters under fr-FR are coloured blue, white and red in thirds of two each.
            // The seventh keeps the black that Planes gave it.
            Assert.Equal(new[] { Color.blue, Color.blue, Color.white, Color.white, Color.red, Color.red, Color.black }, c);

            // In 0.5 s frames the planes are at x 4.5 after 5 s, and by 10.5 s they are hidden.
            GameScene.Run(5f, 0.5f);
            Assert.Equal(new Vector3(4.5f, 0f, 0f), p.planesTransform.localPosition);
            GameScene.Run(5.5f, 0.5f);
            Assert.False(p.planesTransform.gameObject.activeSelf);
            float t = 0f;
            // The planes come back at their start position after a wait that may fall anywhere
            // from 30 to 44 s, and it must be a whole number of seconds.
            while (!p.planesTransform.gameObject.activeSelf)
            {
                Host.Frame(0.5f);
                t += 0.5f;
            }
            Assert.InRange(t, 30f, 44f);
            Assert.Equal(0f, t % 1f);
            Assert.Equal(Vector3.zero, p.planesTransform.localPosition);
        }

        [Theory]
        [InlineData("ja-JP")]
        [InlineData("")]
        public void GaragePlanesSmokeIsWhiteForAnUnknownRegion(string culture)
        {
            PlanesOnGarage p = Planes(culture, 3);
            // ja-JP and the invariant culture both give white smoke on every emitter.
            Assert.All(p.particleEmiters, e => Assert.Equal(Color.white, e.startColor));
        }

        /// <summary>
        /// The handler is removed after the press so it does not outlive this call. s stays null
        /// when no scene load finishes during the press.
        /// </summary>
        private static string Loaded(Action press)
        {
            string s = null;
            Action<string> h = n => s = n;
            UnitySceneManager.LoadSceneFinished += h;
            press();
            UnitySceneManager.LoadSceneFinished -= h;
            return s;
        }

        private static PlayFreeRoam FreeRoam(VehicleType v)
        {
            new GameObject("Garage").AddComponent<GarageVehiclesList>().CurrentGarageVehicle = new GarageVehicle { vehicleType = v };
            PlayFreeRoam f = new GameObject("FreeRoam").AddComponent<PlayFreeRoam>();
            f.stateLocked = new GameObject("Locked");
            f.stateUnlocked = new GameObject("Unlocked");
            f.remainingCount = new GameObject("Count").AddComponent<Label>();
            // One frame lets PlayFreeRoam read the selected garage vehicle and set its lock state
            // and count before the test checks them.
            Host.Frame(0.02f);
            return f;
        }

        private static PlanesOnGarage Planes(string culture, int n)
        {
            // The culture is set before the component is activated, so its setup sees this region.
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            GameObject g = new GameObject("Garage");
            g.SetActive(false);
            PlanesOnGarage p = g.AddComponent<PlanesOnGarage>();
            // Every emitter starts black, so any emitter left uncoloured stays visibly black in
            // the asserts.
            p.particleEmiters = new ParticleSystem[n];
            for (int i = 0; i < n; i++)
            {
                p.particleEmiters[i] = new GameObject("Smoke").AddComponent<ParticleSystem>();
                p.particleEmiters[i].startColor = Color.black;
            }
            p.planesTransform = new GameObject("Planes").transform;
            p.speed = 10f;
            p.destinationPosition = new Vector3(10f, 0f, 0f);
            g.SetActive(true);
            return p;
        }
    }
}
