using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TegakiDat
{
    /// <summary>
    /// 返信先のツイートをURLで指定する
    /// </summary>
    public partial class frmInReplyTo : Form
    {
        /// <summary>
        /// 返信先のステータスID
        /// </summary>
        public string StatusID = "";

        /// <summary>
        /// 返信先のユーザー（"@名前"の形）
        /// </summary>
        public string UserID = "";

        public frmInReplyTo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// https://twitter.com/名前/status/数字 の形のURLからStatusIDとUserIDを取り出す
        /// </summary>
        /// <returns>URLが正しくない場合はその理由、正しければnull</returns>
        internal string ReadTweetUrl(string url)
        {
            if (url.Trim() == "")
            {
                return "返信先のツイートのURLを入力してください";
            }
            Match m = Regex.Match(url.Trim(), @"^https?://(www\.|mobile\.)?twitter\.com/([A-Za-z0-9_]+)/status/([0-9]+)");
            ulong id;
            if (!m.Success || !ulong.TryParse(m.Groups[3].Value, out id))
            {
                return "ツイートのURLではありません\r\n例: https://twitter.com/name/status/123456789";
            }
            StatusID = id.ToString();
            UserID = "@" + m.Groups[2].Value;
            return null;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string error = ReadTweetUrl(textBoxUrl.Text);
            if (error != null)
            {
                MessageBox.Show(this, error, "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
