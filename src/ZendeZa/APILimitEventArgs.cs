using ZendeZa;
using System;

namespace ZendeZa
{
    /// <summary>
    /// APIの制限を報告するイベント
    /// </summary>
    public class APILimitEventArgs : EventArgs
    {
        /// <summary>
        /// APIの残数
        /// </summary>
        public int APILateCount = 350;

        /// <summary>
        /// APIの単位時間ごとの上限
        /// </summary>
        public int APILateLimit = 350;
    }
}
