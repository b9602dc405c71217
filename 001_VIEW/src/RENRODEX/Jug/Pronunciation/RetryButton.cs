/*
 * Dispatches RETRY, with no payload, when the button is clicked.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class RetryButton : MonoBehaviour
    {
        public void OnClick()
        {
            Dispatcher.Instance.Dispatch("RETRY");
        }
    }
}
