using System.Collections;
using UnityEngine;

/// <summary>
/// Holds at most one running coroutine; starting another stops the one it holds.
/// </summary>
public class CoroutineHolder
{
    Coroutine coroutine;
    MonoBehaviour owner;
    IEnumerator running;

    public bool IsRunning => running != null;

    public void StartCoroutine(IEnumerator routine, MonoBehaviour owner)
    {
        StopCoroutine();
        this.owner = owner;
        running = routine;
        coroutine = owner.StartCoroutine(Run(routine));
    }

    public void StopCoroutine()
    {
        if (running == null) return;

        owner.StopCoroutine(coroutine);
        running = null;
    }

    IEnumerator Run(IEnumerator routine)
    {
        while (routine.MoveNext()) yield return routine.Current;

        // A newer routine may have taken this holder's place in the meantime.
        if (running == routine) running = null;
    }
}
