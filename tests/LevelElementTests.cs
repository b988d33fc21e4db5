/*
 * Exercises level objects through the test host: a fireworks trigger, blocking walls that animate
 * a shared material, and the hidden easter egg. Level builds a game scene and gives the vehicle a
 * collider for trigger messages. Load copies a hand-built trigger onto a fresh one through
 * SaveParameters and LoadParameters, so the fireworks under t are rebuilt from prefabs registered
 * under the firework resource path. P turns their playing states into a string such as 110 so one
 * assert covers all three. The wall tests share the material m and read each animation straight
 * from it.
 */
using System;
using ParkingGame.Example;
using Performance;
using PluginAgents;
using UnityEngine;
using Xunit;
using FT = Firework.FireworkType;
using PC = Performance.DevicePerformanceClass;
using WA = BlockingWall.AnimationType;

namespace ParkingGame.Tests
{
    public class LevelElementTests : SceneTest
    {
        private const string Key = "EASTER_EGG_FOUND";
        /// <summary>
        /// Used as the step in Run(n * F, F), so the wall tests advance in n equal steps of F.
        /// </summary>
        private const float F = 0.3125f;
        private static readonly FT[] Types = { FT.InAir_Red, FT.Standing_Blue_HI, FT.InAir_Aqua };
        private GameScene s;
        private Collider car;
        private FireworksTrigger t;
        /// <summary>
        /// Shared by every wall a test creates; the wall animations write texture offset, scale and
        /// tint into it, and the asserts read them back.
        /// </summary>
        private readonly Material m = new Material(Shader.Find("Wall"));

        // A slow device's performance is not yet initialised when the level loads.
        private void Level(bool slow = false)
        {
            s = GameScene.Build();
            car = s.Vehicle.AddComponent<BoxCollider>();
            if (slow)
            {
                // The slow path sets the reported memory to 1000 and skips the one-second warm-up,
                // leaving the performance class for the test to set later.
                SystemInfo.systemMemorySize = 1000;
            }
            else
            {
                GameScene.Run(1f);
            }
        }

        private void Enter(Component c)
        {
            c.gameObject.SendMessage("OnTriggerEnter", car);
        }

        private static GameObject Fw(Transform p, FT k, float d, float du, bool once)
        {
            // Each firework gets a particle system, which P reads to tell whether it is playing.
            GameObject g = new GameObject(k.ToString());
            g.transform.parent = p;
            g.AddComponent<ParticleSystem>();
            Firework f = g.AddComponent<Firework>();
            f.type = k;
            f.delay = d;
            f.duration = du;
            f.playOnce = once;
            return g;
        }

        // Play-once red (1 s), repeatable blue (1 s), repeatable aqua (0.5 s delay, endless).
        private Firework[] Load(bool slow = false)
        {
            Level(slow);
            BoxCollider b = new GameObject("Src").AddComponent<BoxCollider>();
            b.size = new Vector3(4f, 2f, 6f);
            b.center = new Vector3(0f, 1f, 0f);
            FireworksTrigger src = b.gameObject.AddComponent<FireworksTrigger>();
            // The source box and the blue firework's position, rotation and scale are what the
            // load test expects to survive the copy.
            Fw(b.transform, FT.InAir_Red, 0f, 1f, true);
            Transform a = Fw(b.transform, FT.Standing_Blue_HI, 0f, 1f, false).transform;
            a.position = new Vector3(1f, 2f, 3f);
            a.eulerAngles = new Vector3(0f, 90f, 0f);
            a.localScale = Vector3.one * 2f;
            Fw(b.transform, FT.InAir_Aqua, 0.5f, 0f, false);
            foreach (FT k in Types)
            {
                // Prefabs are registered by type name before t loads, so loading the saved
                // parameters can create them.
                Host.RegisterResource("Prefabs/Particles/Fireworks/" + k, Fw(null, k, 0f, 0f, false));
            }
            GameObject go = new GameObject("Trigger");
            go.transform.position = new Vector3(10f, 0f, 0f);
            go.AddComponent<BoxCollider>();
            t = go.AddComponent<FireworksTrigger>();
            // t sits on a separate object at x = 10, so the fireworks it ends up with come only
            // from the saved parameters.
            t.LoadParameters(src.SaveParameters());
            GameScene.Run(1f);
            return t.GetComponentsInChildren<Firework>();
        }

