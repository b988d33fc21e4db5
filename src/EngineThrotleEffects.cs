/*
 * Drives a particle effect from the parent car's engine. Each physics step it compares the
 * drivetrain's RPM fraction with a threshold, starts or stops the ParticleSystem on this object,
 * and scales its particle cap by how far the RPM exceeds that threshold. Start finds the car parts
 * and records the original cap. When the end-game animation's AnimationFinished event fires,
 * Finish is called and the effect is left in its current state.
 */
using UnityEngine;

public class EngineThrotleEffects : MonoBehaviour {
  public CarController carController;
  public Drivetrain drivetrain;

  /// <summary>
  /// Static, so one value is shared by every instance of this component.
  /// </summary>
  public static bool carGoingForward = true;
  public bool runWhenThrottle;
  public GearStick gearStick;

  public float minPercentRpmToStartEffect = 0.5f;

  bool isFinished;

  private ParticleSystem particleSystemEffect;
  int startMaxParticle;

  private void Start() {

    this.carController = base.GetComponentInParent<CarController>();
    this.drivetrain = base.GetComponentInParent<Drivetrain>();

    this.particleSystemEffect = base.GetComponent<ParticleSystem>();

    // Disabling here keeps FixedUpdate from running, so FixedUpdate can use particleSystemEffect
    // without a null check.
    if (this.particleSystemEffect == null) {
      this.enabled = false;
    } else {
      this.startMaxParticle = this.particleSystemEffect.maxParticles;
    }
    
    Performance.DevicePerformance.Instance.PerformanceClassChanged += this.HandlePerformanceClassChanged;
    if (ParkingGame.Gameplay.GameManager.Instance != null && ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation != null) {
      ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation.AnimationFinished += this.HandleEndGameAnimationStarted;
    }
  }

  private void OnDestroy() {
    if (Performance.DevicePerformance.Instance != null) {
      Performance.DevicePerformance.Instance.PerformanceClassChanged -= this.HandlePerformanceClassChanged;
    }
    if (ParkingGame.Gameplay.GameManager.Instance != null && ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation != null) {
      ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation.AnimationFinished -= this.HandleEndGameAnimationStarted;
    }

  }

  void HandlePerformanceClassChanged() {
  }

  void HandleEndGameAnimationStarted() {
    this.Finish();
  }

  void Update() {
    if (this.isFinished) {
      return;
    }
  }

  void FixedUpdate() {
    if (this.isFinished) {
      return;
    }
    
    if (this.drivetrain) {

      
      float percentRpm = this.drivetrain.rpm / this.drivetrain.maxRPM;

      // The RPM fraction must strictly exceed the threshold, and throttle is checked only when
      // runWhenThrottle is set.
      if (minPercentRpmToStartEffect < percentRpm && (!this.runWhenThrottle || carController.throttle > 0.1f) && carGoingForward) {
        if (!particleSystemEffect.isPlaying) {
          particleSystemEffect.Play();
        }

        // Example: threshold 0.5, RPM fraction 0.75 and an original cap of 100 give floor(0.25 ×
        // 100) = 25 particles.
        particleSystemEffect.maxParticles = Mathf.FloorToInt(Mathf.Max(0f, percentRpm - minPercentRpmToStartEffect) * startMaxParticle);
      } else {
        if (particleSystemEffect.isPlaying) {
          particleSystemEffect.Stop();
        }
      }
    }
  }

  public void Finish() {
    this.isFinished = true;
  }
}
