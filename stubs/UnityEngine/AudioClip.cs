// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;

namespace UnityEngine
{
    // A clip that keeps its samples (interleaved channels) in an array; nothing is played.
    public class AudioClip : Object
    {
        private float[] data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        private AudioClip(string name, int lengthSamples, int channels, int frequency)
        {
            this.name = name;
            samples = Math.Max(0, lengthSamples);
            this.channels = Math.Max(1, channels);
            this.frequency = frequency;
            data = new float[samples * this.channels];
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, lengthSamples, channels, frequency);
        }

        // A clip made from downloaded bytes: a 16-bit PCM WAV file gives its real samples; an Ogg Vorbis
        // or MP3 file a silent clip of its length, rate and channels as its headers tell; anything else
        // a silent clip of the length its size would have at 128 kbit/s.
        internal static AudioClip FromBytes(string name, byte[] bytes)
        {
            AudioClip clip = FromWav(name, bytes) ?? FromOgg(name, bytes) ?? FromMp3(name, bytes);
            if (clip != null) return clip;
            long count = bytes == null ? 0 : bytes.LongLength;
            return new AudioClip(name, (int)(count * 44100L / 16000L), 2, 44100);
        }

        // Ogg Vorbis: rate and channels from the identification header, length from the last page's
        // granule position.
        private static AudioClip FromOgg(string name, byte[] b)
        {
            if (b == null || b.Length < 58 || b[0] != 'O' || b[1] != 'g' || b[2] != 'g' || b[3] != 'S') return null;
            int packet = 27 + b[26];
            if (packet + 16 > b.Length || b[packet] != 1 || b[packet + 1] != 'v') return null;
            int channels = b[packet + 11];
            int frequency = BitConverter.ToInt32(b, packet + 12);
            for (int i = b.Length - 14; i >= 0; i--)
            {
                if (b[i] == 'O' && b[i + 1] == 'g' && b[i + 2] == 'g' && b[i + 3] == 'S')
                {
                    long granule = BitConverter.ToInt64(b, i + 6);
                    if (granule < 0 || frequency <= 0 || channels <= 0) return null;
                    return new AudioClip(name, (int)granule, channels, frequency);
                }
            }
            return null;
        }

        private static readonly int[] Mp3BitratesV1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
        private static readonly int[] Mp3BitratesV2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
        private static readonly int[] Mp3RatesV1 = { 44100, 48000, 32000 };

        // MP3: bitrate, rate and channels from the first frame header, length from the size (constant
        // bitrate).
        private static AudioClip FromMp3(string name, byte[] b)
        {
            if (b == null || b.Length < 4) return null;
            int pos = 0;
            if (b.Length >= 10 && b[0] == 'I' && b[1] == 'D' && b[2] == '3')
            {
                pos = 10 + ((b[6] & 0x7F) << 21 | (b[7] & 0x7F) << 14 | (b[8] & 0x7F) << 7 | (b[9] & 0x7F));
            }
            for (; pos + 4 <= b.Length; pos++)
            {
                if (b[pos] != 0xFF || (b[pos + 1] & 0xE0) != 0xE0) continue;
                int version = (b[pos + 1] >> 3) & 3;
                int layer = (b[pos + 1] >> 1) & 3;
                int bitrateIndex = b[pos + 2] >> 4;
                int rateIndex = (b[pos + 2] >> 2) & 3;
                if (version == 1 || layer != 1 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3) continue;
                int bitrate = (version == 3 ? Mp3BitratesV1 : Mp3BitratesV2)[bitrateIndex] * 1000;
                int frequency = Mp3RatesV1[rateIndex] / (version == 3 ? 1 : version == 2 ? 2 : 4);
                int channels = (b[pos + 3] >> 6) == 3 ? 1 : 2;
                double seconds = (b.Length - pos) * 8.0 / bitrate;
                return new AudioClip(name, (int)(seconds * frequency), channels, frequency);
            }
            return null;
        }

        private static AudioClip FromWav(string name, byte[] b)
        {
            if (b == null || b.Length < 44 || b[0] != 'R' || b[1] != 'I' || b[2] != 'F' || b[3] != 'F') return null;
            int pos = 12;
            int channels = 0;
            int frequency = 0;
            int bits = 0;
            while (pos + 8 <= b.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && body + 16 <= b.Length)
                {
                    channels = BitConverter.ToInt16(b, body + 2);
                    frequency = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToInt16(b, body + 14);
                }
                else if (id == "data" && channels > 0 && bits == 16)
                {
                    int count = Math.Min(size, b.Length - body) / 2;
                    AudioClip clip = new AudioClip(name, count / channels, channels, frequency);
                    for (int i = 0; i < clip.data.Length; i++) clip.data[i] = BitConverter.ToInt16(b, body + i * 2) / 32768f;
                    return clip;
                }
                if (size < 0) break;
                pos = body + size + (size & 1);
            }
            return null;
        }

        internal override void OnCopied()
        {
            data = (float[])data.Clone();
        }

        // Reads samples from offsetSamples on, wrapping round to the start as the engine does.
        public bool GetData(float[] destination, int offsetSamples)
        {
            if (destination == null || data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < destination.Length; i++) destination[i] = data[(start + i) % data.Length];
            return true;
        }

        public bool SetData(float[] source, int offsetSamples)
        {
            if (source == null || data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < source.Length; i++) data[(start + i) % data.Length] = source[i];
            return true;
        }
    }
}