        private static string P(Firework[] f)
        {
            return string.Concat(Array.ConvertAll(f, x => x.GetComponent<ParticleSystem>().isPlaying ? "1" : "0"));
        }

        [Fact]
        public void SavedTriggerLoadsItsFireworksFromTheAssets()
        {
            Firework[] f = Load();

            Assert.Equal(Types, Array.ConvertAll(f, x => x.type));
            Transform a = f[1].transform;
            Assert.True(a.position == new Vector3(1f, 2f, 3f) && a.eulerAngles == new Vector3(0f, 90f, 0f) && a.localScale == Vector3.one * 2f);
            BoxCollider b = t.GetComponent<BoxCollider>();
            Assert.Equal("(4.00, 2.00, 6.00) (0.00, 1.00, 0.00)", b.size + " " + b.center);
            // Reloading t from its own save must give the same three fireworks in the same order,
            // not an added second set.
            t.LoadParameters(t.SaveParameters());
            Assert.Equal(Types, Array.ConvertAll(t.GetComponentsInChildren<Firework>(), x => x.type));
        }

        [Fact]
        public void FirstEntryPlaysAllLaterOnesFinishedRepeatables()
        {
            Firework[] f = Load();

            // Red and blue start at once, and aqua starts after its 0.5 s delay (111 at 0.6 s). By
            // 1.2 s the one-second red and blue have stopped while endless aqua plays on (001). A
            // second entry restarts blue but not play-once red, giving 011.
            Enter(t);
            Assert.Equal("110", P(f));
            GameScene.Run(0.6f);
            Assert.Equal("111", P(f));
            GameScene.Run(0.6f);
            Assert.Equal("001", P(f));
            Enter(t);
            Assert.Equal("011", P(f));
        }

        [Fact]
        public void SlowDevicePlaysNoneAndARiseRestartsRepeatables()
        {
            Firework[] f = Load(true);
            // Medium_Slow is the class that disables this trigger, and the scene was loaded with
            // performance not yet initialised.
            t.disabledPerformanceClass = PC.Medium_Slow;

            // On the disabled class the entry plays nothing. Raising the class starts the
            // repeatables but not red, and dropping back stops them at once.
            Enter(t);
            GameScene.Run(0.6f);
            Assert.Equal("000", P(f));
            DevicePerformance.Instance.SetPerformanceClass(PC.Fast_UltraFast_SuperFast);
            GameScene.Run(0.6f);
            Assert.Equal("011", P(f));
            DevicePerformance.Instance.SetPerformanceClass(PC.Medium_Slow);
            Assert.Equal("000", P(f));
        }

        [Fact]
        public void RestartStopsFireworksAndClearsTheVisit()
        {
            Firework[] f = Load();
            Enter(t);
            GameScene.Run(0.6f);

            // Restart stops every firework and forgets the earlier visit, so the next entry plays
            // the play-once red again.
            s.GameManager.RestartGame();
            Assert.Equal("000", P(f));
            Enter(t);
            Assert.Equal("110", P(f));
        }

        private BlockingWall Wall(WA type)
        {
            GameObject g = new GameObject("Wall");
            // As with Trig in the camera tests, components go onto an inactive object, which is
            // activated once the material and animation type are set.
            g.SetActive(false);
            g.AddComponent<BoxCollider>();
            g.AddComponent<Renderer>().sharedMaterial = m;
            BlockingWall w = g.AddComponent<BlockingWall>();
            w.animType = type;
            g.SetActive(true);
            return w;
        }

