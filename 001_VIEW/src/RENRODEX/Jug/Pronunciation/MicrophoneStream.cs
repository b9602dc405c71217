/*
 * Keeps its own read position over the shared microphone buffer. Start places that position 0.1 s
 * behind the live position, and GetChunks advances it by whole chunks of chunkSize samples. After
 * AddOnReadCallback, listeners receive the new chunks every frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class MicrophoneStream
	{
		private int recordingPosition;
		private int chunkSize;
		private OnRead onRead;

		public MicrophoneStream(int _chunkSize)
		{
			chunkSize = _chunkSize;
		}

		public void Start()
		{
			recordingPosition = MicrophoneData.Instance.PastRecordingPosition(0.1f);
		}
    
		//We could do file conversion here if we wanted to by making this return byte[]
		public List<float[]> GetChunks(bool includeLastOddChunk = false)
		{
			List<float[]> frames = MicrophoneData.Instance.GetChunks(ref recordingPosition, chunkSize, includeLastOddChunk);
			return frames;
		}

		//Callback
		private void OnDataReady()
		{
			List<float[]> frames = GetChunks(false);
			onRead(frames);
		}
		
		

		public delegate void OnRead(List<float[]> frames);

		public void AddOnReadCallback(OnRead callback)
		{
			if (onRead == null)
			{
				// Hooks into the shared microphone only for the first listener. The new delegate
				// compares equal to the registered one (same target and method), so RemoveOnRead
				// can unhook it once the last listener leaves.
				MicrophoneData.Instance.AddOnRead(new MicrophoneDataScript.OnRead(this.OnDataReady));
			}
			onRead += callback;
		}

		public void RemoveOnReadCallback(OnRead callback)
		{
			onRead -= callback;
			if (onRead == null)
			{
				MicrophoneData.Instance.RemoveOnRead(new MicrophoneDataScript.OnRead(this.OnDataReady));
			}
		}
	}
}
