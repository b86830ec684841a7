using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using System;

public partial class SoundManager : MonoBehaviour
{
	public bool MuteBgm { get; set; }
	public bool MuteSound { get; set; }
	public AudioSource SoundSource { get; private set; }

	public void Start()
	{
		//使用lambda表达式简化起来很方便
		DispatchManager.CreateInstance().AddEventListener(ExDefine.MSG_VIDEO_OVER, (evt) =>
		{
			SetBgmVolume(1);
		});
		// notvip = mp3解码，就是dll文件编码后解码的mp3，sdk使用
		if (SDKManager.Instance != null)
		{
			int pType = SDKManager.Instance.GetPlatformType();

			if (pType == 3)//只有cocos平台走的是mp3解码
			{
				decodeMethod = 1;
			}
		}
	}

	//预加载音效，该过程可以理解为把音频加载到内存(未解压状态)
	//已经加载到内存可以直接使用，避免第一次播放声音时会有卡顿
	public void PreLoadSound()
	{		
		StartCoroutine (LoadSoundsInFolder("Assets/"+"Res/Sound/", true));
	}
	//卸载音效，在场景切换调用
	public void UnloadSound()
	{
		foreach (KeyValuePair<string, AudioClip> kvp in SoundList) {
			if(kvp.Value != null)
				DestroyImmediate (kvp.Value, true);
		}
		SoundList.Clear ();
		System.GC.Collect ();
	}

	public void Init()
	{
		_volSound = 1.0f;
		_volBgm = 1.0f;
		m_sourceBgm = gameObject.AddComponent<AudioSource>();
		m_v3Pos = Camera.main.transform.position;

		CreateSoundSource();
	}

	//设置背景音乐
	public void SetBgmClip(string path, bool loop = true)
	{
		StartCoroutine(GetAduioClip(path,x=>{ m_sourceBgm.clip=x;m_sourceBgm.loop=loop;},AudioType.UNKNOWN));
	}

	public void SetBgmClip(AudioClip clip, bool loop = true)
	{
		m_sourceBgm.clip = clip;
		m_sourceBgm.loop = loop;
	}
	
	public void PlayBgm(bool enableMix = true)
	{
		if (m_sourceBgm.clip != null)
		{
			m_sourceBgm.time=_curBgmTime;
			m_sourceBgm.Play ();
			str_TempBgm = m_sourceBgm.clip.name;
		}
	}
	
	public void PauseBgm()
	{
		_curBgmTime = m_sourceBgm.time;
		m_sourceBgm.Pause ();
	}

	public void UnPauseBgm()
	{
		m_sourceBgm.time = _curBgmTime;
		m_sourceBgm.UnPause ();
	}

	public void StopBgm()
	{
		_curBgmTime = 0.0f;
		str_TempBgm = "";
		m_sourceBgm.Stop ();
	}
	
	public void SetBgmVolume(float vol)
	{
		_volBgm = vol;
		m_sourceBgm.volume = vol;
	}

	//设置音效音量
	public void SetSoundVolume(float vol)
	{
		_volSound = vol;
	}

	//播放音效，播放前可能要强行停止正在播放的音效
	public void PlaySound(AudioClip clip, bool isOneShot = false)
	{
	    if (clip != null)
	    {
	        m_soundSources[curSourceIndex].DOKill();
	        if (m_soundPool.ContainsKey(curSourceIndex))
	        {
	            AudioSource nowSource = m_soundPool[curSourceIndex];
	            nowSource.clip = clip;
	            nowSource.volume = _volSound;
	            nowSource.loop = false;
	            nowSource.playOnAwake = false;
	            nowSource.transform.position = m_v3Pos;
	            nowSource.Play();
	            nowSource.pitch = 1;
	            SoundSource = nowSource;
	        }
	        else
	        {
	            AudioSource nowSource = m_soundSources[curSourceIndex];
	            nowSource.clip = clip;
	            nowSource.volume = _volSound;
	            SoundSource = nowSource;
	            nowSource.Play();
	        }

	        NextSourceIndex();
	    }
	}
	//播放音效，播放前可能要强行停止正在播放的音效
	public void PlaySound(string path, bool isOneShot = false, string group = "zh")
	{
		if (!string.IsNullOrEmpty(path))
		{
			StartCoroutine(GetAduioClip(path,x=>{PlaySound(x,isOneShot);},AudioType.UNKNOWN));
		}
	}
	private void NextSourceIndex()
	{
		curSourceIndex ++;
		if (curSourceIndex >= poolNum)
			curSourceIndex = 0;
	}
	//暂停音效
	public void PauseSound()
	{
		for (int i=0; i<m_soundSources.Length; i++)
		{
			m_soundSources[i].Pause();
		}
	}
	//停止音效
	public void StopSound()
	{
		for (int i=0; i<m_soundSources.Length; i++)
		{
			m_soundSources[i].Stop();
		}
		curSourceIndex = 0;

		if (null != m_soundPool)
		{
			m_soundPool.Clear();
		}
	}

