/*
 * Shows a grid of friend entries and switches between social connect and invite buttons. Start
 * subscribes SetupFriends to the "social.friends" id set in Globals, and OnDestroy unsubscribes
 * it. Each time SetupFriends is called, it matches the grid's children to the new set. Update
 * checks whether the Facebook SDK reports a login at most once per second. It shows the connect
 * button when logged out and the invite button when logged in.
 */
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Jug.Common.Views
{
    public class LeaderBoardView : MonoBehaviour
    {
        public GameObject prefab;

        public GameObject assessmentPrefab;

        public GameObject fbConnectButton;

        public GameObject fbInviteButton;

        /// <summary>
        /// Maps each friend id to its grid child. SetupFriends compares this map with each new set.
        /// </summary>
        Dictionary<string, GameObject> friendObjects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Next Time.time at which Update may check again. It starts at zero, so the first check
        /// runs at once.
        /// </summary>
        float checkTime;

        private void Start()
        {
            Globals.Instance.AddListener<HashSet<string>>("social.friends", SetupFriends, true);
        }

        private void Update()
        {
            if (Time.time < checkTime)
            {
                return;
            }

            if (fbConnectButton == null || fbInviteButton == null)
            {
                Debug.LogError("Assign Connect/Invite Prefabs to Leaderboard!");
                return;
            }

            bool loggedIn = Facebook.Unity.FB.IsLoggedIn;
            fbConnectButton.SetActive(!loggedIn);
            fbInviteButton.SetActive(loggedIn);
            checkTime = Time.time + 1;
        }

        private void OnDestroy()
        {
            Globals.Instance.RemoveListener<HashSet<string>>("social.friends", SetupFriends);
        }

        void SetupFriends(HashSet<string> friends)
        {
            // remove old friends

            List<string> keys = new List<string>(this.friendObjects.Keys);

            // Keys were copied into a list because removing from the dictionary while enumerating
            // its Keys would throw.
            foreach (string key in keys)
            {
                if (!friends.Contains(key))
                {
                    GameObject obj = friendObjects[key];
                    friendObjects.Remove(key);
                    Destroy(obj);
                }
            }

            // add new friends

            var grid = GetComponent<UIGrid>();
            // New entries use the assessment prefab when this Globals flag is set. Entries already
            // shown keep the prefab they were built with.
            bool isAssessment = Globals.Instance.Get<bool>("temp.endAdventure.is_assesment");
            var friendPrefab = isAssessment ? assessmentPrefab : prefab;
            foreach (var friend in friends)
            {
                if (!this.friendObjects.ContainsKey(friend))
                {
                    GameObject obj = NGUITools.AddChild(grid.gameObject, friendPrefab);
                    UIDataProviderParent dp = obj.GetComponent<UIDataProviderParent>();
                    // Binds the entry to that friend's data, e.g. id "42" reads from
                    // "social.friends.42".
                    dp.Path = "social.friends." + friend;
                    friendObjects.Add(friend, obj);
                }
                GetComponent<UIGrid>().Reposition();
            }
        }
    }
}
