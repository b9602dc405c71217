// Stand-in for Thread Ninja (CielaSpike): StartCoroutineAsync, started through the behaviour's own coroutine on the frame loop.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    public static class ThreadNinjaMonoBehaviourExtensions
    {
        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            return behaviour.StartCoroutine(new Task(routine));
        }
    }
}