	public void StartClipPlay(string clipName)
	{
		if (m_effectClipDic.ContainsKey(clipName))
		{
			if (clipName == "close_door")
			{
				GameObject uiMusic = GameObject.Find("ui_music");
				m_uiMusicSource = uiMusic != null ? uiMusic.GetComponent<AudioSource>() : null;
				if (m_uiMusicSource!=null)
				{
					m_uiMusicSource.Stop();
					m_uiMusicSource.clip = null;   //清除以前的音频文件
					m_uiMusicSource.clip = m_effectClipDic[clipName];
					m_uiMusicSource.loop=true;
					m_uiMusicSource.Play();
				}
			}
		}
	}

	//搜集到公共数组中
	public void CollectSound(string name, AudioClip clip)
	{
		SoundList[name] = clip;
	}
	//删除音效
	public void DeleteSound(string name, AudioClip clip)
	{
		SoundList.Remove(name);
	}
	//通过音效路径获取其AudioClip
	public AudioClip GetSoundWithAb(string _name_path)
	{
		_name_path = GetNameWithoutExtention (_name_path);
		AudioClip value;
		SoundList.TryGetValue (_name_path, out value);
		if (value == null) {
			AudioClip nowClip = ResourcesManager.I.LoadAbResSync<AudioClip> ("audio" , _name_path);
			SoundList [_name_path] = nowClip;
			return nowClip;
		}
		return value;
	}
	public string GetNameWithoutExtention(string nameWithExtention)
	{
		string nameSFile = nameWithExtention.Substring (nameWithExtention.LastIndexOf ("/") + 1, nameWithExtention.Length - nameWithExtention.LastIndexOf ("/") - 1);
		string name = nameSFile.Substring (0, nameSFile.LastIndexOf ("."));
		return name;
	}

	AudioSource m_uiMusicSource;
	IEnumerator LoadSoundsInFolder(string path, bool decompress)
	{    
		DirectoryInfo directory = new DirectoryInfo(path);
		foreach(var item in directory.GetFiles("*.*",SearchOption.AllDirectories))
		{
			if (item.Name.EndsWith(".meta"))
				continue;
			else if (item.Name.EndsWith(".ogg"))
			{
				Debug.Log("EE"+item.Name);
				string name = item.Name.Substring(0, item.Name.LastIndexOf("."));
				string file = "file:///" + item.FullName; 
				WWW www = new WWW(file);
				while (!www.isDone)
				{
					Debug.LogError ("loadallogg1111111111111");
					yield return new WaitForSeconds(100*Time.deltaTime);
				}
				AudioClip clip = www.GetAudioClip(false, true);
			Debug.LogError(clip.samples+"ogg name="+name);
				CollectSound(name, clip);
			}
			else if (item.Name.EndsWith(".mp3"))
			{
				string name = item.Name.Substring(0, item.Name.LastIndexOf("."));
				string file = "file:///" + item.FullName;
				WWW www = new WWW(file);
				while (!www.isDone)
				{
					yield return new WaitForSeconds(100*Time.deltaTime);
				}
				AudioClip clip = www.GetAudioClip(false, true);
				CollectSound(name, clip);
			}
		}
	}
	private Dictionary<string, AudioClip> m_effectClipDic=new Dictionary<string, AudioClip>();

