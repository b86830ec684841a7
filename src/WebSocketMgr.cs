using UnityEngine;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using System;
using XLua;

/// <summary>
/// 加入websocket功能，用于通讯
/// </summary>
public class WebSocketMgr : SingletonMono<WebSocketMgr>
{
    /// <summary>
    /// 通讯管理器
    /// </summary>
    private SocketManager _mgr = null;

    private void Start()
    {
    }
    private void Update()
    {
    }

    /// <summary>
    /// 初始化ws，设置链接url
    /// </summary>
    /// <param name="url"></param>
    public SocketManager Init(string url)
    {
        // Only the first url is used. Later calls return the existing manager, even after Close.
        if (_mgr == null)
            _mgr = new SocketManager(new Uri(url));
        return _mgr;
    }

    /// <summary>
    /// 添加客户端监听服务端消息事件（一次性，即当前监听到了信息之后就会取消对该事件的监听）
    /// </summary>
    /// <param name="eventName"></param> 事件名称
    /// <param name="callback"></param> 自定义事件回调
    public void AddOnceEvent(string eventName,
        System.Action<Socket, Packet, object[]> callback)
    {
        // Init must have been called first. The handler is removed after its first event.
        _mgr.Socket.Once(eventName, (s, p, objs) =>
        {
            callback(s, p, objs);
        });
    }

    /// <summary>
    /// 添加监听（当一直监听到了服务端发送过来的信息的时候执行回调，相当于持续监听的意思）
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="callback"></param>
    public void AddOnEvent(string eventName,
        System.Action<Socket, Packet, object[]> callback)
    {
        _mgr.Socket.On(eventName, (s, p, objs) =>
        {
            callback(s, p, objs);
        });
    }

    /// <summary>
    /// 给服务端发送消息
    /// </summary>
    /// <param name="eventName"></param> 事件名称
    /// <param name="objs"></param> 发送给服务端的数据，参数必须为object类型，支持发送多个参数 
    public void Send(string eventName,
        params object[] objs)
    {
        // The array is passed as Emit's argument list, so each element is sent as its own
        // argument.
        _mgr.Socket.Emit(eventName, objs);
    }

    public void XluaSend(string eventName,LuaTable table)
    {
        _mgr.Socket.Emit(eventName,Util.LuatableToDic(table));
    }

    /// <summary>
    /// 关闭与服务端的连接（也就是关闭WebSocket链接）
    /// </summary>
    public void Close()
    {
        if (_mgr != null)
        {
            _mgr.Close();
        }                            
    }
    /// <summary>
    /// Closes the connection when the app quits so it is not left open.
    /// </summary>
    private void OnApplicationQuit()
    {
        Close();
    }

}
