using System.Net;
using System.Text.RegularExpressions;
using OAuth;

namespace ImageUploader.Tests
{
    /// <summary>
    /// Signs in against the service stand-in (stubs/twitter_stub.py, started by stubs/setup.sh).
    /// </summary>
    static class StandIn
    {
        static StandIn()
        {
            // The program forces TLS 1.2, as Program.Main does.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Reads the PIN that the authorisation page shows, as a user would.
        /// </summary>
        public static string ReadPin(string authorizeUrl)
        {
            using (var client = new WebClient())
            {
                return Regex.Match(client.DownloadString(authorizeUrl), "<code id=\"oauth_pin\">([0-9]+)</code>").Groups[1].Value;
            }
        }

        /// <summary>
        /// The PIN sign-in through ZendeZa.TwitterUtility; the access token is left on the client.
        /// </summary>
        public static ZendeZa.TwitterUtility SignIn(string screenName = null)
        {
            var twitter = new ZendeZa.TwitterUtility(new ClientInfomation(TwitterUtility.ClientToken, TwitterUtility.ClientTokenSecret));
            var url = twitter.GetOAuthURL();
            twitter.GetAccessToken(ReadPin(screenName == null ? url : url + "&screen_name=" + screenName));
            return twitter;
        }
    }
}
