// Stand-in for UnityEngine.MonoBehaviour, Coroutine and WaitForSeconds (Unity engine): scripts, coroutines, Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;   // Awake ran; OnEnable ran without OnDisable since; Start ran

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value) =>
            Player.StartRoutine(this, Player.Call(this, methodName, value) as IEnumerator, methodName);

        public void StopCoroutine(string methodName) => Player.StopRoutines(this, r => r.name == methodName);

        public void Invoke(string methodName, float time) => Player.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Player.CancelInvokes(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
