// Stand-in for UnityEngine audio (Unity engine): AudioClip and AudioSource hold their state; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        float vol = 1f;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }

        /// <summary>A played clip counts as playing until Stop (no clip ever ends here).</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Stand-in members: the last clip PlayOneShot was given and how many one-shots were played.</summary>
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            lastOneShot = clip;
            oneShotCount++;
        }
    }
}
