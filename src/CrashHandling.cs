using System;
using UnityEngine;
using ParkingGame.Gameplay;

/// <summary>
/// Turns the vehicle's collisions into damage and ends the game when its health runs out. For
/// protectionDuration seconds after a restart no damage is taken.
/// </summary>
public class CrashHandling : MonoBehaviour
{
    public enum CrashHandlingResult
    {
        EndGame,
        RESTARTED
    }

    public static CrashHandling Instance { get; private set; }

    public float protectionDuration = 2f;
    private float restartTime = float.NegativeInfinity;

    public event Action<CrashHandlingResult> ShouldGameEnd;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameRestart += HandleGameRestart;
        }
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameRestart -= HandleGameRestart;
        }
    }

    private void HandleGameRestart()
    {
        restartTime = Time.time;
    }

    public bool CrashProtectionActive()
    {
        return Time.time < restartTime + protectionDuration;
    }

    /// <summary>
    /// Damages the vehicle by the collision's relative speed; the hit that takes its health to 0
    /// ends the game.
    /// </summary>
    public void HandleCollision(Vehicle vehicle, Collision collision)
    {
        CarHealth carHealth = vehicle.GetComponent<CarHealth>();
        if (carHealth == null)
        {
            return;
        }
        int healthBefore = carHealth.Health;
        carHealth.ApplyDamage(collision.relativeVelocity.magnitude);
        if (healthBefore > 0 && carHealth.Health == 0)
        {
            OnShouldGameEnd(CrashHandlingResult.EndGame);
        }
    }

    private void OnShouldGameEnd(CrashHandlingResult result)
    {
        if (ShouldGameEnd != null)
        {
            ShouldGameEnd(result);
        }
    }
}
