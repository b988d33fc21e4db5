/*
 * Exercises the quality manager, the device performance class and the shader swapper against the
 * test host. Remote parameters, stored PlayerPrefs and memory size decide the first class. The
 * manager reports ready only after both DevicePerformance and PluginManager have initialized. The
 * swapper replaces a material's shader according to its base shader, Standard-shader mode,
 * performance class or running iOS device. Each test builds objects, advances the host clock and
 * asserts, after the constructor clears private statics so no manager instance or
 * LoadSceneFinished handler carries over between tests.
 */
using System;
using System.Reflection;
using AndroidTools;
using ParkingGame.Example;
using Performance;
using UnityEngine;
using Xunit;
using Dev = ChangeShadersOnTargetPerformance.ShaderDeviceTypePair;
using Mode = ChangeShadersOnTargetPerformance.StandardShaderMode;
using Pair = ChangeShadersOnTargetPerformance.ShaderQualityPair;
using Row = ChangeShadersOnTargetPerformance.ShaderQualityCahnge;

namespace ParkingGame.Tests
{
    public class PerformanceTests : SceneTest
    {
        /// <summary>
        /// These aliases each pick one member of the performance enum; QualitySelected is asserted
        /// to hold the chosen class's integer value.
        /// </summary>
        const DevicePerformanceClass Slow = DevicePerformanceClass.Slow_Medium;
        const DevicePerformanceClass Medium = DevicePerformanceClass.Medium_Slow;
        const DevicePerformanceClass Fast = DevicePerformanceClass.Fast_UltraFast_SuperFast;
        /// <summary>
        /// Lets reflection find private members whether they are static or instance, as
        /// ClearStatics and Call need.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        public PerformanceTests()
        {
            ClearStatics();
        }

        static AndroidQualityChangeManager Q => AndroidQualityChangeManager.Instance;

