/*
 * Wraps the Twitter calls the uploader needs: an OAuth sign-in dialog, a credentials check that
 * turns access tokens into a UserSetting, downloading an image to a file, and posting a message
 * with media files. Each call builds its own ZendeZa.TwitterUtility from the application's client
 * token pair and the user's access token.
 */
using System.Collections.Generic;
using ZendeZa;
using OAuth;
using System.Linq;
using System.Windows.Forms;

namespace ImageUploader
{
   static class TwitterUtility
    {
        public static string ClientToken = "YOUR_CONSUMER_KEY";
        public static string ClientTokenSecret = "YOUR_CONSUMER_SECRET";

        public static string ApplicationName = "ぽいっついーと";

        public static UserSetting GetUserData(string AccessToken,string AccessTokenSecret)
        {
            var twutil = new ZendeZa.TwitterUtility(new ClientInfomation(ClientToken, ClientTokenSecret));
            twutil.AccessToken = new Token(AccessToken, AccessTokenSecret);
            var url = twutil.CreateVerifyCredentialsURL();
            var str = twutil.DownloadData(url, 3, true);
            // The credentials response is a single user object; wrapping it in brackets lets the
            // list parser read it as a one-element array, taken at index 0.
            var userList = UserList.ParseUserJson("[" + str + "]");
            var user = new UserSetting
            {
                UserID = userList[0].Id.ToString(),
                UserName = userList[0].Screen_name,
                AccessToken = AccessToken,
                AccessTokenSecret = AccessTokenSecret,
                ImageUrl = userList[0].Profile_image_url
            };

            return user;
        }

        public static void SaveWebImage(string url, string fileName)
        {
            System.Net.WebClient wc = new System.Net.WebClient();
            byte[] buf = wc.DownloadData(url);

            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);

            bmp.Save(fileName);

            bmp.Dispose();
            ms.Close();
            ms.Dispose();
        }

        /// <summary>
        /// Returns null when the dialog is closed without OK or when fetching the user data throws;
        /// the dialog is disposed in either of these cases.
        /// </summary>
        public static UserSetting Oauth(Form owner)
        {
            UserSetting user = null;
            var dlg = new ZendeZa.frmOAuth("", ApplicationName, ClientToken, ClientTokenSecret);
            dlg.ShowDialog(owner);
            if (dlg.DialogResult == DialogResult.OK)
            {
                try
                {
                    user = GetUserData(dlg.AccessToken.AccessToken, dlg.AccessToken.AccessTokenSecret);
                }
                catch
                {
                    user = null;
                }

            }

            dlg.Dispose();

            return user;
        }

        public static string Send(string sendMessage,
            List<string> files,
            Token token,
            string inReplyToStatusID,
            string PossiblySensitive = "")
        {
            System.Net.GlobalProxySelection.Select = null;
            var cli = new ClientInfomation(ClientToken, ClientTokenSecret);
            var twutil = new ZendeZa.TwitterUtility(cli);
            twutil.AccessToken = token;

            ulong id = 0;
            // An empty reply ID means a plain post and is passed on as 0; any other value must
            // parse as an unsigned 64-bit number or the parse throws.
            if (inReplyToStatusID != "")
            {
                id = ulong.Parse(inReplyToStatusID);
            }
            return twutil.MediaSend(sendMessage, files.ToArray(), id, 3, PossiblySensitive);

        }
    }


}
