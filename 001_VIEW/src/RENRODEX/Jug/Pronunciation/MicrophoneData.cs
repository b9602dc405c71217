using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace VIEW.RENRODEX.Jug.Pronunciation
{
		/// Singleton providing access to voice from microphone 
		/// as a sequence of float values.
		///
		/// This is now used as a way to access the microphone's circular buffer
		/// from a given function. You're expected to keep track of when the last time
		/// you read the buffer was.
		///
		/// Also allows for client to be called via callback on every frame update.

	public sealed class MicrophoneData {

		/// <summary>
		/// Built on first use of the class; the constructor creates a GameObject, so this must
		/// first happen on Unity's main thread.
		/// </summary>
		private static MicrophoneData instance = new MicrophoneData();
		private MicrophoneDataScript dataScript;
	
	
		private MicrophoneData()
		{
			GameObject gameObject = new GameObject ("MicrophoneData");
			// Kept across scene loads so the microphone clip and its read position stay valid.
			GameObject.DontDestroyOnLoad(gameObject);
			this.dataScript = gameObject.AddComponent<MicrophoneDataScript>();
		}

		public static MicrophoneData Instance {
			get	{ return instance; }
		}

		public void Reset() {}

		/// Marshalling methods calling down to dataScript. Since the recording clip
		/// is a part of that, we don't let it be accessed from outside the class.

		/// Get raw position from circular buffer
		public int RecordingPosition {
			get { return this.dataScript.RecordingPosition; }
		}

		/// Is the microphone returning appearantly valid data?
		public bool MicActive {
			get { return this.dataScript.MicActive; }
		}
	
		/// Takes care of the dirty work of switching from "I'm at this physical memory location"
		/// to "I'm at this long linear sequence of frames." Checks for buffer wrap for you.
		///
		/// Returns a list of frames aligned on 'frameSize' sample boundaries. Presumes that the 
		/// buffer will be updated with more values over time by another thread (that of Unity). 
		public List<float[]> GetChunks(ref int recordingPosition, int frameSize, bool includeLastOddChunk) {
			return this.dataScript.GetChunks(ref recordingPosition,frameSize, includeLastOddChunk);
		}

		/// Adds a listener which will be updated periodically with more microphone
		//	data from mic. Data will eventually stop flowing if mic is never used.
		public void AddOnRead(MicrophoneDataScript.OnRead callback)
		{
			this.dataScript.onRead += callback;
		}

		public void RemoveOnRead(MicrophoneDataScript.OnRead callback)
		{
			this.dataScript.onRead -= callback;
		}

		// Position in the microphone's circular buffer the given number of seconds in the past. 
		public int PastRecordingPosition(float seconds)
		{
			// The buffer holds RECORDING_LENGTH seconds at RECORDING_FREQ. 0.1 s before position 500
			// gives 500 - 1600 + 16000 = 14900.
			int pos = Mathf.RoundToInt(RecordingPosition - (seconds * MicrophoneDataScript.RECORDING_FREQ));
			
			if (pos < 0)
			{
				pos += MicrophoneDataScript.RECORDING_FREQ * MicrophoneDataScript.RECORDING_LENGTH;
			}
			return pos;
		}
	
	

	}
}
