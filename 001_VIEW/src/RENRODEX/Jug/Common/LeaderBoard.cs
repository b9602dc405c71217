/*
 * Singleton that shows Facebook friends' scores for an adventure and keeps the player's own scores
 * in the DynamoDB table "users_by_item", keyed by UserID and ItemID. _init creates Cognito
 * credentials and the DynamoDB client once Facebook contacts are known; until then LoadData writes
 * sample entries and remembers the requested key. Friend rows come back from one batch get and are
 * written to Globals as "social.friends.<id>.name/score/perc/pic", and the id set is stored under
 * "social.friends". UpdatePreviousScores reads the player's remote rows and posts again any that
 * differ from local progress.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Facebook.Unity;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	sealed public class LeaderBoard
	{

		/// <summary>
		/// The credentials and the client are created together, once, in _init, and stay null until
		/// contacts have loaded.
		/// </summary>
		Amazon.CognitoIdentity.CognitoAWSCredentials _credentials;
		IAmazonDynamoDB _ddbClient;
		/// <summary>
		/// Created eagerly; the constructor subscribes Refresh to FACEBOOK_CONTACTS_READ, so the
		/// last loaded adventure is fetched again when contacts are read.
		/// </summary>
		private static LeaderBoard instance = new LeaderBoard();
		public const string FRIENDS = "social.friends";
		/// <summary>
		/// Set when LoadData runs before _init succeeds; _ContactsUpdate replays that key when
		/// CONTACTS_COMPLETE arrives.
		/// </summary>
		private string _advPreLogin = null;
		/// <summary>
		/// Maps contact id to contact for the latest friend request. Response rows only carry ids
		/// and numbers, so _AddFriendDataToModel uses this map to add names and pictures.
		/// </summary>
		private Dictionary<string, FacebookContact> _dic = new Dictionary<string, FacebookContact>();
		private string prevAdvKey;

		private LeaderBoard()
		{
			Dispatcher.Instance.AddListener("FACEBOOK_CONTACTS_READ", Refresh);
		}

		public static LeaderBoard Instance
		{
			get { return instance; }
		}

		public void UpdatePreviousScores()
		{
			if (!_init())
			{
				return;
			}

			string user = FacebookService.instance.FacebookUserID;

			// Only adventures with nonzero local stars are looked up remotely.
			HashSet<string> checkList = _getAdventuresWithScores();
			BatchGetItemRequest batchRequest = CreateBatchGetSelf(user, checkList);

			_ddbClient.BatchGetItemAsync(batchRequest, (AmazonServiceResult<BatchGetItemRequest, BatchGetItemResponse> result) =>
			{
				try
				{
					if (result.Exception == null)
					{
						HashSet<string> checkList2 = _getAdventuresWithScores();
						foreach (KeyValuePair<string, List<Dictionary<string, AttributeValue>>> item in result.Response.Responses)
						{

							List<Dictionary<string, AttributeValue>> list = item.Value;
							foreach (Dictionary<string, AttributeValue> attributeList in list)
							{
								CheckScore(attributeList, checkList2);
							}
						}
					}
				}
				catch
				{
					Debug.LogError("Error running LeaderBoard.UpdatePreviousScores closure.");
				}
			});
		}

		private HashSet<string> _getAdventuresWithScores()
		{
			// Stars are stored as strings; null, empty or "0" counts as no score. For example, "2"
			// is included and "0" is not.
			HashSet<string> activityList = Globals.Instance.Get<HashSet<string>>("sheet.activities");
			HashSet<string> checklist = new HashSet<string>();
			foreach (string id in activityList)
			{
				string stars = Globals.Instance.Get<string>("progress.activities." + id + ".stars");
				if (!string.IsNullOrEmpty(stars) && stars != "0")
					checklist.Add(id);
			}
			return checklist;
		}

		private bool _init()
		{
			if (FacebookService.instance == null)
			{
				return false;
			}

			// The HasListener check keeps repeated _init calls from adding _ContactsUpdate more
			// than once.
			if (!FacebookService.instance.dispatcher.HasListener("CONTACTS_COMPLETE", _ContactsUpdate))
			{
				FacebookService.instance.dispatcher.AddListener("CONTACTS_COMPLETE", _ContactsUpdate);
			}
			FacebookContact[] users = FacebookService.instance.contacts;
			// A null contact array means contacts have not loaded yet. An empty array still counts
			// as ready.
			if (users == null)
			{
				return false;
			}

			// The first successful _init also runs UpdatePreviousScores. That call enters _init
			// again, but _credentials is set by then, so it does not recurse further.
			if (_credentials == null)
			{
				_credentials = new CognitoAWSCredentials("YOUR_COGNITO_IDENTITY_POOL_ID", RegionEndpoint.USEast1);
				// The Cognito login uses the current Facebook access token, so a logged-in session
				// must exist at this point.
				_credentials.AddLogin("graph.facebook.com", AccessToken.CurrentAccessToken.TokenString);

				_ddbClient = new AmazonDynamoDBClient(_credentials, RegionEndpoint.USEast1);
				UpdatePreviousScores();
			}
			return true;
		}

		public void _ContactsUpdate()
		{
			if (_advPreLogin != null)
			{
				LoadData(_advPreLogin);
			}
		}

		private void Refresh()
		{
			if (!string.IsNullOrEmpty(prevAdvKey))
			{
				LoadData(prevAdvKey);
			}
		}

		public void LoadData(string advKey)
		{
			prevAdvKey = advKey;
			// The friend set is emptied before the request so that no friends from the previous
			// adventure are shown while it runs.
			Globals.Instance.Set(FRIENDS, new HashSet<string>());

			if (!_init())
			{
				_advPreLogin = advKey;
				FakeData();
				return;
			}

			FacebookContact[] users = FacebookService.instance.contacts;

			if (users == null || users.Length == 0)
			{
				return;
			}

			BatchGetItemRequest batchRequest = CreateBatchGetFriends(users, advKey);

			_ddbClient.BatchGetItemAsync(batchRequest, (AmazonServiceResult<BatchGetItemRequest, BatchGetItemResponse> result) =>
			{
				if (result.Exception == null)
				{
					// Only friends with a stored row for this adventure appear. If the request
					// fails, the set stays empty.
					HashSet<string> myOutput = new HashSet<string>();
					foreach (KeyValuePair<string, List<Dictionary<string, AttributeValue>>> item in result.Response.Responses)
					{

						List<Dictionary<string, AttributeValue>> list = item.Value;
						foreach (Dictionary<string, AttributeValue> attributeList in list)
						{
							myOutput.Add(_AddFriendDataToModel(attributeList));
						}
					}
					Globals.Instance.Set(FRIENDS, myOutput);
				}
			});
		}

		/// <summary>
		/// Writes three sample friends with the same key layout as _AddFriendDataToModel. The id
		/// set is assigned last, after every per-friend entry is in place.
		/// </summary>
		public void FakeData()
		{
			HashSet<string> tempList = new HashSet<string>();
			tempList.Add("100000000000001");
			tempList.Add("100000000000002");
			tempList.Add("100000000000003");

			Globals.Instance.Set(FRIENDS + ".100000000000001.name", "Alex Sample");
			Globals.Instance.Set(FRIENDS + ".100000000000001.score", "3");
			Globals.Instance.Set(FRIENDS + ".100000000000001.perc", "100%");
			Globals.Instance.Set(FRIENDS + ".100000000000001.pic", "http://graph.facebook.com/100000000000001/picture?type=square");

			Globals.Instance.Set(FRIENDS + ".100000000000002.name", "Jamie Sample");
			Globals.Instance.Set(FRIENDS + ".100000000000002.score", "3");
			Globals.Instance.Set(FRIENDS + ".100000000000002.perc", "96%");
			Globals.Instance.Set(FRIENDS + ".100000000000002.pic", "http://graph.facebook.com/100000000000002/picture?type=square");

			Globals.Instance.Set(FRIENDS + ".100000000000003.name", "Robin Example");
			Globals.Instance.Set(FRIENDS + ".100000000000003.score", "2");
			Globals.Instance.Set(FRIENDS + ".100000000000003.perc", "82%");
			Globals.Instance.Set(FRIENDS + ".100000000000003.pic", "http://graph.facebook.com/100000000000003/picture?type=square");
			Globals.Instance.Set(FRIENDS, tempList);
		}


		private BatchGetItemRequest CreateBatchGetFriends(FacebookContact[] users, string advKey)
		{
			// The map is rebuilt for each request, so a response is matched against the contacts
			// that request was built from.
			_dic = new Dictionary<string, FacebookContact>();
			List<Dictionary<string, AttributeValue>> keyList = new List<Dictionary<string, AttributeValue>>();
			foreach (FacebookContact user in users)
			{
				_dic[user.id] = user;
				Dictionary<string, AttributeValue> keys = new Dictionary<string, AttributeValue>
				{
					{ "UserID", new AttributeValue { S = user.id } },
					{ "ItemID", new AttributeValue { S = advKey } }
				};
				keyList.Add(keys);
			}

			// Builds one key per contact against the single table, all with the same ItemID.
			return new BatchGetItemRequest
			{
				RequestItems = new Dictionary<string, KeysAndAttributes>()
				{
					{ "users_by_item", new KeysAndAttributes{ Keys = keyList } }
				}
			};
		}

		/// <summary>
		/// Builds one key per adventure, all for the current user.
		/// </summary>
		private BatchGetItemRequest CreateBatchGetSelf(string user, HashSet<string> advKeys)
		{
			List<Dictionary<string, AttributeValue>> keyList = new List<Dictionary<string, AttributeValue>>();
			foreach (string key in advKeys)
			{
				Dictionary<string, AttributeValue> keys = new Dictionary<string, AttributeValue>
				{
					{ "UserID", new AttributeValue { S = user } },
					{ "ItemID", new AttributeValue { S = key } }
				};
				keyList.Add(keys);
			}

			return new BatchGetItemRequest
			{
				RequestItems = new Dictionary<string, KeysAndAttributes>()
				{
					{ "users_by_item", new KeysAndAttributes{ Keys = keyList } }
				}
			};
		}

		private string _AddFriendDataToModel(Dictionary<string, AttributeValue> attributeList)
		{
			string userId = attributeList["UserID"].S;
			// The id must be in _dic; rows answer the keys built from it.
			FacebookContact contact = _dic[userId];
			// "score" is required. "perc" is optional and is shown with a percent sign, so N "82"
			// becomes "82%"; without it the text is empty.
			string score = attributeList["score"].N;
			string perc = string.Empty;

			if (attributeList.ContainsKey("perc"))
			{
				perc = attributeList["perc"].N + "%";
			}

			Globals.Instance.Set(LeaderBoard.FRIENDS + "." + contact.id + ".name", contact.name);
			Globals.Instance.Set(LeaderBoard.FRIENDS + "." + contact.id + ".score", score);
			Globals.Instance.Set(LeaderBoard.FRIENDS + "." + contact.id + ".perc", perc);
			Globals.Instance.Set(LeaderBoard.FRIENDS + "." + contact.id + ".pic", contact.pic);
			return contact.id;
		}

		public void PostScore(string level, string score, int perc)
		{
			if (!_init())
			{
				return;
			}

			string user = FacebookService.instance.FacebookUserID;
			// PutItem replaces any existing row with the same UserID and ItemID. The score string
			// is sent as a DynamoDB number, so it must be numeric.
			PutItemRequest r = new PutItemRequest
			{
				TableName = "users_by_item",
				Item = new Dictionary<string, AttributeValue>
				{
					{ "UserID", new AttributeValue { S = user } },
					{ "ItemID", new AttributeValue { S = level } },
					{ "perc", new AttributeValue { N = perc.ToString() } },
					{ "score", new AttributeValue { N = score } },
				}
			};

			_ddbClient.PutItemAsync(r, (AmazonServiceResult<PutItemRequest, PutItemResponse> result) =>
			{
				Debug.Log("dynamo post post complete: " + level + " : " + score);
			});
		}

		private void CheckScore(Dictionary<string, AttributeValue> attributeList, HashSet<string> checkList)
		{
			string itemId = attributeList["ItemID"].S;
			checkList.Remove(itemId);
			string score = attributeList["score"].N;
			// A missing perc is read as 0, so it matches a local perc of 0.
			int perc = 0;

			if (attributeList.ContainsKey("perc"))
			{
				perc = int.Parse(attributeList["perc"].N);
			}
			string actScore = Globals.Instance.Get<string>("progress.activities." + itemId + ".stars");
			int actperc = Globals.Instance.Get<int>("progress.activities." + itemId + ".perc");
			// Local progress wins: remote score "2" against local stars "3" posts "3" with the
			// local perc.
			if (score != actScore || perc != actperc)
			{
				PostScore(itemId, actScore, actperc);
			}
		}
	}
}
