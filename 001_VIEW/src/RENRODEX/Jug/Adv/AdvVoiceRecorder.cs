/*
 * Records microphone audio for adventure voice answers and turns the recognizer's reply into
 * dispatcher events. A single instance listens for ADV_START_RECORDING and ADV_STOP_RECORDING.
 * Starting builds a CobaltRequest from the transcripts of the current options and streams
 * microphone frames into it through OnFramesReady and AddFrame. Stopping flushes the last frames
 * and ends the request, which later calls back OnRecognizeComplete or OnRecognizeError. Progress
 * is kept in Globals: runtime.pronunciation.recording.state moves from idle to recording to
 * processing and back to idle, and runtime.pronunciation.recording.enabled must be true to start
 * and is restored by Reset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.VoiceRecognition;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Pronunciation;

namespace VIEW.RENRODEX.Jug.Adv
{
    public sealed class AdvVoiceRecorder
    {
        /// <summary>
        /// Phases stored in Globals: OnStartRecording acts only in idle and OnStopRecording only in
        /// recording, while OnRecognizeError notifies listeners only in processing.
        /// </summary>
        private enum State
        {
            idle, 
            recording, 
            processing
        }


        /// <summary>
        /// Values written to runtime.adv.error: Reset picks enabled or disabled from
        /// runtime.adv.disableSpeakup, and failed recognitions set error.
        /// </summary>
        public enum ButtonVisibility
        {
            enabled, 
            error, 
            disabled
        }

        /// <summary>
        /// Built by the static initializer, so the constructor's listeners are registered once,
        /// when the class is first used.
        /// </summary>
        static private AdvVoiceRecorder instance = new AdvVoiceRecorder();

        /// <summary>
        /// Request for the recording in progress; it is cleared when ended or when it reports an
        /// error, and AddFrame skips sending while it is null.
        /// </summary>
        CobaltRequest cobaltRequest;
        /// <summary>
        /// Samples received since the last accepted start, summed from frame lengths; ProcessResult
        /// compares it with 2400 to reject short clips outside scramble mode.
        /// </summary>
        int clipLength;
        /// <summary>
        /// One stream is reused for every recording; its read callback is added on start and
        /// removed on stop.
        /// </summary>
        readonly MicrophoneStream microphoneStream = new MicrophoneStream(5000);

        /// <summary>
        /// Starts idle and enabled, so the first ADV_START_RECORDING is accepted without a prior
        /// Reset; OnApplicationResume also runs Reset.
        /// </summary>
        private AdvVoiceRecorder()
        {
            Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);
            Dispatcher.Instance.AddListener("ADV_START_RECORDING", OnStartRecording);
            Dispatcher.Instance.AddListener("ADV_STOP_RECORDING", OnStopRecording);
            Dispatcher.Instance.AddListener("OnApplicationResume", Reset);
            Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
        }



        public static AdvVoiceRecorder Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Length of the current or last clip in samples, set back to zero on each accepted start.
        /// </summary>
        public int ClipSamples
        {
            get { return clipLength; }
        }

        /// <summary>
        /// Sets the button state from runtime.adv.disableSpeakup and re-enables recording. Within
        /// this class only this method and the constructor set enabled back to true, so no new
        /// recording starts until Reset runs. The recording state is left as it is.
        /// </summary>
        public void Reset()
        {
            if (Globals.Instance.Get<bool>("runtime.adv.disableSpeakup"))
            {
                Globals.Instance.Set("runtime.adv.error", ButtonVisibility.disabled);
            }
            else
            {
                Globals.Instance.Set("runtime.adv.error", ButtonVisibility.enabled);
            }


            Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
        }

        private void OnStartRecording()
        {
            // Ignored unless idle and enabled, so repeated start events while a clip is recording
            // or processing do nothing.
            if (Globals.Instance.Get<State>("runtime.pronunciation.recording.state") == State.idle
                && Globals.Instance.Get<bool>("runtime.pronunciation.recording.enabled"))
            {
                Globals.Instance.Set("runtime.pronunciation.recording.state", State.recording);
                // Cleared here so a second start is refused until Reset.
                Globals.Instance.Set("runtime.pronunciation.recording.enabled", false);
                clipLength = 0;

                List<string> options = Globals.Instance.Get<List<string>>("runtime.adv.options");

                // In scrambleAssessment the option list is replaced by the single sentence in
                // runtime.adv.scrambleCorrect.
                if (Globals.Instance.Get<string>("runtime.adv.mode") == "scrambleAssessment")
                {
                    options = new List<string> { Globals.Instance.Get<string>("runtime.adv.scrambleCorrect") };
                }

                // Each candidate goes through Cobalt.GetTranscript with true, the same call
                // ProcessResult and MatchWordsToTokens use, so returned transcripts can be
                // compared with these strings.
                var entries = new List<string>();
                foreach (var option in options)
                {
                    entries.Add(Cobalt.GetTranscript(option, true));
                }

                // Constrained recognition against the candidates is the default; scramble mode
                // switches to LIMITED_VOCAB, whose results ProcessResult reads from the n-best
                // hypotheses.
                Recognizer_Type type = Recognizer_Type.CONSTRAINED;

                if (Globals.Instance.Get<string>("runtime.adv.mode") == "scramble")
                {
                    type = Recognizer_Type.LIMITED_VOCAB;
                }

                // The handlers are attached before Start, and the request exists before the
                // microphone starts, so the first frames reaching AddFrame already have a request
                // to go to.
                cobaltRequest = new CobaltRequest( entries, type );
                cobaltRequest.OnCompleteFull += OnRecognizeComplete;
                cobaltRequest.OnError += OnRecognizeError;
                cobaltRequest.Start();

                microphoneStream.Start();
                microphoneStream.AddOnReadCallback(OnFramesReady);
                LogAnalyticsStart();
            }
        }

        private void OnStopRecording()
        {
            // Only a stop during recording counts. FinishRecording runs first so the remaining
            // frames are counted in clipLength and sent before End.
            if (Globals.Instance.Get<State>("runtime.pronunciation.recording.state") == State.recording)
            {
                FinishRecording();
                // A null request here means OnRecognizeError cleared it during recording; the
                // state was not processing then, so the error is reported now.
                if (cobaltRequest != null)
                {
                    // Processing waits for the request's completion or error callback; the field
                    // is cleared so AddFrame sends nothing more to it.
                    Globals.Instance.Set("runtime.pronunciation.recording.state", State.processing);
                    cobaltRequest.End();
                    cobaltRequest = null;
                }
                else
                {
                    Dispatcher.Instance.Dispatch("ADV_RECOGNIZER_ERROR");
                    Globals.Instance.Set("runtime.adv.error", ButtonVisibility.error);
                    Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);

                }
            }
        }

        private void OnRecognizeError(CobaltRequest cobaltRequest, string error)
        {
            UnityEngine.Debug.LogError(error);
            // Listeners and the error button are updated here only after a stop; an error during
            // recording is reported by the next stop through the null request.
            if (Globals.Instance.Get<State>("runtime.pronunciation.recording.state") == State.processing)
            {
                Dispatcher.Instance.Dispatch("ADV_RECOGNIZER_ERROR");
                Globals.Instance.Set("runtime.adv.error", ButtonVisibility.error);
                Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);
            }

            // The parameter hides the field, so this. is needed to clear the field itself.
            this.cobaltRequest = null;

            LogAnalyticsError();
        }

        private void OnRecognizeComplete(CobaltRequest cobaltRequest, Message message)
        {
            // runtime.adv.inVoiceResponse is true only while ProcessResult runs, which includes
            // the events it dispatches.
            Globals.Instance.Set("runtime.adv.inVoiceResponse", true);
            ProcessResult(cobaltRequest, message);
            Globals.Instance.Set("runtime.adv.inVoiceResponse", false);
        }

        /// <summary>
        /// Tracks one option while MatchWordsToTokens walks the tokens: keys are the option's
        /// transcript words, wordsMatched counts consecutive hits, stillIn says it can still match,
        /// and match with matchEndIndex marks a finished match.
        /// </summary>
        class ScrambleCorrelator
        {
            public string[] keys;
            public string text;

            public int matchStartIndex;
            public int wordsMatched;
            public bool stillIn;
            public bool match;
            public int matchEndIndex;


            /// <summary>
            /// stillIn is cleared when wordsMatched reaches keys.Length, so callers that check
            /// stillIn never read past the last key.
            /// </summary>
            public string GetCurrentKey()
            {
                return keys[wordsMatched];
            }

            /// <summary>
            /// Records where a run starts and, on the last key, closes the match at this index.
            /// Example: keys go and home matched at tokens 3 and 4 give start 3 and end 4.
            /// </summary>
            public void Matched(int index)
            {
                if (wordsMatched == 0)
                {
                    matchStartIndex = index;
                }
                wordsMatched++;

                if (wordsMatched == keys.Length)
                {
                    stillIn = false;
                    match = true;
                    matchEndIndex = index;
                }
            }

            /// <summary>
            /// Begins a new attempt; the indexes are kept and overwritten by the next run.
            /// </summary>
            public void Reset()
            {
                stillIn = true;
                match = false;
                wordsMatched = 0;
            }
        }

        private void ProcessResult(CobaltRequest cobaltRequest, Message message)
        {
            // The state returns to idle first, on every path through this method.
            Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);

            var recogShortest = Mathf.RoundToInt(2400f);

            // Clips under 2400 samples are rejected except in scramble mode, which always goes on
            // to read the results.
            if (clipLength < recogShortest && Globals.Instance.Get<string>("runtime.adv.mode") != "scramble")
            {
                Dispatcher.Instance.Dispatch("ADV_VOICE_TOO_SHORT");
                LogAnalyticsShortPress();
            }
            else
            {
                if (message != null && message.results != null)
                {
                    // Results are read in order, and the first one that produces a result event
                    // ends the method; if none does, the fallback at the end runs.
                    foreach (var result in message.results)
                    {
                        if (result.cobalt_object == "constrained_results")
                        {
                            // Constrained results scoring under 100 are skipped.
                            if (result.score < 100)
                            {
                                continue;
                            }

                            // Outside scrambleAssessment the transcript must equal the transcript
                            // of one option, and that option's original text is sent with
                            // ADV_VOICE_RESULT.
                            if (Globals.Instance.Get<string>("runtime.adv.mode") != "scrambleAssessment")
                            {
                                List<string> options = Globals.Instance.Get<List<string>>("runtime.adv.options");
                                foreach (string option in options)
                                {
                                    string current = Cobalt.GetTranscript(option, true);
                                    if (current == result.transcript)
                                    {
                                        Dispatcher.Instance.Dispatch("ADV_VOICE_RESULT", option);
                                        return;
                                    }
                                }
                            }
                            else if (result.score > 500)
                            {
                                // In scrambleAssessment a score above 500 is required; the
                                // transcript is split on spaces and mapped back to options. A
                                // score from 100 to 500 falls through to the next result.
                                var words = result.transcript.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                var wordList = new List<string>(words);

                                Dispatcher.Instance.Dispatch("ADV_SCRAMBLE_RESULT", MatchWordsToTokens(wordList));
                                return;
                            }
                        }

                        // Scramble mode reads limited-vocabulary results: the hypothesis values of
                        // every n-best entry are joined into one token list in n-best order.
                        if (result.cobalt_object == "limited_vocab_results" &&
                            Globals.Instance.Get<string>("runtime.adv.mode") == "scramble")
                        {
                            if (result.stt_results != null)
                            {
                                if (result.stt_results.nbest != null)
                                {
                                    List<string> allHypotheses = new List<string>();

                                    foreach (NbestEntry nbestEntry in result.stt_results.nbest)
                                    {
                                        if (nbestEntry.hypothesis != null)
                                        {
                                            foreach (Hypothesis hypothesisEntry in nbestEntry.hypothesis)
                                            {
                                                allHypotheses.Add(hypothesisEntry.value);
                                            }
                                        }
                                    }

                                    Dispatcher.Instance.Dispatch("ADV_SCRAMBLE_RESULT", MatchWordsToTokens(allHypotheses));
                                    return;
                                }
                            }
                        }
                    }
                }

                // Fallback when no result produced an event: scramble gets an empty list, and
                // every other mode, scrambleAssessment included, gets ADV_VOICE_UNRECOGNIZED.
                if (Globals.Instance.Get<string>("runtime.adv.mode") == "scramble")
                {
                    Dispatcher.Instance.Dispatch("ADV_SCRAMBLE_RESULT", new List<string>());
                }
                else
                {
                    Dispatcher.Instance.Dispatch("ADV_VOICE_UNRECOGNIZED");
                }
            }
        }

        /// <summary>
        /// Turns tokens into the option texts spoken in them, in order. All correlators advance
        /// together per token; when a token extends none or the list ends, the longest completed
        /// option wins, ties going to the earlier option. Example: options go home and go, tokens
        /// go, home, now. At go both advance and go completes; at home, go home completes; at now
        /// nothing advances, so go home is output, i jumps to 1, and now is tried again alone and
        /// matches nothing.
        /// </summary>
        private List<string> MatchWordsToTokens(List<string> tokens)
        {
            var options = Globals.Instance.Get<List<string>>("runtime.adv.options");

            var correlators = new List<ScrambleCorrelator>();

            foreach (string option in options)
            {
                string current = Cobalt.GetTranscript(option, true);

                var sc = new ScrambleCorrelator();
                correlators.Add(sc);

                sc.keys = current.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                sc.text = option;
                sc.Reset();
            }

            var output = new List<string>();

            for (int i = 0; i < tokens.Count; ++i)
            {
                string token = tokens[i];
                bool matchedOne = false;


                foreach (var correlator in correlators)
                {
                    if (correlator.stillIn)
                    {
                        // Cobalt.Compare decides whether the token fits the next word; one miss
                        // drops the correlator until the next reset.
                        if (Cobalt.Compare(token, correlator.GetCurrentKey()))
                        {
                            matchedOne = true;
                            correlator.Matched(i);
                        }
                        else
                        {
                            correlator.stillIn = false;
                        }
                    }
                }

                // Resolution happens when the run breaks or at the last token; a partial match
                // still open at the end adds nothing.
                if (!matchedOne || i == tokens.Count-1)
                {
                    ScrambleCorrelator longest = null;
                    foreach (var correlator in correlators)
                    {
                        if (correlator.match)
                        {
                            if (longest == null)
                            {
                                longest = correlator;
                            }
                            else
                            {
                                if (correlator.keys.Length > longest.keys.Length)
                                {
                                    longest = correlator;
                                }
                            }
                        }
                    }

                    if (longest != null)
                    {
                        output.Add(longest.text);
                        // Jumps to the end of the chosen match, and the loop's ++i moves on to the
                        // next token. When no option matched, a token that broke a partial match is
                        // tried again from a fresh start; otherwise it is skipped.
                        i = longest.matchEndIndex;
                    }
                    else if (!matchedOne && correlators.Exists(c => c.wordsMatched > 0))
                    {
                        --i;
                    }

                    // Every correlator restarts after resolution, so matching begins again from
                    // each option's first word.
                    foreach (var correlator in correlators)
                    {
                        correlator.Reset();
                    }

                }
            }




            return output;
        }

        /// <summary>
        /// Called by the microphone stream with batches of frames, and by FinishRecording for the
        /// final flush.
        /// </summary>
        private void OnFramesReady(List<float[]> frames)
        {
            foreach (var frame in frames)
                AddFrame(frame);
        }
        
        /// <summary>
        /// The chunks returned by GetChunks(true) go through the same path before the callback is
        /// removed.
        /// </summary>
        private void FinishRecording()
        {
            OnFramesReady(microphoneStream.GetChunks(true));
            microphoneStream.RemoveOnReadCallback(OnFramesReady);
        }

        private void AddFrame(float[] frame)
        {        
            // Samples are counted even without a request, so the short-clip check in ProcessResult
            // still sees the full length.
            clipLength += frame.Length;

            if (cobaltRequest != null)
            {
                cobaltRequest.SendData(frame);
            }
        }

        /// <summary>
        /// The analytics wrappers forward to AdvVoiceAnalytics.Instance.
        /// </summary>
        private void LogAnalyticsStart()
        {
            AdvVoiceAnalytics.Instance.RecordingStart();
        }

        private void LogAnalyticsError()
        {
            AdvVoiceAnalytics.Instance.RecordingError();
        }

        private void LogAnalyticsShortPress()
        {
        }
    }
}
