using System;
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	/// <summary>
	/// 특정 정해진 간격 마다 어떤 이벤트를 발생시킵니다.
	/// <para/>
	/// 주의 1: InvokeRepeating() 를 사용해서 Invoke()된 콜백은 변수 callback에 기록되지 않아 오작동합니다. 코드를 일관적으로 유지하기 위해 InvokeRepeating()을 사용하지 않도록 합니다.
	/// <para/>
	/// 주의 2: 등록(Add)한 콜백의 GameObject가 인스턴스 되기 보다 EventTimer의 GameObject가 인스턴스 되기 이전에 Add()가 호출되면 안됩니다.
	/// </summary>
	public class EventTimer : MonoBehaviour
	{
		/// <summary>
		/// Used as the "nothing scheduled" horizon, about 115 days ahead, so Update skips its scan
		/// until something is due.
		/// </summary>
		private static readonly double emptyDelay = 1e7;

		/// <summary>
		/// Times are seconds since Awake, taken from wall-clock DateTime.Now, so a change to the
		/// device clock shifts every schedule.
		/// </summary>
		DateTime startingTime;
		double currentTime;
		/// <summary>
		/// Earliest due time over every entry; Add and RunOnce lower it, so it must never sit later
		/// than a pending entry.
		/// </summary>
		double nextTime;
		Dictionary<EventDelegate.Callback, double> intervals = new Dictionary<EventDelegate.Callback, double>();
		Dictionary<EventDelegate.Callback, double> next = new Dictionary<EventDelegate.Callback, double>();
		List<KeyValuePair<EventDelegate.Callback, double>> runOnceQueue = new List<KeyValuePair<EventDelegate.Callback, double>>();

		void Awake()
		{
			startingTime = DateTime.Now;
			currentTime = GetCurrentTime();
			nextTime = currentTime + emptyDelay;
		}

		void Update()
		{
			currentTime = GetCurrentTime();
			if (nextTime <= currentTime)
			{
				// Reset first, then rebuilt from entries that are still pending and from
				// rescheduled repeats.
				nextTime = currentTime + emptyDelay;
				// Due callbacks are gathered first and invoked after both scans, because a
				// callback may Add or Remove and change the collections being scanned.
				List<EventDelegate.Callback> toInvoke = new List<EventDelegate.Callback>();
				foreach (KeyValuePair<EventDelegate.Callback, double> pair in next)
				{
					if (pair.Value <= currentTime)
					{
						toInvoke.Add(pair.Key);
					}
					else if (pair.Value < nextTime)
					{
						nextTime = pair.Value;
					}
				}

				for (int i = 0; i < runOnceQueue.Count; ++i)
				{
					KeyValuePair<EventDelegate.Callback, double> pair = runOnceQueue[i];
					if (pair.Value <= currentTime)
					{
						toInvoke.Add(pair.Key);
						// i-- keeps the index on the element that slid into the removed slot.
						runOnceQueue.RemoveAt(i--);
					}
					else if (pair.Value < nextTime)
					{
						nextTime = pair.Value;
					}
				}

				// A callback that appears in both next and runOnceQueue runs twice in the same
				// tick.
				foreach (EventDelegate.Callback callback in toInvoke)
				{
					try
					{
						callback();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
					if (intervals.ContainsKey(callback))
					{
						// The next run is counted from the current time, not from the missed due
						// time, so lag pushes every later run back.
						next[callback] = currentTime + intervals[callback];
						if (next[callback] < nextTime)
						{
							nextTime = next[callback];
						}
					}
				}
			}
		}

		/// <summary>
		/// 이벤트를 발생 시킵니다.
		/// </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		/// <param name="interval">콜백이 호출되는 간격 (초 단위 소수점).</param>
		/// <param name="delay">콜백이 호출되기 전 딜레이 (초 단위 소수점).</param>
		public void Add(EventDelegate.Callback callback, double interval, double delay = 0)
		{
			// A callback is the dictionary key, so one delegate can hold only one interval.
			if (intervals.ContainsKey(callback))
			{
				Debug.LogError("Eventtimer does not support multiple intervals for the same callback");
				return;
			}
			// A zero interval is allowed and makes the callback due again on every frame.
			if (interval < 0)
			{
				Debug.LogError("Cannot have negative interval: " + interval);
				return;
			}
			if (delay < 0)
			{
				Debug.LogError("Cannot have negative delay: " + delay);
				return;
			}
			intervals.Add(callback, interval);
			// The first run is delay seconds from now; a delay of 0 runs it on the next Update.
			next.Add(callback, currentTime + delay);
			if (next[callback] < nextTime)
			{
				nextTime = next[callback];
			}
		}

		/// <summary>
		/// 등록되어있는 이벤트를 제거 합니다.
		/// </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		public void Remove(EventDelegate.Callback callback)
		{
			if (intervals.ContainsKey(callback))
			{
				intervals.Remove(callback);
				next.Remove(callback);
			}
			else if (!RemoveRunOnceEvent(callback))
			{
				Debug.LogError("Eventtimer does not contain callback being removed");
				return;
			}
		}
		public bool RemoveRunOnceEvent(EventDelegate.Callback callback)
		{
			int listCount = runOnceQueue.Count;
			for (int i = 0; i < listCount; ++i)
			{
				if (runOnceQueue[i].Key == callback)
				{
					runOnceQueue.RemoveAt(i--);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 스태틱 객체가 오브젝트에 접근 할 수 있도록 수동으로 호출하는 함수.
		/// </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		public void RunManually(EventDelegate.Callback callback)
		{
			if (!intervals.ContainsKey(callback))
			{
				Debug.LogWarning("Eventtimer does not contain callback being RunManually");
			}
			else
			{
				// A manual run resets the countdown, so the next timed run comes a full interval
				// later.
				next[callback] = currentTime + intervals[callback];
			}
			callback();
		}

		/// <summary>
		/// 이벤트 발생시 once in a life cycle으로 실행되도록 하는 함수.
		/// </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		/// <param name="delay">실행 딜레이.</param>
		public void RunOnce(EventDelegate.Callback callback, double delay)
		{
			// RunOnce entries are not checked for duplicates, so the same callback may be queued
			// several times.
			double nextRun = currentTime+delay;
			runOnceQueue.Add(new KeyValuePair<EventDelegate.Callback, double>(callback, nextRun));

			if(nextRun < nextTime)
				nextTime = nextRun;
		}

		/// <summary>
		/// 콜백 리스트를 비웁니다.
		/// </summary>
		public void Clear()
		{
			// Only the repeating callbacks are cleared; queued one-shot runs remain.
			intervals.Clear();
			next.Clear();
		}

		double GetCurrentTime()
		{
			return (DateTime.Now - startingTime).TotalSeconds;
		}
	}
}
