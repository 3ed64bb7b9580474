using System.Threading.Tasks;
using AURORS_kernel;
using Assets.common.API;
using UnityEngine;

/// <summary>
/// The one connection to the game server: made at authorization, written to as the kernel's JSON,
/// closed when the application quits.
/// </summary>
static class API
{
    public static string serverUri = "ws://localhost:5080/";
    public static bool connected;
    public static Task connection;      // the connection's life, then its closing
    static WebSocket webSocket;

    public static void createObj()
    {
        connected = false;
        webSocket = new WebSocket();
        WebSocketCallBacks callBacks = new WebSocketCallBacks();
        callBacks.onReceivedCallback = message => Debug.Log(message);
        callBacks.onCloseCallback = isClosed => Debug.Log("Connection closed: " + isClosed);
        webSocket.SetCallbacks(callBacks);
        connection = webSocket.Connect(serverUri, isConnected => connected = isConnected);
    }

    public static Task send(object message)
    {
        return webSocket.Send(JSON.serialize(message));
    }

    public static Task CloseWebSocket()
    {
        connection = webSocket.Close();
        return connection;
    }
}
