/*
 * Drives SoundManager through UnityHost frames against WAV, OGG and MP3 files written to the
 * resource folders, covering background music, the pooled effect sources, the video-over event,
 * effect clips on a separate AudioSource, preloading and the cache. Each test builds a fresh scene
 * with Scene() before writing its files, because the files are placed under paths read from
 * ResourcesManager.I. Loads complete asynchronously, so the tests poll with ResourceTests.RunUntil
 * or step frames before asserting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
    /// <summary>Main camera, ResourcesManager, SDKManager (platform 0) and an initialized SoundManager.</summary>
    static SoundManager Scene()
    {
        // Clears the previous test's objects, because the managers are process-wide singletons.
        ResourceTests.Fresh();
        var cam = ResourceTests.Add<Camera>("Main Camera");
        // The tag is set so a lookup of the main camera finds this object.
        cam.tag = "MainCamera";
        ResourceTests.Add<ResourcesManager>("Res");
        ResourceTests.Add<SDKManager>("SDK");
        var snd = ResourceTests.Add<SoundManager>("Sound");
        // The pool size is set before Init. EffectsRotateOverThePoolWithTheSoundVolume relies on
        // exactly these three effect sources.
        snd.poolNum = 3;
        snd.Init();
        // One frame is stepped before the manager is handed to a test.
        UnityHost.Step();
        return snd;
    }

    /// <summary>A mono 16-bit 8 kHz WAV of the given length under ResSyncPath/audio.</summary>
    static void WriteWav(string name, float seconds)
    {
        // ResSyncPath is concatenated with no separator, so it is expected to end with one.
        string path = ResourcesManager.I.ResSyncPath + "audio/" + name;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // For 2 seconds, n = 16000 samples, which is the clip length asserted in the music test.
        int n = (int)(8000 * seconds);
        using (var w = new BinaryWriter(File.Create(path)))
        {
            // The RIFF size is 36 header bytes plus 2 bytes per sample, e.g. 36 + 32000 = 32036
            // for 2 s.
            w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray());
            // These are the fmt chunk fields: size 16, PCM 1, one channel, 8000 Hz, byte rate
            // 16000 (8000 × 2), block align 2 and 16 bits.
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(n * 2);
            for (int i = 0; i < n; i++)
            {
                // A sine with amplitude 8000 stays well inside the short range, so the cast never
                // overflows.
                w.Write((short)(Math.Sin(i * 0.1) * 8000));
            }
        }
    }

    [Fact]
    public void MusicFromAWavFilePlaysPausesResumesAtTheSameTimeAndStops()
    {
        SoundManager snd = Scene();
        WriteWav("music.wav", 2f);
        AudioSource bgm = snd.GetComponent<AudioSource>();
        snd.SetBgmClip("music.wav");
        ResourceTests.RunUntil(() => bgm.clip != null);
        // 8000 Hz × 2 s = 16000 samples, which shows the file was decoded rather than a
        // placeholder clip being assigned.
        Assert.Equal(16000, bgm.clip.samples);
        Assert.True(bgm.loop);
        snd.PlayBgm();
        UnityHost.RunSeconds(0.5f);
        snd.PauseBgm();
        // Reading the time right after the pause gives the playback position at that moment; 0.5 s
        // of frames should put it near 0.5.
        float t = bgm.time;
        Assert.InRange(t, 0.45f, 0.55f);
        UnityHost.RunSeconds(0.3f);
        snd.UnPauseBgm();
        Assert.True(bgm.isPlaying);
        // The 0.3 s spent paused must not advance the position; unpausing resumes from the same
        // time.
        Assert.Equal(t, bgm.time);
        UnityHost.Step();
        // One further frame moves the position forward, which proves playback really restarted.
        Assert.True(bgm.time > t);
        snd.StopBgm();
        Assert.False(bgm.isPlaying);
        // Stopping rewinds to 0, unlike pausing.
        Assert.Equal(0f, bgm.time);
    }

    [Fact]
    public void EffectsRotateOverThePoolWithTheSoundVolume()
    {
        SoundManager snd = Scene();
        WriteWav("beep.wav", 0.5f);
        // The volume is set before the first effect plays, so each pooled source must pick it up
        // when it is used.
        snd.SetSoundVolume(0.5f);
        snd.PlaySound("beep.wav");
        ResourceTests.RunUntil(() => snd.SoundSource != null);
        // The clip name drops the ".wav" extension of the file name.
        Assert.Equal("beep", snd.SoundSource.clip.name);
        var used = new[] { snd.SoundSource }.ToList();
        for (int i = 0; i < 3; i++)
        {
            // Replaying the already loaded clip directly skips the file load, so SoundSource is
            // updated synchronously.
            snd.PlaySound(snd.SoundSource.clip);
            used.Add(snd.SoundSource);
        }
        // Four plays over a pool of three give three distinct sources.
        Assert.Equal(3, used.Distinct().Count());
        // The fourth play reuses the first source: the sources rotate round-robin.
        Assert.Same(used[0], used[3]);
        Assert.True(used.All(s => s.isPlaying && s.volume == 0.5f));
        snd.StopSound();
        Assert.DoesNotContain(used, s => s.isPlaying);
    }

    [Fact]
    public void VideoOverRestoresTheMusicVolume()
    {
        SoundManager snd = Scene();
        snd.SetBgmVolume(0.2f);
        DispatchManager.CreateInstance().DispatchEvent(ExDefine.MSG_VIDEO_OVER);
        // The event sets the music volume to 1 rather than back to the 0.2 set before it.
        Assert.Equal(1f, snd.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void EffectClipsFromFilesPlayCloseDoorOnUiMusic()
    {
        SoundManager snd = Scene();
        var ui = ResourceTests.Add<AudioSource>("ui_music");
        string dir = ResourcesManager.I.ResLocalPath + "/Audio/";
        Directory.CreateDirectory(dir);
        // The bytes are not real audio. Only the file name under ResLocalPath/Audio/ matters for
        // the clip name checked below.
        File.WriteAllBytes(dir + "close_door.ogg", new byte[] { 1, 2, 3 });
        bool done = false;
        // Wrap signals when RefreshEffectClip has finished, so playback is started only after the
        // clips are gathered.
        snd.StartCoroutine(Wrap(snd.RefreshEffectClip(true), () => done = true));
        ResourceTests.RunUntil(() => done);
        // The clip is requested without its extension and is played on the "ui_music" source, not
        // on the manager's own.
        snd.StartClipPlay("close_door");
        Assert.Equal("close_door", ui.clip.name);
        Assert.True(ui.loop && ui.isPlaying);
    }

    static System.Collections.IEnumerator Wrap(System.Collections.IEnumerator inner, Action after)
    {
        // Yielding the inner enumerator runs it to the end before after() is called.
        yield return inner;
        after();
    }

    [Fact]
    public void PreloadedClipsPlayFromMemoryUntilDeleted()
    {
        SoundManager snd = Scene();
        // SoundList is private, so reflection reads the cache dictionary, which is keyed by clip
        // name.
        var list = (System.Collections.IDictionary)typeof(SoundManager).GetField("SoundList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(snd);
        string cwd = Environment.CurrentDirectory;
        Directory.CreateDirectory(Application.HostRoot + "/Assets/Res/Sound");
        File.WriteAllBytes(Application.HostRoot + "/Assets/Res/Sound/pre.mp3", new byte[] { 1, 2, 3 });
        // PreLoadSound resolves Assets/Res/Sound relative to the working directory, so the
        // directory is switched to HostRoot while it runs.
        Environment.CurrentDirectory = Application.HostRoot;
        try
        {
            snd.PreLoadSound();
            ResourceTests.RunUntil(() => list.Contains("pre"));
        }
        finally
        {
            // The working directory is restored even if loading fails, because it is process-wide.
            Environment.CurrentDirectory = cwd;
        }
        // The file is deleted first, so the play below can only succeed from the in-memory cache.
        File.Delete(Application.HostRoot + "/Assets/Res/Sound/pre.mp3");
        snd.PlaySound("pre");
        ResourceTests.RunUntil(() => snd.SoundSource != null);
        Assert.Same(list["pre"], snd.SoundSource.clip);
        snd.DeleteSound("pre", snd.SoundSource.clip);
        // DeleteSound removes the entry, leaving the cache empty.
        Assert.Empty(list);
        // With neither a cache entry nor a file, playing the clip again logs the load error.
        ResourceTests.Errors(() => snd.PlaySound("pre"), "Load clip [pre]");
    }

    [Fact]
    public void FilesLoadedOneAfterAnotherAreCachedPastSixtyOggs()
    {
        SoundManager snd = Scene();
        var list = (System.Collections.IDictionary)typeof(SoundManager).GetField("SoundList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(snd);
        string dir = ResourcesManager.I.ResSyncPath + "audio/";
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(dir + "a.ogg", new byte[] { 1, 2, 3 });
        File.WriteAllBytes(dir + "b.mp3", new byte[] { 1, 2, 3 });
        bool done = false;
        snd.StartCoroutine(Wrap(Loads(snd), () => done = true));
        // The loop is bounded so a load that never finishes fails the assertions instead of
        // hanging.
        for (int i = 0; i < 100000 && !done; i++)
        {
            UnityHost.Step();
        }
        Assert.True(list.Contains("a.ogg"));
        Assert.True(list.Contains("b.mp3"));
    }

    static System.Collections.IEnumerator Loads(SoundManager snd)
    {
        // The same OGG is loaded 61 times in a row before a different MP3 file.
        for (int i = 0; i < 61; i++)
        {
            yield return snd.GetAllAudio("a.ogg", "", false);
        }
        // Unlike the preload case, the cache keys here keep the file extension.
        yield return snd.GetAllAudio("b.mp3", "", false);
    }

    [Fact]
    public void AMissingFileTakesTheErrorPath()
    {
        SoundManager snd = Scene();
        ResourceTests.Errors(() => snd.PlaySound("nothere.wav"), "Load clip [nothere.wav]");
        // Three frames give the failed load time to settle; no source is ever assigned.
        UnityHost.Run(3);
        Assert.Null(snd.SoundSource);
    }
}
