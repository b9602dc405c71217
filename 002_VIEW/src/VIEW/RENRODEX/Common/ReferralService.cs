/*
 * Reads the install referrer string once through the Android Java bridge and answers lookups of
 * its key=value parameters.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
		public class ReferralService : IReferralService
		{
				private bool loaded = false;
				private System.Collections.Generic.Dictionary<string, string> referralMap =
					new System.Collections.Generic.Dictionary<string, string>();

				public ReferralService()
				{
				}

				private void LoadInfo()
				{
						if (loaded) return;

						// The flag is set before the fetch, so a referrer that is empty or fails
						// to load is not fetched again on later calls.
						loaded = true;
						
						string referrerString = getReferrerString();
						Debug.Log("Referrer = " + referrerString);

						if (string.IsNullOrEmpty(referrerString))
						{
								return;
						}

						string [] kvs = referrerString.Split('&');
						foreach (string kv in kvs)
						{
							string[] pair = kv.Split('=');
							// "a=1&b=2" gives a→1 and b→2, while pieces such as "c" or "d=1=2" are
							// skipped.
							if (pair.Length != 2) continue;
							referralMap.Add(pair[0], pair[1]);
						}			
				}

				public bool Contains(string key)
				{
						LoadInfo();
						return referralMap.ContainsKey(key);
				}
		
				public string Get(string key)
				{
						LoadInfo();
					
						if (referralMap.ContainsKey(key))
						{
							return referralMap[key];	
						}
						// A missing key yields an empty string rather than null.
						return string.Empty;
				}

				private string getReferrerString()
				{
						AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
						AndroidJavaClass reffInfo = new AndroidJavaClass("com.threed_view.tracking.ReferrerInfo");
						return reffInfo.CallStatic<string>("getCampaignInfo", currentActivity);
				}
		}
}