        [Fact]
        public void StartChoosesAndStoresTheQuality()
        {
            PluginManager.SetRemoteParameter("MIN_FPS_TO_CHANGE_QUALITY", "50");
            PluginManager.SetRemoteParameter("RAM_MEMORY_TO_SLOW_PERFORMANCE", "1000");
            // An unparsable value: the assert below expects the medium threshold to stay at 2200.
            PluginManager.SetRemoteParameter("RAM_MEMORY_TO_MEDIUM_PERFORMANCE", "x");
            // With this forced to True, the private RunFPSMesurement call at the end is expected
            // to return true.
            PluginManager.SetRemoteParameter("FORCE_FPS_MEASURE", "True");
            int n = 0;
            // Counting the event proves it fires exactly once, not just that the flag ends up
            // true.
            Q.IsInitializedEvent += () => n++;
            GameScene.Build();
            GameScene.Run(0.1f);

            // One short run leaves the manager ready, the event fired once and the chosen class
            // saved as 2.
            Assert.Equal((true, 1, 2), (Q.isInitialized, n, PlayerPrefs.GetInt("QualitySelected")));
            Assert.Equal((50f, 1000, 2200), (Q.minFPSToChangeQuality, Q.RAM_MemoryToSlowPerformance, Q.RAM_MemoryToMediumPerformance));
            // Changing the class afterwards overwrites the stored value, here with 1.
            DevicePerformance.Instance.SetPerformanceClass(Medium);
            Assert.Equal(1, PlayerPrefs.GetInt("QualitySelected"));
            // Setting FirstRunState 1 through the private method must make the manager record 1
            // under FirstRunFPSCheck.
            Call("ChangeFirstRunState", (FirstRunState)1);
            Assert.Equal((1, true), (PlayerPrefs.GetInt("FirstRunFPSCheck"), Call("RunFPSMesurement")));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void ReadyOnceBothPartsAreInEitherOrder(int first)
        {
            new GameObject("App").AddComponent<DevicePerformance>();
            // Indexed by first, so the two data rows run the inits in both orders.
            Action[] parts = { DevicePerformance.Instance.Init, PluginManager.Init };
            int n = 0;
            Q.IsInitializedEvent += () => n++;
            Q.Init();
            parts[first]();
            // One part alone must not mark the manager ready.
            Assert.False(Q.isInitialized);
            parts[1 - first]();

            Assert.Equal((true, 1), (Q.isInitialized, n));
        }

        /// <summary>
        /// A stored value of -1 means nothing is stored, so memory alone decides: 2000 gives Slow
        /// and 2200 gives Fast. A stored 1 yields Medium at 3072, and the stored value is written
        /// back unchanged.
        /// </summary>
        [Theory]
        [InlineData(-1, 2000, Slow)]
        [InlineData(-1, 2200, Fast)]
        [InlineData(1, 3072, Medium)]
        public void FirstRunQualityFollowsMemoryAndStoredQualityWins(int stored, int memory, DevicePerformanceClass expected)
        {
            PlayerPrefs.SetInt("QualitySelected", stored);
            // Set before Build so the first-run choice can read it.
            SystemInfo.systemMemorySize = memory;
            GameScene.Build();
            GameScene.Run(0.1f);

            Assert.Equal((expected, (int)expected), (DevicePerformance.Instance.PerformanceClass, PlayerPrefs.GetInt("QualitySelected")));
        }

        [Fact]
        public void LevelLoadAndClassChangeSwapShaders()
        {
            GameScene.Build();
            // There are rows only for Fast and Slow; m turning Mobile after the run shows the
            // default host lands on Fast.
            Swapper(Row("Diffuse", Fast, "Mobile"), Row("Diffuse", Slow, "Unlit"));
            Material m = Mat("Diffuse");
            GameScene.Run(0.1f);

            // Swapping through an Opaque row also rewrites renderQueue from the preset 2000 to -1.
            Assert.Equal(("Mobile", -1), (m.shader.name, m.renderQueue));
            DevicePerformance.Instance.SetPerformanceClass(Slow);
            Assert.Equal("Unlit", m.shader.name);
            // Medium has no row, so the Unlit shader from the Slow swap stays in place.
            DevicePerformance.Instance.SetPerformanceClass(Medium);
            Assert.Equal("Unlit", m.shader.name);
        }

        [Fact]
        public void RunningDeviceRowSwapsShaderOnAClassWithNoRow()
        {
            // The class stays Fast, which has no row here, so only the device row matching iPhone6
            // can apply; the iPhone5 row must be skipped.
            UnityEngine.iOS.Device.generation = UnityEngine.iOS.DeviceGeneration.iPhone6;
            GameScene.Build();
            Row r = Row("Diffuse", Slow, "Unlit");
            r.shaderDeviceTypePair = new[] { new Dev { deviceType = iOSDeviceType.iPhone5, changeToShader = Shader.Find("Mobile") }, new Dev { deviceType = iOSDeviceType.iPhone6, changeToShader = Shader.Find("Legacy") } };
            Swapper(r);
            Material m = Mat("Diffuse");
            GameScene.Run(0.1f);

            Assert.Equal("Legacy", m.shader.name);
        }

        /// <summary>
        /// The key is the base shader plus the _Mode float. Mode 1 on Standard matches the Cutout
        /// row and gets queue 2450. Mode 2 on Standard has no row and keeps its shader and queue
        /// 2000. Mode 2 on the specular shader matches Fade and gets queue 3000.
        /// </summary>
        [Theory]
        [InlineData("Standard", 1, "Cutout", 2450)]
        [InlineData("Standard", 2, "Standard", 2000)]
        [InlineData("Standard (Specular setup)", 2, "Fade", 3000)]
        public void StandardShaderModeIsInTheKey(string shader, float mode, string expected, int queue)
        {
            GameScene.Build();
            Swapper(Row("Standard", Fast, "Cutout", Mode.Cutout), Row("Standard (Specular setup)", Fast, "Fade", Mode.Fade));
            Material m = Mat(shader, mode);
            GameScene.Run(0.1f);

            Assert.Equal((expected, queue), (m.shader.name, m.renderQueue));
        }

        [Fact]
        public void MenuLoadSwapsWithoutGameManagerUntilDestroyed()
        {
            GameObject app = new GameObject("App");
            app.AddComponent<DevicePerformance>();
            // No GameManager exists yet, so loading the menu must still swap through
            // ApplicationInitialization alone.
            app.AddComponent<ApplicationInitialization>();
            Swapper(Row("Diffuse", Fast, "Mobile"));
            Material m = Mat("Diffuse");
            Host.Frame(0.1f);
            UnitySceneManager.LoadScene("menu");
            Assert.Equal("Mobile", m.shader.name);

            new GameObject("Game").AddComponent<ParkingGame.Gameplay.GameManager>();
            // The game scene is loaded twice with a GameManager present before the swapper is
            // destroyed.
            UnitySceneManager.LoadScene(UnitySceneManager.GameSceneName);
            UnitySceneManager.LoadScene(UnitySceneManager.GameSceneName);
            UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType(typeof(ChangeShadersOnTargetPerformance)));
            // A material created after the swapper is gone must keep Diffuse through a later menu
            // load and frame run.
            Material d = Mat("Diffuse");
            UnitySceneManager.LoadScene("menu");
            GameScene.Run(0.1f);
            ClearStatics();

            Assert.Equal("Diffuse", d.shader.name);
        }

