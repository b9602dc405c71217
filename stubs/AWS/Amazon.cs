// Stand-in for the AWS SDK for Unity (Amazon): regions, Cognito credentials, service results and the UnityInitializer that delivers callbacks on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

        private RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; private set; }
    }

    public static class UnityInitializer
    {
        /// <summary>
        /// Service callbacks are run from this object's Update, on the frame loop.
        /// </summary>
        public static void AttachToGameObject(GameObject gameObject)
        {
            if (gameObject.GetComponent<AmazonMainThreadDispatcher>() == null)
            {
                gameObject.AddComponent<AmazonMainThreadDispatcher>();
            }
        }
    }

    /// <summary>
    /// Runs queued service callbacks once a frame. The queue may be filled from any thread.
    /// </summary>
    internal class AmazonMainThreadDispatcher : MonoBehaviour
    {
        private static readonly Queue<Action> pending = new Queue<Action>();
        private static AmazonMainThreadDispatcher current;

        /// <summary>
        /// Queues a callback for the next frame. Called on the frame loop with no dispatcher
        /// attached yet, it makes one of its own.
        /// </summary>
        internal static void Enqueue(Action callback)
        {
            lock (pending)
            {
                pending.Enqueue(callback);
            }
            if (current == null)
            {
                GameObject go = new GameObject("AWSMainThreadDispatcher");
                DontDestroyOnLoad(go);
                go.AddComponent<AmazonMainThreadDispatcher>();
            }
        }

        void Awake()
        {
            current = this;
        }

        void Update()
        {
            current = this;
            while (true)
            {
                Action callback;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        return;
                    }
                    callback = pending.Dequeue();
                }
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace Amazon.CognitoIdentity
{
    /// <summary>
    /// Holds the identity pool and the logins it was given; the DynamoDB replacement needs no
    /// credentials to be checked.
    /// </summary>
    public class CognitoAWSCredentials
    {
        private readonly string identityPoolId;
        private readonly RegionEndpoint region;
        private readonly Dictionary<string, string> logins = new Dictionary<string, string>();

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            this.identityPoolId = identityPoolId;
            this.region = region;
        }

        public void AddLogin(string providerName, string token)
        {
            logins[providerName] = token;
        }
    }
}

namespace Amazon.Runtime
{
    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public AmazonServiceResult(TResponse response, Exception exception)
        {
            Response = response;
            Exception = exception;
        }

        public TResponse Response { get; private set; }

        public Exception Exception { get; private set; }
    }
}
