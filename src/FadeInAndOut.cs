/*
 * Fades the alpha of this object's renderer material between opaque and transparent with
 * coroutines driven by unscaled time, so fades run at the same speed whatever the time scale. Each
 * public routine snaps alpha to its starting value, stops any fade still running and starts the
 * matching coroutine. The coroutine handles are kept so that the next call can stop them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeInAndOut : MonoBehaviour
{
    public float FadeInRate = 0.2f;
    public float FadeOutRate = 0.2f;

    Coroutine fadeInCoroutine;
    Coroutine fadeOutCoroutine;

	/// <summary>
	/// Alpha snaps to opaque first. Any running fade, in either direction, is stopped so two
	/// coroutines never write alpha together.
	/// </summary>
	public void FadeOutRoutine()
	{
        Color alphaTemp = GetComponent<Renderer>().material.color;
        alphaTemp.a = 1.0f;
        GetComponent<Renderer>().material.color = alphaTemp;

        if (fadeInCoroutine != null) StopCoroutine(fadeInCoroutine);
        if (fadeOutCoroutine != null) StopCoroutine(fadeOutCoroutine);
        fadeOutCoroutine = StartCoroutine(FadeOut());
	}

	/// <summary>
	/// Works like FadeOutRoutine in reverse: alpha snaps to transparent before it fades up.
	/// </summary>
	public void FadeInRoutine()
	{
        Color alphaTemp = GetComponent<Renderer>().material.color;
        alphaTemp.a = 0.0f;
        GetComponent<Renderer>().material.color = alphaTemp;

        if (fadeOutCoroutine != null) StopCoroutine(fadeOutCoroutine);
        if (fadeInCoroutine != null) StopCoroutine(fadeInCoroutine);
        fadeInCoroutine = StartCoroutine(FadeIn());
	}
    
    IEnumerator FadeOut()
    {
        float alpha = 1.0f;
        Color color = GetComponent<Renderer>().material.color;
        while (alpha > 0.0f)
        {
            // The rate is alpha per second, so with FadeOutRate 0.2 the fade takes about five
            // seconds.
            alpha -= Time.unscaledDeltaTime * FadeOutRate;
            color.a = alpha;
            GetComponent<Renderer>().material.color = color;
            yield return null;
        }
        // The last step of the loop can leave alpha slightly below zero, so it is set to exactly
        // zero here.
        color.a = 0.0f;
        GetComponent<Renderer>().material.color = color;
    }

    IEnumerator FadeIn()
    {
        float alpha = 0.0f;
        Color color = GetComponent<Renderer>().material.color;
        while (alpha < 1.0f)
        {
            alpha += Time.unscaledDeltaTime * FadeInRate;
            color.a = alpha;
            GetComponent<Renderer>().material.color = color;
            yield return null;
        }
        color.a = 1.0f;
        GetComponent<Renderer>().material.color = color;
    }

}
