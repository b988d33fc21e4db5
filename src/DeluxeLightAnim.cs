/*
 * Alternates two light objects so that one is on while the other is off, flipping every 16 frames
 * for as long as the component is enabled.
 */
using UnityEngine;
using System.Collections;
using ParkingGame;

public class DeluxeLightAnim : MonoBehaviour
{

    public GameObject lightOff;
    public GameObject lightOn;
    bool state;

    void OnEnable()
    {
        ResetAnimation();
    }

    void ResetAnimation()
    {
        // Stopping by name first keeps re-enabling from leaving two loops running.
        StopCoroutine("AnimateLights");
        StartCoroutine("AnimateLights");
    }

    IEnumerator AnimateLights()
    {
        while (true)
        {
            lightOff.SetActive(state);
            lightOn.SetActive(!state);
            state = !state;
            yield return StartCoroutine(Util.WaitForFrames(16));
        }
    }
}
