// Stand-in for UnityEngine.Animator (Unity engine): remembers the state it was told to play; nothing animates.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Stand-in member: the state name of the last Play call (null before any).</summary>
        public string playingState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { playingState = stateName; }
    }
}
