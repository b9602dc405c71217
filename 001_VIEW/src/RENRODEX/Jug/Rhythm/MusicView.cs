/*
 * Plays a song through a Unity AudioSource and keeps the rhythm model's clock (model.time) in step
 * with it, using a per-frame state machine. Callers only set requests through Play, Stop and
 * SetPause, and Update reads them on the next frame to move between STOPPED, PLAYING, PAUSING,
 * PAUSED and RESUMING. While playing, the clock is extrapolated from frame time and nudged toward
 * the audio's sample position, so it stays smooth but still tracks the audio, and mismatches are
 * reported to the score model as jank. Pausing fades out over model.pauseRamp, and resuming
 * rewinds the audio by that ramp and fades back in. FINISHED is dispatched when playback stops or
 * when the clock passes the last beat.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class MusicView : View
    {
        [Inject] public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }
        [Inject] public IRhythmModel model { get; set; }
        [Inject] public IScoreModel score { get; set; }

        /// <summary>
        /// Event name dispatched when Update stops the audio, and also on each PLAYING frame once
        /// the clock has passed the last beat plus half the visible window, so listeners may
        /// receive it repeatedly.
        /// </summary>
        public static readonly string FINISHED = "FINISHED";

        public AudioSource audioSource;

        /// <summary>
        /// Sample position last read by AudioTime. It tells AudioTime whether the audio advanced
        /// since the previous frame, and it gives ChangeToResumingState the point to rewind from.
        /// It is reset to 0 on each start from STOPPED.
        /// </summary>
        private int prevTimeSamples = 0;

        /// <summary>
        /// Changed only by the Change methods that Update calls; the public methods set the playing
        /// and pausing requests instead.
        /// </summary>
        private PlayState state;
        private bool playing = false;
        private bool pausing = false;
        /// <summary>
        /// Pitch-adjusted seconds spent in PAUSING, compared against model.pauseRamp.
        /// </summary>
        private float pausingTimer = 0;
        /// <summary>
        /// Value of the model.resumeTime countdown at which UpdateResuming starts the audio; -1
        /// keeps the audio silent for the whole resume and leaves UpdateTime to start it.
        /// </summary>
        private float musicResumeTime = 0;

        /// <summary>
        /// Widths in seconds of two windows centered on the audio time: inside ±0.01 s no
        /// correction is applied, and between ±0.01 and ±0.02 s the correction ramps toward its
        /// limit.
        /// </summary>
        private float jankWindowOuter = 0.04f;
        private float jankWindowInner = 0.02f;
        private double jankMaxCorrection = 0.3;
        /// <summary>
        /// Multiplier on the next frame's step in AudioTime, kept within 1 ± jankMaxCorrection,
        /// that is 0.7 to 1.3.
        /// </summary>
        private double jankCorrection = 1;
        /// <summary>
        /// UpdateTime reports jank when the clock's advance divided by the frame step falls outside
        /// 0.4 to 1.6.
        /// </summary>
        private double jankThreshold = 0.6;
        /// <summary>
        /// The audio volume is set as engineVolumeTarget times pauseVolumeScale, so the caller's
        /// volume and the pause fade combine.
        /// </summary>
        private float engineVolumeTarget = 1;
        private float pauseVolumeScale = 1;

        // There are certain parts of a song that jank beyond belief!
        // In this case we migrate to safety mode which uses the current
        // audio time without adjustment. This means that there are events
        // that this class doesn't know about. We'll need to synthesize those
        // as acceptable hits since the user could not have participated in the song
        private bool _timeSafetyFallback = false;
        /// <summary>
        /// Once set true, nothing in this class sets it back, so the fallback lasts for the life of
        /// the view.
        /// </summary>
        private bool timeSafetyFallback
        {
            get
            {
                return _timeSafetyFallback;
            }

            set
            {
                _timeSafetyFallback = value;
                if (_timeSafetyFallback)
                {
                    Debug.LogWarning("Using time safety fallback. This could lead to a slightly janking experience, but a stable one");
                }
            }
        }

        /// <summary>
        /// Gap in seconds between the extrapolated time and the audio time beyond which AudioTime
        /// switches to the fallback.
        /// </summary>
        double timeSafetyFallbackThreshold = 0.5;

        private enum PlayState
        {
            STOPPED = 0,
            PLAYING = 1,
            PAUSING = 2,
            PAUSED = 3,
            RESUMING = 4
        }

        /// <summary>
        /// Disables playOnAwake so the clip starts only through PlayAtTime or the resume path, and
        /// resets the state machine to STOPPED.
        /// </summary>
        public void init()
        {
            if (audioSource == null)
            {
                Debug.LogError("Must provide an AudioSource refernce to " + GetType());
            }
            else
            {
                audioSource.playOnAwake = false;
            }

			state = PlayState.STOPPED;
        }

        private void Update()
        {
            // At most one transition happens per frame, and only here; requests made between
            // frames take effect on the next Update.
            switch(state)
            {
                case PlayState.STOPPED:
                {
                    if(playing)
                    {
                        ChangeFromStoppedToPlayingState();
                    }
                    break;
                }
                case PlayState.PLAYING:
                {
                    if(!playing)
                    {
                        ChangeToStoppedState();
                    }
                    else if (pausing)
                    {
                        ChangeToPausingState();
                    }
                    else
                    {
                        UpdatePlaying();
                    }
                    break;
                }
                case PlayState.PAUSING:
                {
                    if(!playing)
                    {
                        ChangeToStoppedState();
                    }
                    else
                    {
                        UpdatePausing();
                    }
                    break;
                }
                case PlayState.PAUSED:
                {
                    if(!playing)
                    {
                        ChangeToStoppedState();
                    }
                    else if(!pausing)
                    {
                        ChangeToResumingState();
                    }
                    break;
                }
                case PlayState.RESUMING:
                {
                    if(!playing)
                    {
                        ChangeToStoppedState();
                    }
                    else
                    {
                        UpdateResuming();
                    }
                    break;
                }
            }
        }

        public void Set(AudioClip clip)
        {
            audioSource.clip = clip;
        }

        public void Play()
        {
            // Only a request, because the audio starts on the next Update. A negative startTime
            // gives a lead-in, since the audio is held back until the clock passes 0.
            playing = true;
            model.time = model.startTime;
        }

        public void Stop()
        {
            // From any state except STOPPED, the next Update stops the audio and dispatches
            // FINISHED; while already STOPPED nothing happens.
            playing = false;
        }

        // volume: 0..1
        public void SetVolume(float volume)
        {
            // Clamps to 0..1, so 1.4 becomes 1, and keeps any pause fade: during a fade at scale
            // 0.5, SetVolume(0.8) gives a volume of 0.4.
            if(volume < 0)
            {
                engineVolumeTarget = 0;
            }
            else if(volume > 1)
            {
                engineVolumeTarget = 1;
            }
            else
            {
                engineVolumeTarget = volume;
            }

            audioSource.volume = engineVolumeTarget * pauseVolumeScale;
        }

        public void SetPitch(float pitch)
        {
            // Pitch also scales correctDeltaTime and the resume rewind, so the clock follows the
            // playback speed.
            audioSource.pitch = pitch;
        }

        public void SetPause(bool pause)
        {
            // Pausing while PLAYING starts the fade. Clearing the request during the fade has no
            // effect until PAUSED is reached, because PAUSING has no way back to PLAYING.
            pausing = pause;
        }

        private void ChangeFromStoppedToPlayingState()
        {
            // With a negative clock the audio is not started here; UpdateTime starts it once the
            // clock passes 0.
            if(model.time >= 0)
            {
                PlayAtTime();
            }

            state = PlayState.PLAYING;
            pauseVolumeScale = 1;
            // AudioTime compares against this value, so resetting it clears the position left from
            // a previous song.
            prevTimeSamples = 0;
        }

        private void UpdatePlaying()
        {
            UpdateTime();

			// do this last so that the time is accurate
			CalculateFinished();
        }

        private void ChangeToStoppedState()
        {
            // Also dispatches FINISHED, so an explicit Stop is reported the same way as reaching
            // the end.
            audioSource.Stop();
            state = PlayState.STOPPED;
            dispatcher.Dispatch(FINISHED);
        }

        private void ChangeToPausingState()
        {
            state = PlayState.PAUSING;
            pauseVolumeScale = 1;
            pausingTimer = 0;
        }

        private void UpdatePausing()
        {
            // The fade uses pitch-adjusted time: with pauseRamp 0.5 at pitch 2, the fade takes
            // 0.25 s of frame time.
            pausingTimer += correctDeltaTime;

            if(pausingTimer > model.pauseRamp)
            {
                ChangeToPausedState();
            }

            // Linear fade: pauseRamp 0.5 and a timer of 0.2 give a scale of 0.6. This still runs
            // on the frame that enters PAUSED.
            pauseVolumeScale = 1 - (pausingTimer / model.pauseRamp);
            audioSource.volume = engineVolumeTarget * pauseVolumeScale;
        }

        private void ChangeToPausedState()
        {
            state = PlayState.PAUSED;
            audioSource.Pause();
        }

        private void ChangeToResumingState()
        {
            state = PlayState.RESUMING;

            // Rewinds by pauseRamp seconds of song, scaled by pitch. For example, pauseRamp 0.5 at
            // pitch 1 and 44100 Hz gives 22050 samples, so a pause at sample 100000 resumes from
            // sample 77950.
            int delta = (int)(model.pauseRamp * model.pitch * audioSource.clip.frequency);
            int offset = prevTimeSamples - delta;

            // Pauses within the first pauseRamp of the song restart from sample 0.
            if(offset < 0)
            {
                offset = 0;
            }

            audioSource.timeSamples = offset;
            pauseVolumeScale = 0;
            audioSource.volume = 0;

            // If the countdown is already no longer than the ramp, the audio starts at once;
            // otherwise musicResumeTime decides when it starts.
            if(model.resumeTime <= model.pauseRamp)
            {
                audioSource.Play();
            }
            else
            {
                // At or before time 0 the audio stays silent. At pauseRamp or later it starts when
                // pauseRamp remains on the countdown, so the rewound audio reaches the pause point
                // near the end of the countdown. In between, it starts when the countdown equals
                // the clock.
                if(model.time <= 0)
                {
                    musicResumeTime = -1;
                }
                else if(model.time >= model.pauseRamp)
                {
                    musicResumeTime = model.pauseRamp;
                }
                else
                {
                    musicResumeTime = (float)model.time;
                }
            }
        }

        private void UpdateResuming()
        {
            // The countdown uses Time.deltaTime rather than correctDeltaTime, so it ignores pitch.
            // model.time does not move while resuming.
            model.resumeTime -= Time.deltaTime;

            // If time is running out, begin to play early
            if(audioSource.isPlaying == false && model.resumeTime <= musicResumeTime)
            {
                audioSource.Play();
            }

            // Resuming ends when the countdown runs out or when the rewound audio has caught up
            // with the pause point, whichever comes first.
            if(model.resumeTime <= 0 || (audioSource.isPlaying && audioSource.timeSamples >= prevTimeSamples))
            {
                ChangeFromResumingToPlayingState();
            }

            // The fade-in follows the last pauseRamp of the countdown, clamped to 0..1: with
            // pauseRamp 0.5, a countdown of 2 gives 0 and a countdown of 0.25 gives 0.5.
            double percentage = 1 - (model.resumeTime / model.pauseRamp);

            if(percentage > 1)
            {
                pauseVolumeScale = 1;
            }
            else if(percentage < 0)
            {
                pauseVolumeScale = 0;
            }
            else
            {
                pauseVolumeScale = (float)percentage;
            }

            audioSource.volume = engineVolumeTarget * pauseVolumeScale;
        }

        private void ChangeFromResumingToPlayingState()
        {
            state = PlayState.PLAYING;
            model.resumeTime = 0;
            pauseVolumeScale = 1;
            audioSource.volume = engineVolumeTarget * pauseVolumeScale;
        }

        private void UpdateTime()
        {
            // Advances model.time once per PLAYING frame, using AudioTime while the audio plays
            // and otherwise the pitch-adjusted frame step, then compares the advance with that
            // step.
            double prevTime = model.time;
            double deltaTime = correctDeltaTime;

            if (audioSource != null && audioSource.clip != null && audioSource.isPlaying == true)
            {
                model.time = AudioTime();
            }
            else
            {
				model.time += deltaTime;
            }

            double playDeltaTime = model.time - prevTime;

            // Starts the audio when it is not playing and the clock lies inside the clip. This
            // covers the end of a lead-in and audio that has stopped; past the clip's length the
            // audio stays silent.
            if (audioSource != null && audioSource.clip != null && audioSource.isPlaying == false)
            {
                // need to handle paused state
                if(model.time > 0f && (model.time < (double)audioSource.clip.samples / (double)audioSource.clip.frequency))
                {
                    PlayAtTime();
                }
            }

            // For example, a step of 0.016 with an advance of 0.03 gives a ratio near 1.9, which
            // is above 1.6, so 0.014 of jank is reported. When both values are zero the ratio is
            // NaN and nothing is reported.
            if (playDeltaTime / deltaTime > 1 + jankThreshold ||
                playDeltaTime / deltaTime < 1 - jankThreshold)
            {
                if (timeSafetyFallback == false)
                {
                    score.results.Jank(Mathf.Abs((float)(deltaTime-playDeltaTime)));
                }
            }
        }

        // Returns the current audio engine time. If for some reason the
        // correction loop is failing (often due to iOS coroutine oddities) then
        // automatically default to the existing timer. Respect the following
        // invariants:
        //
        // 1. time values are monotonically increasing
        private double AudioTime()
        {
            double result;

            // Use the system provided time or as a fallback simply increment
            int timeSamples = audioSource.timeSamples;
            // The extrapolated clock: the previous time plus one frame step, scaled by the current
            // correction.
            double overrideTime = jankCorrection * correctDeltaTime;
            double expectedTime = model.time + overrideTime;

            // Audio position in seconds; for example, 441000 samples at 44100 Hz is 10.0.
            double corrAudioTime = timeSamples / (double)audioSource.clip.frequency;

            // In fallback the raw audio time is used, subject only to the monotonic clamp below.
            if (timeSafetyFallback == true)
            {
                result = corrAudioTime;
            }
            else if (timeSamples != prevTimeSamples)
            {
                // Pick and apply a jank correction

                // Value that we'll begin to feed in the correction value to the expected time
                double jankWindowOuterBefore = corrAudioTime - jankWindowOuter / 2;
                double jankWindowOuterAfter = corrAudioTime + jankWindowOuter / 2;

                // With an audio time of 10.0, the inner window runs from 9.99 to 10.01, the outer
                // window from 9.98 to 10.02, and the fallback triggers beyond 9.5 or 10.5.
                double jankWindowInnerBefore = corrAudioTime - jankWindowInner / 2;
                double jankWindowInnerAfter = corrAudioTime + jankWindowInner / 2;

                // If we are severely jank, override the time and go back to the system given time
                double safetyFallbackAfter = corrAudioTime + timeSafetyFallbackThreshold;
                double safetyFallbackBefore = corrAudioTime - timeSafetyFallbackThreshold;

                // Check to see if we need to turn on the fallback
                if (expectedTime > safetyFallbackAfter ||
                    expectedTime < safetyFallbackBefore)
                {
                    // Raising the flag makes every later call take the raw audio time; this call
                    // still continues through the correction below.
                    timeSafetyFallback = true;

                    result = corrAudioTime;
                }

                if (expectedTime > jankWindowInnerAfter)
                {
                    // When the clock is ahead of the audio, the correction falls from 1 at the
                    // inner edge to 0.7 at the outer edge; for example, an expected time of 10.015
                    // gives 0.7 + 0.5*0.3 = 0.85. Beyond 10.02 the value would fall lower, so it
                    // is clamped to 0.7 and the clock is pulled back to 10.01.
                    jankCorrection = 1 - jankMaxCorrection + (1 - ((expectedTime - jankWindowInnerAfter) / (jankWindowOuterAfter - jankWindowInnerAfter))) * jankMaxCorrection;
                    if (expectedTime > jankWindowOuterAfter)
                    {
                        expectedTime = jankWindowInnerAfter;
                    }
                }
                else if (expectedTime < jankWindowInnerBefore)
                {
                    // When the clock is behind the audio, the correction rises from 1 toward 1.3;
                    // for example, an expected time of 9.985 gives 1 + 0.5*0.3 = 1.15. Below 9.98
                    // the clock jumps forward to 9.99.
                    jankCorrection = 1 + (jankWindowInnerBefore - expectedTime) / (jankWindowInnerBefore - jankWindowOuterBefore) * jankMaxCorrection;
                    if (expectedTime < jankWindowOuterBefore)
                    {
                        expectedTime = jankWindowInnerBefore;
                    }
                }
                else
                {
                    // We're within jank tolerances, simply feed in the correction value
                    jankCorrection = 1;
                }

                // Keeps the correction within 0.7 to 1.3, however far outside the outer window the
                // clock was.
                if (jankCorrection > 1 + jankMaxCorrection)
                {
                    jankCorrection = 1 + jankMaxCorrection;
                }
                else if(jankCorrection < 1 - jankMaxCorrection)
                {
                    jankCorrection = 1 - jankMaxCorrection;
                }

                result = expectedTime;
            }
            else
            {
                // The audio position has not moved since the last frame, so the clock is
                // extrapolated and jankCorrection is kept as it is.
                result = expectedTime;
            }

            // Updated on every call, so the next call and any later resume see this frame's
            // position.
            prevTimeSamples = timeSamples;

            // Ensure the monotonicity invariant
            if (result < model.time)
            {
                result = model.time;
            }

            return result;
        }

        private void PlayAtTime()
        {
            audioSource.Play();
            // Plays first, then seeks: a time of 2.5 at 44100 Hz seeks to sample 110250.
            audioSource.timeSamples = (int)(model.time * audioSource.clip.frequency);
        }

        private float correctDeltaTime
        {
            // Divides out Unity's time scaling and multiplies by pitch, so the step matches the
            // song seconds played; for example, 0.02 s at timeScale 1 and pitch 1.5 gives 0.03.
            get { return Time.deltaTime / Time.timeScale * audioSource.pitch; }
        }

        private void CalculateFinished()
        {
            // Assume view is centered on target, no easy way to change this right now
            if (model.time > model.lastBeatTime + model.streamVisibleWindow / 2)
            {
                // With lastBeatTime 60 and streamVisibleWindow 4, FINISHED fires once the clock
                // passes 62.
                dispatcher.Dispatch(FINISHED);
            }
        }
    }
}