        [Theory]
        [InlineData("OpenGL ES 2.0", -1)]
        [InlineData("OpenGL ES 3.0", 4)]
        public void LightmapsDropOnlyOnGles2(string version, int expected)
        {
            // Set before Build. Only the GLES 2.0 string makes the component clear lightmapIndex
            // to -1; otherwise it stays 4.
            SystemInfo.graphicsDeviceVersion = version;
            GameScene.Build();
            new GameObject("Lightmaps").AddComponent<RemoveLightMapsOnOpenGLES2>();
            Renderer r = new GameObject("Mesh").AddComponent<Renderer>();
            r.lightmapIndex = 4;
            GameScene.Run(0.1f);

            Assert.Equal(expected, r.lightmapIndex);
        }

        /// <summary>
        /// Nulls the private singleton field so Q reaches a fresh manager. Also nulls the private
        /// LoadSceneFinished field, so handlers subscribed in earlier tests are dropped.
        /// </summary>
        static void ClearStatics()
        {
            typeof(AndroidQualityChangeManager).GetField("instance", Hidden).SetValue(null, null);
            typeof(UnitySceneManager).GetField("LoadSceneFinished", Hidden).SetValue(null, null);
        }

        /// <summary>
        /// Invokes a private manager method by name on the current instance and returns its boxed
        /// result, such as the bool asserted above.
        /// </summary>
        static object Call(string name, params object[] args)
        {
            return typeof(AndroidQualityChangeManager).GetMethod(name, Hidden).Invoke(Q, args);
        }

        /// <summary>
        /// The GameObject is inactive while the component is added and its rows assigned, so the
        /// rows are already in place when it becomes active.
        /// </summary>
        static void Swapper(params Row[] rows)
        {
            GameObject go = new GameObject("Shaders");
            go.SetActive(false);
            go.AddComponent<ChangeShadersOnTargetPerformance>().shaderQualityChange = rows;
            go.SetActive(true);
        }

        /// <summary>
        /// Builds one row mapping from to to for class c only, with an empty device list; mode
        /// defaults to Opaque.
        /// </summary>
        static Row Row(string from, DevicePerformanceClass c, string to, Mode mode = Mode.Opaque)
        {
            Pair p = new Pair { devicePerformance = c, changeToShader = Shader.Find(to) };
            return new Row { baseShader = Shader.Find(from), mode = mode, shaderQualityPair = new[] { p }, shaderDeviceTypePair = new Dev[0] };
        }

        /// <summary>
        /// Presets renderQueue to 2000 so tests can see whether a swap rewrote it, and sets _Mode,
        /// which the swapper's key reads. The material sits on a new renderer so the scene holds
        /// it.
        /// </summary>
        static Material Mat(string shader, float mode = 0)
        {
            Material m = new Material(Shader.Find(shader)) { renderQueue = 2000 };
            m.SetFloat("_Mode", mode);
            new GameObject("Mesh").AddComponent<Renderer>().sharedMaterial = m;
            return m;
        }
    }
}
