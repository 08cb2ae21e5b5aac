/*
 * Static helpers for the UI: a winmm PlaySound import with its flag values, colour-to-hex text,
 * string conversion through TypeDescriptor converters, regex matchers for @names and " to "
 * suffixes, opening a URL in a browser after an optional redirect check, and a plain HTTP GET that
 * returns the body as text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ZendeZa
{
    public class Utility
    {
        public enum PlaySoundFlags
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_MEMORY = 0x0004,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_ALIAS = 0x00010000,
            SND_ALIAS_ID = 0x00110000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004,
            SND_PURGE = 0x0040,
            SND_APPLICATION = 0x0080
        }

        /// <summary>
        /// P/Invoke to PlaySound in winmm; CharSet.Auto selects the Unicode entry point on current
        /// Windows.
        /// </summary>
        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern bool PlaySound(
            string pszSound,    // サウンド ファイル名
            IntPtr hmod,        // アプリケーション インスタンスのハンドル
            PlaySoundFlags fdwSound     // サウンド再生オプション
        );

        /// <summary>
        /// Colorを16進数に戻します。
        /// </summary>
        /// <param name="color">System.Drawing.Color</param>
        /// <returns>16進カラーコード文字列</returns>
        public static string ColorToHexCode(Color color)
        {
            // Alpha is dropped. For example, (255, 10, 200) becomes "#FF0AC8".
            string strRet = "#";
            strRet += color.R.ToString("X2");
            strRet += color.G.ToString("X2");
            strRet += color.B.ToString("X2");

            return strRet;
        }

        public static string ConvertToString<T>(T value)
        {
            // Uses the converter registered for T, for example ColorConverter for Color.
            var converter = TypeDescriptor.GetConverter(typeof(T));
            return converter.ConvertToString(value);
        }

        public static T ConvertFromString<T>(string value)
        {
            var converter = TypeDescriptor.GetConverter(typeof(T));
            // ConvertFromString returns object, and the cast to T throws if the converter produces
            // another type.
            return (T)converter.ConvertFromString(value);
        }

        /// <summary>
        /// 指定文字列からユーザIDマッチ情報を取得する
        /// </summary>
        /// <param name="text">処理対象文字列</param>
        /// <returns>ユーザIDに該当するマッチ情報</returns>
        public static MatchCollection UserIDMatches(string text)
        {
            // Matches @ followed by letters, digits or underscores: "hi @abc_1!" gives "@abc_1".
            // IgnoreCase changes nothing here, because both cases are already listed.
            Regex regex = new Regex("(@[a-zA-Z0-9_]+)", RegexOptions.IgnoreCase);
            return regex.Matches(text);
        }
        public static MatchCollection ToMatches(string text)
        {
            // Needs a space before "to" and takes the rest of the line: "reply to bob" gives " to
            // bob", with group 1 "to bob"; IgnoreCase lets "TO" match as well.
            Regex regex = new Regex(" (to .*)", RegexOptions.IgnoreCase);
            return regex.Matches(text);
        }
        /// <summary>
        /// ウェブブラウザでURLを開く
        /// </summary>
        /// <param name="owner">オーナーウィンドウ</param>
        /// <param name="url">URL文字列</param>
        /// <param name="isCheckUrl">リダイレクト先を取得してから表示確認を行うか。</param>
        /// <param name="webBrowser">ウェブブラウザの名前。空文字だと規定のブラウザを使う。</param>
        public static void OpenUrlOnBrowser(IWin32Window owner, string url, bool isCheckUrl, string webBrowser)
        {
            string URL = url.Trim();
            // Only a text that starts with the web scheme is opened as it is.
            if (!Regex.IsMatch(URL, "^http(s)?://"))
            {
                URL = "http://" + URL;
            }

            if (isCheckUrl)
            {
                try
                {
                    // The request follows redirects and gives up after 800 ms; ResponseUri is the
                    // address finally reached.
                    HttpWebRequest hwReq = (HttpWebRequest)WebRequest.Create(URL);
                    hwReq.AllowAutoRedirect = true;
                    hwReq.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
                    hwReq.Timeout = 800;
                    HttpWebResponse hwRes = (HttpWebResponse)hwReq.GetResponse();
                    string location = hwRes.ResponseUri.AbsoluteUri;
                    hwRes.Close();
                    // The comparison uses the normalised form of URL, so only a real redirect asks
                    // for confirmation, with Cancel as the default button.
                    if (new Uri(URL).AbsoluteUri != location)
                    {
                        String message = "次のURLを開きます。" + "\n" + location + "\nよろしいですか？";
                        String caption = "確認";
                        if (MessageBox.Show(owner, message, caption, MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }
                catch
                {
                    // Any failure of the check, timeout included, still asks for confirmation,
                    // showing the URL as typed.
                    String message = "次のURLを開きます。" + "\n" + URL + "\nよろしいですか？";
                    String caption = "確認";
                    if (MessageBox.Show(owner, message, caption, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            try
            {
                // An empty webBrowser lets the shell open URL with the default handler; otherwise
                // the named browser executable receives URL as its argument.
                if (webBrowser == "")
                {
                    System.Diagnostics.Process.Start(URL);
                }
                else
                {
                    System.Diagnostics.Process.Start(webBrowser, URL);
                }
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message + "\r\n" + URL);
            }
        }

        /// <summary>
        /// データのダウンロードを試みる
        /// </summary>
        /// <param name="get_original_url"></param>
        /// <returns></returns>
        public static String DownloadData(String get_original_url)
        {
            String result = "";
            {
                // GetResponse throws a WebException on error status codes, so text is returned
                // only for a successful response.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(get_original_url);
                request.Method = "get";
                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
                // The response is closed even when reading it fails.
                using (WebResponse response = request.GetResponse())
                using (StreamReader stReadOut = new StreamReader(response.GetResponseStream()))
                {
                    // StreamReader decodes as UTF-8 unless a byte order mark says otherwise; the
                    // response's declared charset is not consulted.
                    result = stReadOut.ReadToEnd();
                }
            }
            return result;
        }
    }
}
