/*
 * Blinks the red and blue police lights with two coroutines that restart themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceLights : MonoBehaviour
{
    public GameObject policeLightRed;
    public GameObject policeLightBlue;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(RedLightBlinking());
        StartCoroutine(BlueLightBlinking());
    }

    private IEnumerator RedLightBlinking()
    {
        yield return new WaitForSeconds(0.25f);
        policeLightRed.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        policeLightRed.SetActive(true);
        // Each cycle starts a fresh coroutine. Red stays on 0.25 s and off 0.5 s, a 0.75 s period,
        // while blue uses 0.5 s and 0.75 s, a 1.25 s period, so the two lights drift in and out of
        // step.
        StartCoroutine(RedLightBlinking());
    }

    private IEnumerator BlueLightBlinking()
    {
        yield return new WaitForSeconds(0.5f);
        policeLightBlue.SetActive(false);
        yield return new WaitForSeconds(0.75f);
        policeLightBlue.SetActive(true);
        StartCoroutine(BlueLightBlinking());
    }

}
