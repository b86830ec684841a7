/*
 * Drives a video panel built on VideoPlayer. Awake wires the buttons, the slider and the player
 * events, and renders the video into a 960x540 RenderTexture shown on a RawImage. PlayVideoWithURL
 * stores the caller's callbacks, sets the URL and prepares the clip. PrepareCompleted then records
 * the frame count and rate, reports the duration and starts playback. After that, FrameRead hides
 * the thumbnail and spinner on the first frame, updates the slider, the time text and the playing
 * callback, and stops at the last frame. Seeks show a spinner until SeekCompleted, and the frame
 * count stays zero until preparation ends, which gates all frame math.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayerManager : MonoBehaviour
{
    public RawImage ThumbImage;

    public RawImage VideoRawImage;

    public AudioSource VideoSource;

    public RectTransform VideoRect;

    public VideoPlayer Player;

    public SButtonUGUI SButton;

    public SButtonUGUI PlayButton;

    public SButtonUGUI PauseButton;

    public Image PlayImg;

    public Image PauseImg;

    public Transform LoadingTr;

    public CanvasGroup UICGroup;

    public UGUISlider TimeSlider;

    public Text NowTimeText;

    public Text EndTimeText;

    /// <summary>
    /// Total frames of the prepared clip. It is zero until PrepareCompleted, and the seek methods
    /// and FrameRead skip their work while it is zero.
    /// </summary>
    private long m_FrameCount;

    public RenderTexture VideoRender;

    /// <summary>
    /// Frames per second from PrepareCompleted. FrameRead and time seeks divide or multiply by it
    /// only after m_FrameCount is positive.
    /// </summary>
    private float m_FrameRate = 0f;

    /// <summary>
    /// True while paused. PlayImg is shown in that state and PauseImg otherwise.
    /// </summary>
    private bool m_IsPause = false;

    private Tweener m_LoadingRotateTw;

    /// <summary>
    /// Receives the clip's total whole seconds once preparation completes.
    /// </summary>
    private Action<int> m_LoadedAction;

    /// <summary>
    /// Receives the whole elapsed seconds on each frame event.
    /// </summary>
    private Action<int> m_PlayingAction;

    /// <summary>
    /// Receives the player's error message.
    /// </summary>
    private Action<string> m_ErrorAction;

    /// <summary>
    /// Stays false until the first frame after a prepare or a stop, so FrameRead hides the
    /// thumbnail and spinner only once per clip.
    /// </summary>
    private bool isReady = false;

    private bool sliderState = true;

    /// <summary>
    /// Fade tweens of UICGroup, kept so a new show or hide cycle or a slider drag can kill them.
    /// </summary>
    private Tweener showTw;

    private Tweener hideTw;

    private void Awake()
    {
        SButton.SetClick(ShowOrHideSlider, false, false);
        PlayButton.SetClick(OnClick, false, false);
        PauseButton.SetClick(OnClick, false, false);
        // FrameRead advances the slider and the time text, so it needs frame-ready events.
        // OnDestroy detaches every handler added below.
        Player.sendFrameReadyEvents = true;
        Player.errorReceived += ErrorCallBack;
        Player.frameReady += FrameRead;
        Player.prepareCompleted += PrepareCompleted;
        Player.seekCompleted += SeekCompleted;
        Player.started += StartCallBack;
        Player.frameDropped += FrameDropped;
        m_IsPause = false;
        PlayImg.enabled = m_IsPause;
        PauseImg.enabled = !m_IsPause;
        TimeSlider.SetSliderChangeActionAndFinishAction(TimeValueChange,TimeValueFinish);
        TimeSlider.SetStartAction(TimeValueStart);
        // A colour target with a 24-bit depth buffer and no mipmaps. OnDestroy releases it.
        VideoRender = new RenderTexture(960,540,24,RenderTextureFormat.ARGB32,RenderTextureReadWrite.Default);
        VideoRender.useMipMap = false;
        VideoRender.autoGenerateMips = false;
        Player.targetTexture = VideoRender;
        VideoRawImage.texture = VideoRender;
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        // For example, 2340x1080 gives about 2.17, which is above 1.8, so the video height is 720.
        // 1920x1080 gives about 1.78 and uses 750.
        float aspect = (float)Screen.width / Screen.height;
        if (aspect > 1.8f)
        {
            VideoRect.sizeDelta = new Vector2(0f, 720f);
        }
        else
        {
            VideoRect.sizeDelta = new Vector2(0f, 750f);
        }
        if (ThumbImage != null)
        {
            ThumbImage.enabled = true;
        }
    }

    private void Update()
    {
    }

    public void OnClick(GameObject go)
    {
        PlayOrPause();
    }

    /// <summary>
    /// Each call restarts the controls' visibility cycle. It kills both running tweens, activates
    /// the control group, and starts a fade to zero that deactivates the group when done. A fade-in
    /// from 0 to 1 is added only when alpha is below 0.8.
    /// </summary>
    public void ShowOrHideSlider(GameObject go)
    {
        if (hideTw != null)
        {
            Util.KillTweener(hideTw);
            hideTw = null;
        }
        if (showTw != null)
        {
            Util.KillTweener(showTw);
            showTw = null;
        }
        UICGroup.gameObject.SetActive(value: true);
        // hideTw is always null here, because the kill above cleared it.
        if (hideTw == null)
        {
            hideTw = UICGroup.Fade(1f, 0f, 0.4f, delegate
            {
                UICGroup.gameObject.SetActive(value: false);
            }, 5f);
        }
        if (showTw == null && UICGroup.alpha < 0.8f)
        {
            showTw = UICGroup.Fade(0f, 1f, 0.4f);
        }
    }

    /// <summary>
    /// Called when a slider drag begins. Frame events stop so FrameRead cannot overwrite the slider
    /// value mid-drag, and the auto-hide tweens are killed so the controls stay visible.
    /// </summary>
    public void TimeValueStart()
    {
        Player.sendFrameReadyEvents = false;
        if (hideTw != null)
        {
            Util.KillTweener(hideTw);
            hideTw = null;
        }
        if (showTw != null)
        {
            Util.KillTweener(showTw);
            showTw = null;
        }
    }

    public void TimeValueChange(float value)
    {
    }

    /// <summary>
    /// Converts the slider fraction to a frame: 0.25 on a 5400-frame clip seeks to frame 1350.
    /// Frame events resume first, the spinner shows until SeekCompleted, and the controls restart
    /// their hide cycle.
    /// </summary>
    public void TimeValueFinish()
    {
        Player.sendFrameReadyEvents = true;
        if (m_FrameCount > 0)
        {
            ShowLoading();
            Player.frame = (int)(TimeSlider.value * m_FrameCount);
        }
        ShowOrHideSlider(null);
    }

    public void SeekVideo(int frame)
    {
        if (m_FrameCount > 0)
        {
            ShowLoading();
            Player.frame = frame;
            // Keeps the slider in step with a seek from code: frame 2700 of 5400 sets it to 0.5.
            TimeSlider.value = (float)frame / m_FrameCount;
        }
    }

    public void SeekVideoWithTime(int time)
    {
        if (m_FrameCount > 0)
        {
            ShowLoading();
            // Multiplies seconds by frame rate: 10 s at 30 fps is frame 300. The result is
            // truncated to int when the rate is not whole.
            Player.frame = (int)(time * m_FrameRate);
            TimeSlider.value = (float)Player.frame / m_FrameCount;
        }
    }

    public void SetUrl(string url)
    {
        Player.url = url;
        Player.isLooping = false;
    }

    /// <summary>
    /// Switches between playing and paused and swaps the icons to match.
    /// </summary>
    public void PlayOrPause()
    {
        if (m_IsPause)
        {
            Player.Play();
        }
        else
        {
            Player.Pause();
        }
        m_IsPause = !m_IsPause;
        PlayImg.enabled = m_IsPause;
        PauseImg.enabled = !m_IsPause;
    }

    /// <summary>
    /// Ends with m_IsPause true and the play icon shown.
    /// </summary>
    public void Pause()
    {
        m_IsPause = false;
        Player.Pause();
        m_IsPause = !m_IsPause;
        PlayImg.enabled = m_IsPause;
        PauseImg.enabled = !m_IsPause;
    }

    /// <summary>
    /// Ends with m_IsPause false and the pause icon shown.
    /// </summary>
    public void Play()
    {
        m_IsPause = true;
        Player.Play();
        m_IsPause = !m_IsPause;
        PlayImg.enabled = m_IsPause;
        PauseImg.enabled = !m_IsPause;
    }

    /// <summary>
    /// Rewinds to frame 0 and resets the slider and isReady, so a replay or the next clip goes
    /// through FrameRead's first-frame handling again.
    /// </summary>
    public void PlayStop()
    {
        Player.Stop();
        Player.frame = 0;
        m_IsPause = true;
        PlayImg.enabled = m_IsPause;
        PauseImg.enabled = !m_IsPause;
        TimeSlider.value = 0f;
        isReady = false;
    }

    /// <summary>
    /// Each call replaces all three callbacks. Playback does not start here; it starts on its own
    /// in PrepareCompleted.
    /// </summary>
    public void PlayVideoWithURL(Action<int> loadFinishAction, Action<int> playingAction, Action<string> errorAction, string url, bool isAuto = true)
    {
        if (ThumbImage != null)
        {
            ThumbImage.enabled = true;
        }
        m_IsPause = false;
        PlayImg.enabled = m_IsPause;
        PauseImg.enabled = !m_IsPause;
        m_LoadedAction = loadFinishAction;
        m_ErrorAction = errorAction;
        m_PlayingAction = playingAction;
        SetUrl(url);
        ShowLoading();
        // The next FrameRead hides the thumbnail and spinner for this clip too.
        isReady = false;
        Player.Prepare();
    }

    public void ErrorCallBack(VideoPlayer source, string message)
    {
        Debug.LogError(" Error " + message);
        if (m_ErrorAction != null)
        {
            m_ErrorAction(message);
        }
    }

    /// <summary>
    /// For example, at 30 fps frame 1500 gives 50 seconds and the text 00:50. At the last frame
    /// index, m_FrameCount - 1, the player stops and rewinds instead of moving the slider, and the
    /// playing callback still gets the elapsed seconds.
    /// </summary>
    public void FrameRead(VideoPlayer source, long frameIdx)
    {
        if (m_FrameCount > 0)
        {
            if (!isReady)
            {
                isReady = true;
                ShowOrHideSlider(null);
                if (ThumbImage != null)
                {
                    ThumbImage.enabled = false;
                }
                DissLoading();
            }
            int playedSeconds = (int)(frameIdx / m_FrameRate);
            int minutes = playedSeconds / 60;
            int seconds = playedSeconds % 60;
            if (frameIdx >= m_FrameCount - 1)
            {
                PlayStop();
            }
            else
            {
                TimeSlider.value = (float)frameIdx / m_FrameCount;
            }
            if (m_PlayingAction != null)
            {
                m_PlayingAction(playedSeconds);
            }
            NowTimeText.text = string.Format("{0}:{1}", minutes.ToString("00"), seconds.ToString("00"));
        }
    }

    /// <summary>
    /// Kills any running spin first so repeated calls do not stack tweens. It then turns the icon
    /// 361 degrees per second around z, looping without end until DissLoading.
    /// </summary>
    public void ShowLoading()
    {
        if (m_LoadingRotateTw != null)
        {
            Util.KillTweener(m_LoadingRotateTw);
            m_LoadingRotateTw = null;
        }
        LoadingTr.gameObject.SetActive(value: true);
        m_LoadingRotateTw = LoadingTr.DOLocalRotate(new Vector3(0f, 0f, 361f), 1.0f, RotateMode.LocalAxisAdd).SetLoops(-1);
    }

    public void DissLoading()
    {
        if (m_LoadingRotateTw != null)
        {
            Util.KillTweener(m_LoadingRotateTw);
            m_LoadingRotateTw = null;
        }
        LoadingTr.gameObject.SetActive(value: false);
    }

    /// <summary>
    /// frameCount is unsigned and is cast to long. For example, 5400 frames at 30 fps gives 180
    /// seconds, which is shown as 03:00 and passed to the load callback before Play.
    /// </summary>
    public void PrepareCompleted(VideoPlayer source)
    {
        m_FrameCount = (long)source.frameCount;
        m_FrameRate = source.frameRate;
        Debug.Log("PrepareCompleted Ratio " + m_FrameRate);
        int totalSeconds = (int)(m_FrameCount / m_FrameRate);
        int minutes = totalSeconds / 60;
        int seconds = totalSeconds % 60;
        EndTimeText.text = $"{minutes.ToString("00")}:{seconds.ToString("00")}";
        if (m_LoadedAction != null)
        {
            m_LoadedAction(totalSeconds);
        }
        Debug.Log("PrepareCompleted");
        Player.Play();
    }

    /// <summary>
    /// Ends the spinner shown by the seek methods and by TimeValueFinish.
    /// </summary>
    public void SeekCompleted(VideoPlayer source)
    {
        DissLoading();
        Debug.Log("SeekCompleted");
    }

    public void StartCallBack(VideoPlayer source)
    {
        Debug.Log("StartCallBack");
    }

    public void FrameDropped(VideoPlayer source)
    {
        Debug.Log("FrameDropped");
    }

    /// <summary>
    /// Detaches the handlers added in Awake and releases the RenderTexture's GPU memory.
    /// </summary>
    private void OnDestroy()
    {
        Player.errorReceived -= ErrorCallBack;
        Player.frameReady -= FrameRead;
        Player.prepareCompleted -= PrepareCompleted;
        Player.seekCompleted -= SeekCompleted;
        Player.started -= StartCallBack;
        Player.frameDropped -= FrameDropped;
        if (VideoRender != null)
        {
            VideoRender.Release();
        }
    }
}
