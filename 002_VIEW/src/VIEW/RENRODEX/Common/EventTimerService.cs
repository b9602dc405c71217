using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	/// <summary>
	/// 등록된 시간 마다 콜백 함수를 호출해 주는 서비스입니다.
	/// </summary>
	public class EventTimerService : IEventTimerService
	{
		/// <summary>
		/// Both fields are set only in PostConstruct; every call before that throws on a null
		/// eventTimer.
		/// </summary>
		private GameObject timerObject;
		private EventTimer eventTimer;

		public EventTimerService()
		{
		}

		/// <summary>
		/// 의존성 주입이 된 후 실행되는 함수입니다.
		/// </summary>
		[PostConstruct]
		public void PostConstruct()
		{
			// The timer GameObject is created once, right after injection, so every registration
			// goes through a single shared EventTimer.
			CreateTimerGameObject();
		}

		/// <summary> 이벤트를 발생 시킵니다. </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		/// <param name="interval">콜백이 호출되는 간격 (초 단위 소수점).</param>
		/// <param name="delay">콜백이 호출되기 전 딜레이 (초 단위 소수점).</param>
		public void Add(EventDelegate.Callback callback, double interval, double delay = 0)
		{
			eventTimer.Add(callback, interval, delay);
		}

		/// <summary> 등록되어있는 이벤트를 제거 합니다. </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		public void Remove(EventDelegate.Callback callback)
		{
			eventTimer.Remove(callback);
		}

		/// <summary> 스태틱 객체가 오브젝트에 접근 할 수 있도록 수동으로 호출하는 함수. </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		public void RunManually(EventDelegate.Callback callback)
		{
			eventTimer.RunManually(callback);
		}

		/// <summary> 이벤트 발생시 once in a life cycle으로 실행되도록 하는 함수. </summary>
		/// <param name="callback">이벤트 발생 시 호출될 콜백 함수.</param>
		/// <param name="delay">실행 딜레이.</param>
		public void RunOnce(EventDelegate.Callback callback, double delay)
		{
			eventTimer.RunOnce(callback, delay);
		}

		/// <summary> 콜백 리스트를 비웁니다. </summary>
		public void Clear()
		{
			eventTimer.Clear();
		}

		/// <summary> 타이머 처리를 담당할 게임 오브젝트를 생성합니다. </summary>
		private void CreateTimerGameObject()
		{
			// The timer runs through its MonoBehaviour Update, so it ticks only while this
			// GameObject exists and is active.
			timerObject = new GameObject("EventTimerService");
			// Preserve is added before EventTimer on the same object.
			timerObject.AddComponent<Preserve>();
			eventTimer = timerObject.AddComponent<EventTimer>();
		}
	}
}
