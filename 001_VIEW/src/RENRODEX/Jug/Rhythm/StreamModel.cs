using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	/// <summary>
	/// One path that words travel along, made of ordered scene points, with an optional target
	/// transform.
	/// </summary>
	public class StreamVO
	{
		public string id;

		public SplineType spline;

		public Transform[] points;
		public Transform target;

		private float length;

		/// <summary>
		/// Only even linear paths are supported; any other type logs an error and still falls back
		/// to linear, so callers always get a position.
		/// </summary>
		public Vector3 GetPosition(float t)
		{
			if(spline == SplineType.LINEAR_EVEN)
			{
				return GetLinearPositionEven(t);
			}
			else
			{
				Debug.LogError("Usupported spline type: "+ spline.ToString());
				return GetLinearPositionEven(t);
			}
		}

		/// <summary>
		/// Spreads t from 0 to 1 evenly across the segments, ignoring how long each segment really
		/// is.
		/// </summary>
		private Vector3 GetLinearPositionEven(float t)
		{
			if (points.Length == 0)
				return Vector3.zero;
			if (points.Length == 1)
				return points[0].position;

			// Example with 5 points: t = 0.6 gives scaled 2.4, so it lerps from point 2 to point 3
			// at 0.4.
			float scaled = t * (points.Length - 1);
			int s1index = Mathf.FloorToInt (scaled);
			int s2index = Mathf.CeilToInt (scaled);
			float subt = scaled - s1index;
			// At t = 1 both indices land on the last slot; stepping both back one makes it lerp
			// over the last segment with subt 0, which gives the final point.
			if (s2index == points.Length)
			{
				s2index--;
				s1index--;
			}
				

			return Vector3.Lerp (points [s1index].position, points [s2index].position, subt);
		}
	}

	public class StreamModel : IStreamModel
	{
		[Inject]
		public IRhythmModel model{ get; set; }

		private StreamVO current;
		private string _selected = "default";

		Dictionary<string, StreamVO> streams = new Dictionary<string, StreamVO>();

		public void Clear()
		{
			streams.Clear ();
		}

		/// <summary>
		/// Adds the stream to the dictionary. If one already exists with the same id, it will warn you and overwrite it.
		/// </summary>
		/// <param name="stream">Stream.</param>
		public void Add(StreamVO stream)
		{
			// An entry without an id could never be selected, so it is rejected.
			if (string.IsNullOrEmpty (stream.id))
			{
				Debug.LogError ("All streams need valid ids");
				return;
			}

			if (!streams.ContainsKey (stream.id))
			{
				streams.Add (stream.id, stream);
			}
			else
			{
				Debug.LogWarning ("Overwriting stream: " + stream.id);
				streams [stream.id] = stream;
			}

			// Re-points current when the stream being added or replaced is the selected one, so
			// current never holds a stale replaced entry.
			if (_selected == stream.id)
			{
				ChangeCurrent ();
			}
		}

		/// <summary>
		/// Sets the selected stream by id and makes the current one that stream. 
		/// </summary>
		/// <value>The selected.</value>
		public string selected
		{
			get
			{
				return _selected;
			}
			set
			{
				// Setting the same id again skips the lookup, so a stream added later under that
				// id is picked up by Add, not by this setter.
				if (_selected != value)
				{
					_selected = value;
					ChangeCurrent ();
				}
			}
		}

		void ChangeCurrent()
		{
			// An empty or unknown selection leaves no current stream, and positions and targets
			// then report nothing.
			if (string.IsNullOrEmpty (_selected))
			{
				current = null;
				return;
			}

			if (streams.ContainsKey (_selected))
			{
				current = streams [_selected];
			}
			else
			{
				current = null;
			}
		}

		public Transform GetTarget()
		{
			if (current == null)
				return null;
			return current.target;
		}

		/// <summary>
		/// Input: Crawler time equivalent to that returned by ISequenceModel result.time
		/// 
		/// Uses the current stream.
		/// 
		/// Gives you back the position of the point at that point in the stream. 
		/// </summary>
		/// <returns><c>true</c>, if position was gotten, <c>false</c> otherwise.</returns>
		/// <param name="time">Time.</param>
		/// <param name="position">Position.</param>
		public bool GetPosition(double time, out Vector3 position)
		{
			// The visible window is centred on the model's current time; times outside it have no
			// on-screen position.
			double max = model.time + model.streamVisibleWindow / 2f;
			double min = model.time - model.streamVisibleWindow / 2f;

			if (current == null || time > max || time < min)
			{
				position = Vector3.zero;
				return false;
			}
			else
			{
				// The result is inverted so that later times start at the path's beginning.
				// Example: window 4 at time 10 gives min 8, so time 11 maps to t = 1 - 3/4 = 0.25.
				float t = 1f - (float)((time - min) / model.streamVisibleWindow);
				position = current.GetPosition (t);
				return true;
			}
		}

	}
}
