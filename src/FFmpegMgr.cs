using UnityEngine;
using System;
using System.IO;
using System.Diagnostics;

public class FFmpegMgr : SingletonMono<FFmpegMgr>
{
    public FFmpegMgr()
    {
        
    }
    string getFFmpegPath()
    {
        // Resolved from the executable's folder, with slashes collapsed to single forward slashes.
        string p = PathUtil.ToForwardSlash(PathUtil.ToSingleForwardSlash(Path.Combine(Util.GetExeDirName(),"virtualCompetition_release_Data/Plugins/ffmpeg.exe")));
        return p;
    }

    public void StartExeFFmpeg( System.Action<int, string> exeCallback)
    {
        string exeFile = getFFmpegPath();
        if (exeFile == null)
        {
            UnityEngine.Debug.LogError("没有找到FFmpeg程序");
            return;
        }
        
        Process process = new Process();
        process.StartInfo.FileName = exeFile;
        process.StartInfo.Arguments =string.Empty;
    }
}
