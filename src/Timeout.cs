/*
 * Adds to a GameObject a component that calls a callback once after a given number of seconds and
 * then removes itself; RemoveTimeout cancels it early.
 */
using System;
using System.Collections;
using UnityEngine;

public class Timeout : MonoBehaviour
{
    Action callback;

    public static void AddTimeoutTo(GameObject target, Action callback, int seconds)
    {
        Timeout timeout = target.AddComponent<Timeout>();
        timeout.callback = callback;
        timeout.StartCoroutine(timeout.Wait(seconds));
    }

    public static void RemoveTimeout(GameObject target)
    {
        // GetComponent finds one Timeout, so on an object with several, each call cancels only
        // one.
        Timeout timeout = target.GetComponent<Timeout>();
        if (timeout != null)
        {
            timeout.StopAllCoroutines();
            Destroy(timeout);
        }
    }

    IEnumerator Wait(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Destroy takes effect at the end of the frame, so the callback still runs.
        Destroy(this);
        callback();
    }
}
