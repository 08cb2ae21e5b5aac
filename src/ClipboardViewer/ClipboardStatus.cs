/*
 * Polls the clipboard on a timer and raises Change with a copied image only when its content
 * differs from the last image seen. Each image is reduced to a key by re-encoding it as PNG and
 * hashing it with MD5, and that key is the only state compared between ticks. Turning Enabled on
 * records the image already present, so Change fires only for later copies.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace ClipboardViewer
{
    /// <summary>
    /// クリップボードを監視し、新しい画像がコピーされたらChangeイベントを発生させる
    /// Win32のクリップボードビューアーのメッセージに頼らず、Clipboardクラスを一定間隔で調べる
    /// </summary>
    public class ClipboardStatus : IDisposable
    {
        /// <summary>
        /// 新しい画像がクリップボードにコピーされた
        /// </summary>
        public event cbEventHandler Change;

        /// <summary>
        /// A Windows Forms timer, so Tick and therefore the Clipboard calls run on the UI thread;
        /// the interval comes from the constructor in milliseconds, 1000 by default.
        /// </summary>
        private Timer _timer = new Timer();

        /// <summary>
        /// 最後に見た画像の指紋。同じ画像では二度とChangeを発生させない
        /// </summary>
        private string _lastImageKey;

        public ClipboardStatus(int interval = 1000)
        {
            _timer.Interval = interval;
            _timer.Tick += (sender, e) => Check();
        }

        /// <summary>
        /// 監視を開始した時点でクリップボードにある画像は新しい画像とみなさない
        /// </summary>
        public bool Enabled
        {
            get { return _timer.Enabled; }
            set
            {
                // Only the off-to-on transition resets the key; setting true while already running
                // keeps the last key, so nothing is re-reported.
                if (value && !_timer.Enabled)
                {
                    _lastImageKey = getImageKey(getClipboardImage());
                }
                _timer.Enabled = value;
            }
        }

        /// <summary>
        /// クリップボードを調べ、前回と違う画像があればChangeを発生させる
        /// </summary>
        public void Check()
        {
            Check(getClipboardImage());
        }

        /// <summary>
        /// 前回と違う画像ならChangeを発生させる
        /// </summary>
        internal void Check(Image image)
        {
            // No image, a busy clipboard or the Mono runtime all give null here and leave the key
            // unchanged, so if the same image is copied again after a gap, no event is raised.
            if (image == null)
            {
                return;
            }
            string key = getImageKey(image);
            if (key == _lastImageKey)
            {
                // A repeat is disposed here, but a new image is handed to the event and not
                // disposed by this class.
                image.Dispose();
                return;
            }
            _lastImageKey = key;
            if (Change != null)
            {
                Change(this, new ClipboardEventArgs(image));
            }
        }

        private static Image getClipboardImage()
        {
            // Monoのクリップボードは画像を渡さず、他のアプリケーションが持つ大きな画像では1回の問い合わせに1分以上かかる
            if (Type.GetType("Mono.Runtime") != null)
            {
                return null;
            }
            try
            {
                // ExternalException means another process holds the clipboard; it is treated the
                // same as having no image.
                return Clipboard.ContainsImage() ? Clipboard.GetImage() : null;
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // 他のアプリケーションがクリップボードを使用中
                return null;
            }
        }

        /// <summary>
        /// The key comes from the encoded PNG bytes rather than the Image object, so two separate
        /// reads of the same clipboard picture give equal keys; null maps to null.
        /// </summary>
        private static string getImageKey(Image image)
        {
            if (image == null)
            {
                return null;
            }
            using (MemoryStream ms = new MemoryStream())
            using (MD5 md5 = MD5.Create())
            {
                image.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(md5.ComputeHash(ms.ToArray()));
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
