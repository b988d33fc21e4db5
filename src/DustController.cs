/*
 * Each LateUpdate starts the dust particles while the wheel's onGroundDown flag is set, and
 * otherwise stops only the emission, so particles already emitted finish their lifetime.
 */
using UnityEngine;
using ParkingGame.Levels;
using ParkingGame.Gameplay;

public class DustController : MonoBehaviour
{
    public Wheel wheel;

    public ParticleSystem particle;

    void LateUpdate()
    {
        if (wheel.onGroundDown)
        {
            if (!particle.isPlaying)
            {
                particle.Play();
            }
        }

        if (!wheel.onGroundDown)
        {
            if (particle.isPlaying)
            {
                particle.Stop(false, ParticleSystemStopBehavior.StopEmitting);
            }
        }
    }
}
