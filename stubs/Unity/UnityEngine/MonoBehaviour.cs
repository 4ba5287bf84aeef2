// Part of the Unity engine stand-in: MonoBehaviour (lifecycle state, coroutines, Invoke, print).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;   // Awake called
        internal bool live;     // OnEnable called and no OnDisable since
        internal bool started;  // Start called

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
