/*
 * Abstract base for social error results, holding a cancelled flag and a message.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public abstract class SocialErrorPayload
    {
        protected SocialErrorPayload()
        {
        }

        public bool isCancelled { get; set; }
        public string errorMsg { get; set; }
    }
}
