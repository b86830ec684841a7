using UnityEngine;
using System;

/// <summary>
/// ini setting for game
/// </summary>
public static class GameSettingUtil
{
    /// <summary>
    /// 是否可以中途离开游戏
    /// </summary>
    public static bool CanQuit = false;


    /// <summary>
    /// change game quality
    /// </summary>
    public static void ChangeQuality(int level)
    {
        // level indexes the quality levels set up in the project; true also applies changes that
        // are costly to switch, such as anti-aliasing.
        QualitySettings.SetQualityLevel(level, true);
    }

    /// <summary>
    /// android 包是否使用bundle
    /// </summary>
    public static bool IsAssetBundle = true;

    /// <summary>
    /// 应用idf
    /// </summary>
    public static string Idf = "com.ixtavel.virtualcompetition";

    /// <summary>
    /// 1080p分辨率宽
    /// </summary>
    public static int ScreenWidth = 1920;

    /// <summary>
    /// 1080p分辨率高
    /// </summary>
    public static int ScreenHeight = 1080;

    /// <summary>
    /// 内部版本号
    /// </summary>
    public static string Version = "0.8.0";

    /// <summary>
    /// 外部版本号
    /// </summary>
    public static string Versioncode = "1";
}
