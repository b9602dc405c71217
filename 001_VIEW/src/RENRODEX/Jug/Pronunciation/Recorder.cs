/*
 * Records the learner's microphone audio, streams it to a speech-verification request, and turns
 * the per-phoneme result into either a pass or one flagged word. START_RECORDING and
 * STOP_RECORDING drive an idle, recording, processing, idle cycle whose state lives in the
 * runtime.pronunciation.recording globals, together with the scores, ratings, replay clip and
 * replay window. Frames are sent to the request and also kept in a buffer, which is normalised
 * into a replay clip on stop. The request's completion or error callback then tells
 * ContentStateMachine whether the attempt was correct, incorrect or unrecognised.
 */
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.VoiceRecognition;
using VIEW.RENRODEX.Jug.Pronunciation;

namespace VIEW.RENRODEX.Jug.Pronunciation {
	using PhonemeClip = RecognizedWord;
	using PhonemeClips = List<RecognizedWord>;
	using WordClips = List<List<RecognizedWord>>;

	public sealed class Recorder {
		/// <summary>
		/// Kept in runtime.pronunciation.recording.state; only idle accepts START_RECORDING, and
		/// only recording is ended by STOP_RECORDING.
		/// </summary>
		private enum State {
			idle,
			recording,
			processing,
		};

		private CobaltRequest cobaltRequest;

		private MicrophoneStream microphoneStream = new MicrophoneStream(5000);

		/// <summary>
		/// Frames of the current attempt in arrival order; cleared when recording starts and again
		/// once the replay clip is built from it.
		/// </summary>
		private List<float[]> recordbuffer = new List<float[]>();

		/// <summary>
		/// Replay clip of the latest attempt; its length is used to reject short takes and as the
		/// fallback end of the replay window. The old clip is destroyed when a new one replaces it.
		/// </summary>
		private AudioClip previousClip;


		/// <summary>
		/// Created when the class is first used, so the constructor registers the two dispatcher
		/// listeners once.
		/// </summary>
		private static Recorder instance = new Recorder();

		public static Recorder Instance
		{
			get
			{
				return instance;
			}
		}

		private Recorder()
		{
			Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);
			Dispatcher.Instance.AddListener("START_RECORDING", OnStartRecording);
			Dispatcher.Instance.AddListener("STOP_RECORDING", OnStopRecording);
			Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
		}

		/// <summary>
		/// PronunciationStartCommand calls this at each activity start. It also restores the volume
		/// muted during recording and clears the error streak, so the first failed request of a new
		/// activity counts as unrecognised.
		/// </summary>
		public void Reset()
		{
			// Worst -1 means no word is flagged; the empty values stand in for the arrays and the
			// clip set after scoring.
			Globals.Instance.Set("runtime.pronunciation.recording.worst", -1);
			Globals.Instance.Set("runtime.pronunciation.recording.ratings", new bool[0]);
			Globals.Instance.Set("runtime.pronunciation.recording.phonemes", new string[0]);
			Globals.Instance.Set("runtime.pronunciation.recording.phonemeScores", new float[0]);
			Globals.Instance.Set("runtime.pronunciation.recording.audio", new AudioClipContainer());
			Globals.Instance.Set("runtime.pronunciation.recording.enabled", true);
			Globals.Instance.Set("runtime.pronunciation.recording.previousRequestError", false);
			AudioListener.volume = 1.0f;
		}

		private void OnStartRecording()
		{
			// A START_RECORDING during recording or processing, or while recording is disabled,
			// does nothing; within this class only Reset and the constructor set enabled back to
			// true.
			if (Globals.Instance.Get<State>("runtime.pronunciation.recording.state") == State.idle
				&& Globals.Instance.Get<bool>("runtime.pronunciation.recording.enabled"))
			{
				Globals.Instance.Set("runtime.pronunciation.recording.state", State.recording);
				// Prevent the re-recording of sounds while a recording is in progress.
				Globals.Instance.Set("runtime.pronunciation.recording.enabled", false);

				// The request is created and started before the microphone, so the first frames
				// already have a request to be sent to.
				cobaltRequest = new CobaltRequest(Data.Transcripts, Recognizer_Type.SPEECH_VERIFICATION);
				cobaltRequest.OnCompleteFull += OnRecognizeComplete;
				cobaltRequest.OnError += OnRecognizeError;
				cobaltRequest.Start();

				recordbuffer.Clear();
				microphoneStream.Start();
				microphoneStream.AddOnReadCallback(OnFramesReady);
				// Game audio is silenced while the learner speaks and restored on stop or Reset.
				AudioListener.volume = 0.0f;
			}
		}

