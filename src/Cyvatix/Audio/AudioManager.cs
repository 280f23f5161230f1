/*
 * Keeps one AudioSource for music, created in Awake on the singleton instance, and treats every
 * other AudioSource on the object as an effect channel. Effects take an idle channel or a newly
 * added one, so the pool grows with overlapping sounds. Stop and IsPlaying match a clip across all
 * sources, music included.
 */
using System.Collections;
using System.Linq;
using Cyvatix.Core;
using UnityEngine;

namespace Cyvatix.Audio
{
    // Звуки игры: один источник музыки и пул источников эффектов на своём объекте
    public class AudioManager : SingletonGlobal<AudioManager>
    {
        public enum TypesAudioSource
        {
            Sfx,
            Music
        }

        private AudioSource m_music;

        protected override void Awake()
        {
            base.Awake();
            // A duplicate instance skips creating its own music source.
            if (I != this)
            {
                return;
            }
            m_music = gameObject.AddComponent<AudioSource>();
        }

        #region Publics

        public void PlaySound(AudioClip clip, TypesAudioSource type, bool loop)
        {
            if (clip == null)
            {
                return;
            }
            // Music reuses its single source, so a new track replaces the current one.
            AudioSource source = type == TypesAudioSource.Music ? m_music : GetFreeSfxSource();
            source.clip = clip;
            source.loop = loop;
            source.Play();
        }

        // fade - за сколько секунд затихнуть; 0 - остановить сразу
        public void StopSound(AudioClip clip, float fade)
        {
            foreach (var source in GetComponents<AudioSource>().Where(x => x.clip == clip && x.isPlaying))
            {
                if (fade > 0f)
                {
                    StartCoroutine(FadeOut(source, fade));
                }
                else
                {
                    source.Stop();
                }
            }
        }

        public bool IsPlaying(AudioClip clip)
        {
            return GetComponents<AudioSource>().Any(x => x.clip == clip && x.isPlaying);
        }

        public void PauseSFX()
        {
            // Only effect sources are paused; music keeps playing.
            foreach (var source in GetComponents<AudioSource>().Where(x => x != m_music))
            {
                source.Pause();
            }
        }

        #endregion

        #region Privates

        // свободный источник эффектов или новый
        AudioSource GetFreeSfxSource()
        {
            AudioSource source = GetComponents<AudioSource>().FirstOrDefault(x => x != m_music && !x.isPlaying);
            return source != null ? source : gameObject.AddComponent<AudioSource>();
        }

        IEnumerator FadeOut(AudioSource source, float fade)
        {
            float volume = source.volume;
            for (float time = 0f; time < fade; time += Time.deltaTime)
            {
                source.volume = volume * (1f - time / fade);
                yield return null;
            }
            // Volume is restored after stopping so the reused source plays at its old level; e.g.
            // a 2 s fade is at half volume after 1 s.
            source.Stop();
            source.volume = volume;
        }

        #endregion
    }
}
