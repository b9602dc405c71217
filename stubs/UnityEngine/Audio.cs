// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Silence: a source "plays" its clip for the clip's length in game time (at its pitch).
    // With playOnAwake, a source that has a clip when it awakes (its object made active, or it is
    // added to an active object) starts playing it.
    public class AudioSource : Behaviour
    {
        private bool awoken;
        private bool playing;
        private bool paused;
        private float startTime;
        private float clipTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // A source on an inactive or disabled object is stopped.
        private bool Running
        {
            get
            {
                if (playing && !isActiveAndEnabled) Stop();
                return playing && !paused;
            }
        }

        private float Rate { get { return pitch == 0f ? 1f : Math.Abs(pitch); } }

        private float ClipLength { get { return clip == null ? 0f : clip.length; } }

        public bool isPlaying
        {
            get
            {
                if (!Running) return false;
                if (!loop && (Time.time - startTime) * Rate >= ClipLength)
                {
                    playing = false;
                    clipTime = 0f;
                    return false;
                }
                return true;
            }
        }

        // Seconds into the clip.
        public float time
        {
            get
            {
                if (!Running) return clipTime;
                float elapsed = (Time.time - startTime) * Rate;
                float length = ClipLength;
                if (length <= 0f) return 0f;
                return loop ? elapsed % length : Math.Min(elapsed, length);
            }
            set
            {
                if (Running) startTime = Time.time - value / Rate;
                else clipTime = value;
            }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
        }

        // Called by the engine loop when the source awakes.
        internal void Awaken()
        {
            if (awoken) return;
            awoken = true;
            if (playOnAwake && isActiveAndEnabled) Play();
        }

        internal override void OnCopied()
        {
            awoken = false;
        }

        // Starts from the position set while stopped or paused; restarts a clip already running.
        public void Play()
        {
            if (clip == null) return;
            float from = Running ? 0f : clipTime;
            playing = true;
            paused = false;
            startTime = Time.time - from / Rate;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            // One-shots overlap and are not reported by isPlaying.
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            clipTime = 0f;
        }

        public void Pause()
        {
            if (!Running) return;
            clipTime = time;
            paused = true;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    // One device, "Default". A recording is a clip the microphone writes into as game time runs
    // (round and round when looping): the samples the player fed through Feed, in order, then silence.
    public static class Microphone
    {
        private static readonly List<float> pending = new List<float>();
        private static int pendingRead;
        private static AudioClip recording;
        private static bool looping;
        private static float startTime;
        private static long written;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", Math.Max(1, lengthSec * frequency), 1, frequency, false);
            looping = loop;
            startTime = Time.time;
            written = 0;
            return recording;
        }

        // The sample the recording has reached (it wraps round in a looping clip).
        public static int GetPosition(string deviceName)
        {
            if (recording == null) return 0;
            Record();
            if (looping) return (int)(written % recording.samples);
            return (int)Math.Min(written, recording.samples);
        }

        // Fed by the player: mono samples for the microphone to hear from now on.
        public static void Feed(float[] samples)
        {
            // What was heard until now is written first, so the samples start now.
            Record();
            if (samples != null) pending.AddRange(samples);
        }

        // Writes what was heard between the last write and the present game time.
        private static void Record()
        {
            if (recording == null) return;
            long now = (long)((Time.time - startTime) * recording.frequency);
            if (!looping) now = Math.Min(now, recording.samples);
            if (now - written > recording.samples)
            {
                // More than the whole buffer went by: only the last round stays.
                long skipped = now - recording.samples - written;
                pendingRead = (int)Math.Min(pending.Count, pendingRead + skipped);
                written = now - recording.samples;
            }
            if (now <= written) return;
            float[] sample = new float[1];
            for (long n = written; n < now; n++)
            {
                sample[0] = pendingRead < pending.Count ? pending[pendingRead++] : 0f;
                recording.SetData(sample, (int)(n % recording.samples));
            }
            written = now;
            if (pendingRead == pending.Count)
            {
                pending.Clear();
                pendingRead = 0;
            }
        }
    }
}
