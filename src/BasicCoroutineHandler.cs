/*
 * Lets code that is not a MonoBehaviour wait on a condition: WaitUntil starts a coroutine on the
 * handler stored in Instance, which is set in Awake, and calls the callback once after the
 * condition first returns true.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours.
/// </summary>
public class BasicCoroutineHandler : MonoBehaviour
{
    public static BasicCoroutineHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void WaitUntil(Func<bool> condition, Action callback)
    {
        StartCoroutine(WaitUntilRoutine(condition, callback));
    }

    private IEnumerator WaitUntilRoutine(Func<bool> condition, Action callback)
    {
        yield return new WaitUntil(condition);
        callback();
    }
}
