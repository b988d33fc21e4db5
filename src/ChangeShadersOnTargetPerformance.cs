/*
 * Swaps material shaders by device performance class or device type, driven by the base class's
 * performance parameters. Each configured row maps a base shader, plus render mode for the two
 * Standard shaders, to a replacement per class or per device type. InitFunctionalityParams turns
 * the rows into per-class and per-device parameter sets. SetParameters rebuilds the lookup from
 * "shader name[_mode]" to replacement for whichever set arrives. On the menu scene or each level
 * load, it rescans all renderers' shared materials, remembers each material's original shader key
 * and applies the lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChangeShadersOnTargetPerformance : ChangeParametersOnTargetPerformanceBaseClass
{
    [System.Serializable]
    public class ShaderQualityCahnge
    {
        public Shader baseShader;
        public StandardShaderMode mode;
        public ShaderQualityPair[] shaderQualityPair;
        public ShaderDeviceTypePair[] shaderDeviceTypePair;
    }

    [System.Serializable]
    public class ShaderQualityPair
    {
        public Performance.DevicePerformanceClass devicePerformance;
        public Shader changeToShader;
    }

    [System.Serializable]
    public class ShaderDeviceTypePair
    {
        public Performance.iOSDeviceType deviceType;
        public Shader changeToShader;
    }

    public ShaderQualityCahnge[] shaderQualityChange;
    /// <summary>
    /// Parameter keys that tell a class-driven set from a device-type-driven one.
    /// </summary>
    private readonly string qualityChagned = "qualityChanged";
    private readonly string deviceTypeChanged = "deviceTypeChanged";
    /// <summary>
    /// Maps each material to the key of its original shader, recorded the first time it is seen. A
    /// swapped material is still matched to its base row after its shader changes.
    /// </summary>
    public Dictionary<Material, string> gameObjectsBaseShaderList = new Dictionary<Material, string>();
    /// <summary>
    /// Keys are built by ShaderAndModeName; values are the replacement shaders.
    /// </summary>
    protected Dictionary<string, Shader> shadersPair = new Dictionary<string, Shader>();

    public enum StandardShaderMode
    {
        Opaque, Cutout, Fade, Transparent
    }

    /// <summary>
    /// base.Awake is not called here; InitQuality calls it once ApplicationInitialization reports
    /// ready.
    /// </summary>
    protected override void Awake()
    {
        shadersPair = new Dictionary<string, Shader>();
        if (ApplicationInitialization.IsInitialized)
        {
            InitQuality();
        }
        else
        {
            ApplicationInitialization.InitializedEvent += InitQuality;
        }
    }

    private void InitQuality()
    {
        ApplicationInitialization.InitializedEvent -= InitQuality;
        functionality = Performance.PerformanceFunctionality.NONE;
        // Without a GameManager yet, waits for a scene load; otherwise treats the scene as already
        // loaded.
        if(ParkingGame.Gameplay.GameManager.Instance == null)
        {
            UnitySceneManager.LoadSceneFinished += HandleLoadSceneFinished;
        }
        else
        {
            HandleLoadSceneFinished(string.Empty);
        }
        base.Awake();
    }

    void HandleLoadSceneFinished(string obj)
    {
        // The "menu" scene applies shaders at once. Other scenes wait for GameManager.LevelLoaded,
        // unsubscribing first so repeated loads don't add duplicate handlers.
        if(obj == "menu")
        {
            LevelLoaded();
        }
        else
        {
            if(ParkingGame.Gameplay.GameManager.Instance != null)
            {
                ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
                ParkingGame.Gameplay.GameManager.Instance.LevelLoaded += HandleLevelLoaded;
            }
        }
    }

    void OnDestroy()
    {
        UnitySceneManager.LoadSceneFinished -= HandleLoadSceneFinished;
        if (ParkingGame.Gameplay.GameManager.Instance != null)
        {
            ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
        }
    }

    private void HandleLevelLoaded()
    {
        LevelLoaded();
    }

    private void LevelLoaded()
    {
        UpdateGameObjectList();
        changeShaders();
    }

    protected override bool SetParameters(Dictionary<string, string> parameters)
    {
        shadersPair = new Dictionary<string, Shader>();
        string devicePerform;
        // If both keys are present, the class key wins. Rows match by comparing enum names as
        // strings. Two rows with the same base shader and mode that match the same value make Add
        // throw ArgumentException.
        if (parameters.Keys.Contains(qualityChagned))
        {
            devicePerform = parameters[qualityChagned];
            for (int row = 0; row < shaderQualityChange.Length; row++)
            {
                for (int quality = 0; quality < shaderQualityChange[row].shaderQualityPair.Length; quality++)
                {
                    if (shaderQualityChange[row].shaderQualityPair[quality].devicePerformance.ToString() == devicePerform)
                    {
                        shadersPair.Add(ShaderAndModeName(shaderQualityChange[row].baseShader, shaderQualityChange[row].mode), shaderQualityChange[row].shaderQualityPair[quality].changeToShader);
                    }
                }
            }
        }
        else if (parameters.Keys.Contains(deviceTypeChanged))
        {
            devicePerform = parameters[deviceTypeChanged];
            for (int row = 0; row < shaderQualityChange.Length; row++)
            {
                for (int quality = 0; quality < shaderQualityChange[row].shaderDeviceTypePair.Length; quality++)
                {
                    if (shaderQualityChange[row].shaderDeviceTypePair[quality].deviceType.ToString() == devicePerform)
                    {
                        shadersPair.Add(ShaderAndModeName(shaderQualityChange[row].baseShader, shaderQualityChange[row].mode), shaderQualityChange[row].shaderDeviceTypePair[quality].changeToShader);
                    }
                }
            }
        }
        // Returns whether any current material matched the new lookup.
        return changeShaders();
    }

    private bool changeShaders()
    {
        bool applied = false;
        if (shadersPair.Count > 0)
        {
            foreach (var item in gameObjectsBaseShaderList)
            {
                if (gameObjectsBaseShaderList.Keys.Contains(item.Key) && shadersPair.Keys.Contains(item.Value))
                {
                    applied = true;
                    // A material counts as applied even if it already uses the replacement. After
                    // a real swap, the Standard render queue is set back through the util helper.
                    if (item.Key.shader != shadersPair[item.Value])
                    {
                        item.Key.shader = shadersPair[item.Value];
                        ParkingGame.Util.setBackStandardShaderRenderQueue(item.Key);
                    }
                }
            }
        }
        return applied;
    }

    protected void UpdateGameObjectList()
    {
        Renderer[] tempArrayRenderers = (Object.FindObjectsOfType(typeof(Renderer)) as Renderer[]);
        Dictionary<Material, string> gameObjectsTempShaderList = new Dictionary<Material, string>();
        if (tempArrayRenderers != null)
        {
            foreach (var item in tempArrayRenderers)
            {
                foreach (var material in item.sharedMaterials)
                {
                    // Each material is recorded once, reusing its known key so the original shader
                    // identity survives earlier swaps.
                    if (material != null && !gameObjectsTempShaderList.Keys.Contains(material))
                    {
                        if (gameObjectsBaseShaderList.Keys.Contains(material))
                        {
                            gameObjectsTempShaderList.Add(material, gameObjectsBaseShaderList[material]);
                        }
                        else
                        {
                            gameObjectsTempShaderList.Add(material, ExShaderName(material));
                        }
                    }
                }
            }
            var found = from p in gameObjectsBaseShaderList
                        where !gameObjectsTempShaderList.Any(p2 => p2.Key == p.Key)
                        select p;
            found.Where(p => { Shader tmpShader = shadersPair[p.Value]; p.Key.shader = tmpShader; return tmpShader; });
            // Materials no longer on any renderer drop out of the map.
            gameObjectsBaseShaderList = gameObjectsTempShaderList;
        }
        else
        {
            gameObjectsBaseShaderList = new Dictionary<Material, string>();
        }
    }

    protected override void InitFunctionalityParams(Performance.PerformanceFunctionality func)
    {
        // Class entries are deduplicated by class and device entries by device name. Each entry
        // stores the enum name under the key that SetParameters reads back.
        localParameters = new Performance.DisabledFunctionalityParams();
        localParameters.functionalityType = Performance.PerformanceFunctionality.QUALITY_SETTINGS;

        var classParams = new List<Performance.DisabledClassParam>();
        var devices = new List<Performance.DisabledDeviceParam>();

        // With no rows, classParams and deviceParams are left unset.
        if (shaderQualityChange.Length > 0)
        {
            for (int row = 0; row < shaderQualityChange.Length; row++)
            {
                for (int col = 0; col < shaderQualityChange[row].shaderQualityPair.Length; col++)
                {
                    if (!classParams.Exists(l => l.performanceClass == shaderQualityChange[row].shaderQualityPair[col].devicePerformance))
                    {
                        Performance.DisabledClassParam tmp = new Performance.DisabledClassParam();
                        tmp.performanceClass = shaderQualityChange[row].shaderQualityPair[col].devicePerformance;
                        tmp.parameters = new Dictionary<string, string>();
                        tmp.parameters[qualityChagned] = shaderQualityChange[row].shaderQualityPair[col].devicePerformance.ToString();
                        classParams.Add(tmp);
                    }
                }
                for (int col = 0; col < shaderQualityChange[row].shaderDeviceTypePair.Length; col++)
                {
                    if (!devices.Exists(l => l.deviceIdentifier == shaderQualityChange[row].shaderDeviceTypePair[col].deviceType.ToString()))
                    {
                        Performance.DisabledDeviceParam tmp = new Performance.DisabledDeviceParam();
                        tmp.deviceIdentifier = shaderQualityChange[row].shaderDeviceTypePair[col].deviceType.ToString();
                        tmp.parameters = new Dictionary<string, string>();
                        tmp.parameters[deviceTypeChanged] = shaderQualityChange[row].shaderDeviceTypePair[col].deviceType.ToString();
                        devices.Add(tmp);
                    }
                }

            }
            localParameters.classParams = classParams.ToArray();
            localParameters.deviceParams = devices.ToArray();
        }
    }

    private string ExShaderName(Material mat)
    {
        // Example: a Standard material with _Mode 1 gives "Standard_Cutout"; other shaders are
        // keyed by name alone. The float mode is cast to int, then to StandardShaderMode.
        return mat.shader.name + ((mat.shader.name == "Standard") || (mat.shader.name == "Standard (Specular setup)") ? "_" + (StandardShaderMode)((int)mat.GetFloat("_Mode")) : string.Empty);
    }

    private string ShaderAndModeName(Shader shader, StandardShaderMode mode)
    {
        // Must produce the same format as ExShaderName so configured rows and live materials
        // compare equal.
        return shader.name + ((shader.name == "Standard") || (shader.name == "Standard (Specular setup)") ? "_" + mode.ToString() : string.Empty);
    }

}
