/*
 * Turns a cabin steering-wheel model around its local z axis to follow the parent CarController's
 * steering, and only while the cabin camera is active. It eases toward the target angle with
 * SmoothDamp, and uses a separate smoothing time when the wheel swings back toward centre.
 */
using UnityEngine;

public class CabinWheel : MonoBehaviour
{
    public float maxAngle = 180.0f;
    public float smooth = 0.5f;
    public float backSmooth = 0.1f;
    public bool inverse = false;

	private CarController _carController;

    private Vector3 rotation;

    private void Awake()
    {
        // Only x and y are kept from the start pose; z starts at 0, which is centred.
        rotation.x = transform.localEulerAngles.x;
        rotation.y = transform.localEulerAngles.y;

		_carController = GetComponentInParent<CarController>();
    }
 
    private float _zVelo;

    private void Update()
    {
		if (ParkingGame.Cameras.CameraSettingsManager.Instance.CurrentCamType == ParkingGame.Cameras.CameraType.Cabin)
		{
	        // Smooth the steering
			float steeringAngle = Mathf.Lerp(-1 * maxAngle, maxAngle, (_carController.steering * (inverse ? 1 : -1) + 1) / 2);
	        // The target steeringAngle spans -maxAngle..maxAngle. For example, maxAngle 180,
	        // steering 0.5 and inverse false give t = (-0.5 + 1) / 2 = 0.25, and a target of -90.
	        var s = smooth;
	        // The wheel is on one side of centre and the target is closer to centre (or past it),
	        // so the wheel is returning. That case uses backSmooth.
	        if ((rotation.z > 0 && rotation.z > steeringAngle) ||
	            (rotation.z < 0 && rotation.z < steeringAngle))
	            s = backSmooth;
	        rotation.z = Mathf.SmoothDamp(rotation.z, steeringAngle, ref _zVelo, s);
	
	        if (float.IsNaN(rotation.z))
	            return;
	
	        transform.localEulerAngles = rotation;
		}
    }
}
