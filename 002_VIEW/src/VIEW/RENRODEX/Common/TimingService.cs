/*
 * Named stopwatch based on wall-clock DateTime.Now. Start stores a begin time per name, and Stop
 * turns it into a Record and frees the name for reuse. Every start and stop instant is also
 * appended to timepoints. Records can be read back by name, printed as text, or written as a VCD
 * waveform in which each name is a one-bit wire that is x while running and z otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class TimingService : ITimingService
	{

		struct Record {
			public string name;
			public DateTime start;
			public DateTime stop;

			/** elapsed time recorded in seconds */
			public double Elapsed() {
				return (stop - start).TotalSeconds;
			}
		}

		/// <summary>
		/// Running timers; a name can be started again only after Stop removes it from here.
		/// </summary>
		private Dictionary<string, DateTime> timings;
		private List<Record> records;
		/// <summary>
		/// Start and stop instants in call order, used as the VCD time steps.
		/// </summary>
		private List<DateTime> timepoints;

		public TimingService ()
		{
			timings = new Dictionary<string, DateTime> ();
			records = new List<Record> ();
			timepoints = new List<DateTime> ();

		}

		public void Start(string name) {
			
			if (!timings.ContainsKey(name)) {
				DateTime time = DateTime.Now;
				timings.Add (name, time);
				timepoints.Add (time);
			} else {
				Debug.LogWarning ("Cannot start timing event " + name + ". It has already been started." );
			}
		}

		public void Stop(string name) {
			if (timings.ContainsKey(name)) {
				Record r = new Record();
				r.name = name;
				r.start = timings [name];
				r.stop = DateTime.Now;
				timepoints.Add (r.stop);
				records.Add (r);
				timings.Remove (name);
			} else {
				Debug.LogWarning ("Cannot stop timing event " + name + ". It has not been started." );
			} 
		}

		public double GetElapsedTime(string name) {
			// Searches from the end so the latest record wins when a name was timed more than
			// once; -1 means no record was found.
			for (int i = records.Count - 1; i >= 0; --i) {
				if (records [i].name == name) {
					return records [i].Elapsed ();
				}
			}
			Debug.LogWarning ("Couldn't find timer record with name: " + name);
			return -1;
		}

		public override string ToString() {
			var sb = new StringBuilder ();
			sb.Append ("Timing Information (seconds):\r\n");
			for (int i = 0; i < records.Count; ++i) {
				sb.Append (records [i].name + " " + records [i].Elapsed() + "\r\n");
			}
			return sb.ToString ();
		}

		/** serialize records into a vcd file that can be viewed with modelSim */
		public string ToVCD() {
			var sb = new StringBuilder ();
			var names = new Dictionary<string, string> ();
			sb.Append ("$date " + DateTime.Now.ToString("F") + " $end\r\n");
			sb.Append ("$version Version 0 $end\r\n");
			sb.Append ("$comment No Comment $end\r\n");
			sb.Append ("$timescale 1ms $end\r\n");
			sb.Append ("$scope module Timer $end\r\n");
			for (int i = 0; i < records.Count; ++i) {
				if (!names.ContainsKey (records [i].name)) {
					// The identifier comes from the index of the first record with that name, so
					// different names get different identifiers.
					var id = GetVCDIdentifier (i);
					names.Add (records [i].name, id);
					// Listed characters become '_' and then every '_' is removed, so "load: a/b"
					// becomes "loadab".
					sb.Append ("$var wire 1 " + id + " " + records[i].name.Replace (" ", "_").Replace (":", "_").Replace ("/", "_").Replace ("-","_").Replace(".", "_").Replace ("?", "_").Replace ("=", "_").Replace ("_", string.Empty) + " $end\r\n");
				}
			}
			sb.Append ("$upscope $end\r\n");
			sb.Append ("$enddefinitions $end\r\n");
			sb.Append ("$dumpvars\r\n");
			foreach (var id in names) {
				sb.Append ("z" + id.Value + "\r\n");
			}
			sb.Append ("$end\r\n");
			// Times are offsets from the first timepoint, which is written as #0.
			var start = DateTime.Now;
			if (timepoints.Count > 0) {
				start = timepoints [0];
			}
			foreach (var tp in timepoints) {
				sb.Append ("#" + (int)(tp - start).TotalMilliseconds + "\r\n");
				foreach (var rec in records) {
					// Exact DateTime equality links records to steps, so a start and a stop that
					// share an instant are emitted at the same step.
					if (rec.start == tp) {
						sb.Append ("x" + names [rec.name] + "\r\n");
					}
					if (rec.stop == tp) {
						sb.Append ("z" + names [rec.name] + "\r\n");
					}
				}
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Encodes using printable characters from '!' (33) upward. For example, 0 gives "!" and 5
		/// gives "&amp;", because n stays below 93 and only the final character is added.
		/// </summary>
		public static string GetVCDIdentifier(int number) {
			var identifier = string.Empty;
			var n = number;
			var div = 1;
			while(div < number) {
				div *= 93;
			}
			while (n > 93) {
				var used = (char)((n) + 33);
				identifier += used;
				n %= div;
				div /= 93;
			}
			var remainder = (char)((n) + 33);
			identifier += remainder;
			return identifier;
		}

		public void CreateVCDFile() {
			var text = ToVCD ();
			// Writes to loadtime.vcd relative to the process working directory and replaces any
			// existing file.
			using (StreamWriter sw = new StreamWriter ("loadtime.vcd")) {
				sw.Write (text);
			}
		}
	}
}
