using System;
using System.Windows.Forms;

namespace ZendeZa
{
    /// <summary>
    /// PINによるアカウント認証
    /// </summary>
    public partial class frmOAuth : Form
    {
        /// <summary>
        /// 認証で得たアクセストークン
        /// </summary>
        public OAuth.Token AccessToken;

        /// <summary>
        /// 認証ページを開くブラウザ。空文字は既定のブラウザ
        /// </summary>
        private string _webBrowser;

        private TwitterUtility _twitter;

        public frmOAuth(string webBrowser, string applicationName, string consumerKey, string consumerSecret)
        {
            InitializeComponent();

            _webBrowser = webBrowser;
            _twitter = new TwitterUtility(new OAuth.ClientInfomation(consumerKey, consumerSecret));
            labelMessage.Text = string.Format(labelMessage.Text, applicationName);
        }

        /// <summary>
        /// リクエストトークンを取得し、認証ページのURLを返す
        /// </summary>
        internal string RequestAuthorizeURL()
        {
            string url = _twitter.GetOAuthURL();
            textBoxUrl.Text = url;
            return url;
        }

        /// <summary>
        /// PINをアクセストークンに交換する
        /// </summary>
        /// <returns>失敗した場合はその理由、成功すればnull</returns>
        internal string ExchangePin(string pin)
        {
            if (pin.Trim() == "")
            {
                return "PINを入力してください";
            }
            try
            {
                _twitter.GetAccessToken(pin.Trim());
            }
            catch (Exception ex)
            {
                return "認証に失敗しました。認証ページを開き直し、表示されたPINを入力してください\r\n" + ex.Message;
            }
            AccessToken = _twitter.AccessToken;
            return null;
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            string url;
            try
            {
                url = RequestAuthorizeURL();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "認証ページを取得できませんでした\r\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Utility.OpenUrlOnBrowser(this, url, false, _webBrowser);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string error = ExchangePin(textBoxPin.Text);
            if (error != null)
            {
                MessageBox.Show(this, error, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
