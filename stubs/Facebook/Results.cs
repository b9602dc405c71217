// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result types its callbacks receive.
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's IResult also has Cancelled and ErrorDictionary, which this stub leaves out.
    /// </summary>
    public interface IResult
    {
        string Error { get; }

        string RawResult { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Only Url here; the SDK's IAppLinkResult also carries TargetUrl, Ref and Extras.
        /// </summary>
        string Url { get; }
    }

    /// <summary>
    /// One result class behind every result interface: a cancelled dialog, a failed request, an
    /// empty app link or a successful answer with its data.
    /// </summary>
    internal sealed class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult, IAppLinkResult
    {
        public string Error { get; private set; }

        public string RawResult { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string Url { get; private set; }

        public static FacebookResult ForCancel()
        {
            return new FacebookResult
            {
                RawResult = "{\"cancelled\":true}",
                ResultDictionary = new Dictionary<string, object> { { "cancelled", true } }
            };
        }

        public static FacebookResult ForError(string error)
        {
            return new FacebookResult
            {
                Error = error,
                RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object> { { "error", error } }),
                ResultDictionary = new Dictionary<string, object> { { "error", error } }
            };
        }

        public static FacebookResult ForData(Dictionary<string, object> data)
        {
            return new FacebookResult
            {
                RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(data),
                ResultDictionary = data
            };
        }

        public static FacebookResult ForNoAppLink()
        {
            return new FacebookResult
            {
                Url = string.Empty,
                RawResult = "{}",
                ResultDictionary = new Dictionary<string, object>()
            };
        }
    }
}