	//编辑器开发，直接从文件加载音频实例核心
	public IEnumerator RefreshEffectClip(bool flag)
	{
	    //卸载音效
	    UnloadSound();
	    DirectoryInfo directory = new DirectoryInfo(ResourcesManager.I.ResLocalPath+"/Audio/");
	    //搜索文件包括子文件夹的文件
	    FileInfo[] files = directory.GetFiles("*", SearchOption.AllDirectories);

	    string infile;
	    foreach (var file in files)
	    {//过滤音效文件的格式
	        if (file.Extension != ".meta" && (file.Name.EndsWith(".ogg") || file.Name.EndsWith(".mp3")))
	        {
	            string[] pathParts = file.FullName.Split(new string[]{"Audio"},System.StringSplitOptions.None);
	            AudioClip loadedClip = null;
	            
	            if (SDKManager.Instance != null && SDKManager.Instance.GetPlatformType() == 1 && file.Name.EndsWith(".ogg"))
	            {
	                loadedClip = AudioDecode(file.Name,pathParts[1].Substring(1));
	            }
	            else
	            {
	                infile = "file://" + file.FullName;
	            
	            
	                WWW www_load = new WWW(infile);
	                while (!www_load.isDone)
	                {
	                    yield return new  WaitForSeconds(20*Time.deltaTime);
	                }
	                loadedClip = www_load.GetAudioClip(false, false);
	            }
	            
	            if (loadedClip!=null)
	            {
	                CollectSound(pathParts[1].Substring(1), loadedClip);
	            }
	            var effectUrl = "file://" + file.FullName;
	            
	            WWW _www = new WWW(effectUrl);
	            while (!_www.isDone)
	            {
	                yield return new  WaitForSeconds(20*Time.deltaTime);
	            }
	            if (file.Name=="close_door.ogg")
	            {
	              Debug.LogError("======!!!!!!!!!!file:="+file);
	                m_effectClipDic[Path.GetFileNameWithoutExtension(file.Name)]=_www.GetAudioClip(false, false);
	            }
	        }
	    }  
	}

