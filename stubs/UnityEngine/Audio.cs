// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): audio. Nothing is heard;
// sources only keep the clip they were given.
namespace UnityEngine
{
    /// <summary>A sound; only its name is kept.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Plays clips (silently here).</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>The clip that Play plays.</summary>
        public AudioClip clip { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        /// <summary>Plays a clip once, besides the source's own clip.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>The listener of the scene; volume 0 mutes every sound.</summary>
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
