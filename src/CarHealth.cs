/*
 * Tracks a vehicle's integer health, clamped to 0..maxHealth on every assignment, and raises
 * callbacks for damage, health changes and initialization. Init sets the maximum, restores full
 * health and decides from game settings whether damage applies. Damage is the collision magnitude
 * times a remotely configurable multiplier. It is ignored during a short protection window after
 * each hit and while crash protection is active.
 */
using UnityEngine;
using System;

public class CarHealth: MonoBehaviour
{
    [HideInInspector]
    public int maxHealth { get; private set; }
    public float damageMultiplayer = 2.5f;

    public float protectionTime = 0.75f;
    /// <summary>
    /// Holds Time.realtimeSinceStartup of the last applied hit; 0 means no hit yet.
    /// </summary>
    private float protectionTimer;

    private int health;
    public int Health
    {
        get
        {
            return health;
        }

        set
        {
            // Example with maxHealth 100: assigning 130 stores 100 and -5 stores 0.
            // VehicleHealthChanged fires even when the value is unchanged.
            health = value;
            if (health > maxHealth)
            {
                health = maxHealth;
            }
            if (health < 0)
            {
                health = 0;
            }

            OnVehicleHealthChanged(health);
        }
    }

    public Action VehicleDamaged;
    public Action<int> VehicleHealthChanged;
    public Action CarHealthInitialized;

    private void OnVehicleDamaged()
    {
        if (VehicleDamaged != null)
        {
            VehicleDamaged();
        }
    }

    private void OnVehicleHealthChanged(int change)
    {
        if (VehicleHealthChanged != null)
        {
            VehicleHealthChanged(change);
        }
    }

    private void OnCarHealthInitialized()
    {
        if (CarHealthInitialized != null)
        {
            CarHealthInitialized();
        }
    }

    [HideInInspector]
    public static bool isDamageEnabled = true;

    void Start()
    {
        // Replaces the inspector value with the remote parameter, falling back to 2.5.
        damageMultiplayer = PluginManagerUtil.GetRemoteParameterFloat(RemoteParamName.CAR_DAMAGE_MULTIPLAYER, 2.5f);
    }

    public void Init(int maxHP)
    {
        this.maxHealth = maxHP;
        Health = maxHealth;
        protectionTimer = 0;

        // Damage is off on Baby difficulty or in sandbox mode.
        isDamageEnabled = Settings.GameSettings.Instance.loadedLevelSettings.GameDifficulty != GameDifficulty.Baby && !Settings.GameSettings.Instance.levelSettings.IsModeSandbox();
        OnCarHealthInitialized();
    }

    public void ApplyDamage(float collisionMagnitude)
    {
        if (CanApplydamage())
        {
            // Example: magnitude 10 × 2.5 gives 25 damage. The timer is stamped and VehicleDamaged
            // fires before health drops.
            int damage = CalculateDamage(collisionMagnitude);
            protectionTimer = Time.realtimeSinceStartup;
            OnVehicleDamaged();
            Health -= damage < 0 ? 0 : damage;
        }
    }

    private bool CanApplydamage()
    {
        // With protectionTime 0.75, any hit within 0.75 s of the previous one is ignored.
        return isDamageEnabled && !CrashHandling.Instance.CrashProtectionActive() && protectionTimer + protectionTime < Time.realtimeSinceStartup;
    }

    private int CalculateDamage(float velocity)
    {
        // The cast truncates toward zero, so magnitude 0.3 × 2.5 = 0.75 gives 0 damage.
        return (int)(velocity * damageMultiplayer);
    }

    public static void EnableDamage(bool enable)
    {
        isDamageEnabled = enable;
    }

    // Helpers
    public float GetNormalizedHealt()
    {
        return (float)Health / (float)maxHealth;
    }

    public float GetHealthPercent()
    {
        return GetNormalizedHealt() * 100;
    }
}
