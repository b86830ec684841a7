// Stand-in for BestHTTP's Socket.IO client (SocketManager, Socket, Packet) over the SocketIOClient package, and its WebSocket type.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using UnityEngine;

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO
{
    /// <summary>A received event: its name and its arguments as a JSON array.</summary>
    public sealed class Packet
    {
        /// <summary>
        /// BestHTTP's Packet exposes more of the packet than the two properties this stub has.
        /// </summary>
        internal Packet(string eventName, string payload)
        {
            EventName = eventName;
            Payload = payload;
        }

        public string EventName { get; private set; }

        public string Payload { get; private set; }
    }

    /// <summary>Connects at once (retrying while refused) to "http://host:port/socket.io/" (the path becomes the client's Path option).</summary>
    public sealed class SocketManager
    {
        internal readonly SocketIOClient.SocketIO m_Client;
        internal Task m_Chain;
        private readonly TaskCompletionSource<bool> m_Connected = new TaskCompletionSource<bool>();
        internal bool m_Closed;

        /// <summary>
        /// This stub takes only the Uri; BestHTTP also has a constructor that takes SocketOptions.
        /// </summary>
        public SocketManager(Uri uri)
        {
            UriBuilder b = new UriBuilder(uri) { Path = "", Query = "" };
            if (b.Scheme == "ws") b.Scheme = "http";
            if (b.Scheme == "wss") b.Scheme = "https";
            string path = uri.AbsolutePath.TrimEnd('/');
            SocketIOClient.SocketIOOptions options = new SocketIOClient.SocketIOOptions { Path = path.Length > 0 ? path : "/socket.io" };
            m_Client = new SocketIOClient.SocketIO(b.Uri, options);
            // Only the root namespace's socket exists here, while BestHTTP's SocketManager also
            // hands out sockets for other namespaces through GetSocket.
            Socket = new Socket(this);
            m_Client.OnConnected += (s, e) => m_Connected.TrySetResult(true);
            m_Chain = m_Connected.Task;
            m_Client.ConnectAsync().ContinueWith(t => Socket.Post("error", t.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>The root namespace's socket.</summary>
        public Socket Socket { get; private set; }

        /// <summary>Disconnects, once connected after the emits already queued have been sent.</summary>
        public void Close()
        {
            if (m_Closed)
            {
                return;
            }
            m_Closed = true;
            Task pending = m_Connected.Task.IsCompleted ? m_Chain : Task.CompletedTask;
            pending.ContinueWith(t => m_Client.DisconnectAsync()).Unwrap().ContinueWith(t => m_Client.Dispose());
        }
    }

    /// <summary>Events arrive on the host loop (UnityHost.Post). "connect", "disconnect" and "error" come from the connection itself.</summary>
    public sealed class Socket
    {
        private readonly Dictionary<string, List<KeyValuePair<SocketIOCallback, bool>>> m_Handlers = new Dictionary<string, List<KeyValuePair<SocketIOCallback, bool>>>();

        internal Socket(SocketManager manager)
        {
            Manager = manager;
            manager.m_Client.OnConnected += (s, e) => Post("connect");
            manager.m_Client.OnDisconnected += (s, reason) => Post("disconnect", reason);
            manager.m_Client.OnError += (s, error) => Post("error", error);
            manager.m_Client.OnReconnectError += (s, error) => Post("error", error.Message);
        }

        public SocketManager Manager { get; private set; }

        /// <summary>
        /// This stub accepts only a string event name. BestHTTP's Socket also has On overloads for
        /// SocketIOEventTypes and an autoDecodePayload flag, plus Off methods to remove callbacks,
        /// and none of these exist here.
        /// </summary>
        public void On(string eventName, SocketIOCallback callback)
        {
            Add(eventName, callback, false);
        }

        /// <summary>Like On, but the callback is removed after its first event.</summary>
        public void Once(string eventName, SocketIOCallback callback)
        {
            Add(eventName, callback, true);
        }

        /// <summary>Sends the event with each argument as its own Socket.IO argument, in order after the connection.</summary>
        public Socket Emit(string eventName, params object[] args)
        {
            if (Manager.m_Closed)
            {
                throw new InvalidOperationException("Socket.IO connection closed");
            }
            SocketIOClient.SocketIO client = Manager.m_Client;
            Manager.m_Chain = Manager.m_Chain.ContinueWith(t =>
            {
                if (!client.Connected) throw new InvalidOperationException("Socket.IO not connected: " + eventName + " not sent");
                return client.EmitAsync(eventName, args ?? new object[0]);
            }).Unwrap();
            Manager.m_Chain.ContinueWith(t => Post("error", t.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
            return this;
        }

        private void Add(string eventName, SocketIOCallback callback, bool once)
        {
            if (!m_Handlers.TryGetValue(eventName, out List<KeyValuePair<SocketIOCallback, bool>> list))
            {
                list = new List<KeyValuePair<SocketIOCallback, bool>>();
                m_Handlers[eventName] = list;
                if (eventName != "connect" && eventName != "disconnect" && eventName != "error")
                {
                    Manager.m_Client.On(eventName, r =>
                    {
                        object[] args = new object[r.Count];
                        for (int i = 0; i < args.Length; i++) args[i] = Plain(r.GetValue(i));
                        Deliver(eventName, new Packet(eventName, r.ToString()), args);
                    });
                }
            }
            list.Add(new KeyValuePair<SocketIOCallback, bool>(callback, once));
        }

        internal void Post(string eventName, params object[] args)
        {
            Deliver(eventName, new Packet(eventName, JsonSerializer.Serialize(args)), args);
        }

        private void Deliver(string eventName, Packet packet, object[] args)
        {
            UnityHost.Post(() =>
            {
                if (!m_Handlers.TryGetValue(eventName, out List<KeyValuePair<SocketIOCallback, bool>> list))
                {
                    if (eventName == "error") Debug.LogError("Socket.IO: " + args[0]);
                    return;
                }
                KeyValuePair<SocketIOCallback, bool>[] run = list.ToArray();
                list.RemoveAll(h => h.Value);
                foreach (KeyValuePair<SocketIOCallback, bool> h in run) h.Key(this, packet, args);
            });
        }

        /// <summary>A JSON value as the plain value BestHTTP's decoder gives: string, double, bool, null, Dictionary&lt;string, object&gt;, List&lt;object&gt;.</summary>
        private static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Plain(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement v in e.EnumerateArray()) l.Add(Plain(v));
                    return l;
                default:
                    return null;
            }
        }
    }
}

namespace BestHTTP.WebSocket
{
    /// <summary>Named by the xLua register only.</summary>
    public class WebSocket
    {
    }
}
