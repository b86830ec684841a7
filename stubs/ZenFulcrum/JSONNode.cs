// Stand-in for ZenFulcrum EmbeddedBrowser's JSONNode: a JSON value with a small parser and writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ZenFulcrum.EmbeddedBrowser
{
    /// <summary>A JSON value: null, string, double, bool, List&lt;JSONNode&gt; (array) or Dictionary&lt;string, JSONNode&gt; (object).</summary>
    public class JSONNode
    {
        private readonly object m_Value;

        public JSONNode() { }

        public JSONNode(string value) { m_Value = value; }

        public JSONNode(double value) { m_Value = value; }

        public JSONNode(bool value) { m_Value = value; }

        private JSONNode(object value, bool raw) { m_Value = value; }

        /// <summary>The plain value (see the class summary).</summary>
        public object Value { get { return m_Value; } }

        public int Count
        {
            get
            {
                if (m_Value is List<JSONNode> a) return a.Count;
                if (m_Value is Dictionary<string, JSONNode> o) return o.Count;
                return 0;
            }
        }

        public JSONNode this[int index] { get { return ((List<JSONNode>)m_Value)[index]; } }

        /// <summary>The member, or a null node when absent.</summary>
        public JSONNode this[string key]
        {
            get { return m_Value is Dictionary<string, JSONNode> o && o.TryGetValue(key, out JSONNode v) ? v : new JSONNode(); }
        }

        /// <summary>This value written as JSON text.</summary>
        public string AsJSON
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                Write(sb);
                return sb.ToString();
            }
        }

        private void Write(StringBuilder sb)
        {
            switch (m_Value)
            {
                case null:
                    sb.Append("null");
                    break;
                case string s:
                    WriteString(sb, s);
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case double d:
                    sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case List<JSONNode> a:
                    sb.Append('[');
                    for (int i = 0; i < a.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        a[i].Write(sb);
                    }
                    sb.Append(']');
                    break;
                case Dictionary<string, JSONNode> o:
                    sb.Append('{');
                    bool first = true;
                    foreach (KeyValuePair<string, JSONNode> kv in o)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(sb, kv.Key);
                        sb.Append(':');
                        kv.Value.Write(sb);
                    }
                    sb.Append('}');
                    break;
            }
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            sb.Append('"');
        }

        /// <summary>Parses JSON text; throws FormatException on bad input.</summary>
        public static JSONNode Parse(string json)
        {
            int i = 0;
            JSONNode n = ParseValue(json, ref i);
            SkipSpace(json, ref i);
            if (i != json.Length) throw new FormatException("JSON: extra text at " + i);
            return n;
        }

        private static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        private static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw new FormatException("JSON: unexpected end");
            char c = s[i];
            if (c == '"') return new JSONNode(ParseString(s, ref i));
            if (c == '[')
            {
                List<JSONNode> a = new List<JSONNode>();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return new JSONNode(a, true); }
                while (true)
                {
                    a.Add(ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, ']');
                    return new JSONNode(a, true);
                }
            }
            if (c == '{')
            {
                Dictionary<string, JSONNode> o = new Dictionary<string, JSONNode>();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return new JSONNode(o, true); }
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length || s[i] != '"') throw new FormatException("JSON: key expected at " + i);
                    string key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    Expect(s, ref i, ':');
                    o[key] = ParseValue(s, ref i);
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, '}');
                    return new JSONNode(o, true);
                }
            }
            if (Word(s, ref i, "true")) return new JSONNode(true);
            if (Word(s, ref i, "false")) return new JSONNode(false);
            if (Word(s, ref i, "null")) return new JSONNode();
            int start = i;
            while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0) i++;
            if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            {
                throw new FormatException("JSON: bad value at " + start);
            }
            return new JSONNode(d);
        }

        private static bool Word(string s, ref int i, string w)
        {
            if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
            i += w.Length;
            return true;
        }

        private static void Expect(string s, ref int i, char c)
        {
            if (i >= s.Length || s[i] != c) throw new FormatException("JSON: '" + c + "' expected at " + i);
            i++;
        }

        private static string ParseString(string s, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            i++;
            while (true)
            {
                if (i >= s.Length) throw new FormatException("JSON: unterminated string");
                char c = s[i++];
                if (c == '"') return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (i >= s.Length) throw new FormatException("JSON: unterminated string");
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (i + 4 > s.Length) throw new FormatException("JSON: bad escape");
                        sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
                        i += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
