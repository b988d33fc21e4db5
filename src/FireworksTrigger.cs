/*
 * A level element that spawns Firework children from saved parameters and plays them when an
 * object on the Vehicle layer enters its box trigger. ElementParametersSaving writes each child
 * firework's settings and the trigger box into parallel arrays. ElementParametersLoaded rebuilds
 * the children from those arrays and then subscribes to DevicePerformance. Changes in the
 * performance class toggle isLowPerformance, which blocks playback and restores repeatable
 * fireworks when the class rises. ResetObjectState clears isVisited and stops every firework.
 */
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.Levels;
using Performance;
using ParkingGame;

public class FireworksTrigger : LevelElement
{
    private BoxCollider trigger;

    public string resourceFireworksPath = "Prefabs/Particles/Fireworks/";

    /// <summary>
    /// Set on every vehicle entry, even while playback is blocked, so a later rise in performance
    /// class can resume repeatable fireworks.
    /// </summary>
    [HideInInspector]
    public bool isVisited = false;

    private bool isLowPerformance = false;

    /// <summary>
    /// Holds the fireworks from the latest load, in parameter order, minus any entry whose prefab
    /// did not load.
    /// </summary>
    private List<Firework> fireworks = new List<Firework>();

    protected override void Awake()
    {
        Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!!!!!! FireworksTrigger !!!!!!!!!!!!!!!!!!!!!!!!!!!");
        base.Awake();
        trigger = GetComponent<BoxCollider>();
    }

    private void OnDestroy()
    {
        if (DevicePerformance.Instance != null)
        {
            DevicePerformance.Instance.PerformanceInitialized -= HandleInitializedEvent;
            DevicePerformance.Instance.PerformanceClassChanged -= HandlePerformanceClassChanged;
        }
    }

    /// <summary>
    /// Removing each handler before adding it keeps a single subscription when parameters load more
    /// than once. An initialized DevicePerformance is applied at once; otherwise the one-shot init
    /// handler applies it later.
    /// </summary>
    void QualityChangeInitialization()
    {
        DevicePerformance.Instance.PerformanceClassChanged -= HandlePerformanceClassChanged;
        DevicePerformance.Instance.PerformanceClassChanged += HandlePerformanceClassChanged;

        if (DevicePerformance.Instance.IsInitialized)
        {
            HandlePerformanceClassChanged();
        }
        else
        {
            DevicePerformance.Instance.PerformanceInitialized -= HandleInitializedEvent;
            DevicePerformance.Instance.PerformanceInitialized += HandleInitializedEvent;
        }
    }