	string m_audioUrl;
	int m_oggLoadingCount=0;
	public IEnumerator GetAllAudio(string _name, string path_post, bool IsNeedAb = true)
	{
		AudioClip nowClip;
		if (IsNeedAb && SDKManager.Instance.GetPlatformType()!=3) {
			nowClip = ResourcesManager.I.LoadAbResSync<AudioClip> ("audio", _name);

		} else {
		    Debug.LogError("--------音效路径"+ResourcesManager.I.ResSyncPath+"audio/"+path_post+_name);
		    m_audioUrl="file:///" + Unith5.FormatPath(ResourcesManager.I.ResSyncPath + "audio/" + path_post + _name);
			
		    WWW www_ogg = new WWW (m_audioUrl);
			
		    if (m_oggLoadingCount>60){
		        yield break;
		    }
		    if (m_audioUrl.EndsWith(".ogg"))
		    {
		        m_oggLoadingCount++;
		    }
			while (!www_ogg.isDone) {
			    yield return new  WaitForSeconds(20*Time.deltaTime);
			}
	        if (m_audioUrl.EndsWith(".ogg"))
	        {
	            m_oggLoadingCount--;
	            nowClip = www_ogg.GetAudioClip (false, false);
	        }
	        else
	        {   
	            nowClip = www_ogg.GetAudioClip (false, false,AudioType.MPEG);
	        }
		    
		}
		//_name为音效文件名，
		AudioClip value;
		if (nowClip != null) {
		    SoundList.TryGetValue (_name, out value);
		    if (value == null)
		   {   
		        SoundList [_name] = nowClip;
		    }
		    
		}
	}
	/// <summary>
	/// 音效解碼：b将读取的wav二进制通过algo解码为audioclip
	/// </summary>
	AudioClip AudioDecode(string _clipName,string _soundPath)
	{
	    
		AudioClip _clip = default(AudioClip);
		int position = 0;
		int length = 0;
		int _clipLength = 0;
	    const int HEADER_SIZE = 44;
		short[] pcmData;
	    byte[] orgBuffer;
		if (decodeMethod == 1)
		{
		    
		    #if (!UNITY_EDITOR && UNITY_IOS)
		    string _path=Application.dataPath.Replace("Data", "") + "/Res/" + _soundPath;
		    Debug.LogError("sound====="+_path);
		    const string ENDING = ".ogg";
		    
		    if (!_path.EndsWith(ENDING))
			    {
				    _path += ENDING;
		     }
		    _path=_path.Replace("\\","/");
		    orgBuffer = dClass.DE(_path);
		    
		    #else 
		    orgBuffer = dClass.DE(Application.streamingAssetsPath + "/Res/" + _soundPath);
		    #endif
		   	    
		    _clipLength = orgBuffer.Length - HEADER_SIZE;
		    length = _clipLength / 2;
		    pcmData = new short[length];
		    System.Buffer.BlockCopy(orgBuffer, HEADER_SIZE, pcmData, position, _clipLength);
		    float[] samples = new float[length];
		    for (int i = 0; i < length; i++)
		    {
		        samples[i] = pcmData[i] / 32768f;
		    }
		    _clip = AudioClip.Create(_clipName, length, 1, 22050, false);
		    _clip.SetData(samples, 0);
		}
		return _clip;
	}
	/// <summary>
	/// 加载音频，加载完成后通过回调返回
	/// </summary>
	/// <param name="path_post"></param>
	public IEnumerator GetAduioClip(string path_post,Action<AudioClip> _callback,AudioType _type=AudioType.MPEG)
	{
	    yield return 10;
	    AudioClip clip;
        
	    if (SoundList.TryGetValue(path_post, out clip))
	    {
            if (_callback!=null)
            { 
                _callback(clip);
            }
        }
	    else if (SDKManager.Instance != null && SDKManager.Instance.GetPlatformType() == 1 && path_post.EndsWith(".ogg"))
	    {
	        AudioClip audioClip = AudioDecode(path_post.Substring(path_post.LastIndexOf("/") + 1), path_post);
	        if (audioClip!=null)
	        {
	            CollectSound(path_post, audioClip);
	        }
	        if (_callback!=null)
	        {
	            _callback(audioClip);
	        }
	    }
	    else
	    {
	        string loadUrl;
	        if (SDKManager.Instance!=null&&SDKManager.Instance.GetPlatformType()!=3)
	        { 
	            loadUrl="file://"+Unith5.FormatPath(ResourcesManager.I.ResSyncPath + "audio/"+ path_post); 
	        }
	        else
	        { 
	            loadUrl=Unith5.FormatPath("file:///"+Application.streamingAssetsPath + "/Res/Audio/" + path_post)+(_type == AudioType.MPEG ? "" : ".mp3");
	        }
	        switch (_type)
	        {
	            case AudioType.WAV:
	                loadUrl=loadUrl+".wav";
	                break;
	            case AudioType.MPEG:
	                loadUrl=loadUrl+".mp3";
	                break;
	            case AudioType.OGGVORBIS:
	                loadUrl=loadUrl+".ogg";
	                break;
	            default:
	                
	                break;
	            
	        }
	        Debug.LogError("full"+loadUrl);
	        
	        using (UnityWebRequest uwrAudio = UnityWebRequestMultimedia.GetAudioClip(loadUrl, AudioType.UNKNOWN))
	        {
	            uwrAudio.chunkedTransfer = false;
	        
	            yield  return uwrAudio.SendWebRequest();
	        
	            if (uwrAudio.isNetworkError)
	            {
	                throw new Exception(string.Format("Load clip [{0}] result: [{1}] [{2}]", path_post, uwrAudio.error, uwrAudio.url));

	            }
	            else if (uwrAudio.isHttpError)
	            {
	                throw new Exception(string.Format("Load clip [{0}] result: [{1}] [{2}]", path_post, uwrAudio.error, uwrAudio.url));
	            }
	            else
	            {
	                AudioClip loadedClip = DownloadHandlerAudioClip.GetContent(uwrAudio);
	                if (loadedClip!=null)
	                {
	                    CollectSound(path_post,loadedClip);
	                }
	            
	                if (_callback!=null)
	                {
	                    _callback (loadedClip);
	                }
	                yield return loadedClip;
	            }
	        }

	    }
	}
}
