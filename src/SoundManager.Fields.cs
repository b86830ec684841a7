using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SoundManager's state: the music source and its times, the effect sources and the loaded clips.
/// </summary>
public partial class SoundManager
{
    /// <summary>
    /// Number of effect sources; PlaySound takes them in turn.
    /// </summary>
    public int poolNum = 5;
    private AudioSource[] m_soundSources = new AudioSource[0];
    /// <summary>
    /// Effect sources by index; StopSound empties it and PlaySound then uses m_soundSources directly.
    /// </summary>
    private Dictionary<int, AudioSource> m_soundPool = new Dictionary<int, AudioSource>();
    private int curSourceIndex;
    /// <summary>
    /// Loaded clips by name or path.
    /// </summary>
    private Dictionary<string, AudioClip> SoundList = new Dictionary<string, AudioClip>();
    private AudioSource m_sourceBgm;
    /// <summary>
    /// Music position kept by PauseBgm and used by PlayBgm/UnPauseBgm.
    /// </summary>
    private float _curBgmTime;
    private string str_TempBgm = "";
    private float _volSound = 1.0f;
    private float _volBgm = 1.0f;
    private Vector3 m_v3Pos;
    /// <summary>
    /// 0: clips as files; 1: encoded sound files through dClass (set in Start for platform 3).
    /// </summary>
    private int decodeMethod;

    /// <summary>
    /// Makes poolNum effect sources, each on its own child object.
    /// </summary>
    private void CreateSoundSource()
    {
        for (int i = 0; i < m_soundSources.Length; i++)
        {
            if (m_soundSources[i] != null)
            {
                Destroy(m_soundSources[i].gameObject);
            }
        }
        m_soundSources = new AudioSource[poolNum];
        m_soundPool.Clear();
        curSourceIndex = 0;
        for (int i = 0; i < poolNum; i++)
        {
            GameObject go = new GameObject("SoundSource" + i);
            go.transform.SetParent(transform);
            go.transform.position = m_v3Pos;
            AudioSource source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            m_soundSources[i] = source;
            m_soundPool[i] = source;
        }
    }
}