    private void HandlePerformanceClassChanged()
    {
        // The ClassSlowerEqual check against disabledPerformanceClass sets low performance.
        // Unvisited fireworks have not started, so only visited ones need stopping.
        if (DevicePerformance.Instance.ClassSlowerEqual(disabledPerformanceClass))
        {
            isLowPerformance = true;

            if (isVisited)
            {
                for (int i = 0; i < fireworks.Count; i++)
                {
                    fireworks[i].StopFirework();
                }
            }
        }
        else
        {
            isLowPerformance = false;

            if (isVisited)
            {
                for (int i = 0; i < fireworks.Count; i++)
                {
                    // Here isVisited is true, so only fireworks not flagged playOnce and not
                    // already playing resume.
                    if (!isVisited || (!fireworks[i].playOnce && fireworks[i].CanPlayParticle()))
                    {
                        fireworks[i].PlayFirework();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so one init event applies the performance class once.
    /// </summary>
    private void HandleInitializedEvent()
    {
        if (DevicePerformance.Instance != null)
        {
            DevicePerformance.Instance.PerformanceInitialized -= HandleInitializedEvent;
        }
        HandlePerformanceClassChanged();
    }

    protected override void ElementParametersLoaded()
    {
        base.ElementParametersLoaded();
        if (trigger == null)
        {
            trigger = GetComponent<BoxCollider>();
        }

        // A TriggerSize or TriggerOffset array whose length is not three gives Vector3.zero
        // through ArrayToVector3.
        trigger.size = ArrayToVector3((float[])elementParameters["TriggerSize"]);

        trigger.center = ArrayToVector3((float[])elementParameters["TriggerOffset"]);

        int[] fireworkTypes = (int[])elementParameters["FireworkTypes"];

        float[] fireworkTransforms = (float[])elementParameters["FireworkTransforms"];

        float[] fireworkDelays = (float[])elementParameters["FireworkDelays"];

        float[] fireworkDurations = (float[])elementParameters["FireworkDurations"];

        bool[] fireworkPlayOnce = (bool[])elementParameters["FireworkPlayOnce"];

        // Removing the fireworks of an earlier load first keeps the children and the list matching
        // the parameters when they are loaded again.
        for (int i = 0; i < fireworks.Count; i++)
        {
            DestroyImmediate(fireworks[i].gameObject);
        }
        fireworks.Clear();

        // The arrays run in step with fireworkTypes, and the transforms hold nine floats per
        // firework, so firework 2 reads indices 18 to 26. With the default path, type 0 loads
        // Prefabs/Particles/Fireworks/InAir_Blue.
        for (int i = 0; i < fireworkTypes.Length; i++)
        {
            var prefab = Resources.Load(resourceFireworksPath + ((Firework.FireworkType)fireworkTypes[i]).ToString()) as GameObject;

            if(prefab!=null)
            {
                // Parenting to this transform makes the instance a child that
                // ElementParametersSaving finds again. Position and rotation are set in world
                // space and scale locally, matching GetTransformArray.
                var instFirework = Instantiate(prefab, transform) as GameObject;
                instFirework.transform.position = new Vector3(fireworkTransforms[i * 9 + 0], fireworkTransforms[i * 9 + 1], fireworkTransforms[i * 9 + 2]);
                instFirework.transform.rotation = Quaternion.Euler(new Vector3(fireworkTransforms[i * 9 + 3], fireworkTransforms[i * 9 + 4], fireworkTransforms[i * 9 + 5]));
                instFirework.transform.localScale = new Vector3(fireworkTransforms[i * 9 + 6], fireworkTransforms[i * 9 + 7], fireworkTransforms[i * 9 + 8]);
                var firework = instFirework.GetComponent<Firework>();
                firework.delay = fireworkDelays[i];
                firework.duration = fireworkDurations[i];
                firework.playOnce = fireworkPlayOnce[i];

                fireworks.Add(firework);
            }
        }

        // Runs after the list is rebuilt, so an immediate performance check acts on the new
        // fireworks.
        QualityChangeInitialization();
    }

    /// <summary>
    /// For example {1, 2, 3} gives (1, 2, 3), while a two- or four-element array gives zero.
    /// </summary>
    private Vector3 ArrayToVector3(float[] array)
    {
        if (array.Length != 3)
        {
            return Vector3.zero;
        }

        return new Vector3(array[0], array[1], array[2]);
    }

    protected override void ElementParametersSaving()
    {
        base.ElementParametersSaving();

        // The dictionary is created if absent before the keys that ElementParametersLoaded reads
        // are written.
        if (elementParameters == null)
        {
            elementParameters = new Dictionary<object, object>();
        }

        List<int> fireworkTypesList = new List<int>();

        List<float> fireworkTransformsList = new List<float>();

        List<float> fireworkDelaysList = new List<float>();
        List<float> fireworkDurationsList = new List<float>();

        List<bool> fireworkPlayOnceList = new List<bool>();

        // Walks direct children in hierarchy order and skips those without a Firework, so the
        // arrays line up index by index as loading expects.
        for (int i = 0; i < transform.childCount; i++)
        {
            Firework firework = transform.GetChild(i).GetComponent<Firework>();

            if (firework != null)
            {
                fireworkTypesList.Add((int)firework.type);
                fireworkTransformsList.AddRange(firework.GetTransformArray());
                fireworkDelaysList.Add(firework.delay);
                fireworkDurationsList.Add(firework.duration);
                fireworkPlayOnceList.Add(firework.playOnce);
            }
        }

        elementParameters["FireworkTypes"] = fireworkTypesList.ToArray();
        elementParameters["FireworkTransforms"] = fireworkTransformsList.ToArray();
        elementParameters["FireworkDelays"] = fireworkDelaysList.ToArray();
        elementParameters["FireworkDurations"] = fireworkDurationsList.ToArray();
        elementParameters["FireworkPlayOnce"] = fireworkPlayOnceList.ToArray();

        if (trigger == null)
        {
            trigger = GetComponent<BoxCollider>();
        }

        elementParameters["TriggerSize"] = new float[] { trigger.size.x, trigger.size.y, trigger.size.z };
        elementParameters["TriggerOffset"] = new float[] { trigger.center.x, trigger.center.y, trigger.center.z };
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            // The first vehicle entry plays every firework; later entries replay only fireworks
            // not flagged playOnce that are idle.
            if (!isLowPerformance)
            {
                for (int i = 0; i < fireworks.Count; i++)
                {
                    if (!isVisited || (!fireworks[i].playOnce && fireworks[i].CanPlayParticle()))
                    {
                        fireworks[i].PlayFirework();
                    }
                }
            }

            isVisited = true;
        }
    }

    /// <summary>
    /// Clearing isVisited makes the next vehicle entry play every firework again.
    /// </summary>
    public override void ResetObjectState()
    {
        base.ResetObjectState();
        isVisited = false;
        for (int i = 0; i < fireworks.Count; i++)
        {
            fireworks[i].StopFirework();
        }
    }
}
