/*
 * Jitters this transform's local position around the spot it held at Start, using a fresh random
 * offset each frame whose size fades out over the shake duration. Shake arms the shake and Update
 * applies it, restoring the original position once the shake is over.
 */
using UnityEngine;

public class EnergyBarShake : MonoBehaviour { 

    bool shaking;
    float shakeMagnitude;
    float shakeDuration;
    float shakeTimer;
    Vector3 shakeOffset;
    Vector3 originalPosition;

    /// <summary>
    /// Calling this during a shake restarts the timer with the new magnitude and duration.
    /// </summary>
    public void Shake(float magnitude, float duration)
    {
        shaking = true;
        shakeMagnitude = magnitude;
        shakeDuration = duration;
        shakeTimer = 0.0f;
    }

	void Start ()
    {
        shaking = false;
        shakeMagnitude = 0.0f;
        shakeDuration = 0.0f;
        shakeTimer = 0.0f;
        originalPosition = transform.localPosition;
	}
	
	void Update ()
    {
	    if (shaking)
        {
            shakeTimer += Time.deltaTime;
            if (shakeTimer >= shakeDuration)
            {
                shaking = false;
                shakeTimer = shakeDuration;
            }

            float percent = shakeTimer / shakeDuration;
            // The falloff is one minus the square of progress, so at the halfway point, with
            // percent 0.5, dampen is 0.75 and the offset is still three quarters of the full
            // magnitude.
            float dampen = 1.0f - (percent * percent);

            float magnitude = shakeMagnitude * dampen;

            shakeOffset = new Vector3(NextFloat(), NextFloat(), NextFloat()) * magnitude;

            // Each frame's offset is taken from the original position. The position resets on the
            // first frame after shaking ends.
            transform.localPosition = originalPosition + shakeOffset;
        }
        else
        {
            transform.localPosition = originalPosition;
        }
	}

    float NextFloat()
    {
        return UnityEngine.Random.Range(-1.0f, 1.0f);
    }
}
