/*
 * Follow camera that orbits a target at a smoothed distance, yaw and pitch. LateUpdate eases the
 * follow point, distance and rotation with frame-rate-independent exponential damping, then places
 * the rig behind that point. Update moves targetOffset along the vehicle's heading when the pitch
 * is steep. Coroutines turn the child camera toward a point and back, and both raise
 * LookAtAnimationFinished when they end. The camera registers with CameraSettingsManager in Awake.
 */
using System;
using System.Collections;
using ParkingGame.Cameras;
using UnityEngine;
using ParkingGame.Gameplay;

public class CarCameras : MonoBehaviour
{
    public enum CameraMode
    {
        WorldRelative,
        TargetRelative
    }

    /// <summary>
    /// LateUpdate clamps this desired distance to distanceMin..distanceMax every frame, and
    /// currentDistance then eases toward it.
    /// </summary>
    public float distance = 10.0f;
    public float rotationDampening = 4.0f;
    public float targetPositionDampening = 5.0f;
    public float distanceDamping = 5.0f;

    public CameraMode cameraMode;

    public Transform target;

    /// <summary>
    /// yawAngle is added to the target's heading, and pitchAngle is clamped to
    /// pitchAngleMin..pitchAngleMax in LateUpdate.
    /// </summary>
    public float yawAngle;
    public float pitchAngle;

    public float pitchAngleMin = -2;
    public float pitchAngleMax = 90;

    public float distanceMin = 5;
    public float distanceMax = 100;

    public Vector3 targetOffset;
    /// <summary>
    /// When nonzero, this shifts the follow point in the target's frame: z along its forward, x
    /// along its right, and y along world up.
    /// </summary>
    public Vector3 targetOffset_2;

    private float offsetEnabledPitch = 80;
    private float offsetDistance = 12;

    [HideInInspector]
    public Camera camera;
    Vector3 targetPosition;
    private float currentDistance;
    private float deltaTime;
    /// <summary>
    /// Holds the real time of the previous LateUpdate, so paused frames still get a real elapsed
    /// time.
    /// </summary>
    private float previosTime;
    /// <summary>
    /// The target's raw position at the previous LateUpdate, which SmoothApproach uses as the
    /// previous goal.
    /// </summary>
    private Vector3 lastTargetPosition = new Vector3();

    public float rollAngleLimit = 15.0f;

    [HideInInspector]
    public Transform myTransform;
    [HideInInspector]
    public Transform mtarget;

    public CarDynamics carDynamics;

    void Awake()
    {
        camera = GetComponentInChildren<Camera>();
        CameraSettingsManager.Instance.RegisterCarCam(this);
    }

