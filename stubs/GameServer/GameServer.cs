// Stands in for the game server, which this machine lacks: no game rules. It accepts WebSocket
// clients on localhost:5080 and prints each text message it receives and each close.
using System;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Accepts clients and prints what they send.
/// </summary>
public static class GameServer
{
    static async Task Main()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:5080/");
        listener.Start();
        Console.WriteLine("Listening on ws://localhost:5080/");
        while (true)
        {
            _ = serve(await accept(listener), Console.WriteLine);
        }
    }

    public static async Task<WebSocket> accept(HttpListener listener)
    {
        HttpListenerContext context = await listener.GetContextAsync();
        return (await context.AcceptWebSocketAsync(null)).WebSocket;
    }

    /// <summary>
    /// Hands each whole text message to print, and "close" when the client closes.
    /// </summary>
    public static async Task serve(WebSocket socket, Action<string> print)
    {
        byte[] buffer = new byte[8192];
        MemoryStream message = new MemoryStream();
        while (true)
        {
            WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, default);
            if (result.MessageType == WebSocketMessageType.Close)
            {
                print("close");
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", default);
                return;
            }
            message.Write(buffer, 0, result.Count);
            if (result.EndOfMessage)
            {
                print(Encoding.UTF8.GetString(message.ToArray()));
                message.SetLength(0);
            }
        }
    }
}
