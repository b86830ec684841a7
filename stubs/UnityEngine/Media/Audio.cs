// Stand-in for Unity's audio: AudioClip (sample data, WAV decoding, other formats keep their bytes),
// AudioSource (plays a clip on loop time through UnityHost.EngineUpdate) and AudioType.
using System;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    /// <summary>Interleaved float samples; a clip read from a non-WAV file keeps its encoded bytes and has no samples.</summary>
    public sealed class AudioClip : Object
    {
        private float[] m_Data;

        private AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        internal byte[] EncodedBytes { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                throw new ArgumentException("Length of created clip, channels and frequency must be larger than 0.");
            }
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }

        /// <summary>Writes interleaved samples from offsetSamples on; false for a clip without sample data.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data == null || offsetSamples < 0 || offsetSamples >= samples)
            {
                return false;
            }
            Array.Copy(data, 0, m_Data, offsetSamples * channels, Math.Min(data.Length, m_Data.Length - offsetSamples * channels));
            return true;
        }

        /// <summary>A clip from a file's bytes: WAV (8/16-bit PCM, 32-bit float) is decoded, other data kept as is.</summary>
        internal static AudioClip FromBytes(string name, byte[] bytes, AudioType type)
        {
            AudioClip clip = new AudioClip { name = name, EncodedBytes = bytes };
            if (bytes == null || bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
            {
                return clip;
            }
            int format = 0, bits = 0;
            for (int i = 12; i + 8 <= bytes.Length;)
            {
                string id = Encoding.ASCII.GetString(bytes, i, 4);
                int len = BitConverter.ToInt32(bytes, i + 4);
                if (id == "fmt ")
                {
                    format = BitConverter.ToInt16(bytes, i + 8);
                    clip.channels = BitConverter.ToInt16(bytes, i + 10);
                    clip.frequency = BitConverter.ToInt32(bytes, i + 12);
                    bits = BitConverter.ToInt16(bytes, i + 22);
                }
                else if (id == "data" && clip.channels > 0 && bits > 0)
                {
                    int size = bits / 8, n = Math.Min(len, bytes.Length - i - 8) / size;
                    float[] data = new float[n - n % clip.channels];
                    for (int k = 0, p = i + 8; k < data.Length; k++, p += size)
                    {
                        data[k] = format == 3 && bits == 32 ? BitConverter.ToSingle(bytes, p)
                            : bits == 16 ? BitConverter.ToInt16(bytes, p) / 32768f
                            : bits == 8 ? (bytes[p] - 128) / 128f
                            : bits == 32 ? BitConverter.ToInt32(bytes, p) / 2147483648f : 0f;
                    }
                    clip.m_Data = data;
                    clip.samples = data.Length / clip.channels;
                    return clip;
                }
                i += 8 + len + (len & 1);
            }
            return clip;
        }
    }

    /// <summary>
    /// Plays its clip on loop time: time advances by deltaTime * pitch each frame (EngineUpdate) while the source
    /// is active and enabled, wraps when looping, otherwise stops at the clip's end and rewinds.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private float m_Time;
        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get; set; }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        /// <summary>Playback position in seconds, kept within the clip.</summary>
        public float time
        {
            get { return m_Time; }
            set { m_Time = clip != null ? Mathf.Clamp(value, 0, clip.length) : 0; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            if (m_Playing && !m_Paused)
            {
                m_Time = 0;
            }
            m_Playing = true;
            m_Paused = false;
            Listen();
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Playing && m_Paused)
            {
                m_Paused = false;
                Listen();
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0;
        }

        private void Listen()
        {
            UnityHost.EngineUpdate -= Tick;
            UnityHost.EngineUpdate += Tick;
        }

        private void Tick(float dt)
        {
            if (m_Destroyed || !m_Playing)
            {
                UnityHost.EngineUpdate -= Tick;
                return;
            }
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (m_Paused || clip == null)
            {
                return;
            }
            float len = clip.length;
            m_Time += dt * Mathf.Abs(pitch);
            if (m_Time >= len)
            {
                if (loop && len > 0)
                {
                    m_Time %= len;
                }
                else
                {
                    m_Playing = false;
                    m_Time = 0;
                }
            }
        }
    }
}
