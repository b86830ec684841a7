using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WebStream : MonoBehaviour
{
	public RawImage frame;
	private CustomWebRequest req;
	/// <summary>
	/// Buffer handed to the download handler; every StartRecord call reuses the same one.
	/// </summary>
	byte[] bytes = new byte[90000];
	/// <summary>
	/// The camera's stream address (the device's own address by default).
	/// </summary>
	public string url = "http://192.168.4.1/";
    private UnityWebRequest webRequest;
    private float m_nowtime;
    private float m_timerate = 1;
	private bool m_startrecord;
	private float m_fps;

	void Start ()
	{
		
	}

	public void StartRecord ()
	{
		m_startrecord = true;
		System.GC.Collect();
		// This raises the connection limit for the whole process, not just this stream.
		System.Net.ServicePointManager.DefaultConnectionLimit = 50;

		// A stream still running from an earlier StartRecord is stopped first, as CloseRecord does.
		if (webRequest != null) {
			webRequest.Abort();
			webRequest.Dispose();
		}
		 webRequest = new UnityWebRequest(url);
		 req = new CustomWebRequest(bytes);

        req.webStream = this;
        req.Framecount = 0;
        m_nowtime = 0;

        webRequest.downloadHandler = req;
		webRequest.SendWebRequest();
		frame.enabled = true;
	}

	public void CloseRecord ()
	{
		m_startrecord = false;
	    UnityWebRequest.Delete(url);
		// Abort comes before Dispose, then the field is nulled so a second CloseRecord skips this.
		if (webRequest != null) {
       webRequest.Abort();
       webRequest.Dispose();
       webRequest = null;
	   }
	   	Resources.UnloadUnusedAssets();
		System.GC.Collect();
	    
		frame.enabled = false;
	}
}
