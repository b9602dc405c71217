using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;


namespace VIEW.RENRODEX.Jug.Pronunciation
{
	/// Covers asynchronous microphone input which continuously writes to a circular buffer. 
	/// Calling 'GetChunks' will return the frames available since the given 
	/// recordingPosition and update that position. All frames are assumed to be 'fixed' length
	/// in order to make this circular buffer trick work.
	///
	/// Registered 'onRead' callbacks are invoked on every update frame.

	public class MicrophoneDataScript : MonoBehaviour {

		/// <summary>
		/// One second at 16000 Hz gives a circular buffer of 16000 samples.
		/// </summary>
		public const int RECORDING_LENGTH = 1; // seconds
		public const int RECORDING_FREQ = 16000; // Hz
	
		public delegate void OnRead();
		public OnRead onRead;

		private void Awake() {
			// Begin recording from Mic asynchronously
			mainRecordingClip = Microphone.Start(recordingDevice, true, RECORDING_LENGTH, RECORDING_FREQ);
			iPhoneSpeaker.ForceToSpeaker();
		}

		private void Update() {
			// Checked only until the first non-zero sample arrives; after that MicActive stays
			// true.
			if (suspiciouslySilent) 
				CheckForSilence();

			if( onRead != null )
				try
				{
					onRead();
				}
			    catch (System.Exception ex) 
				{ 
					UnityEngine.Debug.LogException(ex); 
			    } 
		}

		/// What's the most recent recording position in the circular buffer used by the Microphone?
		/// Call this function retrieve it before calling 'GetChunks'.
		public int RecordingPosition {
			get { return Microphone.GetPosition(this.recordingDevice); }
		}
	
		/// Whether mic is streaming in an appearantly non-silent sequence of values
		public bool MicActive {
			get { return (! this.suspiciouslySilent); }
		}


		/// Takes care of the dirty work of switching from "I'm at this physical memory location"
		/// to "I'm at this long linear sequence of frames." Checks for buffer wrap for you.
		///
		/// Returns a list of frames aligned on 'frameSize' sample boundaries. Presumes that the 
		/// buffer will be updated with more values over time by another thread (that of Unity). 
		public List<float[]> GetChunks(ref int recordingPosition, int frameSize, bool includeLastOddChunk) {
			var result = new List<float[]>();

			int micArraySize = mainRecordingClip.samples;
			// Check how many samples we're waiting for or if we somehow went backwards in time
			int toProcess = Microphone.GetPosition(this.recordingDevice) - recordingPosition;
			// Equal positions count as no new data, so one full buffer wrap between calls would be
			// missed.
			if (toProcess == 0) return result;
		
			int samplesWaiting; 
			if (toProcess < 0) {  // detect wrap in circular buffer and "advance our count"
				// Position wrapped, e.g. mic at 200, reader at 15800: 16000 + (200 - 15800) = 400
				// samples.
				samplesWaiting = micArraySize + toProcess;
			} else {
				samplesWaiting = toProcess;
			}
		
			// Strictly greater, so a remainder exactly equal to frameSize stays for the next call
			// unless includeLastOddChunk is set.
			while (samplesWaiting > frameSize) {
				// Advance mainRecordingClip frame count by one frame
				result.Add (GetFrame(recordingPosition, frameSize));
				samplesWaiting -= frameSize;
				recordingPosition += frameSize;
				recordingPosition = recordingPosition % micArraySize; 
			}

			// Process any odd sized data not making a full chunk?
			// Only done when asked for, to allow continuity in processing of mic
			// data across API calls.
			if ((samplesWaiting > 0) && includeLastOddChunk) {
				result.Add(GetFrame(recordingPosition, samplesWaiting)); 
				recordingPosition += samplesWaiting;
				recordingPosition = recordingPosition % micArraySize; 	
			}

			GetFrame(11000, 5000);
		
			return result;
		}

		/// Private methods
	
		/// Copy data from circular buffer to frame and return that frame. Checks for and takes 
		/// care of buffer "wrapping" for you.
		private float[] GetFrame(int baseAddress, int size) {
			if (size <= 0) {
				return new float[]{};
			}
			var frame = new float[size];

			if (baseAddress + size <= mainRecordingClip.samples) {
				// No wrap hijinks today
				mainRecordingClip.GetData(frame, baseAddress);
			} else {
				// Wrap
				var overflow = new float [(baseAddress + size) - this.mainRecordingClip.samples];
				var preOverflow = new float [mainRecordingClip.samples - baseAddress];
				mainRecordingClip.GetData (overflow, 0);
				mainRecordingClip.GetData (preOverflow, baseAddress);
				System.Array.Copy (preOverflow, 0, frame, 0, preOverflow.Length);
				System.Array.Copy (overflow, 0, frame, preOverflow.Length, overflow.Length);
			}
			return frame;
		}
	
	
		/// Keep track of whether the microphone is receiving appearantly non
		/// silent input data. This can help catch microphone failures 
		/// where we are bound to receive garbage data for this app.
		private void CheckForSilence() {
			if (this.mainRecordingClip == null) {
				Debug.LogWarning("mainRecordingClip was null when checking for silence");
				return;
			}
		
			var max = this.mainRecordingClip.samples;
			var readTo = this.RecordingPosition;
		
			var it = new float[1];
			// Scans sample by sample from the last checked position to the write position,
			// wrapping at the buffer end.
			while (this.silentCheckPosition != readTo) {
				this.mainRecordingClip.GetData(it, this.silentCheckPosition);
				if (it[0] != 0) {
					this.suspiciouslySilent = false;
					break;
				}
				this.silentCheckPosition = (this.silentCheckPosition + 1) % max;
			}
		}
	

		/// State for internal mic-reading heuristics
		private string recordingDevice = "Built-in Microphone";
		private int silentCheckPosition = 0;
		private bool suspiciouslySilent = true;
		private AudioClip mainRecordingClip;	
	
	}
}
