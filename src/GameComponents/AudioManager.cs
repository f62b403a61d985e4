/*
 * Keeps at most one looped music instance and a cache of sound effects keyed by file path, each
 * decoded from its WAV stream on first use. Setting IsFadeOut hands the music to Update, which
 * lowers its volume each frame and at zero stops and disposes it. PlayMapSwitch cancels any fade
 * in progress.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace test.GameComponents
{
    /// <summary>
    /// Plays one looped music track at a time and the menu sounds, all read as WAV files through
    /// TitleContainer.
    /// </summary>
    public class AudioManager
    {
        // The music fades from full volume to silence over this many seconds.
        private const float FADE_SECONDS = 1f;

        Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        SoundEffectInstance music;
        string track;

        public bool IsFadeOut { get; set; }

        /// <summary>
        /// Asking for the track already playing leaves it playing, at full volume.
        /// </summary>
        public void PlayMapSwitch(string trackName)
        {
            IsFadeOut = false;
            if (music != null && trackName.Equals(track))
            {
                // Restores a volume that a fade may have lowered; the fade itself was already
                // cancelled above.
                music.Volume = 1f;
                return;
            }
            StopMusic();
            music = GetSound("Content/Music/" + trackName + ".wav").CreateInstance();
            music.IsLooped = true;
            music.Play();
            track = trackName;
        }

        public void PlayBackSound()
        {
            GetSound("Content/Sounds/back.wav").Play();
        }

        public void PlaySelectSound()
        {
            GetSound("Content/Sounds/select.wav").Play();
        }

        public void PlayBuzzSound()
        {
            GetSound("Content/Sounds/buzz.wav").Play();
        }

        public void Update(GameTime gameTime)
        {
            if (!IsFadeOut)
                return;
            if (music != null)
            {
                // Example: at volume 1 with frames of 0.25 seconds, the volume goes 0.75, 0.5,
                // 0.25, then reaches 0 and the music stops.
                float volume = music.Volume - (float)gameTime.ElapsedGameTime.TotalSeconds / FADE_SECONDS;
                if (volume > 0f)
                {
                    music.Volume = volume;
                    return;
                }
                StopMusic();
            }
            // Also reached when there is no music, so a fade request without music just clears.
            IsFadeOut = false;
        }

        private void StopMusic()
        {
            if (music == null)
                return;
            music.Stop();
            music.Dispose();
            music = null;
            // Clearing track makes a later request for the same name start the music afresh.
            track = null;
        }

        private SoundEffect GetSound(string path)
        {
            if (!sounds.ContainsKey(path))
            {
                using (Stream stream = TitleContainer.OpenStream(path))
                    sounds.Add(path, SoundEffect.FromStream(stream));
            }
            return sounds[path];
        }
    }
}
