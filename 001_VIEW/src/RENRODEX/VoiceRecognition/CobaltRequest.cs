/*
 * Streams audio to a speech-recognition web service as a queue of HTTP requests that are sent
 * strictly one at a time. Start reads the endpoint URLs and queues recognizer creation. SendData
 * converts audio to 16-bit little-endian PCM and queues streaming requests. End queues the closing
 * requests and starts a timeout. Because the queue is serial, the recognizer id and cookie from
 * the creation response are filled into later requests at send time. Results come back through
 * OnCompleteFull and failures through OnError, after which the queue is emptied and new requests
 * are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using Newtonsoft.Json;

namespace VIEW.RENRODEX.VoiceRecognition
{
    public class CobaltRequest
    {
        public delegate void OnCompleteCallback(CobaltRequest cobaltRequest, string message);
        public delegate void OnCompleteCallbackFull(CobaltRequest cobaltRequest, Message message);
        public event OnCompleteCallbackFull OnCompleteFull;


        public delegate void OnErrorCallback(CobaltRequest cobaltRequest, string error);
        public event OnErrorCallback OnError;


        public List<string> transcripts { get; private set; }

        public int TotalSamples { get; private set; }

        private string apiUrl;
        private string recognizerUrl;
        private string recognizerID;

        private bool reqInFlight = false;
        private bool error = false;

        private bool debug = false;

        /// <summary>
        /// Each recognizer type maps to the string that CreateRecognizer sends as both
        /// recognizer-type and model-id; a type missing from this map throws there.
        /// </summary>
        public static Dictionary<Recognizer_Type, string> recognizerStrings = new Dictionary<Recognizer_Type, string>()
        {
            {Recognizer_Type.LIMITED_VOCAB, "limited-vocab"},
            {Recognizer_Type.CONSTRAINED, "constrained" },
            {Recognizer_Type.SPEECH_VERIFICATION, "speech-verification" }
        };

        private static CobaltRequester _requester = null;
        /// <summary>
        /// CobaltRequest is not a MonoBehaviour, so its coroutines run on one hidden,
        /// scene-persistent component that is created on first use and shared by all instances
        /// through the static field. Unity's null check also reports a destroyed component as null,
        /// which causes a new one to be made.
        /// </summary>
        private CobaltRequester Requester
        {
            get
            {
                if (_requester == null)
                {
                    GameObject _requestObj = new GameObject("CobaltRequester");
                    _requester = _requestObj.AddComponent<CobaltRequester>();
                    GameObject.DontDestroyOnLoad(_requestObj);
                }

                return _requester;
            }
        }

        private Recognizer_Type rec_type = Recognizer_Type.LIMITED_VOCAB;

        /// <summary>
        /// Cobalt Request constructor... Basically you need to make a speech to text request, create transcripts based on what info you have, as provieded to you or you can piece it together...
        /// </summary>
        public CobaltRequest(List<string> _transcripts = null, Recognizer_Type _rec_type = Recognizer_Type.CONSTRAINED)
        {
            transcripts = _transcripts;
            // The constructor defaults to CONSTRAINED, overriding the field's initial
            // LIMITED_VOCAB.
            rec_type = _rec_type;
            TotalSamples = 0;
        }

        /// <summary>
        /// Call this before sending audio: it loads the URLs that SendData needs and queues
        /// recognizer creation first, so the id and cookie exist before any streamed request goes
        /// out.
        /// </summary>
        public void Start()
        {
            apiUrl = Cobalt.Instance.ApiUrl;
            recognizerUrl = Cobalt.Instance.RecognizerUrl;

            CreateRecognizer();
        }

        public int tracking_code = -1;

        private Queue<CobaltInfo> requests = new Queue<CobaltInfo>();

        /// <summary>
        /// These counts feed Progress. Bodies are counted when queued and again once their request
        /// returns, whether it succeeded or failed. JSON requests have no byte body and add
        /// nothing.
        /// </summary>
        private int enqueuedBytes = 0;
        private int sentBytes = 0;

        public static short[] ToShort(float[] samples)
        {
            short[] int16 = new short[samples.Length];
            // Each sample is scaled by 32767 and truncated toward zero, so 0.5 becomes 16383 and
            // -1.0 becomes -32767.
            for (var i = 0; i < samples.Length; i++)
            {
                // float [-1.0f, 1.0f] to PCM [-32767, 32767]
                float sample = samples[i];
                float output = sample * short.MaxValue;
                int16[i] = (short)output;
            }

            return int16;
        }

        public static byte[] ToBytes(short[] data)
        {
            // Two bytes per sample, low byte first: 0x1234 is written as 0x34, 0x12, and -1 as
            // 0xFF, 0xFF.
            byte[] byteArray = new byte[data.Length * 2];
            for (var i = 0; i < data.Length; i++)
            {
                byte byte0 = (byte)(data[i] >> 0); //load the low-order byte (rightmost) 
                byte byte1 = (byte)(data[i] >> 8);

                byteArray[i * 2] = byte0;
                byteArray[i * 2 + 1] = byte1;
            }

            return byteArray;
        }

        public void SendData(float[] data)
        {
            // Cobalt.maxLength is 240000 samples, about 15 s at 16 kHz. The check runs before adding, so
            // the chunk that crosses the limit is still sent. Only this float overload counts
            // samples; the short and byte overloads bypass the cap.
            if (TotalSamples > Cobalt.maxLength)
            {
                // The error flag keeps this from being reported again for later chunks.
                if (!error)
                    Error("Exceeeding Max Audio length of " + Cobalt.maxLength);
                return;
            }

            TotalSamples += data.Length;

            short[] singleSampleByteData = ToShort(data);
            byte[] sampleData = ToBytes(singleSampleByteData);

            SendStreamBytes(sampleData);
        }

        public void SendData(short[] data)
        {
            byte[] sampleData = ToBytes(data);
            SendStreamBytes(sampleData);
        }

        public void SendData(byte[] data)
        {
            SendStreamBytes(data);
        }

        /// <summary>
        /// The closing steps queue up behind any audio still waiting and run in this order: clear
        /// the audio queue, end the session, fetch the result, delete the recognizer. The timeout
        /// then gives the queue Cobalt.timeout seconds to drain.
        /// </summary>
        public void End()
        {
            SendClearAudioQueue();
            SendEndSession();
            SendGetResult();
            SendDeleteRecognizer();

            Requester.StartCoroutine(Timeout());
        }

        public float Progress()
        {
            // Nothing has been queued yet, and returning here avoids dividing by zero.
            if (enqueuedBytes == 0)
                return 0;

            float requestProgress = 0;
            if (currentInfo != null && currentInfo.data != null && currentWWW != null)
            {
                // The in-flight upload is added, weighted by its share of all bytes: with 1000
                // bytes enqueued, 600 sent and a 200-byte request half uploaded, the result is 0.6
                // + 0.5 × 200 / 1000 = 0.7.
                requestProgress = currentWWW.uploadProgress * currentInfo.data.Length / enqueuedBytes;
            }

            return (float)sentBytes / (float)enqueuedBytes + requestProgress;
        }

        private void Enqueue(CobaltInfo info)
        {
            // After an error, every new request is dropped without notice.
            if (error)
                return;


            if (info.data != null)
                enqueuedBytes += info.data.Length;

            requests.Enqueue(info);

            // The request starts right away only if none is in flight; otherwise SendRequest
            // starts it when the current request ends.
            Dequeue();
        }

        private void Dequeue()
        {
            if (requests.Count > 0 && reqInFlight == false)
            {
                Requester.StartCoroutine(SendRequest(requests.Dequeue()));
            }
        }

        private CobaltInfo currentInfo = null;
        private WWW currentWWW = null;

        private string cookie;

        /// <summary>
        /// Only one request runs at a time, because reqInFlight is set here and cleared only after
        /// the response has been handled.
        /// </summary>
        private IEnumerator SendRequest(CobaltInfo info)
        {
            reqInFlight = true;
            currentInfo = info;

            // Requests built before creation finished hold a null id. The presence of the key is
            // what marks the header to be overwritten with the id known now.
            if (info.headers.ContainsKey("recognizer-id"))
            {
                info.headers["recognizer-id"] = recognizerID;
            }

            // The cookie captured from the creation response is attached to every later request.
            if (!string.IsNullOrEmpty(cookie))
            {
                info.headers.Add("Cookie", cookie);
            }

            if (debug)
            {
                Debug.Log("Cobalt Request to: " + info.url);
            }

            // A JSON field map is serialized and sent as the body; otherwise the raw bytes are
            // sent, and only the headers are logged.
            if (info.jsonData != null)
            {
                if (info.jsonData.ContainsKey("recognizer-id"))
                {
                    info.jsonData["recognizer-id"] = recognizerID;
                }

                string json = JsonConvert.SerializeObject(info.jsonData);
                byte[] data = Encoding.ASCII.GetBytes(json);

                currentWWW = new WWW(info.url, data, info.headers);

                if (debug)
                    Debug.Log(json);
            }
            else
            {
                currentWWW = new WWW(info.url, info.data, info.headers);

                string json = JsonConvert.SerializeObject(info.headers);
                if (debug)
                    Debug.Log(json);
            }

            // Execution resumes once the WWW has finished, whether it succeeded or failed.
            yield return currentWWW;

            try
            {
                if (info.data != null)
                    sentBytes += info.data.Length;

                if (debug)
                    PrintResponse(currentWWW);

                if (!string.IsNullOrEmpty(currentWWW.error))
                {
                    if (info.headers.ContainsKey("type")) Debug.LogError("Cobalt type: " + info.headers["type"]);
                    if (info.headers.ContainsKey("event-type")) Debug.LogError("Cobalt event-type: " + info.headers["event-type"]);
                    // A non-empty error ends the session, since Error empties the queue and blocks
                    // new requests.
                    Error("Cobalt request www.error : " + currentWWW.error);
                }
                else
                {
                    // Completion handlers run inside the try, so a parse failure in one of them
                    // becomes an OnError instead of stopping the coroutine before the queue
                    // advances.
                    info.Finish(currentWWW);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                Error("Cobalt exception during processing: " + ex);
            }

            // Resetting this state and calling Dequeue is what moves the queue forward; without
            // it, later requests would never start.
            currentWWW = null;
            currentInfo = null;

            reqInFlight = false;

            Dequeue();
        }

        private void Error(Exception e)
        {
            Error(e.Message);
        }

        /// <summary>
        /// Error marks the request as failed, drops every queued request and notifies OnError. A
        /// request already in flight still finishes, but it can start nothing new.
        /// </summary>
        private void Error(string message)
        {
            error = true;
            requests.Clear();
            OnError(this, message);
        } 

        /// Helper function to debug out the www request
        private void PrintResponse(WWW www)
        {
            // Get response header hash
            if (www.responseHeaders != null)
            {
                var sb = new StringBuilder();
                sb.Append("Headers: {");
                foreach (var entry in www.responseHeaders)
                {
                    sb.Append("\"" + entry.Key + ":" + entry.Value + "\",");
                }
                sb.Append("}");

                Debug.Log(sb);
            }

            if (www.text != null)
            {
                Debug.Log("Reponse:\n" + www.text);
            }
        }

        private delegate void OnRequestComplete(WWW www);

        /// <summary>
        /// Each instance holds one queued request: its URL, either a raw byte body or a JSON field
        /// map (the map wins if both are set), the headers, and the handler that Finish calls on
        /// success.
        /// </summary>
        private class CobaltInfo
        {
            public string url;
            public byte[] data = null;
            public Dictionary<string, string> headers = new Dictionary<string, string>();
            public Dictionary<string, object> jsonData = null;

            public event OnRequestComplete onComplete;

            public CobaltInfo()
            {
            }

            public CobaltInfo(string _url, byte[] _data, Dictionary<string, string> _headers, OnRequestComplete _onComplete, Dictionary<string, object> _jsonData = null)
            {
                url = _url;
                data = _data;
                headers = _headers;
                onComplete += _onComplete;
                jsonData = _jsonData;
            }

            public void Finish(WWW www)
            {
                onComplete(www);
            }
        }

        /// <summary>
        /// The JSON body asks for an asynchronous recognizer. Transcripts are included only when
        /// the list is non-empty, and a timeout only when it is non-negative, sent as a string.
        /// </summary>
        private void CreateRecognizer(int timeout = -1)
        {
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "type", "create-recognizer"},
                { "recognizer-type", recognizerStrings[rec_type]},
                { "model-id", recognizerStrings[rec_type]},
                { "synchronous", false}
            };

            if (transcripts != null && transcripts.Count > 0)
            {
                data.Add("transcripts", transcripts);
            }

            if (timeout >= 0)
            {
                data.Add("timeout", timeout.ToString());
            }

            var headers = new Dictionary<string, string>()
            {
                { "Content-type", "application/json"},
                { "Accept", "text/plain" }
            };
            CobaltInfo info = new CobaltInfo(apiUrl, null, headers, new OnRequestComplete(OnCreateRecognizerComplete), data);

            Enqueue(info);
        }

        /// <summary>
        /// The new recognizer id is stored, and only the cookie's part before the first ';' is
        /// kept, so "sid=abc; Path=/" becomes "sid=abc".
        /// </summary>
        private void OnCreateRecognizerComplete(WWW www)
        {
            RecognizerID info = JsonConvert.DeserializeObject<RecognizerID>(www.text);
            recognizerID = info.recognizerID;

            if (www.responseHeaders.ContainsKey("SET-COOKIE"))
            {
                string header = www.responseHeaders["SET-COOKIE"];
                if (header.Contains(";"))
                { 
                    cookie = www.responseHeaders["SET-COOKIE"].Substring(0, www.responseHeaders["SET-COOKIE"].IndexOf(';'));
                }
                else
                {
                    cookie = header;
                }
            }

            if (debug)
                Debug.Log("Created recognizer with id: " + recognizerID);
        }

        private void SendDeleteRecognizer()
        {
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "type", "delete-recognizer"},
                { "recognizer-id", recognizerID}
            };

            var headers = new Dictionary<string, string>() {
                {"Content-type", "application/json" },
                {"Accept", "text/plain" }
            };

            CobaltInfo info = new CobaltInfo(apiUrl, null, headers, new OnRequestComplete(OnSendDeleteRecognizerComplete), data);
            Enqueue(info);
        }

        private void OnSendDeleteRecognizerComplete(WWW www)
        {

        }

        private void SendStreamBytes(byte[] data)
        {
            var headers = new Dictionary<string, string>()
            {
                { "event-type", "streaming-audio"},
                { "recognizer-id", recognizerID}
            };

            CobaltInfo info = new CobaltInfo(recognizerUrl, data, headers, new OnRequestComplete(OnSendStreamBytesComplete));
            Enqueue(info);
        }

        private void OnSendStreamBytesComplete(WWW www)
        {

        }

        private void SendClearAudioQueue()
        {
            var headers = new Dictionary<string, string>()
            {
                { "event-type", "clear-audio-queue"},
                { "recognizer-id", recognizerID}
            };

            // Control events send a single zero byte as the body, and that byte also counts toward
            // the progress totals.
            CobaltInfo info = new CobaltInfo(recognizerUrl, new byte[1], headers, new OnRequestComplete(OnSendClearAudioQueueComplete));
            Enqueue(info);
        }

        private void OnSendClearAudioQueueComplete(WWW www)
        {

        }

        private void SendEndSession()
        {
            var headers = new Dictionary<string, string>()
            {
                { "event-type", "end-session"},
                { "recognizer-id", recognizerID}
            };

            CobaltInfo info = new CobaltInfo(recognizerUrl, new byte[1], headers, new OnRequestComplete(OnSendEndSessionComplete));
            Enqueue(info);
        }

        private void OnSendEndSessionComplete(WWW www)
        {

        }

        private void SendGetResult()
        {
            var headers = new Dictionary<string, string>()
            {
                { "event-type", "get-result"},
                { "recognizer-id", recognizerID}
            };

            CobaltInfo info = new CobaltInfo(recognizerUrl, new byte[1], headers, new OnRequestComplete(OnSendGetResultComplete));
            Enqueue(info);
        }

        /// <summary>
        /// A result that fails to parse still reaches OnCompleteFull as an empty Message, so
        /// listeners get a completion whenever this request succeeds.
        /// </summary>
        private void OnSendGetResultComplete(WWW www)
        {
            string result = www.text;
            if (debug)
                Debug.Log(result);

            Message message;
            try
            {
                message = JsonConvert.DeserializeObject<Message>(www.text);
            }
            catch
            {
                message = new Message();
            }

            if (OnCompleteFull != null)
                OnCompleteFull(this, message);
        }

        /// <summary>
        /// If requests remain queued or in flight when the wait ends, the completion handler is
        /// removed so a late result is never delivered, and the session fails with an error.
        /// </summary>
        private IEnumerator Timeout()
        {
            yield return new WaitForSeconds(Cobalt.timeout);

            if (reqInFlight || requests.Count > 0)
            {
                OnCompleteFull = null;

                Error("Timeout reached");
            }
        }
    }
}
