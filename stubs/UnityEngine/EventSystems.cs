// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): the scene's input dispatcher, only its current/enabled state.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>As Unity: current is the first EventSystem still enabled, null when none is (taps need one).</summary>
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { enabledSystems.RemoveAll(e => e == null); return enabledSystems.Count > 0 ? enabledSystems[0] : null; }
        }

        protected virtual void OnEnable() { enabledSystems.Add(this); }

        protected virtual void OnDisable() { enabledSystems.Remove(this); }
    }
}
