/*
 * Engine stand-in: what a coroutine can wait for. A Coroutine is a running routine with its stack of
 * nested routines and the instruction it waits on; WaitForSeconds waits for frame time to pass and
 * an AsyncOperation (a scene load) until it is done.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal int ResumeFrame;
        internal float ResumeTime;
        internal bool Done;

        internal Coroutine()
        {
        }
    }
}
