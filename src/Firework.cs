/*
 * Drives one firework effect: the ParticleSystem on the same object, cached in Awake, plus any
 * sub-particle systems that are played and stopped with it. PlayFirework starts at once or after
 * delay seconds. A positive duration schedules an automatic stop, and StopFirework cancels any
 * pending coroutine before stopping. FireworksTrigger saves type, delay, duration, playOnce and
 * GetTransformArray, and sets delay, duration and playOnce back when spawning.
 */
using System.Collections;
using UnityEngine;
using ParkingGame.Levels;

public class Firework : MonoBehaviour
{
    /// <summary>
    /// The names double as prefab file names and the values are saved as ints, so renaming or
    /// reordering these changes what saved levels load.
    /// </summary>
    public enum FireworkType
    {
        InAir_Blue,
        InAir_Red,
        InAir_Green,
        InAir_Multicolor,
        InAir_Pink,
        InAir_Aqua,
        InAir_Yellow,
        InAir_Violet_Exp,
        InAir_Red_Exp,
        InAir_Colorful_Exp,
        Standing_White_HI,
        Standing_Yellow_HI,
        Standing_Red_HI,
        Standing_Blue_HI,
        Standing_Green_HI,
        Standing_White_LO,
        Standing_Pink_LO,
        Standing_D_Blue_LO,
        Standing_Colorful_LO
    }

    private ParticleSystem particle;
    public FireworkType type;
    public ParticleSystem[] subParticles;
    public float delay;
    public float duration;
    public bool playOnce;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    public float[] GetTransformArray()
    {
        // Returns nine floats: world position, then Euler angles, then local scale, each as x, y,
        // z.
        return new float[] {transform.position.x,transform.position.y,transform.position.z,
            transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z,
            transform.localScale.x,transform.localScale.y,transform.localScale.z};
    }

    public bool CanPlayParticle()
    {
        return !particle.isPlaying;
    }

    public void PlayFirework()
    {
        // Approximately treats a near-zero delay as no delay and skips the coroutine.
        if (Mathf.Approximately(delay, 0))
        {
            Play();
        }
        else
        {
            StartCoroutine(PlayWithDelay());
        }
    }

    private void Play()
    {
        // A duration of zero or less leaves the firework playing until it is stopped.
        if (duration > 0f)
        {
            StartCoroutine(StopAfterDelay());
        }

        particle.Play();
        for (int i = 0; i < subParticles.Length; i++)
        {
            if (subParticles[i] != null)
            {
                subParticles[i].Play();
            }
        }
    }

    private IEnumerator PlayWithDelay()
    {
        yield return new WaitForSeconds(delay);
        Play();
    }

    private IEnumerator StopAfterDelay()
    {
        yield return new WaitForSeconds(duration);
        Stop();
    }

    public void StopFirework()
    {
        // A firework still waiting out its delay does not start later.
        StopAllCoroutines();
        Stop();
    }

    private void Stop()
    {
        particle.Stop();
        for (int i = 0; i < subParticles.Length; i++)
        {
            if (subParticles[i] != null)
            {
                subParticles[i].Stop();
            }
        }
    }
}
