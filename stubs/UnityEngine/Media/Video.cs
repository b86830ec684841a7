// Stand-in for Unity's VideoPlayer: a url's frame count and rate are what the host registered for it
// (AddHostVideo); preparing, playing, frames and seeks advance on loop time through UnityHost.EngineUpdate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);

        private static readonly Dictionary<string, KeyValuePair<ulong, float>> s_Videos = new Dictionary<string, KeyValuePair<ulong, float>>();

        private string m_Url;
        private bool m_Preparing;
        private bool m_Prepared;
        private bool m_PlayWhenPrepared;
        private bool m_Paused;
        private bool m_Started;
        private bool m_Seeking;
        private double m_Time;
        private long m_Frame = -1;
        private long m_LastReported = -1;

        /// <summary>Host-facing: the video found at that url has this many frames at this rate.</summary>
        public static void AddHostVideo(string url, ulong frameCount, float frameRate)
        {
            lock (s_Videos)
            {
                s_Videos[url] = new KeyValuePair<ulong, float>(frameCount, frameRate);
            }
        }

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler seekCompleted;
        public event EventHandler frameDropped;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;

        /// <summary>
        /// The stub draws nothing into targetTexture, whereas Unity's VideoPlayer renders each
        /// decoded frame into it.
        /// </summary>
        public RenderTexture targetTexture { get; set; }
        public bool sendFrameReadyEvents { get; set; }
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get { return m_Paused; } }
        public ulong frameCount { get; private set; }
        public float frameRate { get; private set; }
        private double Length { get { return frameRate > 0 ? frameCount / frameRate : 0; } }

        /// <summary>Changing the url drops what was prepared.</summary>
        public string url
        {
            get { return m_Url; }
            set
            {
                if (value != m_Url)
                {
                    Stop();
                    m_Url = value;
                }
            }
        }

        public double time
        {
            get { return m_Time; }
            set { Seek(value); }
        }

        /// <summary>The current frame (-1 before the first); setting it seeks, seekCompleted follows on the loop.</summary>
        public long frame
        {
            get { return m_Frame; }
            set { Seek(frameRate > 0 ? value / (double)frameRate : 0); }
        }

        private void Seek(double t)
        {
            m_Time = Math.Max(0, Length > 0 ? Math.Min(t, Length) : t);
            m_Frame = frameRate > 0 ? (long)(m_Time * frameRate + 1e-6) : 0;
            m_LastReported = -1;
            m_Seeking = true;
            Listen();
        }

        public void Prepare()
        {
            if (!m_Prepared)
            {
                m_Preparing = true;
                Listen();
            }
        }

        public void Play()
        {
            m_Paused = false;
            if (!m_Prepared)
            {
                m_PlayWhenPrepared = true;
                Prepare();
                return;
            }
            isPlaying = true;
            m_Started = false;
            Listen();
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPlaying = false;
                m_Paused = true;
            }
        }

        /// <summary>Stops, rewinds and drops the preparation.</summary>
        public void Stop()
        {
            isPlaying = false;
            m_Paused = false;
            m_PlayWhenPrepared = false;
            m_Preparing = false;
            m_Prepared = false;
            m_Time = 0;
            m_Frame = -1;
            m_LastReported = -1;
        }

        private void Listen()
        {
            UnityHost.EngineUpdate -= Tick;
            UnityHost.EngineUpdate += Tick;
        }

        private void Tick(float dt)
        {
            if (m_Destroyed)
            {
                UnityHost.EngineUpdate -= Tick;
                return;
            }
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (m_Preparing)
            {
                FinishPrepare();
            }
            if (m_Seeking)
            {
                m_Seeking = false;
                seekCompleted?.Invoke(this);
            }
            if (!isPlaying)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                started?.Invoke(this);
            }
            else
            {
                // Time moves only by the loop's dt in this stub. Unity's position follows its
                // decoder and audio clock.
                m_Time += dt;
            }
            long f = (long)(m_Time * frameRate + 1e-6);
            long last = (long)frameCount - 1;
            bool end = f >= last;
            m_Frame = Math.Min(f, last);
            if (m_Frame > m_LastReported + 1 && m_LastReported >= 0)
            {
                frameDropped?.Invoke(this);
            }
            if (m_Frame != m_LastReported)
            {
                m_LastReported = m_Frame;
                if (sendFrameReadyEvents)
                {
                    frameReady?.Invoke(this, m_Frame);
                }
            }
            if (end)
            {
                if (isPlaying && isLooping)
                {
                    m_Time = 0;
                    m_LastReported = -1;
                }
                else
                {
                    isPlaying = false;
                }
            }
        }

        /// <summary>
        /// No file is opened or decoded here: frame count and rate come only from what AddHostVideo
        /// registered, so a url never registered raises errorReceived even if the file exists.
        /// Unity reads these from the source itself.
        /// </summary>
        private void FinishPrepare()
        {
            m_Preparing = false;
            KeyValuePair<ulong, float> info = default(KeyValuePair<ulong, float>);
            bool found;
            lock (s_Videos)
            {
                found = m_Url != null && s_Videos.TryGetValue(m_Url, out info);
            }
            if (!found || info.Key == 0 || info.Value <= 0)
            {
                m_PlayWhenPrepared = false;
                errorReceived?.Invoke(this, "VideoPlayer cannot play url: " + m_Url);
                return;
            }
            frameCount = info.Key;
            frameRate = info.Value;
            m_Prepared = true;
            prepareCompleted?.Invoke(this);
            if (m_PlayWhenPrepared && !isPlaying)
            {
                m_PlayWhenPrepared = false;
                Play();
            }
        }
    }
}