		private void OnStopRecording()
		{
			// Restored even when no recording was in progress.
			AudioListener.volume = 1.0f;
			if (Globals.Instance.Get<State>("runtime.pronunciation.recording.state") == State.recording)
			{
				// Remaining frames are flushed and sent before End is called on the request, and
				// the replay clip must exist first because the completion callback reads
				// previousClip.length.
				FinishRecording();
				SetupPLayerReplay();
				// Null here when OnRecognizeError fired during recording; the attempt is then
				// treated as failed without waiting for a result.
				if (cobaltRequest != null)
				{
					Globals.Instance.Set("runtime.pronunciation.recording.state", State.processing);
					cobaltRequest.End();
					cobaltRequest = null;
				}
				else
				{
					Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);
					// The first failed request in a row only reports the attempt as unrecognised;
					// a second one raises RECOGNIZER_ERROR. A completed request clears the flag.
					if (Globals.Instance.Get<bool>("runtime.pronunciation.recording.previousRequestError"))
					{
						Dispatcher.Instance.Dispatch("RECOGNIZER_ERROR");
					}
					else
					{
						ContentStateMachine.Instance.Unrecognized();
					}
					Globals.Instance.Set("runtime.pronunciation.recording.previousRequestError", true);
				}
			}
		}

		/// <summary>
		/// Every error is logged and reported. The state changes only if a result was being
		/// awaited; an error during recording just drops the request, and OnStopRecording then
		/// handles the failure.
		/// </summary>
		private void OnRecognizeError(CobaltRequest cobaltRequest, string error)
		{
			Debug.LogError(error);
			PronunciationAnalytics.Instance.RecordingError(error);
			if (Globals.Instance.Get<State>("runtime.pronunciation.recording.state") == State.processing)
			{
				Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);
				if (Globals.Instance.Get<bool>("runtime.pronunciation.recording.previousRequestError"))
				{
					Dispatcher.Instance.Dispatch("RECOGNIZER_ERROR");
				}
				else
				{
					ContentStateMachine.Instance.Unrecognized();
				}
				Globals.Instance.Set("runtime.pronunciation.recording.previousRequestError", true);
			}

			this.cobaltRequest = null;
		}

		/// <summary>
		/// Maps the result's phoneme tokens onto the expected words and marks failing phonemes and
		/// words. Then it either picks one word to flag and a replay window for it and reports
		/// Incorrect, or reports Correct.
		/// </summary>
		private void OnRecognizeComplete(CobaltRequest cobaltRequest, Message message)
		{
			Globals.Instance.Set("runtime.pronunciation.recording.previousRequestError", false);

			bool badresults = false;

			// Recordings that are too short cannot be scored.
			if (previousClip.length < 0.15)
			{
				badresults = true;
			}

			Globals.Instance.Set("runtime.pronunciation.recording.state", State.idle);

			List<PhonemeResult> predictedPhonemes = null; // predictedPhonemes Data
			// If several results carry speech-verification token correctness, the last one is
			// used.
			if (message.results != null)
			{
				foreach (Result result in message.results)
				{
					if (result.cobalt_object == "speech_verification_results" && result.token_correctness != null)
					{
						predictedPhonemes = result.token_correctness;
					}
				}
			}
			if (predictedPhonemes == null)
			{
				badresults = true;
			}

			if (badresults)
			{
				// Try again
				ContentStateMachine.Instance.Unrecognized();
				return;
			}

			List<PhonemeClips> utteranceParsed = new List<PhonemeClips>();

			// Data structure containing phonemes for this word
			List<PhonemeClip> wordClipData = new List<PhonemeClip>();

			// This will be a reference held by the utteranceParsed structure.
			List<PhonemeClip> wordClipHolder;
			// Each entry of the key is split on spaces, and one empty RecognizedWord is made per
			// piece. It is put both in the flat wordClipData list and in that entry's list in
			// utteranceParsed, so both hold the same objects.
			string[] words = Cobalt.GetKey(Globals.Instance.Get<string>("runtime.pronunciation.data.text"), true);
			for (int i = 0; i < words.Length; i++)
			{
				string[] phonemes = words[i].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

				wordClipHolder = new List<PhonemeClip>();

				utteranceParsed.Add(wordClipHolder);

				foreach (string phone in phonemes)
				{
					PhonemeClip prediction = new PhonemeClip();
					wordClipData.Add(prediction);
					wordClipHolder.Add(prediction);
				}
			}

			bool anyWordSoundIssues = false;
			int currentPredictedWordPosition = 0;

			bool insidePrediction = false;

			// Tokens between <s> and </s> fill one wordClipData entry, and each </s> moves to the
			// next entry; tokens outside a pair are skipped. Example: <s> K AE T </s> <s> D AA G
			// </s> puts K, AE, T in entry 0 and D, AA, G in entry 1. Segments beyond the last
			// entry are ignored.
			for (int i = 0; i < predictedPhonemes.Count; i++)
			{
				if (currentPredictedWordPosition >= wordClipData.Count)
				{
					break;
				}
				if (predictedPhonemes[i].token == "<s>")
				{
					insidePrediction = true;
				}

				if (predictedPhonemes[i].token == "</s>")
				{
					currentPredictedWordPosition++;
					insidePrediction = false;
				}

				if ((predictedPhonemes[i].token == "<s>")
						|| (predictedPhonemes[i].token == "</s>")
						|| !insidePrediction)
				{
					continue;
				}

				PhonemeResult prediction = predictedPhonemes[i];

				PhonemeClip wordClipData2 = wordClipData[currentPredictedWordPosition];
				wordClipData2.predictedPhonemes.Add(prediction);

				float phonemeScore = predictedPhonemes[i].score;
				// Only a score of exactly 0 counts as a failure.
				bool fail = phonemeScore == 0.0f;

				// Compare in IPA so that candidates equivalent to the expected phoneme are not failures.
				if (fail && prediction.candidates != null)
				{
					// A zero-scored phoneme is cleared when any candidate has the same IPA form as
					// the token, using PhonemeConverter's first mapping with stress digits
					// removed.
					foreach (Candidate candidate in prediction.candidates)
					{
						if (PhonemeConverter.Arp2Ipa(prediction.token) == PhonemeConverter.Arp2Ipa(candidate.token))
						{
							fail = false;
						}
					}
				}
				predictedPhonemes[i].fail = fail;
			}

			// This stage is mostly workarounds for the speech decoder
			for (int i = 0; i < wordClipData.Count; i++)
			{
				PhonemeClip phonemeResults = wordClipData[i];

				if (phonemeResults.predictedPhonemes.Count > 0
					&& phonemeResults.predictedPhonemes[0].fail && phonemeResults.predictedPhonemes[0].token == "HH")
				{
					if (phonemeResults.predictedPhonemes[0].candidates == null || phonemeResults.predictedPhonemes[0].candidates.Count == 0)
					{
						if (phonemeResults.predictedPhonemes.Count > 1)
						{
							phonemeResults.predictedPhonemes[0].fail = phonemeResults.predictedPhonemes[1].fail;
						}
					}
				}
				// An entry fails if any of its phonemes failed; an entry with no phonemes passes.
				bool fail = false;
				foreach (PhonemeResult prediction in phonemeResults.predictedPhonemes)
				{
					fail |= prediction.fail;
				}
				wordClipData[i].failure = fail;
			}

			// Identify failures...
			for (int i = 0; i < wordClipData.Count; i++)
			{
				anyWordSoundIssues |= wordClipData[i].failure;
			}

			if (anyWordSoundIssues)
			{
				HashSet<string> wordsInDataHighlight = Globals.Instance.Get<HashSet<string>>("runtime.pronunciation.data.highlight");
				List<string> wordsInData = Data.Words;
				bool highlightFlaggedInPreviousWordClip = false;
				// First failure
				int worst = -1;
				float[] worstScore = null;
				string[] worstScoreText = null;
				// Marks every word that contains any failing entry.
				bool[] ratings = new bool[utteranceParsed.Count];
				// Chooses the word to flag. It starts with the first failing word, and a later
				// failing word replaces it when its highlight flag equals the current pick's and
				// it has fewer phonemes, or when it is highlighted. Example: word 0 fails with 4
				// phonemes and word 2 fails with 3, neither highlighted, so worst becomes 2.
				for (int i = 0; i < words.Length; i++)
				{
					int numphenemes = 0;
					foreach (PhonemeClip p in utteranceParsed[i])
					{
						numphenemes +=  p.predictedPhonemes.Count;
					}
					float[] wordScore = new float[numphenemes];
					string[] wordScoreText = new string[numphenemes];
					bool replace = false;
					bool highlightFlagged = false;
					int g = 0;
					foreach (PhonemeClip p in utteranceParsed[i])
					{
						for (int j = 0; j < p.predictedPhonemes.Count; j++)
						{
							wordScore[g] = p.predictedPhonemes[j].score;
							wordScoreText[g] = p.predictedPhonemes[j].token;
							g++;
						}
						if (p.failure)
						{
							highlightFlagged = wordsInDataHighlight.Contains(wordsInData[i].ToLower());
							ratings[i] = true;
							// Highlight flagged
							if (worst < 0)
							{
								// No previous problem
								replace = true;
							}
							else if (highlightFlagged == highlightFlaggedInPreviousWordClip
									 && numphenemes < worstScore.Length)
							{
								// Replace previous problem because there is a worse phone in the same word
								replace = true;
							}
							else if (highlightFlagged)
							{
								// Replace previous problem because we can say to the learner "you need to learn the highlighted word FIRST"
								replace = true;
							}
						}
					}
					if (replace)
					{
						worst = i;
						worstScore = wordScore;
						worstScoreText = wordScoreText;
						highlightFlaggedInPreviousWordClip = highlightFlagged;
					}
				}

				// Trim Clip times
				float clipTrimStart = 0.0f;
				float clipTrimStop = previousClip.length;

				// Clips of the worst word that hold no phone are skipped.
				clipTrimStart = FirstPhonemeTime(utteranceParsed[worst]);
				clipTrimStop = LastPhonemeTime(utteranceParsed[worst]);

				// The window may not start before the previous word's last phoneme ends, which
				// cuts out overlap with the preceding word.
				if (worst > 0)
				{
					float t1stop = LastPhonemeTime(utteranceParsed[worst - 1]);
					if (t1stop > clipTrimStart)
					{
						clipTrimStart = t1stop;
					}
				}
				// The next word's start becomes the stop only when the worst word's own times give
				// no positive window.
				if (worst < utteranceParsed.Count - 1)
				{
					float temp2Start = FirstPhonemeTime(utteranceParsed[worst + 1]);
					if (clipTrimStop <= clipTrimStart)
					{
						clipTrimStop = temp2Start;
					}
				}
				// Last fallback is to play to the end of the clip. Example: start 1.2 s and stop
				// 0.9 s with no later word give a stop equal to the clip length.
				if (clipTrimStop <= clipTrimStart)
				{
					clipTrimStop = previousClip.length;
				}

				// Stored before ContentStateMachine.Incorrect is called, so they already hold this
				// attempt's values when it runs.
				Globals.Instance.Set("runtime.pronunciation.recording.worst", worst);
				Globals.Instance.Set("runtime.pronunciation.recording.ratings", ratings);
				Globals.Instance.Set("runtime.pronunciation.recording.phonemes", worstScoreText);
				Globals.Instance.Set("runtime.pronunciation.recording.phonemeScores", worstScore);

				Globals.Instance.Set("runtime.pronunciation.recording.replayStart", clipTrimStart);
				Globals.Instance.Set("runtime.pronunciation.recording.replayStop", clipTrimStop);
				ContentStateMachine.Instance.Incorrect();
			}
			else
			{
				Globals.Instance.Set("runtime.pronunciation.recording.worst", -1);
				// A correct attempt rates every word false and flags none.
				Globals.Instance.Set("runtime.pronunciation.recording.ratings", new bool[utteranceParsed.Count]);

				// These arrays are the previous attempt's; after Reset they are empty.
				float[] scores = Globals.Instance.Get<float[]>("runtime.pronunciation.recording.phonemeScores");
				string[] phonemes = Globals.Instance.Get<string[]>("runtime.pronunciation.recording.phonemes");
				// The stored arrays are overwritten in place with 1.0 and then stored back at the
				// same length.
				for (int i = 0; i < scores.Length; i++)
				{
					scores[i] = 1.0f;
				}
				Globals.Instance.Set("runtime.pronunciation.recording.phonemes", phonemes);
				Globals.Instance.Set("runtime.pronunciation.recording.phonemeScores", scores);

				ContentStateMachine.Instance.Correct();
			}
		}

		// Start time of the first phoneme of the word, in seconds.
		private float FirstPhonemeTime(List<RecognizedWord> word)
		{
			// time_start is in milliseconds. Entries with no phonemes are skipped, and a word with
			// none returns the clip length, which pushes the window towards the fallback.
			foreach (RecognizedWord clip in word)
			{
				if (clip.predictedPhonemes.Count > 0)
				{
					return clip.predictedPhonemes[0].time_start / 1000f;
				}
			}
			return previousClip.length;
		}

		// End time of the last phoneme of the word, in seconds.
		private float LastPhonemeTime(List<RecognizedWord> word)
		{
			// Searches from the end; a word with no phonemes gives 0, which never moves the start
			// later.
			for (int i = word.Count - 1; i >= 0; i--)
			{
				if (word[i].predictedPhonemes.Count > 0)
				{
					return word[i].predictedPhonemes[word[i].predictedPhonemes.Count - 1].time_end / 1000f;
				}
			}
			return 0.0f;
		}

		private void OnFramesReady(List<float[]> frames)
		{
			foreach (float[] frame in frames)
			{
				AddFrame(frame);
			}
		}

		private void FinishRecording()
		{
			// Frames still held by the stream are handled like callback frames before the callback
			// is removed, so the end of the take reaches both the request and the buffer.
			OnFramesReady(microphoneStream.GetChunks(true));
			microphoneStream.RemoveOnReadCallback(OnFramesReady);
		}

		private void PrintAudioInfo()
		{
			// Logs the chunk count, total sample count, mean chunk size, mean sample value, and
			// whether any sample is non-zero.
			int totalSamples = 0;
			bool nonSilence = false;
			float average = 0.0f;
			for (int j = 0; j < recordbuffer.Count; j++)
			{
				totalSamples += recordbuffer[j].Length;
				for (int i = 0; i < recordbuffer[j].Length; i++)
				{
					if (recordbuffer[j][i] != 0.0f)
					{
						nonSilence = true;
					}
					average += recordbuffer[j][i];
				}
			}
			average /= totalSamples;
			string loudness = nonSilence ? " non-zero value detected " : " digital silence ";
			Debug.Log("Chunks: " + recordbuffer.Count + " Total Values: " + totalSamples + " Chunk Size: " + (totalSamples / recordbuffer.Count) + " Average Value: " + average + loudness);
		}

		private void AddFrame(float[] frame)
		{
			// Frames are sent only while a request exists, but they are always kept for replay.
			if (cobaltRequest != null)
			{
				cobaltRequest.SendData(frame);
			}
			recordbuffer.Add(frame);
		}

		// Called after Player has stopped recording. Prepare audio to be played back later.
		private void SetupPLayerReplay()
		{
			// The clip length is the sum of all chunk lengths, in one channel at
			// MicrophoneDataScript.RECORDING_FREQ.
			int totalSamples = 0;

			foreach (float[] chunk in recordbuffer)
			{
				totalSamples += chunk.Length;
			}

			// If the buffer is empty, still create a non-zero length audioclip
			// holding a single "silence" value to avoid special cases for
			// null audioclips.
			if (totalSamples <= 0)
			{
				totalSamples = 1;
			}

			AudioClip clip = AudioClip.Create("playerReplay", totalSamples, 1, MicrophoneDataScript.RECORDING_FREQ, false);

			// Normalize the recorded volume.
			BoostVolume();

			// BoostVolume has already scaled the buffer in place, so the chunks copied back to
			// back here are the boosted samples.
			int position = 0;
			for (int i = 0; i < recordbuffer.Count; i++)
			{
				clip.SetData(recordbuffer[i], position);
				position += recordbuffer[i].Length;
			}
			AudioClipContainer container = new AudioClipContainer();
			container.clip = clip;

			// The global gets a new container before the old clip is destroyed.
			Globals.Instance.Set("runtime.pronunciation.recording.audio", container);
			if (previousClip != null)
			{
				Object.Destroy(previousClip);
			}
			previousClip = clip;
			recordbuffer.Clear();
		}

		private void BoostVolume()
		{
			// Scales every sample so the loudest reaches 1.0, with the gain capped at 4. Example:
			// a peak of 0.1 would need a gain of 10, which is capped to 4, giving a peak of 0.4; a
			// peak of 0.5 gets a gain of 2. A silent buffer is left unchanged.
			float max = 0.0f;
			foreach (float[] chunk in recordbuffer)
			{
				for (int i = 0; i < chunk.Length; i++)
				{
					if (Mathf.Abs(chunk[i]) > max)
					{
						max = Mathf.Abs(chunk[i]);
					}
				}
			}
			if (max == 0.0f)
			{
				return;
			}
			float multipler = 1.0f / max;
			if (multipler > 4.0f)
			{
				multipler = 4.0f;
			}

			foreach( float[] chunk in recordbuffer)
			{
				for (int i = 0; i < chunk.Length; i++)
				{
					chunk[i] *= multipler;
				}
			}
		}
	}
}
