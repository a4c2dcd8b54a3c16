using UnityEngine;

namespace TalreLin.School
{
    /// <summary>
    /// Plays sound effects through the main camera's audio source.
    /// </summary>
    public static class SoundMgr
    {
        public static void PlaySoundOnCam(AudioClip clip, float volume = 1f, bool loop = false)
        {
            AudioSource source = Camera.main.GetComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }
    }
}
