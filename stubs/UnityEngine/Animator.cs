// Stand-in for UnityEngine.Animator (Unity engine): can be switched on and told to play a state; nothing animates.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }
}
