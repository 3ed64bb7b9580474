/*
 * Wraps a ClientWebSocket for text messaging: Connect opens the socket, reports the outcome
 * through its callback, then stays in a receive loop that passes each complete text message to the
 * received callback. SetCallbacks must run before messages arrive, or the null-conditional invoke
 * drops them. Send writes one UTF-8 text frame, and Close performs the closing handshake, disposes
 * the socket and reports to the close callback. IOException and WebSocketException are logged with
 * Debug.Log instead of propagating.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.WebSockets;
using UnityEngine;
using AURORS_kernel;

namespace Assets.common.API
{
    public class WebSocket
    {
        private ClientWebSocket webSocket = null;
        /// <summary>
        /// Set by the first Close call and never cleared, so later calls return at once, even after
        /// a failed close.
        /// </summary>
        private bool closing = false;
        private event AURORS_kernel.FUNC_VOID_STRING onReceivedCallback;
        private event AURORS_kernel.FUNC_VOID_BOOLEAN onCloseCallback;

        /// <summary>
        /// Replaces both handlers instead of adding to them.
        /// </summary>
        public void SetCallbacks(WebSocketCallBacks webSocketCallBacks)
        {
            onReceivedCallback = webSocketCallBacks.onReceivedCallback;
            onCloseCallback = webSocketCallBacks.onCloseCallback;
        }

        public async Task Connect(string uri, AURORS_kernel.FUNC_VOID_BOOLEAN onConnectCallback)
        {
            try
            {
                Uri serverUri = new Uri(uri);
                webSocket = new ClientWebSocket();
                await webSocket.ConnectAsync(serverUri, CancellationToken.None);
                onConnectCallback(true);

                // Connect's Task completes only when this loop ends; a failure inside the loop
                // also lands in the catch below, so onConnectCallback can be called with false
                // after an earlier true.
                await Receive();
            }
            catch (Exception e) when (e is IOException || e is WebSocketException)
            {
                Debug.Log(e);
                onConnectCallback(false);
            }
        }

        private async Task Receive()
        {
            // One 8192-byte buffer is reused for every read; each chunk is copied into the stream
            // before the next read overwrites it.
            ArraySegment<byte> buffer = new ArraySegment<byte>(new byte[8192]);
            while (webSocket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result = null;

                using (MemoryStream ms = new MemoryStream())
                {
                    // A message longer than the buffer arrives over several reads, which are
                    // joined until EndOfMessage.
                    do
                    {
                        result = await webSocket.ReceiveAsync(buffer, CancellationToken.None);
                        ms.Write(buffer.Array, buffer.Offset, result.Count);
                    } while (!result.EndOfMessage);

                    // Rewinds so the reader starts at the first byte written.
                    ms.Seek(0, SeekOrigin.Begin);

                    // Binary messages are read in full but then dropped.
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        using (StreamReader reader = new StreamReader(ms, Encoding.UTF8))
                        {
                            var answerFromServer = reader.ReadToEnd();
                            onReceivedCallback?.Invoke(answerFromServer);
                        }
                    }
                    else if (result.MessageType == WebSocketMessageType.Close)
                    {
                        // Once the socket leaves the Open state the loop ends, and Connect returns
                        // with it.
                        await Close();
                    }
                }
            }
        }

        public async Task Send(string message)
        {
            try
            {
                var encoded = Encoding.UTF8.GetBytes(message);
                var buffer = new ArraySegment<Byte>(encoded, 0, encoded.Length);

                // Sent as one complete text frame, with endOfMessage set to true.
                await webSocket.SendAsync(buffer, WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception e) when (e is IOException || e is WebSocketException)
            {
                Debug.Log(e);
            }
        }

        public async Task Close()
        {
            // Runs once: the server's answer to our close frame reaches Receive, which calls it again.
            if (webSocket == null || closing)
            {
                return;
            }
            closing = true;
            try
            {
                // Waits for the closing handshake before disposing; the success callback fires
                // only after both.
                await webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None);
                webSocket.Dispose();
                onCloseCallback?.Invoke(true);
            }
            catch (Exception e) when (e is IOException || e is WebSocketException)
            {
                Debug.Log(e);
                onCloseCallback?.Invoke(false);
            }
        }
    }
}