        // The second wall on m runs no animation.
        [Fact]
        public void PointingScrollsSharedTextureAndSwapsTintUntilDestroyed()
        {
            BlockingWall w = Wall(WA.Pointing);
            Wall(WA.Scaling);

            // After five steps of F the pointing wall has scrolled the texture to -0.25 on y at
            // unit scale and set the tint to (0, 0.75, 0). Once the wall is destroyed, two more
            // steps leave the offset back at zero.
            GameScene.Run(5 * F, F);
            Assert.Equal(new Vector2(0f, -0.25f), m.GetTextureOffset("_MainTex"));
            Assert.Equal(Vector2.one, m.GetTextureScale("_MainTex"));
            Assert.Equal(new Color(0f, 0.75f, 0f), m.GetColor("_TintColor"));
            UnityEngine.Object.Destroy(w.gameObject);
            GameScene.Run(2 * F, F);
            Assert.Equal(Vector2.zero, m.GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void ScalingPingPongsBetweenHalfAndOneCentred()
        {
            Wall(WA.Scaling);

            GameScene.Run(3 * F, F);

            // Three steps of F put the scale at 0.75, between the limits 0.5 and 1. The offset of
            // (1 - 0.75) / 2 = 0.125 keeps the texture centred.
            Assert.Equal(new Vector2(0.75f, 0.75f), m.GetTextureScale("_MainTex"));
            Assert.Equal(new Vector2(0.125f, 0.125f), m.GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void SavedWallLoadsBoxAndSavingForcesScaleOne()
        {
            BlockingWall w = Wall(WA.None);
            BoxCollider b = w.GetComponent<BoxCollider>();
            b.size = new Vector3(2f, 3f, 4f);
            b.center = new Vector3(0f, 1.5f, 0f);
            w.transform.localScale = new Vector3(5f, 1f, 1f);

            BoxCollider n = Wall(WA.None).GetComponent<BoxCollider>();
            // Saving w resets its transform scale from (5, 1, 1) to one, and n takes the box size
            // and centre as set, not multiplied by that scale.
            n.GetComponent<BlockingWall>().LoadParameters(w.SaveParameters());

            Assert.Equal(Vector3.one, w.transform.localScale);
            Assert.Equal("(2.00, 3.00, 4.00) (0.00, 1.50, 0.00)", n.size + " " + n.center);
        }

        private static Animator Egg()
        {
            Animator a = new GameObject("Egg").AddComponent<Animator>();
            a.gameObject.AddComponent<EasterEggBehaviour>();
            GameScene.Run(0.1f);
            return a;
        }

        [Fact]
        public void VehicleFindsTheEggInALevel()
        {
            Level();
            Animator a = Egg();

            Enter(a);
            // Pausing right after the find checks that the egg's timer still runs: the egg is
            // alive at 4.9 s and gone by 5.1 s. The find is also stored in remote prefs as True,
            // sets Clap and shows the message.
            s.GameManager.SetPaused(true);

            Assert.Equal("True", RemotePrefsAgent.GetString(Key, ""));
            Assert.True(a.GetBool("Clap"));
            Assert.Equal("YOU HAVE FOUND\nA GOLDEN DOLPHIN!", MessageDisplayManager.Instance.CurrentMessage);
            GameScene.Run(4.9f);
            Assert.True(a.gameObject);
            GameScene.Run(0.2f);
            Assert.False(a.gameObject);
        }

        [Fact]
        public void SecondEntryDoesNothing()
        {
            Level();
            Animator a = Egg();
            Enter(a);
            // Clap and the stored flag are reset by hand, so any change seen after the second
            // entry could only come from that entry.
            a.ResetTrigger("Clap");
            RemotePrefsAgent.SetString(Key, "False");

            Enter(a);

            Assert.Equal("False False", a.GetBool("Clap") + " " + RemotePrefsAgent.GetString(Key, ""));
        }

        [Theory]
        [InlineData(true, true, false, false)]
        [InlineData(false, false, false, false)]
        [InlineData(false, true, true, true)]
        public void EggStaysInLevelUntilFoundAndInMenuOnceFound(bool level, bool found, bool stays, bool trophy)
        {
            if (level)
            {
                Level();
            }
            RemotePrefsAgent.SetString(Key, found.ToString());

            Animator a = Egg();

            // In a level the egg is removed once it has already been found. Outside a level it is
            // removed until found, and then stays with menusAnimations set.
            Assert.Equal(stays, (bool)a.gameObject);
            Assert.Equal(trophy, a.GetBool("menusAnimations"));
        }
    }
}