    public virtual void Start()
    {
        myTransform = transform;
        mtarget = target;
    }
    public virtual void Update()
    {
        if (GameManager.Instance.Vehicle != null && pitchAngle > offsetEnabledPitch)
        {

            if (GameManager.Instance.Vehicle.DrivingDirection > 0)
            {
                if (GameManager.Instance.Trailers == null)
                {
                    vectorForward = GameManager.Instance.Vehicle.transform.forward;
                }
                else
                {
                    vectorForward = GameManager.Instance.Trailers[GameManager.Instance.Trailers.Length - 1].transform.forward;
                }
                // The shift runs opposite to forward speed and is capped at offsetDistance, for
                // example Velocity 3 gives -6 and Velocity 10 gives -20, clamped to -12. With
                // trailers, the last trailer's forward is used.
                targetOffset = vectorForward * Mathf.Clamp(-2 * GameManager.Instance.Vehicle.Velocity, -offsetDistance, offsetDistance);
            }
            else
            {
                targetOffset = GameManager.Instance.Vehicle.transform.forward * Mathf.Clamp(2 * GameManager.Instance.Vehicle.Velocity, -offsetDistance, offsetDistance);
            }
        }
        else
        {
            // Below the pitch threshold, or with no vehicle, the offset returns to zero.
            if (targetOffset != Vector3.zero)
            {
                targetOffset = Vector3.zero;
            }
        }
    }
    public virtual void LateUpdate()
    {
        if (target)
        {

            // While paused, deltaTime comes from real time. The follow point snaps to the target
            // only when there is no local offset and otherwise keeps its last value.
            if (Time.timeScale == 0)
            {
                deltaTime = Time.realtimeSinceStartup - previosTime;
                if (targetOffset_2 == Vector3.zero)
                {
                    targetPosition = target.position;
                }

            }
            else
            {

                deltaTime = Time.deltaTime;

                if (targetOffset_2 != Vector3.zero)
                {
                    targetPosition = SmoothApproach(targetPosition, lastTargetPosition, target.position + target.forward * targetOffset_2.z + target.right * targetOffset_2.x + Vector3.up * targetOffset_2.y, targetPositionDampening);
                }
                else
                {
                    targetPosition = SmoothApproach(targetPosition, lastTargetPosition, target.position, targetPositionDampening);
                }
            }

            distance = Mathf.Clamp(distance, distanceMin, distanceMax);
            pitchAngle = ClampAngle(pitchAngle, pitchAngleMin, pitchAngleMax);

            float damping = 1f;
            // While recording with a wheel off the ground, damping 15 slows rotation a lot. For
            // example, with rotationDampening 4 and dt 0.02 the per-frame blend falls from 0.077
            // to 0.0053. The frame that first finds carDynamics keeps damping 1.
            if (GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
            {
                if (carDynamics == null)
                {
                    carDynamics = target.GetComponentInParent<CarDynamics>();
                }
                else if (!CameraSettingsManager.Instance.BlockTopView)
                {
                    damping = carDynamics.AllWheelsOnGround() ? 1 : 15;
                }
            }

            rotation = Quaternion.Lerp(myTransform.rotation, GetTargetRotation(), 1 - Mathf.Exp(-rotationDampening * deltaTime / damping));
            currentDistance = Mathf.Lerp(currentDistance, distance, 1 - Mathf.Exp(-distanceDamping * deltaTime));

            // The camera sits currentDistance back along its own rotated z axis, looking at the
            // follow point.
            Vector3 zerodPosition = new Vector3(0, 0, -currentDistance);
            Vector3 newPosittion = rotation * zerodPosition + targetPosition;

            myTransform.rotation = rotation;
            myTransform.position = newPosittion;

            lastTargetPosition = target.position;
        }
        // This is updated even when there is no target, so real-time deltas stay short.
        previosTime = Time.realtimeSinceStartup;
    }

    float t;
    Vector3 v;
    Vector3 f;
    Quaternion rotation;
    Vector3 vectorForward;
    /// <summary>
    /// Exponential follow of a goal assumed to move linearly from pastTargetPosition to
    /// targetPosition over the frame. For example, past and previous goal at 0, new goal 1, dt 0.02
    /// and speed 5 give t 0.1 and v 10, and the result is 1 - 10 + 10 * e^-0.1 ≈ 0.048. A zero
    /// Time.deltaTime returns the old position and avoids dividing by zero.
    /// </summary>
    private Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed)
    {
        if (Time.deltaTime > 0)
        {
            t = Time.deltaTime * speed;
            v = (targetPosition - pastTargetPosition) / t;

            f = pastPosition - pastTargetPosition + v;
            return targetPosition - v + f * Mathf.Exp(-t);
        }
        else
        {
            return pastPosition;
        }
    }

    /// <summary>
    /// Setting both values skips the easing, so the next frame is already at the new distance.
    /// </summary>
    public void SetDistance(float distance)
    {
        this.distance = distance;
        currentDistance = distance;
    }

    private Quaternion GetTargetRotation()
    {
        switch (cameraMode)
        {
            case CameraMode.WorldRelative:
                // With the top view blocked, the target's full roll is copied.
                if (CameraSettingsManager.Instance.BlockTopView)
                {
                    return Quaternion.Euler(pitchAngle,
                        yawAngle + target.rotation.eulerAngles.y,
                        target.rotation.eulerAngles.z);
                }

                if (carDynamics && target)
                {
                    // While airborne, roll is dropped so the view stays level. Otherwise the roll
                    // is clamped to ±rollAngleLimit.
                    if (!carDynamics.AllWheelsOnGround())
                    {
                        return Quaternion.Euler(pitchAngle,
                        yawAngle + target.rotation.eulerAngles.y,
                        0);
                    }
                    var rollAngle = FixAngle(target.rotation.eulerAngles.z);
                    return Quaternion.Euler(pitchAngle,
                        yawAngle + target.rotation.eulerAngles.y,
                        Mathf.Clamp(rollAngle, -rollAngleLimit, rollAngleLimit));
                }
                else
                {
                    // Until carDynamics is found, this call falls through to the full-roll
                    // rotation.
                    carDynamics = target.GetComponentInParent<CarDynamics>();
                }
                return Quaternion.Euler(pitchAngle,
                         yawAngle + target.rotation.eulerAngles.y,
                         target.rotation.eulerAngles.z);
            case CameraMode.TargetRelative:
                // Yaw turns around the target's up axis, and pitch turns around the target's right
                // axis after that yaw.
                Quaternion yawRotation = Quaternion.AngleAxis(yawAngle, target.up);
                Quaternion pitchRotation = Quaternion.AngleAxis(pitchAngle, yawRotation * target.right);

                Quaternion localToWorld = yawRotation * target.rotation;
                Quaternion targetRelativeRotation = pitchRotation * localToWorld;

                return targetRelativeRotation;
        }
        return Quaternion.identity;
    }

