using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    /// <summary>
    /// <see cref="MonoBehaviour"/> extensions.
    /// </summary>
    public static class ThreadNinjaMonoBehaviourExtensions
    {
        /// <summary>
        /// Performs the <see cref="Task"/> with the given <see cref="IEnumerator"/> 
        /// and starts it as a <see cref="Coroutine"/>.
        /// <para>Basically a shorthand for:</para>
        /// <para><b>Task t = new Task(myIEnumerator);</b></para>
        /// <para><b>StartCoroutine(t);</b></para>
        /// </summary>
        /// <param name="behaviour">MonoBehaviour on which <see cref="Coroutine"/> 
        /// will be started</param>
        /// <param name="routine">The routine to start</param>
        /// <param name="task">The generate <see cref="Task"/></param>
        /// <returns>The started <see cref="Coroutine"/></returns>
        public static Coroutine StartCoroutineAsync(
            this MonoBehaviour behaviour, IEnumerator routine, out Task task)
        {
            // The Task itself is the enumerator handed to StartCoroutine. The out parameter gives
            // the caller a handle on the running Task. Unity will not start a coroutine on an
            // inactive game object.
            task = new Task(routine);
            return behaviour.StartCoroutine(task);
        }

        /// <summary>
        /// Performs the <see cref="Task"/> with the given <see cref="IEnumerator"/> 
        /// and starts it as a <see cref="Coroutine"/>.
        /// <para>Basically a shorthand for:</para>
        /// <para><b>Task t = new Task(myIEnumerator);</b></para>
        /// <para><b>StartCoroutine(t);</b></para>
        /// </summary>
        /// <param name="behaviour">MonoBehaviour on which <see cref="Coroutine"/> 
        /// will be started</param>
        /// <param name="routine">The routine to start</param>
        /// <returns>The started <see cref="Coroutine"/></returns>
        public static Coroutine StartCoroutineAsync(
            this MonoBehaviour behaviour, IEnumerator routine)
        {
            // This overload discards the Task, so the caller keeps only the Coroutine.
            Task task;
            return StartCoroutineAsync(behaviour, routine, out task);
        }
    }
}
