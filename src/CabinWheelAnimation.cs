/*
 * Drives an Animator with Idle, Left and Right states so that a cabin wheel clip plays forward
 * while the car steers that way and plays in reverse back to its start when steering is released
 * or reversed. It does this only while the cabin camera is active. Each frame it reads the current
 * state on layer 0 and sets the Left and Right bools that control transitions. It also sets a
 * Speed float, eased with SmoothDamp, which holds the playback speed: positive to play forward,
 * negative to rewind, and 0 to freeze.
 */
using UnityEngine;

public class CabinWheelAnimation : MonoBehaviour
{
    public float smooth = 0.1f;
    public float backSmooth = 0.1f;
    public float backSpeed = -1.8f;
    public float forwardSpeed = 0.4f;
    public bool inverse = false;

	private CarController _carController;
	private Animator _controller;

    /// <summary>
    /// These are full-path hashes, so they are compared with AnimatorStateInfo.fullPathHash and not
    /// with shortNameHash.
    /// </summary>
    private static int
        IdleState = Animator.StringToHash("Base.Idle"),
        RightState = Animator.StringToHash("Base.Right"),
        LeftState = Animator.StringToHash("Base.Left");
    
    private float _speed;
    private float _speedVelo;

    private void Awake()
    {
		_carController = GetComponentInParent<CarController>();
		_controller = GetComponent<Animator>();
    }

    private void Update()
    {
		if (ParkingGame.Cameras.CameraSettingsManager.Instance.CurrentCamType == ParkingGame.Cameras.CameraType.Cabin)
		{
	        // This value is only the signed steering input, not an angle. A negative value means
	        // left and a positive value means right, after applying inverse.
	        float steeringAngle = _carController.steering * (inverse ? 1 : -1);
	
	        var state = _controller.GetCurrentAnimatorStateInfo(0);
	        
	        // Left stays true while steering left from Idle or Left, or from Right once Right has
	        // rewound to time 0. It also stays true while Left is still unwinding (normalizedTime
	        // > 0) after the steering changes. This keeps the state from being left until the
	        // reverse playback reaches the start.
	        _controller.SetBool("Left", 
	            (steeringAngle < 0 && (state.fullPathHash == IdleState || state.fullPathHash == LeftState || 
	            (state.fullPathHash == RightState && state.normalizedTime <= 0)))  || 
	            (steeringAngle >= 0 && state.fullPathHash == LeftState && state.normalizedTime > 0));
	        
	        // This mirrors Left. A Right state that is rewinding keeps Right true until its
	        // normalizedTime reaches 0.
	        _controller.SetBool("Right",
	            (steeringAngle > 0 && (state.fullPathHash == IdleState || state.fullPathHash == RightState || 
	            (state.fullPathHash == LeftState && state.normalizedTime <= 0))) ||
	            (steeringAngle <= 0 && state.fullPathHash == RightState && state.normalizedTime > 0));
	        
	        if ((steeringAngle < 0 && state.fullPathHash == LeftState) || 
	            (steeringAngle > 0 && state.fullPathHash == RightState))
	        {
	            // up
	            var speed = forwardSpeed;
	            // When switching from rewinding to forward play, the speed restarts at a fifth of
	            // forwardSpeed (0.08 with the defaults) and not at the negative value, so the clip
	            // turns around at once.
	            if (_speed < 0)
	            {
	                _speed = forwardSpeed / 5.0f;
	                _speedVelo = 0.0f;
	            }   
	            _speed = Mathf.SmoothDamp(_speed, speed, ref _speedVelo, smooth);
	        }
	        else if ((steeringAngle >= 0 && state.fullPathHash == LeftState) ||
	                 (steeringAngle <= 0 && state.fullPathHash == RightState))
	        {
	            // back
	            if (state.normalizedTime > 1)
	                _controller.Play(state.fullPathHash, 0, 1);
	            // Reverse playback uses the negative backSpeed. A clip held past its end
	            // (normalizedTime > 1) was first pinned to time 1, so rewinding starts at once
	            // instead of first counting down the overshoot.
	            var speed = backSpeed;
	            if (_speed > 0)
	            {
	                // A positive speed left over from forward play is dropped to zero before
	                // easing toward backSpeed.
	                _speed = 0.0f;
	                _speedVelo = 0.0f;
	            }
	            _speed = Mathf.SmoothDamp(_speed, speed, ref _speedVelo, backSmooth);
	        }
	        else
	        {
	            // The steering is neutral and the clip is not unwinding, so the clip is frozen
	            // where it is.
	            _speed = 0;
	            _speedVelo = 0.0f;
	        }
	        
	        _controller.SetFloat("Speed", _speed);
		}
    }
}
