// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// WWW and WWWForm: real requests on a worker thread, http(s) through HttpClient, file:// URLs and
// plain paths from disk. Textures and audio clips made from the bytes are blank ones of the right size;
// a movie is the game's MovieTexture holder, ready once downloaded, with a clip of the bytes as sound,
// played on by the loop until its duration has passed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly string m_Url;
        private volatile bool m_Done;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        private AssetBundle m_Bundle;
        private readonly object m_MovieLock = new object();
        private global::MovieTexture m_Movie;

        public WWW(string url) : this(url, (byte[])null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Dictionary<string, string> sent = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            Task.Run(() => Fetch(postData, sent));
        }

        /// <summary>No download cache here: the url is fetched.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        private void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (m_Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    FetchHttp(postData, headers);
                }
                else
                {
                    // A file: URL names one absolute path however many slashes follow "file:".
                    string path = m_Url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? "/" + Uri.UnescapeDataString(m_Url.Substring(5)).TrimStart('/') : m_Url;
                    if (File.Exists(path))
                    {
                        m_Bytes = File.ReadAllBytes(path);
                    }
                    else
                    {
                        m_Error = "Couldn't open file " + path;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_Done = true;
                lock (m_MovieLock)
                {
                    if (m_Movie != null)
                    {
                        FillMovie();
                    }
                }
            }
        }

        private void FetchHttp(byte[] postData, Dictionary<string, string> headers)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_Url))
            {
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult())
                {
                    Dictionary<string, string> received = new Dictionary<string, string>();
                    received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                    {
                        received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    m_Headers = received;
                    m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
        }

        public string url
        {
            get { return m_Url; }
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        /// <summary>The body is sent in one piece: 1 once the request is over.</summary>
        public float uploadProgress
        {
            get { return m_Done ? 1f : 0f; }
        }

        /// <summary>The number of bytes downloaded.</summary>
        public int size
        {
            get { return bytes.Length; }
        }

        /// <summary>Null when the request succeeded.</summary>
        public string error
        {
            get { return m_Done ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_Done ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_Done ? m_Headers : new Dictionary<string, string>(); }
        }

        /// <summary>A new blank texture of the downloaded image's size each time.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public Texture2D textureNonReadable
        {
            get { return texture; }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        /// <summary>A clip made from the downloaded bytes (WAV gives its samples, other kinds a silent clip of their length).</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            Uri uri;
            string path = Uri.TryCreate(m_Url, UriKind.Absolute, out uri) ? uri.AbsolutePath : m_Url;
            return AudioClip.FromBytes(Path.GetFileNameWithoutExtension(path), bytes);
        }

        /// <summary>
        /// The movie being downloaded: the same holder each time, which becomes ready to play (with
        /// the downloaded bytes' clip as its sound) when the download ends without error.
        /// </summary>
        public global::MovieTexture movie
        {
            get
            {
                lock (m_MovieLock)
                {
                    if (m_Movie == null)
                    {
                        m_Movie = new global::MovieTexture();
                        Movies.Add(m_Movie);
                        if (m_Done)
                        {
                            FillMovie();
                        }
                    }
                    return m_Movie;
                }
            }
        }

        private void FillMovie()
        {
            if (m_Error != null)
            {
                return;
            }
            m_Movie.audioClip = GetAudioClip(false, true);
            m_Movie.duration = m_Movie.audioClip.length;
            m_Movie.isReadyToPlay = true;
        }

        /// <summary>The bundle the bytes describe (see AssetBundle); null before the download ends or on error.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || m_Error != null)
                {
                    return null;
                }
                if (m_Bundle == null)
                {
                    m_Bundle = AssetBundle.FromBytes(m_Bytes);
                }
                return m_Bundle;
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The movies that WWW handed out, played on by the loop in frame time: a movie ready and
    /// playing stops once its duration has passed (a looping one starts over). A pause keeps the
    /// place.
    /// </summary>
    internal static class Movies
    {
        private sealed class Played
        {
            public global::MovieTexture movie;
            public float seconds;
        }

        private static readonly List<Played> movies = new List<Played>();

        internal static void Add(global::MovieTexture movie)
        {
            lock (movies)
            {
                movies.Add(new Played { movie = movie });
            }
        }

        internal static void Clear()
        {
            lock (movies)
            {
                movies.Clear();
            }
        }

        internal static void Advance(float deltaTime)
        {
            Played[] all;
            lock (movies)
            {
                all = movies.ToArray();
            }
            foreach (Played p in all)
            {
                if (!p.movie.isPlaying || !p.movie.isReadyToPlay)
                {
                    continue;
                }
                p.seconds += deltaTime;
                if (p.seconds >= p.movie.duration)
                {
                    p.seconds = p.movie.loop && p.movie.duration > 0f ? p.seconds % p.movie.duration : 0f;
                    p.movie.isPlaying = p.movie.loop;
                }
            }
        }
    }

    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        /// <summary>The url-encoded body.</summary>
        internal byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
        }

        internal Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
