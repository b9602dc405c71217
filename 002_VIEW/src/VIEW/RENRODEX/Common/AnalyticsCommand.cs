/*
 * Handles an analytics event by choosing the target services from the flags in AnalyticsParams and
 * forwarding one call of the matching kind to each. Five services are injected by service type. A
 * NONE flag value means a default set, and any other value adds each flagged service once. The
 * event type picks which service method is called and which params fields it receives. Every
 * exception is caught and discarded, so analytics never disturbs the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class AnalyticsCommand : EventCommand
	{
		[Inject(AnalyticsServiceType.GOOGLE)]
		public IAnalyticsService analyticsG{ get; set; }

		[Inject(AnalyticsServiceType.AMAZON)]
		public IAnalyticsService analyticsA{ get; set; }

		[Inject(AnalyticsServiceType.LYKS)]
		public IAnalyticsService analyticsL{ get; set; }
        
		[Inject(AnalyticsServiceType.UNITY)]
		public IAnalyticsService analyticsU{ get; set; }
        
		[Inject(AnalyticsServiceType.FIREBASE)]
		public IAnalyticsService analyticsF{ get; set; }
				
		public override void Execute ()
		{
			// A missing or wrongly typed payload becomes null here and is only logged inside the
			// try.
			AnalyticsParams analyticsParams = evt.data as AnalyticsParams;

			try
			{
				if (analyticsParams == null)
				{
					Debug.LogError("AnalyticsParams is required for AnalyticsCommand");
					return;
				}

				List<IAnalyticsService> services = new List<IAnalyticsService>();

				// NONE means "no explicit choice" rather than "no services": it sends to Google,
				// Firebase and LYKS.
				if (analyticsParams.serviceType.Equals(AnalyticsServiceTypeFlags.NONE))
				{
					services.Add(this.analyticsG);
					services.Add(this.analyticsF);
					services.Add(this.analyticsL);
				}
				else
				{
					// Each flag is tested on its own, so combined flags such as GOOGLE|UNITY reach
					// both services. Each service is added at most once.
					if ((analyticsParams.serviceType & AnalyticsServiceTypeFlags.GOOGLE) != 0)
					{
						services.Add(this.analyticsG);
					}
					if ((analyticsParams.serviceType & AnalyticsServiceTypeFlags.AMAZON) != 0)
					{
						services.Add(this.analyticsA);
					}
					if ((analyticsParams.serviceType & AnalyticsServiceTypeFlags.LYKS) != 0)
					{
						services.Add(this.analyticsL);
					}
	                if ((analyticsParams.serviceType & AnalyticsServiceTypeFlags.UNITY) != 0)
					{
						services.Add(this.analyticsU);
					}
	                if ((analyticsParams.serviceType & AnalyticsServiceTypeFlags.FIREBASE) != 0)
					{
						services.Add(this.analyticsF);
					}
				}

				// An event type with no case here leaves every service uncalled.
				switch(analyticsParams.type)
				{
					case AnalyticsEventType.EVENT:
					{
						foreach (IAnalyticsService service in services)
						{
							// Every plain event is logged with a fixed value of 1.
							service.LogEvent(analyticsParams.category, analyticsParams.name, 
								analyticsParams.label, 1L, analyticsParams.customParams);
						}
						break;
					}
					case AnalyticsEventType.EXCEPTION:
					{
						foreach (IAnalyticsService service in services)
						{
							service.LogException(analyticsParams.strValue, true, analyticsParams.customParams);
						}
						break;
					}
					case AnalyticsEventType.SCREEN:
					{
						foreach (IAnalyticsService service in services)
						{
							service.LogScreen(analyticsParams.name, analyticsParams.customParams);
						}
						break;
					}
					case AnalyticsEventType.SOCIAL:
					{
						foreach (IAnalyticsService service in services)
						{
							service.LogSocial(analyticsParams.category, analyticsParams.name, 
								analyticsParams.label, analyticsParams.customParams);
						}
						break;
					}
					case AnalyticsEventType.TIMING:
					{
						foreach (IAnalyticsService service in services)
						{
							// The cast truncates the duration, so a doubleValue of 2.9 is sent as
							// 2.
							service.LogTiming(analyticsParams.category, (long) analyticsParams.doubleValue, 
								analyticsParams.name, analyticsParams.label, analyticsParams.customParams);
						}
						break;
					}
					case AnalyticsEventType.TRANSACTION:
					{
						foreach (IAnalyticsService service in services)
						{
							// Only the amount comes from doubleValue; the two following numeric
							// arguments are always 0.
							service.LogTransaction(analyticsParams.name, analyticsParams.label, 
								analyticsParams.doubleValue, 0, 0, analyticsParams.customParams);
						}
						break;
					}
					case AnalyticsEventType.PROGRESSION:
					{
						foreach (IAnalyticsService service in services)
						{
							service.LogProgression(analyticsParams.name, analyticsParams.customParams);
						}
						break;
					}
					case AnalyticsEventType.USERUPDATE:
					{
						foreach (IAnalyticsService service in services)
						{
							// If any service throws, the catch below ends the loop, and the
							// services after it in the list are not called.
							service.UpdateUser(analyticsParams.name, analyticsParams.strValue);
						}
						break;
					}
				}
			}
			catch(Exception)
			{
				// Swallow exceptions from analytics services
			}
		}
	}
}
