/*
 * Pairs a URL with its WWW request; both are set once in the constructor and are read-only to
 * outside code.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common {
    public class DownloadVO {
        public string url {get; private set;}
        public WWW www {get; private set;}
        public DownloadVO(string _url, WWW _www) {
            url = _url;
            www = _www;
        }
    }
}
