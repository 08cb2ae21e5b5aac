using System;

namespace ZendeZa
{
    /// <summary>
    /// This carries a completion result. Success starts false and ResultBody starts as an empty
    /// string.
    /// </summary>
    public class CompleateEventArgs : EventArgs
    {
        public bool Success;
        /// <summary>
        /// リクエストの種類を示します。
        /// </summary>
        public RequestType Type;
        /// <summary>
        /// リクエストの状態を示します。
        /// </summary>
        public Status RequestStatus;
        /// <summary>
        /// レスポンスのHTMLコードを示します。
        /// </summary>
        public string ResultBody = "";
    }
}
