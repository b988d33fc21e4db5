/*
 * While too few wheels touch the ground, adds torque to the rigidbody every frame, either steered
 * by throttle, brake and steering input or, with inputs off, a torque proportional to the measured
 * tilt. Init runs only when GameManager raises VehicleLoaded; it caches the components and a
 * mass-based force scale. Until then rb stays null and Update only recomputes the tilt.
 */
using UnityEngine;
using ParkingGame.Gameplay;

public class Alignhelper: MonoBehaviour {
	private float length; // How much off we are between vehicle and global axis.
	private bool onAir;
	/// <summary>
	/// The car counts as airborne when the number of grounded wheels is at most this value, so the
	/// default 0 means every wheel must be off the ground.
	/// </summary>
	[Range(0,4)]public int MinWheelsOnAir = 0;

	private Rigidbody rb;
	
	
	private CarController controller;
	private PlayerInput playerInput;
	private Axles axles;

	private float speed;
	
	private Vector3 angularVelocity = Vector3.zero;

	private float multiplierForce;

	public float maxAngularVelocity = 2;
	public float maxLength = 100;
	public bool moveByInputs = true;
	
	private float toRearStrength = 900;
	private float toFrontStrength = 900		;
	private float toLeftRightStrength = 250;

	void Awake()
	{
		GameManager.Instance.VehicleLoaded += Init;
	}
	
	void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.VehicleLoaded -= Init;
		}
	}

	void Init()
	{
		axles = GetComponent<Axles>();
		controller = GetComponent<CarController>();
		
		playerInput = PlayerInput.Instance;
		rb = GetComponent<Rigidbody>();
		
		// Scales torque with mass, for example a 1500 kg body gives 1500 / 1000 * 0.25 = 0.375.
		float massMultiplyer = rb.mass / 1000f * .25f;
		this.multiplierForce = massMultiplyer;
		
		Debug.LogWarning("[SCRIPT] AlignHelper: Initialized");
		Debug.LogWarning("multiplierForce=" + multiplierForce);
	}
	
	void Update() {
		Vector3 localUpY = transform.InverseTransformDirection(Vector3.up);
		// The result is 0 when level and 100 when tipped 90 degrees. The sign comes from the local
		// z of world up, so nose-up and nose-down tilts push in opposite directions.
		length = (1 - Vector3.Dot (transform.up, Vector3.up)) * 100 * Mathf.Sign(localUpY.z);
		
		if(Mathf.Abs(length) > maxLength) {
			length = Mathf.Sign(length) * maxLength;
		}
		
		if(rb) {
			speed = rb.velocity.magnitude;
			angularVelocity = rb.angularVelocity;
			// This is reapplied every frame, so the rigidbody's limit stays at twice the public
			// field.
			rb.maxAngularVelocity = maxAngularVelocity * 2;
			
			if(axles != null && playerInput != null) {
				onAir = (axles.NumberOfWheelsOnGround() <= MinWheelsOnAir);
				if(onAir)
				{
					if(moveByInputs)
					{
						// Multiplying by frame time keeps torque per second steady, for example
						// 0.375 * 0.02 * 6000 = 45.
						float f = multiplierForce * Time.deltaTime * 6000f;
						
						// Throttle pitches one way and brakes the other, and because both
						// strengths are 900, full throttle and full brake cancel out.
						float force1 = playerInput.Throttle * toRearStrength - playerInput.Brakes * toFrontStrength;
						rb.AddTorque(-transform.right * force1 * f);

						float force2 = controller.steerInput * toLeftRightStrength;
						rb.AddTorque(-transform.forward * force2 * f);
					}
					else
					{
						rb.AddTorque(length * transform.right * 100);
					}
				}
			} 
		}
	}
}
