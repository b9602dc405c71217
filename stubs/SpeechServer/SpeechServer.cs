// Stand-in for the Cobalt speech server that the voice recognition client (CobaltRequest) talks to:
// a plain HTTP server on 127.0.0.1 that speaks the same protocol and answers from the audio it hears.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SpeechServer
{
    /// <summary>
    /// Serves POST /api (create-recognizer, delete-recognizer, JSON) and POST /recognize (event-type
    /// streaming-audio, clear-audio-queue, end-session, get-result, with the recognizer-id header;
    /// audio is 16 kHz mono PCM16 little-endian). It does not understand speech: it hears where
    /// the voice is. Each burst of sound (separated by at least 0.1 s of quiet) counts as one
    /// spoken word. Speech verification gives each transcript word the next burst and marks its
    /// phones (spelled out letter by letter in ARPAbet) by loudness; words left without a burst
    /// score 0. A constrained recognizer answers the transcript whose word count is nearest the
    /// number of bursts (scored 1000 when they match); a limited-vocab one hears its vocabulary
    /// (the transcripts' words, in order) a word a burst. Silence gives no result.
    /// </summary>
    public class StandInSpeechServer : IDisposable
    {
        private const int RATE = 16000;
        private const int FRAME = RATE / 50;
        private const float VOICE_RMS = 0.02f;
        private const int GAP_FRAMES = 5;

        private class Recognizer
        {
            public string type;
            public List<string> transcripts = new List<string>();
            public MemoryStream audio = new MemoryStream();
            public bool ended;
        }

        private class Burst
        {
            public int start;
            public int end;
            public double rms;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Recognizer> recognizers = new Dictionary<string, Recognizer>();
        private int nextId;

        /// <summary>The base URL to list in the settings (env.voiceServer).</summary>
        public string Url { get; private set; }

        /// <summary>Every request heard, as "type" or "event-type" names, and each result given, in order.</summary>
        public List<string> Log { get; } = new List<string>();

        /// <summary>Each result given, as it is logged (on the server's thread).</summary>
        public event Action<string> Answered;

        /// <summary>Starts on a free loopback port.</summary>
        public static StandInSpeechServer Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new StandInSpeechServer(port);
        }

        private StandInSpeechServer(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, new JObject { ["message"] = e.Message });
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            byte[] body;
            using (MemoryStream read = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(read);
                body = read.ToArray();
            }
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            if (path.EndsWith("/api"))
            {
                JObject json = JObject.Parse(Encoding.UTF8.GetString(body));
                string type = (string)json["type"];
                lock (Log) Log.Add(type);
                if (type == "create-recognizer")
                {
                    Recognizer r = new Recognizer();
                    r.type = (string)json["recognizer-type"];
                    JArray transcripts = json["transcripts"] as JArray;
                    if (transcripts != null)
                    {
                        r.transcripts = transcripts.Select(t => (string)t).ToList();
                    }
                    string id;
                    lock (recognizers)
                    {
                        id = "recognizer-" + (++nextId);
                        recognizers[id] = r;
                    }
                    context.Response.Headers.Add("Set-Cookie", "cobalt-session=" + id + "; Path=/");
                    Reply(context, 200, new JObject { ["recognizer-id"] = id });
                }
                else if (type == "delete-recognizer")
                {
                    bool removed;
                    lock (recognizers)
                    {
                        removed = recognizers.Remove((string)json["recognizer-id"] ?? "");
                    }
                    Reply(context, removed ? 200 : 404, new JObject { ["message"] = removed ? "deleted" : "no such recognizer" });
                }
                else
                {
                    Reply(context, 400, new JObject { ["message"] = "unknown type " + type });
                }
                return;
            }
            if (path.EndsWith("/recognize"))
            {
                string evt = context.Request.Headers["event-type"];
                lock (Log) Log.Add(evt);
                Recognizer r;
                lock (recognizers)
                {
                    recognizers.TryGetValue(context.Request.Headers["recognizer-id"] ?? "", out r);
                }
                if (r == null)
                {
                    Reply(context, 404, new JObject { ["message"] = "no such recognizer" });
                    return;
                }
                switch (evt)
                {
                    case "streaming-audio":
                        if (r.ended)
                        {
                            Reply(context, 409, new JObject { ["message"] = "session ended" });
                            return;
                        }
                        r.audio.Write(body, 0, body.Length);
                        break;
                    case "clear-audio-queue":
                        // The queued audio is all taken in as it arrives: nothing waits.
                        break;
                    case "end-session":
                        r.ended = true;
                        break;
                    case "get-result":
                        Dictionary<string, object> result = Recognize(r);
                        string line = "result " + r.type + " (" + r.audio.Length / 2 + " samples): " + JsonConvert.SerializeObject(result);
                        lock (Log) Log.Add(line);
                        Answered?.Invoke(line);
                        Reply(context, 200, JObject.FromObject(result));
                        return;
                    default:
                        Reply(context, 400, new JObject { ["message"] = "unknown event-type " + evt });
                        return;
                }
                Reply(context, 200, new JObject { ["message"] = "ok" });
                return;
            }
            Reply(context, 404, new JObject { ["message"] = "not found" });
        }

        private static void Reply(HttpListenerContext context, int status, JObject json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private Dictionary<string, object> Recognize(Recognizer r)
        {
            List<Burst> bursts = Bursts(r.audio.ToArray());
            List<object> results = new List<object>();
            if (bursts.Count > 0 && r.transcripts.Count > 0)
            {
                if (r.type == "speech-verification")
                {
                    results.Add(Verify(Words(r.transcripts[0]), bursts));
                }
                else
                {
                    string nearest = r.transcripts.OrderBy(t => Math.Abs(Words(t).Length - bursts.Count)).First();
                    int count = Words(nearest).Length;
                    int score = 1000 * Math.Min(count, bursts.Count) / Math.Max(count, bursts.Count);
                    if (r.type == "limited-vocab")
                    {
                        // The vocabulary is heard in the order it was given, a word a burst.
                        List<string> heard = r.transcripts.SelectMany(Words).Take(bursts.Count).ToList();
                        List<object> hypothesis = heard.Select(w => (object)new Dictionary<string, object> { { "confidence", 1000 }, { "type", "word" }, { "value", w } }).ToList();
                        Dictionary<string, object> stt = new Dictionary<string, object>
                        {
                            { "cobalt_object", "stt_results" },
                            { "transcript", string.Join(" ", heard) },
                            { "nbest", new List<object> { new Dictionary<string, object> { { "confidence", 1000 }, { "hypothesis", hypothesis } } } }
                        };
                        results.Add(new Dictionary<string, object> { { "version", 1 }, { "cobalt_object", "limited_vocab_results" }, { "status", "ok" }, { "transcript", string.Join(" ", heard) }, { "score", 1000 }, { "stt_results", stt } });
                    }
                    else
                    {
                        results.Add(new Dictionary<string, object> { { "version", 1 }, { "cobalt_object", "constrained_results" }, { "status", "ok" }, { "transcript", nearest }, { "score", score } });
                    }
                }
            }
            return new Dictionary<string, object> { { "message", bursts.Count > 0 ? "ok" : "no speech" }, { "results", results } };
        }

        private static string[] Words(string transcript)
        {
            return (transcript ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Word i is heard in burst i. Its phones share the burst's time evenly and score its
        /// loudness (0.1 to 1); a word with no burst left scores 0 at the end of the audio.
        /// </summary>
        private static Dictionary<string, object> Verify(string[] words, List<Burst> bursts)
        {
            List<object> tokens = new List<object>();
            int end = bursts[bursts.Count - 1].end;
            int heard = 0;
            for (int i = 0; i < words.Length; i++)
            {
                Burst b = i < bursts.Count ? bursts[i] : null;
                List<string> phones = Phones(words[i]);
                int start = b != null ? b.start : end;
                int stop = b != null ? b.end : end;
                float score = b != null ? (float)Math.Round(Math.Max(0.1, Math.Min(1.0, b.rms / 0.1)), 2) : 0f;
                if (b != null)
                {
                    heard++;
                }
                tokens.Add(Token("<s>", 1f, start, start));
                for (int p = 0; p < phones.Count; p++)
                {
                    int t0 = start + (stop - start) * p / phones.Count;
                    int t1 = start + (stop - start) * (p + 1) / phones.Count;
                    tokens.Add(Token(phones[p], score, t0, t1));
                }
                tokens.Add(Token("</s>", 1f, stop, stop));
            }
            return new Dictionary<string, object>
            {
                { "version", 1 },
                { "cobalt_object", "speech_verification_results" },
                { "status", "ok" },
                { "transcript", string.Join(" ", words) },
                { "score", words.Length == 0 ? 0 : 1000 * heard / words.Length },
                { "token_correctness", tokens }
            };
        }

        private static Dictionary<string, object> Token(string token, float score, int startSample, int endSample)
        {
            return new Dictionary<string, object>
            {
                { "rating", score == 0f ? "bad" : "good" },
                { "token", token },
                { "score", score },
                { "time_start", startSample * 1000 / RATE },
                { "time_end", endSample * 1000 / RATE }
            };
        }

        private static readonly string[] PAIRS = { "TH", "SH", "CH", "NG", "PH", "EE", "OO", "AI", "AY", "OU", "OW", "OI", "OY", "ER", "CK", "WH" };
        private static readonly string[] PAIR_PHONES = { "TH", "SH", "CH", "NG", "F", "IY", "UW", "EY", "EY", "AW", "AW", "OY", "OY", "ER", "K", "W" };
        private static readonly string[] LETTER_PHONES =
        {
            "AE", "B", "K", "D", "EH", "F", "G", "HH", "IH", "JH", "K", "L", "M",
            "N", "AA", "P", "K", "R", "S", "T", "AH", "V", "W", "K S", "IY", "Z"
        };

        /// <summary>The word spelled out in ARPAbet, letter by letter (common pairs as one phone).</summary>
        private static List<string> Phones(string word)
        {
            List<string> phones = new List<string>();
            string w = new string(word.ToUpperInvariant().Where(c => c >= 'A' && c <= 'Z').ToArray());
            for (int i = 0; i < w.Length; i++)
            {
                int pair = i + 1 < w.Length ? Array.IndexOf(PAIRS, w.Substring(i, 2)) : -1;
                if (pair >= 0)
                {
                    phones.Add(PAIR_PHONES[pair]);
                    i++;
                }
                else if (i > 0 && w[i] == w[i - 1])
                {
                    continue;
                }
                else
                {
                    phones.AddRange(LETTER_PHONES[w[i] - 'A'].Split(' '));
                }
            }
            if (phones.Count == 0)
            {
                phones.Add("AH");
            }
            return phones;
        }

        /// <summary>Runs of 20 ms frames louder than the voice level, joined over short gaps.</summary>
        private static List<Burst> Bursts(byte[] pcm)
        {
            int samples = pcm.Length / 2;
            List<Burst> bursts = new List<Burst>();
            Burst current = null;
            double energy = 0;
            int quiet = 0;
            for (int f = 0; f * FRAME < samples; f++)
            {
                int n = Math.Min(FRAME, samples - f * FRAME);
                double sum = 0;
                for (int s = 0; s < n; s++)
                {
                    int at = (f * FRAME + s) * 2;
                    double v = (short)(pcm[at] | (pcm[at + 1] << 8)) / 32767.0;
                    sum += v * v;
                }
                double rms = Math.Sqrt(sum / n);
                if (rms >= VOICE_RMS)
                {
                    if (current == null)
                    {
                        current = new Burst { start = f * FRAME };
                        energy = 0;
                    }
                    current.end = f * FRAME + n;
                    energy += sum;
                    quiet = 0;
                }
                else if (current != null && ++quiet >= GAP_FRAMES)
                {
                    current.rms = Math.Sqrt(energy / (current.end - current.start));
                    bursts.Add(current);
                    current = null;
                }
            }
            if (current != null)
            {
                current.rms = Math.Sqrt(energy / (current.end - current.start));
                bursts.Add(current);
            }
            return bursts;
        }
    }
}
