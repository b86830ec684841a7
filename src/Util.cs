/*
 * Static helpers for age, screen-to-rect coordinates, Lua table conversion, stopping tweens and
 * the executable's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using XLua;

/// <summary>
/// 通用工具
/// </summary>
public static class Util
{
    /// <summary>
    /// 从出生日期到今天的整岁数
    /// </summary>
    public static int GetAge(int year, int month, int day)
    {
        DateTime today = DateTime.Today;
        int age = today.Year - year;
        // Subtracts one while this year's birthday is still ahead; for example, someone born on
        // month 6 day 15 gets 23 on month 6 day 14 twenty-four years later.
        if (today.Month < month || (today.Month == month && today.Day < day))
        {
            age--;
        }
        return age;
    }

    /// <summary>
    /// 屏幕坐标转成 rect 下的本地坐标
    /// </summary>
    public static Vector3 GetLocalPosition(RectTransform rect, Vector2 screenPos, Camera camera)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPos, camera, out local);
        // The Vector2 result widens to a Vector3 with z set to 0.
        return local;
    }

    /// <summary>
    /// Lua 表转成字典，键取字符串，嵌套的表同样转换
    /// </summary>
    public static Dictionary<string, object> LuatableToDic(LuaTable table)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        table.ForEach<object, object>((key, value) =>
        {
            LuaTable sub = value as LuaTable;
            // Keys take their ToString form, so a numeric key 1 and a string key "1" collide and
            // the one visited later wins; nested tables become nested dictionaries.
            dic[key.ToString()] = sub != null ? LuatableToDic(sub) : value;
        });
        return dic;
    }

    /// <summary>
    /// 停止动画
    /// </summary>
    public static void KillTweener(Tweener tweener)
    {
        if (tweener != null)
        {
            tweener.Kill();
        }
    }

    /// <summary>
    /// 可执行文件所在目录（数据目录的上一级）
    /// </summary>
    public static string GetExeDirName()
    {
        return Path.GetDirectoryName(Application.dataPath);
    }
}
