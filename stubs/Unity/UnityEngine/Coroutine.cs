// Part of the Unity engine stand-in: what a coroutine can yield (WaitForSeconds, Coroutine, AsyncOperation).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine; stepped by the frame loop (Engine).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal double resumeAt;
        internal int stepFrame;
        internal bool done, stopped;
        internal Coroutine parent;

        internal Coroutine() { }
    }

    /// <summary>A level load; the stand-in only records the request, so it is done at once.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }
}
