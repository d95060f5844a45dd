// Stand-in for the sound manager package (DigitalRuby.SoundManagerNamespace): its AudioSource
// extensions play through the AudioSource stand-in; no fade, since nothing is heard.
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManagerExtensions
    {
        public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip)
        {
            source.PlayOneShot(clip);
        }

        public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip, float volumeScale)
        {
            source.PlayOneShot(clip, volumeScale);
        }

        /// <summary>
        /// Plays the source's own clip, looping, at the volume.
        /// </summary>
        public static void PlayLoopingSoundManaged(this AudioSource source, float volumeScale, float fadeSeconds)
        {
            source.loop = true;
            source.volume = volumeScale;
            source.Play();
        }

        public static void StopLoopingSoundManaged(this AudioSource source)
        {
            source.Stop();
        }

        public static void PlayLoopingMusicManaged(this AudioSource source, float volumeScale, float fadeSeconds, bool persist)
        {
            source.PlayLoopingSoundManaged(volumeScale, fadeSeconds);
        }
    }
}
