/*
 * Level element that stores candidate action-camera positions as child objects. Named as the
 * in-trigger, it moves the action camera to one of them and turns it on when a vehicle enters.
 * Named as the out-trigger, it turns the camera off. Positions travel from children to
 * camPositions (GetPositionsFromChildren), to float arrays (TurnVectorsIntoFloats), and into
 * elementParameters on save; on load they come back through TurnFloatsIntoVectors.
 * ReplaceChildrenWithSavedCamPositions then rebuilds the children as yellow marker objects from
 * camPositions. The triggered flag latches on entry and clears on exit, so one pass fires once.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame.Cameras;
using ParkingGame.Levels;
using ParkingGame.Gameplay;
using System;

public class ActionCameraTriggerController : LevelElement
{
    public Vector3[] camPositions;

    public List<GameObject> spawnedCameraPositionObjects;

    public int camerasAmount;

    public bool triggered;

    /// <summary>
    /// Each entry holds one position as a three-element {x, y, z} array, in the same order as
    /// camPositions.
    /// </summary>
    public float[][] disassembledVectors;

    public void Start() {

        // Only the in-trigger reads positions from its children at start. Any other object
        // rebuilds markers from whatever camPositions and camerasAmount already hold.
        if (gameObject.name == "Trials_ActionCamInTrigger")
        {
            GetPositionsFromChildren();
            if (disassembledVectors == null)
                disassembledVectors = new float[camerasAmount][];
            if (camPositions == null)
                camPositions = new Vector3[camerasAmount];
        }
        ReplaceChildrenWithSavedCamPositions();

    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Vehicle")) {
            if(!triggered)
            {
                triggered = true;
                if (ActionCameraController.Instance != null)
                {
                    // The velocity must be strictly above the minimum, so with the minimum of 0 a
                    // stopped vehicle does not trigger the camera.
                    if(gameObject.name == "Trials_ActionCamInTrigger" && GameManager.Instance.Vehicle.Velocity > ActionCameraController.Instance.minSpeedForActionCamTrigger)
                    {
                        if(camerasAmount > 0)
                        {
                            // The integer overload excludes the upper bound. With 3 cameras the
                            // index is 0, 1 or 2.
                            int value = UnityEngine.Random.Range(0, camerasAmount);
                            ActionCameraController.Instance.cam.gameObject.transform.position = camPositions[value];
                        }
                        // Activation happens even with no stored positions, in which case the
                        // camera stays wherever it last was.
                        ActionCameraController.Instance.ActivateActionCam();
                    }
                    if(gameObject.name == "Trials_ActionCamOutTrigger" && ActionCameraController.Instance.cam.enabled)
                    {
                        ActionCameraController.Instance.DisactivateActionCam(false);
                    }

                }
            }
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            // Clearing the latch on exit lets the next entry fire again.
            triggered = false;
        }
    }

    protected override void OnDestroy() {

        base.OnDestroy();
        ClearSpawnedObjects();

    }

    public void ClearSpawnedObjects()
    {
        for (int i = 0; i < spawnedCameraPositionObjects.Count; i++)
        {
            DestroyImmediate(spawnedCameraPositionObjects[i].gameObject);
        }
        spawnedCameraPositionObjects.Clear();
    }

    protected override void ElementParametersSaving()
    {
        base.ElementParametersSaving();
        if (elementParameters == null)
        {
            elementParameters = new Dictionary<object, object>();
        }
        // Re-reads the children before saving, so markers moved in the editor are saved at their
        // new places.
        GetPositionsFromChildren();
        TurnVectorsIntoFloats();
        elementParameters["vectorFloats"] = disassembledVectors;
        elementParameters["cameraAmount"] = camerasAmount;
        
    }

    protected override void ElementParametersLoaded()
    {
        base.ElementParametersLoaded();
        if (elementParameters != null)
        {
            // Both keys must be present; the dictionary indexer throws KeyNotFoundException
            // otherwise.
            disassembledVectors = (float[][])elementParameters["vectorFloats"];
            camerasAmount = (int)elementParameters["cameraAmount"];
            TurnFloatsIntoVectors();
            ReplaceChildrenWithSavedCamPositions();
        }
    }

    void GetPositionsFromChildren()
    {
        // The result includes this object's own transform at index 0 plus all active descendants,
        // hence the skip. Example: 3 children give 4 transforms and 3 positions.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        camPositions = new Vector3[children.Length -1];
        camerasAmount = children.Length - 1;
        for (int i = 1; i < children.Length; i++)
        {
            camPositions[i - 1] = children[i].position;
            Debug.Log("Added to save: " + camPositions[i - 1]);
        }
    }
    void TurnVectorsIntoFloats()
    {
        // Reallocates only on a length mismatch; each inner array is replaced below anyway.
        if (disassembledVectors == null || disassembledVectors.Length != camerasAmount)
        {
            disassembledVectors = new float[camerasAmount][];
        }
        if (camPositions == null || camPositions.Length == 0)
        {
            camPositions = new Vector3[camerasAmount];
        }
        for (int i = 0; i < camerasAmount; i++)
        {
            disassembledVectors[i] = new float[] { camPositions[i].x, camPositions[i].y, camPositions[i].z };
        }
    }

    void TurnFloatsIntoVectors()
    {
        if (disassembledVectors == null || disassembledVectors.Length == 0)
        {
            disassembledVectors = new float[camerasAmount][];
        }
        if (camPositions == null || camPositions.Length != camerasAmount)
        {
            camPositions = new Vector3[camerasAmount];
        }
        for (int i = 0; i < camerasAmount; i++)
        {
            // Each inner array needs at least three items, read as x, y, z.
            camPositions[i] = new Vector3(disassembledVectors[i][0], disassembledVectors[i][1], disassembledVectors[i][2]);
        }
    }

    void ReplaceChildrenWithSavedCamPositions()
    {
        ClearSpawnedObjects();
        // Index 0 is this object itself, so the loop removes every remaining descendant before
        // markers are recreated.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 1; i < children.Length; i++)
        {
            DestroyImmediate(children[i].gameObject);
        }
        for (int i = 0; i < camerasAmount; i++)
        {
            GameObject newObj = new GameObject();
            newObj.transform.position = camPositions[i];
            spawnedCameraPositionObjects.Add(newObj);
            newObj.AddComponent<DrawBounds>();
            newObj.GetComponent<DrawBounds>().bounds.size = Vector3.one;
            newObj.GetComponent<DrawBounds>().gizmoColorBase = Color.yellow;
            // Assigning the parent after the world position keeps the marker at that world
            // position.
            newObj.transform.parent = transform;
            newObj.name = "Camera Position";
        }
        
    }


   


   
}
