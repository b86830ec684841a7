/*
 * Localizes the listed texts. The first call loads a tab-separated table once, and later calls
 * reuse it. FillText then writes each entry's text from the column whose header equals
 * LastLangSetting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言文本：按 LastLangSetting 指定的语言，把每个 LangClass 的 Key 对应文本填进它的 Text。
/// 文本来自数据文件 data/lang.txt（AssetType.Data，ResLocalPath 下）：以 Tab 分隔，首行 "Key 语言1 语言2..."，其余每行 "Key 文本1 文本2..."
/// </summary>
public class SerializeLangScript : MonoBehaviour
{
    const string LangBundle = "data";
    const string LangAsset = "lang.txt";

    public string LastLangSetting;
    public List<LangClass> Langls = new List<LangClass>();

    private string[] m_Langs;
    private Dictionary<string, string[]> m_Texts;

    /// <summary>
    /// 刷新文本，首次先加载语言数据
    /// </summary>
    public void RefreshLocalLangText()
    {
        if (m_Texts != null)
        {
            FillText();
            return;
        }
        ResourcesManager.I.Load(LangBundle, LangAsset, data =>
        {
            string text = (string)data;
            m_Texts = new Dictionary<string, string[]>();
            // Removing carriage returns stops CRLF files from leaving a stray character on each
            // row's last column. The first line of the file becomes the header, later blank lines
            // are skipped, and a repeated key keeps its last row.
            foreach (string line in text.Replace("\r", "").Split('\n'))
            {
                string[] cols = line.Split('\t');
                if (m_Langs == null)
                {
                    m_Langs = cols;
                }
                else if (line.Length > 0)
                {
                    m_Texts[cols[0]] = cols;
                }
            }
            FillText();
        }, AssetType.Data);
    }

    void FillText()
    {
        int col = m_Langs == null ? -1 : System.Array.IndexOf(m_Langs, LastLangSetting);
        // Rejects a missing language (-1) and also column 0, which holds the keys. For example,
        // with header "Key A B" and setting "B", the column is 2, so row "k x y" yields "y".
        if (col < 1)
        {
            Debug.LogError("没有这种语言 " + LastLangSetting);
            return;
        }
        foreach (LangClass lang in Langls)
        {
            string[] row;
            // A row with too few columns is logged like a missing key instead of being indexed
            // past its end.
            if (lang.Key != null && m_Texts.TryGetValue(lang.Key, out row) && col < row.Length)
            {
                lang.Text.text = row[col];
            }
            else
            {
                Debug.LogError("没有这个文本 " + lang.Key);
            }
        }
    }
}
