using AURORS_kernel;

namespace Assets.common.API
{
    /// <summary>
    /// What WebSocket calls with each whole text message received, and after closing.
    /// </summary>
    public struct WebSocketCallBacks
    {
        public FUNC_VOID_STRING onReceivedCallback;
        public FUNC_VOID_BOOLEAN onCloseCallback;
    }
}
