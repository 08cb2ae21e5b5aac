/*
 * Carries the image that ClipboardStatus hands to Change handlers, which then take over disposing
 * it.
 */
using System;
using System.Drawing;

namespace ClipboardViewer
{
    /// <summary>
    /// クリップボードの変更イベントの情報
    /// </summary>
    public class ClipboardEventArgs : EventArgs
    {
        /// <summary>
        /// クリップボードにコピーされた画像
        /// </summary>
        public Image Image;

        public ClipboardEventArgs(Image image)
        {
            Image = image;
        }
    }
}