    /// <summary>
    /// Maps eulerAngles output from 0..360 to -180..180 so a clamp around zero works, for example
    /// 350 becomes -10.
    /// </summary>
    private float FixAngle(float a)
    {
        if (a > 180)
        {
            a -= 360;
        }
        return a;
    }

    /// <summary>
    /// Wraps by a single turn only, for example 370 becomes 10, before clamping.
    /// </summary>
    private static float ClampAngle(float yawAngle, float min, float max)
    {
        if (yawAngle < -360)
        {
            yawAngle += 360;
        }
        else if (yawAngle > 360)
        {
            yawAngle -= 360;
        }

        return Mathf.Clamp(yawAngle, min, max);
    }

    public void SetInPlaceImmediately()
    {
        currentDistance = distance;

        Vector3 actualDestination = myTransform.position;
        myTransform.position = actualDestination;
        if (targetOffset_2 != Vector3.zero)
        {
            targetPosition = target.position + target.forward * targetOffset_2.z + target.right * targetOffset_2.x + Vector3.up * targetOffset_2.y;
        }
        else
        {
            targetPosition = target.position;
        }
        // Making the previous goal equal to the follow point means the next SmoothApproach sees no
        // target motion.
        lastTargetPosition = targetPosition;

        if (target)
        {
            myTransform.rotation = GetTargetRotation();
        }

        // Runs one frame right away so the rig is placed before the next render.
        LateUpdate();
    }

    /// <summary>
    /// Starting one animation stops the other through StopAllCoroutines. A repeat call while the
    /// same animation is running is ignored.
    /// </summary>
    public void StartLookAtAnimation(Vector3 crashPosition, float animationDuration)
    {
        if (isAnimatingLookFrom)
        {
            StopAllCoroutines();
            isAnimatingLookFrom = false;
        }
        if (!isAnimatingLookAt)
        {
            isAnimatingLookAt = true;
            StartCoroutine(AnimateLookAt(crashPosition, animationDuration));
        }
    }

    public void StartLookFromAnimation()
    {
        if (isAnimatingLookAt)
        {
            StopAllCoroutines();
            isAnimatingLookAt = false;
        }
        if (!isAnimatingLookFrom)
        {
            isAnimatingLookFrom = true;
            StartCoroutine(AnimateLookFrom());
        }
    }


    public event Action LookAtAnimationFinished;

    private bool isAnimatingLookAt;
    private bool isAnimatingLookFrom;

    /// <summary>
    /// Turns the child camera in world space toward a point, with a blend that grows with elapsed
    /// real time. The aim is recomputed each frame as the rig moves, and the loop ends once the
    /// Euler angles are close or the duration has passed, even while the game is paused.
    /// </summary>
    private IEnumerator AnimateLookAt(Vector3 lookAtPosition, float animationDuration)
    {
        Transform camTransform = camera.transform;
        float startTime = Time.realtimeSinceStartup;
        float elapsed = 0.0f;

        Quaternion targetRotation = Quaternion.LookRotation(lookAtPosition - transform.position);

        while ((targetRotation.eulerAngles - camTransform.rotation.eulerAngles).sqrMagnitude > 0.1f
                && elapsed < animationDuration)
        {
            camTransform.rotation = Quaternion.Lerp(camTransform.rotation, targetRotation, elapsed * 0.3f);
            yield return null;

            elapsed = Time.realtimeSinceStartup - startTime;
            targetRotation = Quaternion.LookRotation(lookAtPosition - transform.position);
        }

        isAnimatingLookAt = false;

        OnCrashAnimationFinished();
    }

    /// <summary>
    /// Over 0.5 real seconds, returns the child camera's local rotation to identity, then snaps it
    /// there exactly.
    /// </summary>
    private IEnumerator AnimateLookFrom()
    {
        Transform camTransform = camera.transform;
        float startTime = Time.realtimeSinceStartup;
        float elapsed = 0.0f;
        float animationTime = 0.5f;

        Quaternion targetRotation = Quaternion.identity;
        Quaternion startRotation = camTransform.localRotation;

        while (elapsed < animationTime)
        {
            camTransform.localRotation = Quaternion.Lerp(startRotation, targetRotation, elapsed / animationTime);
            yield return null;

            elapsed = Time.realtimeSinceStartup - startTime;
        }
        camTransform.localRotation = Quaternion.identity;

        isAnimatingLookFrom = false;

        OnCrashAnimationFinished();
    }

    public void OnCrashAnimationFinished()
    {
        if (LookAtAnimationFinished != null)
        {
            LookAtAnimationFinished();
        }
    }

    public event Action<bool> DistanceChanged;

    /// <summary>
    /// Only forwards the flag to subscribers and does not change the distance itself.
    /// </summary>
    public void OnDistanceChanged(bool allowIncrease)
    {
        if (DistanceChanged != null)
        {
            DistanceChanged(allowIncrease);
        }
    }
}
