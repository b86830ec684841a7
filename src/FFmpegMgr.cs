/*
 * Launches a bundled ffmpeg executable with no arguments and reports its exit code and output.
 * StartExeFFmpeg starts the process with redirected streams; a coroutine on this component polls
 * each frame until the process has exited and both streams are read, then invokes the callback.
 */
using UnityEngine;
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Threading.Tasks;

public class FFmpegMgr : SingletonMono<FFmpegMgr>
{
    public FFmpegMgr()
    {
        
    }
    string getFFmpegPath()
    {
        // Builds the path from the exe directory, normalised to single forward slashes.
        return PathUtil.ToForwardSlash(PathUtil.ToSingleForwardSlash(Path.Combine(Util.GetExeDirName(),"virtualCompetition_release_Data/Plugins/ffmpeg.exe")));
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
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.RedirectStandardError = true;
        process.Start();
        // Both streams are read asynchronously from the start so a full pipe buffer cannot stall
        // the process before it exits.
        StartCoroutine(WaitExeExit(process, process.StandardOutput.ReadToEndAsync(), process.StandardError.ReadToEndAsync(), exeCallback));
    }

    /// <summary>
    /// Waits frame by frame until the program has ended and its output is read, then calls back with its exit code and output.
    /// </summary>
    IEnumerator WaitExeExit(Process process, Task<string> output, Task<string> error, System.Action<int, string> exeCallback)
    {
        while (!process.HasExited || !output.IsCompleted || !error.IsCompleted)
        {
            yield return null;
        }
        if (exeCallback != null)
        {
            // Standard output comes first, then standard error, in one string.
            exeCallback(process.ExitCode, output.Result + error.Result);
        }
    }
}
