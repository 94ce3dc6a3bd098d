using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    Vector3 initialPosition;
    Coroutine shakeRoutine;

    public float shakeTime = 2;
    public float shakeAmount = 0.7f;

    public void Shake()
    {
        // The routine records the current local position as the rest position when it starts, so
        // a shake still running is cancelled back to its rest position first.
        if (shakeRoutine != null)
        {
            CancelShake();
        }
        shakeRoutine = StartCoroutine(ShakeCameraRandomly());
    }

    public void CancelShake()
    {
        if (shakeRoutine != null)
        {
            StopCoroutine(shakeRoutine);
            shakeRoutine = null;
        }
        // Restores the rest position recorded by the last shake, even if no shake is running.
        transform.localPosition = initialPosition;
    }

    IEnumerator ShakeCameraRandomly()
    {
        float timeShaking = shakeTime;
        initialPosition = transform.localPosition;

        while (timeShaking > 0)
        {
            // A random 2D offset up to shakeAmount is applied each frame, and z is then put back
            // so depth and sorting stay the same.
            Vector3 newShakePos = initialPosition + (Vector3)Random.insideUnitCircle * shakeAmount;
            newShakePos.z = initialPosition.z;
            transform.localPosition = newShakePos;
            timeShaking -= Time.deltaTime;
            yield return null;
        }

        // Return exactly to the rest position once shakeTime has elapsed.
        transform.localPosition = initialPosition;
        shakeRoutine = null;
    }
}
