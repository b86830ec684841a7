// Stand-in for ZenFulcrum EmbeddedBrowser's Browser, BrowserNative and promises: no renderer; the host acts as the page.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public delegate void JSCallback(JSONNode args);

    public interface IPromise<T>
    {
        void Done(Action<T> onResolved, Action<Exception> onRejected);
    }

    /// <summary>A promise settled once; Done callbacks run when it settles (at once if it already has).</summary>
    internal sealed class Promise<T> : IPromise<T>
    {
        private readonly List<Action> m_Waiting = new List<Action>();
        private bool m_Settled;
        private T m_Value;
        private Exception m_Error;

        public void Done(Action<T> onResolved, Action<Exception> onRejected)
        {
            Action run = () =>
            {
                if (m_Error == null) onResolved?.Invoke(m_Value);
                else onRejected?.Invoke(m_Error);
            };
            if (m_Settled) run();
            else m_Waiting.Add(run);
        }

        internal void Settle(T value, Exception error)
        {
            m_Value = value;
            m_Error = error;
            m_Settled = true;
            foreach (Action a in m_Waiting) a();
            m_Waiting.Clear();
        }
    }

    public static class BrowserNative
    {
        /// <summary>Switches for the next native start (only stored).</summary>
        public static List<string> commandLineSwitches = new List<string>();

        /// <summary>True once a browser has loaded a page, until UnloadNative.</summary>
        public static bool SymbolsLoaded { get; internal set; }

        public static void UnloadNative()
        {
            SymbolsLoaded = false;
        }
    }

    /// <summary>A page load finishes on the next loop frame (ready, then loaded callbacks).
    /// Host side: HostPageFunctions answer CallFunction; HostCallFromPage calls a registered function.</summary>
    public class Browser : MonoBehaviour
    {
        private readonly Dictionary<string, JSCallback> m_Functions = new Dictionary<string, JSCallback>();
        private readonly List<Action> m_OnReady = new List<Action>();
        private readonly List<Action> m_OnLoaded = new List<Action>();
        private bool m_Ready;
        private bool m_Loaded;
        private int m_LoadId;

        /// <summary>Host side: the page's functions by name; CallFunction resolves with their result, rejects on a missing name or a throw.</summary>
        public readonly Dictionary<string, Func<JSONNode[], JSONNode>> HostPageFunctions = new Dictionary<string, Func<JSONNode[], JSONNode>>();

        public string Url { get; private set; }

        public bool IsLoaded { get { return m_Loaded; } }

        public void LoadURL(string url, bool force)
        {
            if (!force && m_Loaded && url == Url)
            {
                return;
            }
            Url = url;
            m_Loaded = false;
            int id = ++m_LoadId;
            BrowserNative.SymbolsLoaded = true;
            UnityHost.Post(() =>
            {
                if (id != m_LoadId)
                {
                    return;
                }
                m_Ready = true;
                RunAll(m_OnReady);
                m_Loaded = true;
                RunAll(m_OnLoaded);
            });
        }

        private static void RunAll(List<Action> list)
        {
            Action[] run = list.ToArray();
            list.Clear();
            foreach (Action a in run) a();
        }

        /// <summary>Runs the callback once the page has loaded (at once if it has).</summary>
        public void WhenLoaded(Action callback)
        {
            if (m_Loaded) callback();
            else m_OnLoaded.Add(callback);
        }

        /// <summary>Runs the callback once the browser is ready for commands (at once if it is).</summary>
        public void WhenReady(Action callback)
        {
            if (m_Ready) callback();
            else m_OnReady.Add(callback);
        }

        /// <summary>Cancels a page load in progress.</summary>
        public void Stop()
        {
            m_LoadId++;
        }

        /// <summary>Loads the current URL again and hands it to openReady once loaded.</summary>
        public void ReOpen(Action<string> openReady)
        {
            LoadURL(Url, true);
            WhenLoaded(() => openReady?.Invoke(Url));
        }

        public void RegisterFunction(string name, JSCallback callback)
        {
            m_Functions[name] = callback;
        }

        /// <summary>Calls the page function on the loop frame after the page has loaded.</summary>
        public IPromise<JSONNode> CallFunction(string name, params JSONNode[] arguments)
        {
            Promise<JSONNode> p = new Promise<JSONNode>();
            WhenLoaded(() => UnityHost.Post(() =>
            {
                if (!HostPageFunctions.TryGetValue(name, out Func<JSONNode[], JSONNode> f))
                {
                    p.Settle(null, new InvalidOperationException("page has no function " + name));
                    return;
                }
                JSONNode result;
                try
                {
                    result = f(arguments);
                }
                catch (Exception e)
                {
                    p.Settle(null, e);
                    return;
                }
                p.Settle(result, null);
            }));
            return p;
        }

        /// <summary>Host side: the page calls a registered function with a JSON array of arguments.</summary>
        public void HostCallFromPage(string functionName, string jsonArgs)
        {
            if (!m_Functions.TryGetValue(functionName, out JSCallback callback))
            {
                throw new KeyNotFoundException("no registered browser function " + functionName);
            }
            callback(JSONNode.Parse(string.IsNullOrEmpty(jsonArgs) ? "[]" : jsonArgs));
        }
    }
}
