/*
 * Colours a set of particle emitters by the device region code and loops a planes fly-by. Awake
 * counts the emitters, reads the region from PluginManager, looks up its colours in
 * country_colors_dictionary and assigns them before starting the animation. The loop moves
 * planesTransform from startPosition to destinationPosition over speed seconds. It then hides the
 * planes, waits 30 to 44 seconds and starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ParkingGame;

public class PlanesOnGarage : MonoBehaviour
{

    public string region;
    public ParticleSystem[] particleEmiters;
    public Transform planesTransform;
    public float speed;
    public Vector3 startPosition;
    public Vector3 destinationPosition;

    private Color[] colorsTab;
    private string countryIS;
    private int particleAmount;
    private int colorTabAmount;

    /// <summary>
    /// Keys must match the exact string PluginManager returns; each array lists the colours dealt
    /// to the emitter groups in order.
    /// </summary>
    public Dictionary<string, Color[]> country_colors_dictionary = new Dictionary<string, Color[]> 
    {
        { "AT",new Color[]{Color.red, Color.white, Color.red}},
        { "BE",new Color[]{Color.black, Color.yellow, Color.red}},
        { "BR",new Color[]{Color.green, Color.yellow, Color.blue}},
        { "DK",new Color[]{Color.red, Color.white}},
        { "FI", new Color[]{Color.white, Color.blue}},
        { "FR", new Color[]{Color.blue, Color.white, Color.red}},
        { "GR",new Color[]{Color.blue, Color.white}},
        { "ES",new Color[]{Color.red, Color.yellow, Color.red}},
        { "NL",new Color[]{Color.red, Color.white, Color.blue}},
        { "IN",new Color[]{Color.yellow, Color.white, Color.green}},
        { "IE",new Color[]{Color.green, Color.white, Color.yellow}},
        { "CA",new Color[]{Color.white, Color.red}},
        { "MX",new Color[]{Color.green, Color.white, Color.red}},
        { "DE",new Color[]{Color.black, Color.red, Color.yellow}},
        { "NO",new Color[]{Color.red, Color.white, Color.blue }},
        { "PE",new Color[]{Color.red, Color.white, Color.red}},
        { "PT",new Color[]{Color.green, Color.red}},
        { "RU",new Color[]{Color.white, Color.blue, Color.red}},
        { "US",new Color[]{Color.blue, Color.red, Color.white}},
        { "GB",new Color[]{Color.red, Color.white, Color.blue}},
        { "IT",new Color[]{Color.green, Color.white, Color.red}},
        { "AE",new Color[]{Color.red, Color.green, Color.white, Color.black}} 
    };

    private void Awake()
    {
        countEmiters();
        establishDeviceRegion();
        countColorTabLenghtDependOfLocalization();
        setStreamColorsDependOfLocalization();
        StartAnimation();
    }

    private void countEmiters()
    {
        if (particleEmiters != null && particleEmiters.Length > 0)
        {
            particleAmount = particleEmiters.Length;
        }
        else
        {
            particleAmount = 0;
        }
    }

    private void changeStreamColor(ParticleSystem emiter, Color color)
    {
        emiter.startColor = color;
    }

    private void establishDeviceRegion()
    {
        countryIS = PluginManager.GetDeviceLocalization();
    }

    private void countColorTabLenghtDependOfLocalization()
    {
        // A region that is DEFAULT, null or not listed leaves colorTabAmount at zero, which falls
        // back to white.
        if (countryIS != "DEFAULT" && countryIS != null && country_colors_dictionary.TryGetValue(countryIS, out colorsTab))
        {
            colorTabAmount = colorsTab.Length;
        }
        else
        {
            colorTabAmount = 0;
        }
    }

    private void setStreamColorsDependOfLocalization()
    {
        // Emitters are split into equal groups of particleAmount / colorTabAmount in integer
        // division. 7 emitters and 3 colours give groups of 2 (0-1, 2-3, 4-5), and emitter 6 keeps
        // its existing colour. With fewer emitters than colours the group size is 0 and no emitter
        // changes.
        if (colorTabAmount != 0 && particleAmount != 0)
        {
            for (int j = 0; j < colorTabAmount; j++)
            {
                if (j != 0)
                {
                    for (int i = j * (particleAmount / colorTabAmount); i < (j + 1) * (particleAmount / colorTabAmount); i++)
                    {
                        changeStreamColor(particleEmiters[i], colorsTab[j]);
                    }
                }
                else
                {
                    // The first group uses the same bounds that the general formula gives for j =
                    // 0.
                    for (int i = 0; i < particleAmount / colorTabAmount; i++)
                    {
                        changeStreamColor(particleEmiters[i], colorsTab[j]);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < particleAmount; i++)
            {
                changeStreamColor(particleEmiters[i], Color.white);
            }
        }
    }



    public void StartAnimation()
    {
        planesTransform.localPosition = startPosition;
        planesTransform.gameObject.SetActive(true);
        // Started by name so that StopAnimation can stop it with the string overload.
        StartCoroutine("Move");
    }

    public void StopAnimation()
    {
        // The cycle alternates between Move and Wait, so both are stopped; the planes keep their
        // current position and visibility.
        StopCoroutine("Move");
        StopCoroutine("Wait");
    }

    private void SetDestination(Vector3 destination)
    {
        destinationPosition = destination;
    }

    private IEnumerator Move()
    {
        float elapsedTime = 0;

        while (elapsedTime < speed)
        {
            // speed is a duration in seconds. The last frame uses a fraction below 1, so the
            // planes are hidden before sitting exactly at destinationPosition. A speed of zero or
            // less skips straight to Wait.
            planesTransform.localPosition = Vector3.Lerp(startPosition, destinationPosition, (elapsedTime / speed));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        StartCoroutine("Wait");
    }

    private IEnumerator Wait()
    {
        float elaps = 0.0f;
        // The int overload excludes the maximum, giving whole seconds from 30 to 44.
        float timeToWait = Random.Range(30, 45);

        planesTransform.gameObject.SetActive(false);
        while (elaps < timeToWait)
        {
            // Scaled delta time, so a zero time scale holds both the flight and the wait.
            elaps += Time.deltaTime;
            yield return null;
        }
        StartAnimation();
    }

}
