/*
 * Builds request URLs for the Twitter REST API and sends them with OAuth signing, retries and
 * rate-limit tracking. Sign-in runs in two steps: GetOAuthURL fetches a request token and returns
 * the authorize URL, then GetAccessToken trades the PIN for the access token and the user's ID and
 * name. Most Create* methods join an endpoint constant, a format such as "json" and a query built
 * by getStandardPrams or getPostPrams. DownloadData (GET), PostData (POST with an empty body),
 * DeleteData, PostData2 and the multipart media senders take such a URL, sign it through
 * CreateOAuthURL and return the response text. The action methods such as Follow, Block and Delete
 * run a builder and PostData on a thread-pool thread and report through a CompleateEventArgs
 * callback, and some of them keep Friends and FriendsIDS in step. The access token, client
 * information, default count and timeout live in static fields, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OAuth;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;

namespace ZendeZa
{
    /// <summary>
    /// Extends OAuthUtility, whose helpers (CreateOAuthURL, CreateRequestTokenRequestURL,
    /// CreateAuthorizeURL, CreateAccessTokenURL, UrlEncode) every request here goes through. An
    /// instance holds the signed-in user's name and ID, the cached friend, follower and
    /// configuration data, and the last rate-limit figures read from GET responses.
    /// </summary>
    public class TwitterUtility : OAuthUtility
    {

        #region api url

        /// <summary>
        /// Handshake endpoints. GetOAuthURL uses the request-token and authorize URLs, and
        /// GetAccessToken uses the access-token URL. The verify-credentials URL is returned by
        /// CreateVerifyCredentialsURL and GetOAuthProvider and is signed by CreateOAuthHeader.
        /// </summary>
        private const string URL_REQUEST_TOKEN = "https://api.twitter.com/oauth/request_token";
        private const string URL_ACCESS_TOKEN = "https://api.twitter.com/oauth/access_token";
        private const string URL_AUTHORIZE = "https://api.twitter.com/oauth/authorize";
        private const string URL_VERIFY_CREDENTIALS = "https://api.twitter.com/1.1/account/verify_credentials.json";

        /// <summary>
        /// Most constants end in a dot so that the caller's format completes the path before the
        /// query is added. For example, HOME_TIMELINE_URL + "json" gives .../home_timeline.json.
        /// </summary>
        private const string PUBLIC_TIMELINE_URL = "https://api.twitter.com/1.1/statuses/public_timeline.";
        private const string HOME_TIMELINE_URL = "https://api.twitter.com/1.1/statuses/home_timeline.";
        private const string MENTIONS_URL = "https://api.twitter.com/1.1/statuses/mentions_timeline.";
        private const string USER_TIMELINE_URL = "https://api.twitter.com/1.1/statuses/user_timeline.";
        private const string RETWEET_TO_ME = "https://api.twitter.com/1.1/statuses/retweeted_to_me.";
        private const string RETWEET_BY_ME = "https://api.twitter.com/1.1/statuses/retweeted_by_me.";
        private const string RETWEET_OF_ME = "https://api.twitter.com/1.1/statuses/retweets_of_me.";

        /// <summary>
        /// The only list constant that already holds its format and query. CreateListListUrl
        /// replaces %user% with string.Replace.
        /// </summary>
        private const string LIST_LIST_URL = "https://api.twitter.com/1.1/lists/list.json?screen_name=%user%";
        private const string LIST_SUBSCRIPTIONS_URL = "https://api.twitter.com/1.1/lists/subscriptions.";
        private const string LIST_STATUSES_URL = "https://api.twitter.com/1.1/lists/statuses.";
        private const string LIST_MEMBER_URL = "https://api.twitter.com/1.1/%user%/%list%/members.";
        private const string LIST_CREATE_URL = "https://api.twitter.com/1.1/lists/create.";
        private const string LIST_UPDATE_URL = "https://api.twitter.com/1.1/lists/update.";
        private const string LIST_DELETE_URL = "https://api.twitter.com/1.1/lists/destroy.";
        private const string LIST_MEMBER_ADD_URL = "https://api.twitter.com/1.1/lists/members/create.";
        private const string LIST_MEMBER_REMOVE_URL = "https://api.twitter.com/1.1/lists/members/destroy.";

        private const string SHOW_TWEET_URL = "https://api.twitter.com/1.1/statuses/show/";
        private const string UPDATE_URL = "https://api.twitter.com/1.1/statuses/update.";
        /// <summary>
        /// %1 is replaced with the status ID before the format is appended. For example, ID 123
        /// with "json" gives .../destroy/123.json.
        /// </summary>
        private const string DELETE_URL = "https://api.twitter.com/1.1/statuses/destroy/%1.";
        private const string RETWEET_URL = "https://api.twitter.com/1.1/statuses/retweet/%1.";
        /// <summary>
        /// A complete JSON endpoint with no format suffix. MediaSend posts each file here in its
        /// own request to get back a media ID.
        /// </summary>
        private const string MULTi_UPLOAD_URL = "https://upload.twitter.com/1.1/media/upload.json";

        private const string FAVORITES_URL = "https://api.twitter.com/1.1/favorites/list.";
        private const string USER_FEVORITES_URL = "https://api.twitter.com/1.1/favorites/";
        /// <summary>
        /// These already hold the format and the id key. The favorite builders only swap in %1 and
        /// then append their extra options with '&amp;'.
        /// </summary>
        private const string FAV_ADD_URL = "https://api.twitter.com/1.1/favorites/create.json?id=%1";
        private const string FAV_REMOVE_URL = "https://api.twitter.com/1.1/favorites/destroy.json?id=%1";

        private const string USER_PROFILE_URL = "https://api.twitter.com/1.1/users/show.";
        private const string USERS_LOOKUP_URL = "https://api.twitter.com/1.1/users/lookup.";
        private const string USERS_SEARCH_URL = "https://api.twitter.com/1.1/users/search.";
        private const string USERS_PROFILE_IMAGE_URL = "https://api.twitter.com/1.1/users/profile_image/%1.";
        private const string FRIENDS_IDS_URL = "https://api.twitter.com/1.1/friends/ids.";
        private const string FLLOWERS_IDS_URL = "https://api.twitter.com/1.1/followers/ids.";
        private const string STATUS_FOLLOWERS = "https://api.twitter.com/1.1/statuses/followers.";
        private const string STATUS_FRIENDS = "https://api.twitter.com/1.1/statuses/friends.";

        private const string SEARCH_TIMELINE_URL = "https://api.twitter.com/1.1/search/tweets.json";

        private const string FRIENDS_ADD_URL = "https://api.twitter.com/1.1/friendships/create.?screen_name=%1";
        private const string FRIENDS_REMOVE_URL = "https://api.twitter.com/1.1/friendships/destroy.?screen_name=%1";
        private const string BLOCKING_IDS_URL = "https://api.twitter.com/1.1/blocks/ids.";
        private const string BLOCKING_RETWEET_IDS_URL = "https://api.twitter.com/1.1/friendships/no_retweets/ids.";
        private const string BLOCKING_CREATE_URL = "https://api.twitter.com/1.1/blocks/create.";
        private const string SPAM_REPORT_URL = "https://api.twitter.com/1.1/users/report_spam.";

        /// <summary>
        /// Public, so other code can read them. Here the DM constants feed CreateDMMessagesURL,
        /// CreateDMSentsURL, CreatePostDMURL and CreateDeleteDMUrl, and the friendship constants
        /// feed the follow builders.
        /// </summary>
        public const string DM_MESSAGES_URL = "https://api.twitter.com/1.1/direct_messages.";
        public const string DM_SENTS_URL = "https://api.twitter.com/1.1/direct_messages/sent.";
        public const string DM_NEW_URL = "https://api.twitter.com/1.1/direct_messages/new.";
        public const string DM_DESTROY_URL = "https://api.twitter.com/1.1/direct_messages/destroy.";

        public const string FRIENDSHIP_CREATE_URL = "https://api.twitter.com/1.1/friendships/create.";
        public const string FRIENDSHIP_DESTROY_URL = "https://api.twitter.com/1.1/friendships/destroy.";
        public const string FRIENDSHIP_INCOMING_URL = "https://api.twitter.com/1.1/friendships/incoming.";
        public const string FRIENDSHIP_OUTGOING_URL = "https://api.twitter.com/1.1/friendships/outgoing.";

        private const string CONFIGURATION_URL = "https://api.twitter.com/1.1/help/configuration.json";

        private const string UPLOAD_URL = "https://api.twitter.com/1.1/statuses/update_with_media.";

        #endregion
        #region property

        /// <summary>
        /// Filled by GetAccessToken from the access-token reply. UserScreenName is the default list
        /// owner in the list builders that take no owner.
        /// </summary>
        public string UserScreenName { get; set; }
        public ulong UserID { get; set; }
        /// <summary>
        /// A static backing field behind an instance property, so setting AccessToken on any
        /// instance changes the token that every instance signs with. ClientInfomation and
        /// DefaultGetCount below work the same way.
        /// </summary>
        private static OAuth.Token _accessToken;
        public OAuth.Token AccessToken
        {
            get { return _accessToken; }
            set { _accessToken = value; }
        }
        private static OAuth.ClientInfomation _clientInfomation;
        public OAuth.ClientInfomation ClientInfomation
        {
            get { return _clientInfomation; }
            set { _clientInfomation = value; }
        }

        private static int _defaultGetCount = 20;
        public int DefaultGetCount
        {
            get { return _defaultGetCount; }
            set { _defaultGetCount = value; }
        }

        /// <summary>
        /// Milliseconds, applied as HttpWebRequest.Timeout in DownloadData, PostData, DeleteData
        /// and both multipart senders. It is static, so a change affects all instances.
        /// </summary>
        private static int _defaultTimeout = 30000;
        public static int DefaultTimeout
        {
            get { return _defaultTimeout; }
            set { _defaultTimeout = value; }
        }

        /// <summary>
        /// Holds the last x-rate-limit-remaining header value that DownloadData parsed; POST,
        /// DELETE and upload responses do not change it. It stays 0 until a GET response carries
        /// the header.
        /// </summary>
        private int _apiCount;
        public int APICount
        {
            get { return _apiCount; }
        }

        /// <summary>
        /// Starts at 350 and is replaced whenever a DownloadData response carries a parsable
        /// x-rate-limit-limit header.
        /// </summary>
        private int _apiLimit = 350;
        public int APILimit
        {
            get { return _apiLimit; }
        }

        public delegate void APILmitEventDelegate(object sender, APILimitEventArgs e);
        /// <summary>
        /// A private event behind public add/remove accessors. It is raised only from
        /// OnAPILimitReport.
        /// </summary>
        private event APILmitEventDelegate apiLimitReport;
        public event APILmitEventDelegate ApiLimitReport
        {
            add { apiLimitReport += value; }
            remove { apiLimitReport -= value; }
        }

        /// <summary>
        /// Called after each successful DownloadData. If that response had no rate headers, the
        /// previous figures are reported again.
        /// </summary>
        private void OnAPILimitReport()
        {
            if (apiLimitReport != null)
            {
                APILimitEventArgs args = new APILimitEventArgs() { APILateCount = _apiCount, APILateLimit = _apiLimit };
                apiLimitReport(this, args);
            }
        }

        /// <summary>
        /// The parameterless delegate whose BeginInvoke runs the action methods' bodies on a
        /// thread-pool thread.
        /// </summary>
        private delegate void AsyncDelegate();

        /// <summary>
        /// Public fields. GetConfiguration fills Configuration, and GetMyFriends and
        /// GetFollowsAsync fill the user lists. Follow and UnFollow change Friends and FriendsIDS
        /// only when those are already non-null.
        /// </summary>
        public TwitterConfiguration Configuration;
        public UserList Friends;
        public UserList Followers;
        private Thread GetFollowsThread;

        /// <summary>
        /// Set at construction and reset at the start of every GetConfiguration call, whether or
        /// not that call succeeds.
        /// </summary>
        public DateTime ConfigurationLastUpdateDate = DateTime.Now;

        public List<ulong> FriendsIDS;
        public List<ulong> FollowersIDS;

        #endregion

        #region Request token generation

        /// <summary>
        /// The request token from GetOAuthURL. It is kept per instance, so GetAccessToken must be
        /// called on the same instance afterwards.
        /// </summary>
        OAuth.Token _requestToken;

        public TwitterUtility()
        {

        }

        /// <summary>
        /// The assignment goes through the property into the static field, so this client
        /// information also becomes the one that all other instances use.
        /// </summary>
        public TwitterUtility(OAuth.ClientInfomation ClientInfomation)
        {
            this.ClientInfomation = ClientInfomation;
        }

        public string GetOAuthURL()
        {
            // The request-token URL is fetched as it is (OAuth is false), so DownloadData does not
            // sign it again with an access token.
            string requestTokenRequestURL = CreateRequestToeknRequestURL();
            string result = DownloadData(requestTokenRequestURL, 3, false);
            char[] seps = { '&', '=' };
            // Splitting on both '&' and '=' turns "oauth_token=A&oauth_token_secret=B&..." into
            // [oauth_token, A, oauth_token_secret, B, ...], so index 1 is the token and index 3 is
            // the secret. A shorter reply throws IndexOutOfRangeException.
            string[] toks = result.Split(seps);
            _requestToken = new OAuth.Token();
            _requestToken.AccessToken = toks[1];
            _requestToken.AccessTokenSecret = toks[3];
            return CreateAuthorizeURL(_requestToken);
        }

        public void GetAccessToken(string pinCode)
        {
            // Needs _requestToken from an earlier GetOAuthURL on this instance. The PIN the user
            // got from the authorize page is the verifier.
            string accessTokenURl = CreateAccessTokenURL(URL_ACCESS_TOKEN, pinCode, _requestToken, _clientInfomation);
            string result = DownloadData(accessTokenURl, 3, false);
            char[] seps = { '&', '=' };
            // The reply is read purely by position: pieces 1 and 3 are the token and secret, 5 is
            // the numeric user ID and 7 is the screen name. Any other field order breaks the
            // mapping, and a non-numeric piece 5 makes ulong.Parse throw.
            string[] toks = result.Split(seps);
            // AccessToken is static, so from here on every instance signs with the new token.
            AccessToken = new OAuth.Token(toks[1], toks[3]);
            UserID = ulong.Parse(toks[5]);
            UserScreenName = toks[7];
        }

        private string CreateRequestToeknRequestURL()
        {
            return CreateRequestTokenRequestURL(URL_REQUEST_TOKEN, ClientInfomation);
        }

        private string CreateAuthorizeURL(OAuth.Token requestToken)
        {
            return CreateAuthorizeURL(URL_AUTHORIZE, requestToken);
        }

        /// <summary>
        /// Signs a full URL for the given method with the current access token and client
        /// information, using UTF-8. DownloadData (when OAuth is true), PostData, PostData2,
        /// DeleteData and the media senders all call this.
        /// </summary>
        public string CreateOAuthURL(string url, string httpsMethod)
        {
            //httpsMethodは、GET,POST https://dev.twitter.com/docs/api/1/post/account/update_profile
            return CreateOAuthURL(url, httpsMethod, AccessToken, ClientInfomation, Encoding.UTF8);
        }


        /// <summary>
        /// Always signs for the verify-credentials URL; only the method varies.
        /// </summary>
        public string CreateOAuthHeader(string httpsMethod)
        {
            return CreateOAuthHeader(httpsMethod, URL_VERIFY_CREDENTIALS, AccessToken, ClientInfomation);
        }

        public string CreateVerifyCredentialsURL()
        {
            return URL_VERIFY_CREDENTIALS;
        }

        /// <summary>
        /// Returns the same verify-credentials URL as CreateVerifyCredentialsURL.
        /// </summary>
        public string GetOAuthProvider()
        {
            return URL_VERIFY_CREDENTIALS;
        }
        #endregion

        #region  string create

        /// <summary>
        /// The shared query builder for GET-style URLs. Each option that is set is appended as
        /// "&amp;key=value" in a fixed order, and zero, "" or false leaves it out. screen_name and
        /// cursor go in without encoding.
        /// </summary>
        private string getStandardPrams(ulong user_id = 0, string screen_name = "", ulong since_id = 0,
            ulong max_id = 0, int count = 0, int page = 0, string cursor = "", bool trim_user = false,
            bool include_entities = true, bool include_rts = false)
        {
            string PostPrams = "";

            if (trim_user)
                PostPrams += "&trim_user=t";

            if (include_entities)
                PostPrams += "&include_entities=t";

            if (include_rts)
                PostPrams += "&include_rts=t";

            if (user_id != 0)
                PostPrams += "&user_id=" + user_id;

            if (screen_name != "")
                PostPrams += "&screen_name=" + screen_name;

            if (since_id != 0)
                PostPrams += "&since_id=" + since_id;

            if (max_id != 0)
                PostPrams += "&max_id=" + max_id;

            if (count > 0)
                PostPrams += "&count=" + count;

            if (page > 0)
                PostPrams += "&page=" + page;

            if (cursor != "")
                PostPrams += "&cursor=" + cursor;

            // The first '&' becomes '?'. For example, count=20 with the default include_entities
            // builds "&include_entities=t&count=20" and returns "?include_entities=t&count=20".
            // With nothing set the result is "", so callers can append it unconditionally.
            if (PostPrams != "")
                PostPrams = "?" + PostPrams.Substring(1);

            return PostPrams;
        }

        /// <summary>
        /// The POST-style counterpart of getStandardPrams, built the same way. Only status, text
        /// and media_ids pass through UrlEncode; every other value goes in as given.
        /// </summary>
        private string getPostPrams(ulong id = 0, ulong user_id = 0, 
            string screen_name = "", string text = "", string status = "",
            ulong in_reply_to_status_id = 0, string lat = "", string lng = "", string place_id = "",
            bool display_coordinates = false, bool trim_user = false, bool include_entities = true,
            string media_ids = "",
            string possibly_sensitive = "")
        {
            string PostPrams = "";

            if (status != "")
                PostPrams += "&status=" + UrlEncode(status);

            if (text != "")
                PostPrams += "&text=" + UrlEncode(text);

            if (id != 0)
                PostPrams += "&id=" + id;

            if (user_id != 0)
                PostPrams += "&user_id=" + user_id;

            if (screen_name != "")
                PostPrams += "&screen_name=" + screen_name;

            if (in_reply_to_status_id != 0)
                PostPrams += "&in_reply_to_status_id=" + in_reply_to_status_id;

            if (media_ids != "")
                PostPrams += "&media_ids=" + UrlEncode(media_ids);

            if (lat != "")
                PostPrams += "&lat=" + lat;

            if (lng != "")
                PostPrams += "&long=" + lng;

            if (place_id != "")
                PostPrams += "&place_id=" + place_id;

            if (display_coordinates)
                PostPrams += "&display_coordinates=true";

            if (trim_user)
                PostPrams += "&trim_user=t";

            if (include_entities)
                PostPrams += "&include_entities=t";

            // Compared in lower case, so "True" gives "t" and "FALSE" gives "f". Any other text,
            // "" included, adds nothing, and null makes ToLower throw.
            if(possibly_sensitive.ToLower() == "true")
                PostPrams += "&possibly_sensitive=t";
            else if(possibly_sensitive.ToLower() == "false")
                PostPrams += "&possibly_sensitive=f";

            if (PostPrams != "")
                PostPrams = "?" + PostPrams.Substring(1);

            return PostPrams;
        }

        /// <summary>
        /// Builds only trim_user and include_entities, with the same '&amp;'-to-'?' step as
        /// getStandardPrams. The defaults give .../public_timeline.json?include_entities=t.
        /// </summary>
        public string CreatePublicTimelineRequestURL(bool trim_user = false,
            bool include_entities = true, string format = "json")
        {
            string URL = PUBLIC_TIMELINE_URL + format;
            string PostPrams = "";

            if (trim_user)
                PostPrams += "&trim_user=t";

            if (include_entities)
                PostPrams += "&include_entities=t";

            if (PostPrams != "")
                PostPrams = "?" + PostPrams.Substring(1);

            return URL + PostPrams;
        }

        /// <summary>
        /// The timeline builders differ only in their endpoint and in the options they forward.
        /// Here user_id, screen_name and cursor are fixed to empty, so getStandardPrams skips them.
        /// </summary>
        public string CreateHomeTimelineRequestURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true, string format = "json")
        {
            string URL = HOME_TIMELINE_URL + format;

            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// Forwards user_id, screen_name and include_rts. When both user keys are set both are
        /// sent, user_id first, for example ?include_entities=t&amp;user_id=42&amp;screen_name=abc.
        /// </summary>
        public string CreateUserTimelineRequestURL(ulong user_id = 0, string screen_name = "", ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true, bool include_rts = false, string format = "json")
        {
            string URL = USER_TIMELINE_URL + format;
            string PostPrams = getStandardPrams(user_id, screen_name, since_id, max_id, count, page, "", trim_user, include_entities, include_rts);

            return URL + PostPrams;
        }

        public string CreateMentionsRequestURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0, bool include_rts = false,
            bool trim_user = false, bool include_entities = true, string format = "json")
        {
            string URL = MENTIONS_URL + format;

            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, include_rts);

            return URL + PostPrams;
        }

        /// <summary>
        /// statuses/retweeted_by_me
        /// </summary>
        public string CreateRetweetedByMeRequestURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true, string format = "json")
        {
            string URL = RETWEET_BY_ME + format;

            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// statuses/retweeted_to_me
        /// </summary>
        public string CreateRetweetedToMeRequestURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true, string format = "json")
        {
            string URL = RETWEET_TO_ME + format;

            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// statuses/retweets_of_me
        /// </summary>
        public string CreateRetweetedOfMeRequestURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true, string format = "json")
        {
            string URL = RETWEET_OF_ME + format;

            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// Lists
        /// </summary>
        public string CreateListListUrl(string user, string format = "json")
        {
            // The user goes straight into the query without encoding. For example, "abc" gives
            // .../lists/list.json?screen_name=abc.
            return LIST_LIST_URL.Replace("%user%", user);
        }

        /// <summary>
        /// Uses the signed-in user, so GetAccessToken or a set UserScreenName must come first. With
        /// a null name, Replace removes %user% and the query ends at "screen_name=".
        /// </summary>
        public string CreateListListUrl()
        {
            return CreateListListUrl(UserScreenName);
        }

        /// <summary>
        /// lists
        /// </summary>
        public string CreateListSubscriptionsUrl(string screen_name = "" , ulong user_id = 0 , ulong cursor = 0 ,  string format = "json")
        {
            // The cursor is turned into text first, so the default 0 becomes "0", which is not
            // empty, and "&cursor=0" is always sent. For example, "abc" gives
            // ?include_entities=t&screen_name=abc&cursor=0.
            string PostPrams = getStandardPrams(user_id , screen_name , 0,0,0,0,cursor.ToString(),false,true,false);

            return LIST_SUBSCRIPTIONS_URL + format + PostPrams;
        }

        public string CreateListSubscriptionsUrl()
        {
            return CreateListSubscriptionsUrl(UserScreenName, 0, 0);
        }

        /// <summary>
        /// lists
        /// </summary>
        public string CreateListStatusesUrl(string listName, ulong since_id = 0, ulong max_id = 0, 
            int count = 0, int page = 0,bool trim_user = false,
            bool include_entities = true, string format = "json")
        {
            // Forwards to the overload below with the signed-in user as owner.
            return CreateListStatusesUrl(UserScreenName, listName, since_id, max_id, count, page, trim_user, include_entities, format);
        }
        public string CreateListStatusesUrl(string screen_name , string listName, ulong since_id = 0, ulong max_id = 0,
            int count = 0, int page = 0, bool trim_user = false,
            bool include_entities = true, string format = "json")
        {
            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);
             
            // These pairs are joined with '&', so they follow the query string built above. The
            // list is chosen by its slug and owner.
            PostPrams += "&slug=" + UrlEncode(listName) + "&owner_screen_name=" + screen_name;
            return LIST_STATUSES_URL + format + PostPrams;
        }

        /// <summary>
        /// The name and description are URL-encoded, and the privacy flag always becomes
        /// mode=private or mode=public. An empty description is left out.
        /// </summary>
        public string CreateCreateListUrl(string listName , bool isPrivate , string description , string format = "json")
        {
            string URL = LIST_CREATE_URL + format;
            string mode = "";
            if (isPrivate)
                mode = "&mode=private";
            else
                mode = "&mode=public";
            // The name is the first key, so this query always starts with '?' and the mode follows
            // with '&'. For example, ("abc", true, "") gives
            // .../create.json?name=abc&mode=private.
            string PostPrams = "?name=" + UrlEncode(listName) + mode;
            if (description != "")
                PostPrams += "&description=" +UrlEncode(description) ;

            return URL + PostPrams;
        }

        /// <summary>
        /// Works like CreateCreateListUrl, except that listName is sent as the slug of a list owned
        /// by the signed-in user instead of as a new name.
        /// </summary>
        public string CreateUpdateListUrl(string listName, bool isPrivate, string description, string format = "json")
        {
            string URL = LIST_UPDATE_URL + format;
            string mode = "";
            if (isPrivate)
                mode = "&mode=private";
            else
                mode = "&mode=public";
            string PostPrams = "?slug=" + UrlEncode(listName) + "&owner_screen_name=" + UserScreenName + mode;
            if (description != "")
                PostPrams += "&description=" + UrlEncode(description);

            return URL + PostPrams;
        }

        /// <summary>
        /// Addresses the list by encoded slug plus the signed-in owner. The owner name itself is
        /// not encoded.
        /// </summary>
        public string CreateDeleteListUrl(string listName, string format = "json")
        {
            string URL = LIST_DELETE_URL + format;
            string PostPrams = "?slug=" + UrlEncode(listName) + "&owner_screen_name=" + UserScreenName;

            return URL + PostPrams;
        }

        /// <summary>
        /// The ID-based member URLs put the list ID and the member name straight into the query
        /// without encoding. For example, (7, "abc") gives
        /// .../members/create.json?list_id=7&amp;screen_name=abc.
        /// </summary>
        public string CreateListMemberAdd(ulong listId, string screenName, string format = "json")
        {
            string URL = LIST_MEMBER_ADD_URL + format;
            string PostPrams = "?list_id=" + listId + "&screen_name=" + screenName;
            return URL + PostPrams;
        }

        public string CreateListMemberRemove(ulong listId, string screenName, string format = "json")
        {
            string URL = LIST_MEMBER_REMOVE_URL + format;
            string PostPrams = "?list_id=" + listId + "&screen_name=" + screenName;
            return URL + PostPrams;
        }

        /// <summary>
        /// The slug-based variant that RemoveFromList uses when the list name is not numeric. Only
        /// the slug is encoded.
        /// </summary>
        public string CreateListMemberRemove(string ownerName ,string listName , string screenName, string format = "json")
        {
            string URL = LIST_MEMBER_REMOVE_URL + format;

            string PostPrams = "?slug=" + UrlEncode(listName) + "&owner_screen_name=" + ownerName + "&screen_name=" + screenName;
            return URL + PostPrams;
        }

        public string CreateShowTweetURL(ulong status_id, 
            bool trim_user = false, bool include_entities = true, string format = "json")
        {
            // A zero ID throws ArgumentException before any URL is built.
            if (status_id == 0)
            {
                throw new ArgumentException("SHOW_TWEET_URLにはStatusIDを指定する必要があります");
            }
            // The ID sits in the path before the format. For example, 123 with "json" gives
            // .../statuses/show/123.json?include_entities=t.
            string URL = SHOW_TWEET_URL + status_id + "." + format;

            string PostPrams = getStandardPrams(0, "", 0, 0, 0, 0, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// statuses/update
        /// </summary>
        public string CreatePostTweetURL(string status, ulong in_reply_to_status_id = 0, string lat = "", string lng = "", string place_id = ""
            , bool display_coordinates = false, bool trim_user = false, bool include_entities = true, 
            string format="json", string media_ids = "", string possibly_sensitive = "")
        {

            // A post needs text or at least one media ID, and only when both are empty does this
            // throw. media_ids is the comma-separated list that MediaSend collects. All values go
            // into the query of a POST whose body is empty (see PostData).
            if (status == "" && media_ids == "")
            {
                throw new ArgumentException("UPDATEにはStatusを指定する必要があります");
            }
            string URL = "";
            string PostPrams = getPostPrams(0, 0, "", "", status, in_reply_to_status_id, lat, lng, place_id, display_coordinates, trim_user, include_entities,media_ids,possibly_sensitive);
            URL = UPDATE_URL + format + PostPrams;

            return URL;
        }

        /// <summary>
        /// destroy
        /// </summary>
        public string CreateDeleteTweetUrl(ulong id, bool trim_user = false, bool include_entities = true,
             string format = "json")
        {
            if (id == 0)
            {
                throw new ArgumentException("DELETE_URLにはStatusIDを指定する必要があります");
            }
            string URL = "";

            string PostPrams = getPostPrams(0, 0, "", "", "", 0, "", "", "", false, trim_user, include_entities);

            // The ID replaces %1 and the query carries only trim_user and include_entities. For
            // example, 123 with the defaults gives .../destroy/123.json?include_entities=t.
            URL = DELETE_URL.Replace("%1", id.ToString()) + format + PostPrams;
            return URL;
        }

        /// <summary>
        /// retweet
        /// </summary>
        public string CreateReTweetUrl(ulong id, bool trim_user = false, bool include_entities = true,
             string format = "json")
        {
            if (id == 0)
            {
                throw new ArgumentException("RETWEET_URLにはStatusIDを指定する必要があります");
            }
            string URL = "";

            string PostPrams = getPostPrams(0, 0, "", "", "", 0, "", "", "", false, trim_user, include_entities);

            // Same shape as the delete URL, on the retweet endpoint. For example, 123 gives
            // .../retweet/123.json?include_entities=t.
            URL = RETWEET_URL.Replace("%1", id.ToString()) + format + PostPrams;
            return URL;
        }

        public string CresateMultiUploadUrl(string status, string[] media, bool possibly_senstive = true, 
            ulong in_reply_to_status_id = 0, string lat = "", string lng = "", string place_id = ""
            , bool display_coordinates = false, string format = "json")
        {

            // Both upload builders need a non-empty status. They build a statuses/update URL with
            // trim_user off and include_entities on, adding the reply ID and location keys only
            // when those are set.
            if (status == "")
            {
                throw new ArgumentException("UPLOADにはStatusを指定する必要があります");
            }
            string URL = "";

            string PostPrams = getPostPrams(0, 0, "", "", status, in_reply_to_status_id, lat, lng, place_id, display_coordinates, false, true);


            URL = UPDATE_URL + format + PostPrams;

            return URL;
        }


        public string CresateUploadUrl(string status, string[] media, bool possibly_senstive = true,
            ulong in_reply_to_status_id = 0, string lat = "", string lng = "", string place_id = ""
            , bool display_coordinates = false, string format = "json")
        {

            if (status == "")
            {
                throw new ArgumentException("UPLOADにはStatusを指定する必要があります");
            }
            string URL = "";

            string PostPrams = getPostPrams(0, 0, "", "", status, in_reply_to_status_id, lat, lng, place_id, display_coordinates, false, true);


            URL = UPDATE_URL + format + PostPrams;

            return URL;
        }

        /// <summary>
        /// favorites/list
        /// </summary>
        public string CreateFavoritesTimelineRequestURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true, string format = "json")
        {
            string URL = FAVORITES_URL + format;
            // The signed-in user's favorites, paged by since_id, max_id, count and page like the
            // timelines.
            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// favorites/list
        /// </summary>
        public string CreateFevoritesTimelineRequestURL(ulong user_id = 0, string screen_name = "", int page = 0,
            bool include_entities = true, string format = "json")
        {
            // The query holds only page and include_entities. The user goes into the path instead.
            string URL = "";

            string PostPrams = getStandardPrams(0, "", 0, 0, 0, page, "", false, include_entities, false);

            // user_id takes precedence: when it is non-zero, screen_name is ignored. For example,
            // 42 gives .../favorites/42.json?include_entities=t. With neither key set,
            // ArgumentException is thrown.
            if (user_id != 0)
                URL = USER_FEVORITES_URL + user_id + "." + format;
            else if (screen_name != "")
                URL = USER_FEVORITES_URL + screen_name + "." + format;
            else
                throw new ArgumentException("USER_FEVORITES_URLにはuser_idまたはscreen_nameを指定する必要があります");
                

            return URL + PostPrams;
        }

        /// <summary>
        /// favorites/create
        /// </summary>
        public string CreateFavoritesURL(ulong id, bool trim_user = false, bool include_entities = true,
             string format = "json")
        {
            string URL = "";

            string PostPrams = getPostPrams(0, 0, "", "", "", 0, "", "", "", false, false, include_entities);
            // FAV_ADD_URL already has "?id=", so the leading '?' of the built query becomes '&'.
            // For example "?include_entities=t" becomes "&include_entities=t"; an empty query stays empty.
            if (PostPrams != "")
                PostPrams = "&" + PostPrams.Substring(1);

            // For example, 123 with the defaults gives .../create.json?id=123&include_entities=t.
            URL = FAV_ADD_URL.Replace("%1", id.ToString()) + PostPrams;
            return URL;
        }

        /// <summary>
        /// favorites/destroy
        /// </summary>
        public string CreateRemoveFavoritesURL(ulong id, bool trim_user = false, bool include_entities = true,
             string format = "json")
        {
            string URL = "";

            // trim_user is forwarded here, so 123 with trim_user set gives
            // ?id=123&trim_user=t&include_entities=t.
            string PostPrams = getPostPrams(0, 0, "", "", "", 0, "", "", "", false, trim_user, include_entities);
            if (PostPrams != "")
                PostPrams = "&" + PostPrams.Substring(1);

            URL = FAV_REMOVE_URL.Replace("%1", id.ToString()) + PostPrams;
            return URL;
        }

        public string CreateFriendsIdsUrl(ulong user_id = 0, string screen_name = "", string cursor = "",
            string format = "json")
        {
            // The count is fixed at 5000 per page. Paging happens only through the cursor text,
            // and an empty cursor is left out.
            string PostPrams = getStandardPrams(user_id, screen_name, 0, 0, 5000, 0, cursor, false, true, false);

            return FRIENDS_IDS_URL + format + PostPrams;
        }

        public string CreateFollowersIdsUrl(ulong user_id = 0, string screen_name = "", string cursor = "",
            string format = "json")
        {
            string PostPrams = getStandardPrams(user_id, screen_name, 0, 0, 5000, 0, cursor, false, true, false);

            return FLLOWERS_IDS_URL + format + PostPrams;
        }

        /// <summary>
        /// Sends user_id and/or screen_name as given. Neither is required by this builder.
        /// </summary>
        public string CreateUserProfileUrl(ulong user_id = 0, string screen_name = "",bool include_entities = true, string format = "json")
        {
            string PostPrams = getStandardPrams(user_id, screen_name, 0, 0, 0, 0, "", false, include_entities, false);

            return USER_PROFILE_URL + format + PostPrams;
        }

        public string CreateUsersLookupUrl(ulong[] user_ids, bool include_entities = true, string format = "json")
        {
            string PostPrams = "";

            if (include_entities)
                PostPrams = "&include_entities=t";

            // The IDs are joined with a comma after each one, and the last comma is cut by
            // ToString(0, Length - 1). For example, {1, 2} gives "1,2" before encoding.
            StringBuilder user_id = new StringBuilder();
            foreach (ulong s in user_ids)
            {
                user_id.Append( s );
                user_id.Append( "," );
            }


            // An empty array leaves the builder at length 0, so the cut throws
            // ArgumentOutOfRangeException. user_id comes first and supplies the '?', and
            // include_entities follows with '&'.
            return USERS_LOOKUP_URL + format + "?user_id=" + UrlEncode(user_id.ToString(0, user_id.Length - 1)) + PostPrams;
        }

        public string CreateUsersLookupUrl(string[] user_ids, bool include_entities = true, string format = "json")
        {
            string PostPrams = "";

            if (include_entities)
                PostPrams = "&include_entities=t";

            // Joins the names with commas the same way as the numeric overload, and sends them
            // under the screen_name key.
            StringBuilder screen_name = new StringBuilder();
            foreach (string s in user_ids)
            {
                screen_name.Append(s);
                screen_name.Append(",");
            }


            // The same trailing-comma cut as above, so an empty name array also throws.
            return USERS_LOOKUP_URL + format + "?screen_name=" + UrlEncode(screen_name.ToString(0, screen_name.Length - 1)) + PostPrams;
        }

        /// <summary>
        /// statuses/followers
        /// </summary>
        public string CreateStatusFollowers(ulong user_id = 0, string screen_name = "", string cursor = "", bool include_entities = true, string format = "json")
        {
            // The follower and friend status builders are cursor-paged, with user_id and
            // screen_name forwarded when set.
            string PostPrams = getStandardPrams(user_id, screen_name, 0, 0, 0, 0, cursor, false, include_entities, false);

            return STATUS_FOLLOWERS + format + PostPrams;
        }

        /// <summary>
        /// stususes/friends
        /// </summary>
        public string CreateStatusFriends(ulong user_id = 0, string screen_name = "", string cursor = "", bool include_entities = true ,string format = "json")
        {
            string PostPrams = getStandardPrams(user_id, screen_name, 0, 0, 0, 0, cursor, false, include_entities, false);

            return STATUS_FRIENDS + format + PostPrams;
        }

        public string CreateSearthURL(string searchString, int page = 0, string lang = "" , bool include_entities = true)
        {
            string PostPrams = "";
            // q is the only key that adds '?', so the other keys follow it with '&'.
            if (searchString != "")
                PostPrams += "?q=" + UrlEncode(searchString);

            if (page > 0)
                PostPrams += "&page=" + page.ToString();

            if (lang != "")
                PostPrams += "&lang="+lang;

            // Always sent, as the text of bool.ToString(). For example, ("abc", 2) gives
            // .../tweets.json?q=abc&page=2&include_entities=True.
            PostPrams += "&include_entities=" + include_entities.ToString();
            string URL = SEARCH_TIMELINE_URL +  PostPrams;
            return URL;
        }

        /// <summary>
        /// Appends the caller's text to the search endpoint unchanged, so that text has to bring
        /// its own leading '?'.
        /// </summary>
        public string CreateSearchURLfromParam(string nextPageParameter)
        {
            return SEARCH_TIMELINE_URL + nextPageParameter;
        }

        /// <summary>
        /// The blocked-ID URLs take no options; only the format is appended.
        /// </summary>
        public string CreateBlockingIDSURL( string format = "json")
        {
            string URL = "";
            URL = BLOCKING_IDS_URL + format;
            
            return URL;
        }

        public string CreateBlockingRetweetIDSURL(string format = "json")
        {
            string URL = "";
            URL = BLOCKING_RETWEET_IDS_URL + format;

            return URL;
        }

        #region アクション系
        public string CreateBlockingCreateURL(string screen_name, string format = "json")
        {
            // Sends the name as screen_name with include_entities on. With an empty name only
            // include_entities remains.
            string PostPrams = getStandardPrams(0,screen_name , 0, 0, 0, 0, "", false, true, false);

            return BLOCKING_CREATE_URL + format + PostPrams;
        }

        public string CreateSpamReportURL(string screen_name, string format = "json")
        {
            string PostPrams = getStandardPrams(0,screen_name , 0, 0, 0, 0, "", false, true, false);

            return SPAM_REPORT_URL + format + PostPrams;
        }
        #endregion
        #region DMメソッド

        /// <summary>
        /// DirectMessageを取得する
        /// </summary>
        public string CreateDMMessagesURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true,
            string format = "json")
        {
            // The received and sent DM builders share getStandardPrams with the timelines, so
            // since_id, max_id, count and page page through them the same way.
            string URL = DM_MESSAGES_URL + format;

            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// DirectMessageを取得する
        /// </summary>
        public string CreateDMSentsURL(ulong since_id = 0, ulong max_id = 0, int count = 0, int page = 0,
            bool trim_user = false, bool include_entities = true,
            string format = "json")
        {
            string URL = DM_SENTS_URL + format;

            string PostPrams = getStandardPrams(0, "", since_id, max_id, count, page, "", trim_user, include_entities, false);

            return URL + PostPrams;
        }

        /// <summary>
        /// direct_messages/destroy
        /// </summary>
        public string CreateDeleteDMUrl(ulong status_id, bool include_entities = true, string format = "json")
        {
            if (status_id == 0)
            {
                throw new ArgumentException("DELETE_URLにはStatusIDを指定する必要があります");
            }
            string URL = "";

            // The DM ID goes in the query as the id key, not in the path. For example, 5 gives
            // .../destroy.json?id=5&include_entities=t.
            string PostPrams = getPostPrams(status_id, 0, "", "", "", 0, "", "", "", false, false, include_entities);

            URL = DM_DESTROY_URL + format + PostPrams;
            return URL;
        }


        /// <summary>
        /// direct_messages/new
        /// </summary>
        public string CreatePostDMURL(string text , string screen_name = "", ulong user_id = 0 ,bool include_entities = true, string format = "json")
        {
            if (text == "")
            {
                throw new ArgumentException("DM_NewにはTextを指定する必要があります");
            }
            string URL = "";

            // The text comes first and is encoded, and the recipient is user_id and/or
            // screen_name, neither checked here. For example, ("hi", "abc") gives
            // ?text=hi&screen_name=abc&include_entities=t.
            string PostPrams = getPostPrams(0, user_id, screen_name, text, "", 0, "", "", "", false, false, include_entities);

            URL = DM_NEW_URL + format + PostPrams;
            return URL;
        }
        #endregion

        #region フォロー
        public string CreateFriendshipCreateUrl(ulong user_id = 0, string screen_name = "",bool following = true,  string format = "json")
        {
            // Throws unless at least one of user_id or screen_name is set. include_entities is
            // always on.
            if (user_id == 0 && screen_name == "")
            {
                throw new ArgumentException("UserIDかScreenNameを指定する必要が有ります");
            }

            string URL = "";

            string PostPrams = getStandardPrams(user_id, screen_name, 0, 0, 0, 0, "", false, true, false);

            URL = FRIENDSHIP_CREATE_URL + format + PostPrams;
            return URL;
        }

        public string CreateFriendshipDestroyUrl(ulong user_id = 0, string screen_name = "", string format = "json")
        {

            if (user_id == 0 && screen_name == "")
            {
                throw new ArgumentException("UserIDかScreenNameを指定する必要が有ります");
            }

            string URL = "";

            string PostPrams = getStandardPrams(user_id, screen_name, 0, 0, 0, 0, "", false, true, false);

            URL = FRIENDSHIP_DESTROY_URL + format + PostPrams;
            return URL;
        }

        public string CreateFriendshipIncoming( string cursor = "", bool include_entities = true, string format = "json")
        {
            // The incoming and outgoing friendship lists are cursor-paged, and an empty cursor is
            // left out.
            string PostPrams = getStandardPrams(0, "", 0, 0, 0, 0, cursor, false, include_entities, false);

            return FRIENDSHIP_INCOMING_URL + format + PostPrams;
        }


        public string CreateFriendshipOutgoing(string cursor = "", bool include_entities = true, string format = "json")
        {
            string PostPrams = getStandardPrams(0, "", 0, 0, 0, 0, cursor, false, include_entities, false);

            return FRIENDSHIP_OUTGOING_URL + format + PostPrams;
        }
        #endregion
        #endregion

        /// <summary>
        /// 指定したURLに対してOAuthヘッダを追加しGETする。一時的なエラー時は再送する。
        /// </summary>
        /// <param name="get_original_url">HTTPSメソッドとOAuth以外のクエリは含まれている必要がある</param>
        public string DownloadData(string get_original_url, int maxRetryCount = 3
            , bool OAuth = true)
        {
            // Calls on one instance run one at a time under _downloaddatablock. The lock belongs
            // to the instance, so separate instances still run in parallel. When OAuth is true the
            // URL is signed again inside the loop, so each attempt carries its own signature.
            string result = "";
            bool retry = true;
            int retryCount = 0;
            lock (_downloaddatablock)
            {


                while (retry)
                {
                    string get_url = "";
                    if (OAuth)
                    {
                        get_url = CreateOAuthURL(get_original_url, "get");
                    }
                    else
                    {
                        get_url = get_original_url;
                    }
                    HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(get_url);
                    try
                    {
                        req.Method = "get";
                        req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                        req.Timeout = _defaultTimeout;
                        WebResponse res = req.GetResponse();
                        StreamReader sr = new StreamReader(res.GetResponseStream());
                        result = sr.ReadToEnd();
                        sr.Close();
                        sr.Dispose();
                        // Header names are compared exactly, so only lower-case
                        // x-rate-limit-remaining and x-rate-limit-limit are read. Values that fail
                        // int.TryParse leave the old figures in place.
                        for (int i = 0; i < res.Headers.AllKeys.Length; i++)
                        {
                            if (res.Headers.AllKeys[i] == "x-rate-limit-remaining")
                            {
                                int count;
                                if (int.TryParse(res.Headers["x-rate-limit-remaining"], out count))
                                    _apiCount = count;
                            }
                            else if (res.Headers.AllKeys[i] == "x-rate-limit-limit")
                            {
                                int count;
                                if (int.TryParse(res.Headers["x-rate-limit-limit"], out count))
                                    _apiLimit = count;
                            }
                        }
                        // Set only after the body was read, which ends the loop.
                        retry = false;
                    }
                    catch (WebException e)
                    {
                        if (e.Status == WebExceptionStatus.ProtocolError)
                        {
                            HttpWebResponse eres = (HttpWebResponse)e.Response;
                            // StatusCode divided by 100 gives the class, so 500, 502 and 503 all
                            // give 5. A 4xx such as 404 gives 4 and is rethrown at once.
                            if ((int)eres.StatusCode / 100 == 5)
                            {
                                // The check compares first and then increments. With the default
                                // 3, counts 0 to 3 pass, so the request is tried five times and
                                // the fifth 5xx is thrown.
                                if (retryCount++ > maxRetryCount)
                                {
                                    throw e;
                                }
                            }
                            else
                            {
                                throw e;
                            }
                        }
                        else if (e.Status == WebExceptionStatus.Timeout)
                        {
                            if (retryCount++ > maxRetryCount)
                            {
                                throw e;
                            }
                            // A timeout is retried once: after the first one the counter jumps to
                            // maxRetryCount + 1, so the next timeout or 5xx is thrown. With the
                            // default 3, the counter goes from 0 to 4.
                            retryCount = maxRetryCount + 1;
                        }
                        else
                        {
                            throw e;
                        }
                    }
                }
            }
            // Reached only after a successful read, because every rethrow leaves the method first.
            // It runs outside the lock.
            OnAPILimitReport();
            return result;
        }

        /// <summary>
        /// Taken only by DownloadData. PostData, PostData2, DeleteData and the media senders do not
        /// use it.
        /// </summary>
        private object _downloaddatablock = new object();

        /// <summary>
        /// Sends a POST with an empty body, because every parameter is already in the signed URL's
        /// query. A 5xx is retried as in DownloadData (five attempts with the default 3), but
        /// timeouts and other failures are rethrown at once, and the rate-limit figures are not
        /// updated.
        /// </summary>
        public string PostData(string original_url, int maxRetryCount = 3)
        {
            bool retry = true;
            int retryCount = 0;
            string result = "";
            while (retry)
            {
                string post_url = CreateOAuthURL(original_url, "POST");
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(post_url);
                req.Method = "POST";
                req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                // Expect100Continue is a process-wide ServicePointManager setting. It is turned
                // off before the request and set back to true only after a response was read.
                ServicePointManager.Expect100Continue = false;
                req.ContentType = "application/x-www-form-urlencoded";
                req.Timeout = _defaultTimeout;
                req.ContentLength = 0;
                try
                {
                    WebResponse res = req.GetResponse();
                    StreamReader sr = new StreamReader(res.GetResponseStream());
                    result = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                    ServicePointManager.Expect100Continue = true;
                }
                catch (WebException e)
                {
                    if (e.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse eres = (HttpWebResponse)e.Response;
                        if ((int)eres.StatusCode / 100 == 5)
                        {
                            if (retryCount++ > maxRetryCount)
                            {
                                throw e;
                            }
                        }
                        else
                        {
                            throw e;
                        }
                    }
                    else
                    {
                        throw e;
                    }
                    // Restarts the loop with a newly signed request. The break below is reached
                    // only after a successful read.
                    continue;
                }
                break;
            }
            return result;
        }

        /// <summary>
        /// Uploads each file to the media endpoint in its own multipart request, gathers the
        /// returned IDs and then posts the status through PostData. A status starting with "D " is
        /// sent as a direct message instead, and the gathered IDs are then not sent.
        /// </summary>
        public string MediaSend(string status, string[] media, ulong in_reply_to_status_id = 0, int maxRetryCount = 3, string PossiblySensitive = "")
        {
            bool retry = true;
            int retryCount = 0;
            string result = "";

            // The outer loop runs once, ending at the break after the file loop. Retries happen
            // inside the file loop.
            while (retry)
            {
                string post_url = "";
                string res_body = "";

                for (int i = 0; i < media.Length; i++)
                {
                    post_url = CreateOAuthURL(MULTi_UPLOAD_URL, "POST");
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
                    // The boundary is the tick count at the time of each file's request, as text.
                    String boundary = System.Environment.TickCount.ToString();
                    HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(post_url);
                    req.Method = "POST";
                    req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    ServicePointManager.Expect100Continue = false;
                    req.Timeout = _defaultTimeout;
                    req.ContentType = "multipart/form-data; boundary=" + boundary;
                    string header = "";
                    // Each body is: the opening boundary, one part named media with the file's
                    // name and an octet-stream type, the raw bytes, and the closing boundary.
                    header = "--" + boundary + "\r\n";

                    byte[] enc_begin = enc.GetBytes(header);
                    byte[] enc_end = enc.GetBytes("\r\n--" + boundary + "--\r\n");

                    String header2 = "Content-Disposition: form-data; name=\"media\"; filename=\"" + Path.GetFileName(media[i]) + "\"\r\nContent-Type: application/octet-stream\r\nContent-Transfer-Encoding: binary\r\n\r\n";
                    byte[] media_head = enc.GetBytes(header2);

                    //boundaryをリクエストストリームに書き込む
                    Stream stream = req.GetRequestStream();
                    stream.Write(enc_begin, 0, enc_begin.Length);

                    //画像ファイルをバイナリで読み込んで送信する
                    System.IO.FileStream fs = new System.IO.FileStream(media[i],
                        System.IO.FileMode.Open,
                        System.IO.FileAccess.Read);
                    stream.Write(media_head, 0, media_head.Length);
                    //ファイルをリクエストストリームに書き込む
                    byte[] bs = new byte[4096];
                    int readsize = 0;
                    while (true)
                    {
                        // Copies the file in 4096-byte chunks until Read returns 0.
                        readsize = fs.Read(bs, 0, bs.Length);
                        if (readsize == 0) break;
                        stream.Write(bs, 0, readsize);
                    }
                    fs.Close();
                    //enc_endをリクエストストリームに書き込む
                    stream.Write(enc_end, 0, enc_end.Length);

                    //リクエストストリームを閉じる
                    stream.Close();
                    try
                    {
                        //POSTするためのつなぎ（サーバーエラーは下で再送する）
                        WebResponse res = req.GetResponse();

                        StreamReader sr = new StreamReader(res.GetResponseStream());
                        res_body = sr.ReadToEnd();
                        sr.Close();
                        sr.Dispose();
                        ServicePointManager.Expect100Continue = true;
                        // The ID is taken from the reply text with a regex on media_id_string. A
                        // reply without a match adds nothing, so that file is left out of the
                        // post.
                        Match m2 = Regex.Match(res_body, "\"media_id_string\":\"([0-9]*)\"");

                        if (m2.Success)
                        {
                            // IDs are joined with commas in file order. For example, two uploads
                            // returning 11 and 22 give "11,22".
                            if (result.Length > 0) result += ",";
                            result += m2.Groups[1].Value;
                        }
                    }
                    catch (WebException e)
                    {
                        if (e.Status == WebExceptionStatus.ProtocolError)
                        {
                            HttpWebResponse eres = (HttpWebResponse)e.Response;
                            if ((int)eres.StatusCode / 100 == 5)
                            {
                                // One counter covers all the files, so with the default 3 the
                                // fifth 5xx across the whole upload is thrown, not the fifth for
                                // each file.
                                if (retryCount++ > maxRetryCount)
                                {
                                    throw e;
                                }
                                // The same file is sent again.
                                i--;
                            }
                            else
                            {
                                throw e;
                            }
                        }
                        else
                        {
                            throw e;
                        }
                    }
                }

                break;
            }

            String PostUrl = "";

            //ツイートならここ
            if(Regex.IsMatch(status,"^D .*?"))
            {
                // Reads the form "D name text". The name runs from index 2 to the next space, with
                // one leading '@' dropped. For "D @abc hi", the space is at 6, so pos is 4 and
                // sName is "@abc", then "abc". If no space follows the name, pos is negative and
                // Substring throws.
                int pos = status.IndexOf(" ",2) - 2;
                string sName = status.Substring(2,pos );
                if (sName[0] == '@')
                    sName = sName.Substring(1);

                // The text starts one past the first occurrence of the name. In "D @abc hi" that
                // is 3 + 3 + 1 = 7, giving "hi".
                string text = status.Substring( status.IndexOf(sName) + sName.Length +1 );
                PostUrl = this.CreatePostDMURL(text, sName);
            }
            else
            {
                 // The gathered IDs go in as media_ids, so the status text may be empty when at
                 // least one upload returned an ID.
                 PostUrl = this.CreatePostTweetURL(status, in_reply_to_status_id,"","","",false,false,true,"json",result, PossiblySensitive);
            }
           return this.PostData(PostUrl, maxRetryCount);
        }

        /// <summary>
        /// Sends the parameters as a form body instead of in the URL. Only the URL is passed to
        /// CreateOAuthURL. There is no retry, and WebClient exceptions reach the caller.
        /// </summary>
        public string PostData2(string original_url, string[] args, string[] values, int maxRetryCount = 3)
        {
            var enc = Encoding.GetEncoding("utf8");
            string post_url = CreateOAuthURL(original_url, "POST");
            string data = "";
            for (int i = 0; i < args.Length; i++)
            {
                if (data != "") data += "&";
                // Names and values are paired by index, with the values UTF-8 URL-encoded and the
                // names added as given. For example, {"a","b"} with {"1","2"} gives "a=1&b=2".
                // values needs at least as many entries as args.
                data += args[i] + "=" + UrlEncode(values[i], Encoding.UTF8);
            }

            WebClient cli = new WebClient();
            cli.Encoding = enc;
            cli.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            string contents =  cli.UploadString(post_url, data);
            cli.Dispose();
            return contents;
        }

        /// <summary>
        /// Sends an HTTP DELETE to the signed URL and returns the response text. There is no retry,
        /// and any WebException goes to the caller.
        /// </summary>
        public string DeleteData(string original_url)
        {
            string post_url = CreateOAuthURL(original_url, "DELETE");
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(post_url);
            req.Method = "DELETE";
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            ServicePointManager.Expect100Continue = false;
            req.ContentType = "application/x-www-form-urlencoded";
            req.Timeout = _defaultTimeout;
            WebResponse res = req.GetResponse();
            StreamReader sr = new StreamReader(res.GetResponseStream());

            string result = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            ServicePointManager.Expect100Continue = true;
            return result;
        }

        /// <summary>
        /// Posts in a single request. With a media array, the fields and files go together through
        /// SimpleMediaSend. Otherwise the same "D name text" parsing as in MediaSend picks a direct
        /// message, or else a tweet with no media IDs, which throws ArgumentException when the
        /// status is empty.
        /// </summary>
        public string SimpleSend(string status, ulong in_reply_to_status_id = 0, string[] media = null,
            int maxRetryCount = 3, string PossiblySensitive = "")
        {
            if (media != null)
            {
                return SimpleMediaSend(status, media, in_reply_to_status_id, maxRetryCount, PossiblySensitive);
            }
            else
            {
                String PostUrl = "";

                //ツイートならここ
                if (Regex.IsMatch(status, "^D .*?"))
                {
                    int pos = status.IndexOf(" ", 2) - 2;
                    string sName = status.Substring(2, pos);
                    if (sName[0] == '@')
                        sName = sName.Substring(1);

                    string text = status.Substring(status.IndexOf(sName) + sName.Length + 1);
                    PostUrl = this.CreatePostDMURL(text, sName);
                }
                else
                {
                    PostUrl = this.CreatePostTweetURL(status, in_reply_to_status_id,"","","",false,false,true,"json","", PossiblySensitive);
                }
                return this.PostData(PostUrl, maxRetryCount);
            }
        }
        /// <summary>
        /// Builds one multipart body: a status part, then in_reply_to_status_id and
        /// possibly_sensitive when set, then one media[] part for each file.
        /// </summary>
        private string SimpleMediaSend(string status, string[] media, ulong in_reply_to_status_id = 0, int maxRetryCount = 3, string PossiblySensitive = "")
        {
            List<string> status_prams = new List<string>();
            List<string> status_values = new List<string>();

            status_prams.Add("status");
            status_values.Add(status);

            if (in_reply_to_status_id != 0)
            {
                status_prams.Add("in_reply_to_status_id");
                status_values.Add(in_reply_to_status_id.ToString());
            }

            if (PossiblySensitive != "")
            {
                status_prams.Add("possibly_sensitive");
                status_values.Add(PossiblySensitive);
            }

            string[] prams = status_prams.ToArray();
            string[] values = status_values.ToArray();

            bool retry = true;
            int retryCount = 0;
            string result = "";

            while (retry)
            {
                // Each attempt rebuilds and re-signs the whole request and reads every file again.
                string post_url = CreateOAuthURL("https://api.twitter.com/1.1/statuses/update_with_media.json", "POST");
                Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
                String boundary = System.Environment.TickCount.ToString();
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(post_url);
                req.Method = "POST";
                req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                ServicePointManager.Expect100Continue = false;
                req.Timeout = _defaultTimeout;
                req.ContentType = "multipart/form-data; boundary=" + boundary;

                string header = "";
                header = "--" + boundary + "\r\n";

                for (int i = 0; i < prams.Length; i++)
                {
                    // Field values go in raw and unencoded, and each part ends with a boundary
                    // line. For status "hi" and boundary B this gives "--B\r\nContent-Disposition:
                    // form-data; name=\"status\"\r\n\r\nhi\r\n--B\r\n", which already opens the
                    // first file part.
                    header += "Content-Disposition: form-data; name=\"" + prams[i] + "\"\r\n\r\n" + values[i] + "\r\n--" + boundary + "\r\n";
                }

                byte[] enc_begin = enc.GetBytes(header);
                byte[] enc_end = enc.GetBytes("\r\n--" + boundary + "--\r\n");
                byte[] enc_next = enc.GetBytes("\r\n--" + boundary + "\r\n");

                List<byte[]> media_head = new List<byte[]>();

                for (int i = 0; i < media.Length; i++)
                {
                    // The per-file part headers are encoded up front, one for each path, in the
                    // same order as media.
                    string header2 = "Content-Disposition: form-data; name=\"media[]\"; filename=\"" + Path.GetFileName(media[i]) + "\"\r\nContent-Type: application/octet-stream\r\nContent-Transfer-Encoding: binary\r\n\r\n";
                    media_head.Add(enc.GetBytes(header2));
                }

                //boundaryをバイト型配列に変換し、リクエストストリームに書き込む
                Stream stream = req.GetRequestStream();
                stream.Write(enc_begin, 0, enc_begin.Length);

                //画像ファイルをバイナリで読み込んで送信する
                for (int i = 0; i < media.Length; i++)
                {
                    System.IO.FileStream fs = new System.IO.FileStream(media[i],
                        System.IO.FileMode.Open,
                        System.IO.FileAccess.Read);
                    stream.Write(media_head[i], 0, media_head[i].Length);
                    //ファイルをリクエストストリームに書き込む
                    byte[] bs = new byte[4096];
                    int readsize = 0;
                    while (true)
                    {
                        readsize = fs.Read(bs, 0, bs.Length);
                        if (readsize == 0) break;
                        stream.Write(bs, 0, readsize);
                    }
                    fs.Close();
                    //ファイルの間には区切りを、最後にenc_endをリクエストストリームに書き込む
                    byte[] enc_after = i < media.Length - 1 ? enc_next : enc_end;
                    stream.Write(enc_after, 0, enc_after.Length);
                }

                //リクエストストリームを閉じる
                stream.Close();
                try
                {
                    //POSTするためのつなぎ（サーバーエラーは下で再送する）
                    WebResponse res = req.GetResponse();

                    StreamReader sr = new StreamReader(res.GetResponseStream());
                    result = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                    ServicePointManager.Expect100Continue = true;
                }
                catch (WebException e)
                {
                    // A 5xx is retried as in PostData, five attempts with the default 3. Timeouts
                    // and other failures are rethrown.
                    if (e.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse eres = (HttpWebResponse)e.Response;
                        if ((int)eres.StatusCode / 100 == 5)
                        {
                            if (retryCount++ > maxRetryCount)
                            {
                                throw e;
                            }
                        }
                        else
                        {
                            throw e;
                        }
                    }
                    else
                    {
                        throw e;
                    }
                    continue;
                }

                break;
            }
            return result;
        }


        #region Async

        /// <summary>
        /// Synchronous. It fetches followers first when asked and then friends through UserUtility,
        /// and copies only the user lists, leaving FriendsIDS and FollowersIDS as they were.
        /// Followers is assigned from uu even when getFollowers is false.
        /// </summary>
        public void GetMyFriends( bool getFollowers= true)
        {
            UserUtility uu = new UserUtility(this);
            if (getFollowers)
                uu.GetAllFollowers("");
            uu.GetAllFriends("");
            Followers = uu.Followers;
            Friends = uu.Friends;
        }

        public TwitterConfiguration GetConfiguration()
        {
            // Set before the request, so a failed attempt also counts as an update.
            ConfigurationLastUpdateDate = System.DateTime.Now;
            try
            {
                string ConfigurationString = DownloadData(CONFIGURATION_URL);
                Configuration = TwitterConfiguration.ParseJson(ConfigurationString);
            }
            catch
            {
                // Any error is swallowed. An existing Configuration is kept, and only when there
                // is none is a default one created, so this method does not throw.
                if (Configuration == null)
                    Configuration = new TwitterConfiguration();
            }
            return Configuration;
        }

        /// <summary>
        /// Posts synchronously and discards the reply. Errors from PostData go to the caller.
        /// </summary>
        public void CreateList(string listName , bool isPrivate , string description)
        {
            string URL = CreateCreateListUrl(listName, isPrivate, description);
            PostData(URL);
        }

        /// <summary>
        /// Takes the status ID from a tweet URL; for example, a URL ending in /abc/status/123 gives
        /// 123. Then it fetches that status on a thread-pool thread and passes the result to the
        /// callback.
        /// </summary>
        public void GetStatus(string URL, CompleateEventDelegate complateEvent)
        {
            
            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = null;
            cea.Type = RequestType.GetStatus;
            Regex sr = new Regex("twitter.com/.*?/status/([0-9]*)");
            Match m = sr.Match(URL);
            ulong statusid;
            // When the URL does not match, the callback runs at once on the caller's thread with
            // Success false.
            if (!m.Success)
            {
                cea.Success = false;
                complateEvent(cea);
                return;
            }
            else
            {
                try
                {
                    // [0-9]* can match nothing, so an empty or too long digit run throws here and
                    // is also reported as Success false on the caller's thread.
                    statusid = ulong.Parse(m.Groups[1].Value);
                }
                catch
                {
                    cea.Success = false;
                    complateEvent(cea);
                    return;
                }

            }

            AsyncDelegate del = delegate()
            {
                string getShowUrl = CreateShowTweetURL(statusid);

                try
                {
                    string ShowTweets = DownloadData(getShowUrl);
                    // The single object is wrapped in brackets so that the list parser can read
                    // it. Element 0 is the status, and the raw JSON also goes into ResultBody.
                    cea.RequestStatus = StatusList.ParseStatusJson("[" + ShowTweets + "]")[0];
                    cea.ResultBody = ShowTweets;
                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;

                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };
            // The callback runs on the worker thread in finally, so it runs exactly once, after
            // success or failure.
            del.BeginInvoke(null, null);
        }

        public void SpamReport(Status status, CompleateEventDelegate complateEvent)
        {
            // The user name is read on the caller's thread, so a null status or user throws before
            // anything is queued.
            string userName = status.User.Screen_name;

            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.SpamReport;

            // Like the action methods below, it catches every exception, turns it into Success
            // false and calls a non-null callback from finally.
            AsyncDelegate del = delegate()
            {
                string spamReportURL = CreateSpamReportURL(userName);
                try
                {
                    this.PostData(spamReportURL);
                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void Block(Status status, CompleateEventDelegate complateEvent)
        {
            Block(status.User.Screen_name, complateEvent);
        }

        public void Block(string screen_name, CompleateEventDelegate complateEvent)
        {
            CompleateEventArgs cea = new CompleateEventArgs();
            // A Status holding only the screen name goes into RequestStatus, so the callback finds
            // the blocked user's name in the same field as with the Status overload.
            cea.RequestStatus = new Status() { User = new User() { Screen_name = screen_name } };
            cea.Type = RequestType.Block;

            AsyncDelegate del = delegate()
            {
                string BlockingCreateURL = CreateBlockingCreateURL(screen_name);
                try
                {
                    this.PostData(BlockingCreateURL);
                   
                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void Retweet(Status status, CompleateEventDelegate complateEvent)
        {
            ulong statusId = status.Id;

            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.Retweet;

            AsyncDelegate del = delegate()
            {
                string URL = CreateReTweetUrl(statusId);
                try
                {
                    string result = this.PostData(URL);
                    cea.Success = true;
                    // The reply body is passed on only on success.
                    cea.ResultBody = result;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };
            del.BeginInvoke(null, null);
        }

        public void Favorite(Status status, CompleateEventDelegate complateEvent)
        {
            ulong statusId = status.Id;

            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.Favorite;

            AsyncDelegate del = delegate()
            {
                // Uses the favorite-create URL with the ID in its query. The reply is discarded.
                string URL = CreateFavoritesURL(statusId);
                try
                {
                    this.PostData(URL);
                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };
            del.BeginInvoke(null, null);
        }

        public void UnFavorite(Status status, CompleateEventDelegate complateEvent)
        {
            ulong statusId = status.Id;

            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.UnFavorite;

            AsyncDelegate del = delegate()
            {
                string URL = CreateRemoveFavoritesURL(statusId);
                try
                {
                    this.PostData(URL);
                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };
            del.BeginInvoke(null, null);
        }

        public void DMDelete(Status status, CompleateEventDelegate complateEvent)
        {
            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.Delete;

            AsyncDelegate del = delegate()
            {
                string URL = CreateDeleteDMUrl(status.Id);
                try
                {
                    PostData(URL);
                    cea.Success = true;
                }
                catch (WebException e)
                {
                    cea.Success = false;


                    if (e.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse eres = (HttpWebResponse)e.Response;
                        // A 404 counts as success, so deleting a message that no longer exists is
                        // reported as done. Any other HTTP error stays false. The WebException
                        // clause comes first, so the general catch sees only other exception
                        // types.
                        if (eres.StatusCode == HttpStatusCode.NotFound)
                        {
                            cea.Success = true;
                        }
                    }
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void Delete(Status status, CompleateEventDelegate complateEvent)
        {
            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.Delete;

            AsyncDelegate del = delegate()
            {
                // The same flow as DMDelete on the tweet destroy URL, with a 404 also reported as
                // success.
                string URL = CreateDeleteTweetUrl(status.Id);
                try
                {
                    PostData(URL);
                    cea.Success = true;
                }
                catch (WebException e)
                {
                    cea.Success = false;


                    if (e.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse eres = (HttpWebResponse)e.Response;
                        if (eres.StatusCode == HttpStatusCode.NotFound)
                        {
                            cea.Success = true;
                        }
                    }
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void Follow(Status status, CompleateEventDelegate complateEvent)
        {
            string screenName = status.User.Screen_name;
            // For a retweet, the author of the retweeted status is followed, not the one who
            // retweeted it.
            if (status.Retweeted_status != null)
            {
                screenName = status.Retweeted_status.User.Screen_name;
            }

            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.Follow;

            AsyncDelegate del = delegate()
            {
                string URL = CreateFriendshipCreateUrl(0, screenName);

                try
                {
                    string result = this.PostData(URL);
                    // The reply is parsed as a user only when FriendsIDS is loaded. Its ID is then
                    // added there, and the user is added to Friends if that list is also non-null.
                    // These changes happen on the worker thread.
                    if (this.FriendsIDS != null)
                    {
                        UserList ul = UserList.ParseUserJson("[" + result + "]");
                        
                        this.FriendsIDS.Add(ul[0].Id);
                        if (this.Friends != null)
                        {
                            this.Friends.Add(ul[0]);
                        }
                    }
                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void UnFollow(Status status, CompleateEventDelegate complateEvent)
        {
            ulong user_id = status.User.Id;
            string screenName = status.User.Screen_name;
            if (status.Retweeted_status != null)
            {
                // The IDs come from the status rather than from the reply, so the caches are
                // updated from local data once the POST succeeds.
                user_id = status.Retweeted_status.User.Id;
                screenName = status.Retweeted_status.User.Screen_name;
            }

            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = status;
            cea.Type = RequestType.UnFollow;

            AsyncDelegate del = delegate()
            {
                string URL = CreateFriendshipDestroyUrl(0, screenName);
                try
                {
                    this.PostData(URL);
                    cea.Success = true;

                    if (this.FriendsIDS != null)
                    {
                        // Each cache is updated on its own when it is non-null.
                        this.FriendsIDS.Remove(user_id);
                    }
                    if (this.Friends != null)
                    {
                        this.Friends.RemoveAtID(user_id);
                    }
                }
                catch
                {

                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void Follow(string screenName, CompleateEventDelegate complateEvent)
        {
            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = null;
            cea.Type = RequestType.Follow;

            AsyncDelegate del = delegate()
            {
                // Same as the Status overload, with RequestStatus left null in the callback args.
                string URL = CreateFriendshipCreateUrl(0, screenName);

                try
                {
                    string result = this.PostData(URL);
                    if (this.FriendsIDS != null)
                    {
                        UserList ul = UserList.ParseUserJson("[" + result + "]");

                        this.FriendsIDS.Add(ul[0].Id);
                        if (this.Friends != null)
                        {
                            this.Friends.Add(ul[0]);
                        }
                    }
                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void UnFollow(string screenName, CompleateEventDelegate complateEvent)
        {
            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = null;
            cea.Type = RequestType.UnFollow;

            AsyncDelegate del = delegate()
            {
                string URL = CreateFriendshipDestroyUrl(0, screenName);
                try
                {
                    string result = this.PostData(URL);
                    // With only a name, the ID to remove comes from parsing the reply. This parse
                    // runs whether or not the caches are loaded, and a parse error also gives
                    // Success false.
                    UserList ul = UserList.ParseUserJson("[" + result + "]");
                    
                    if (this.FriendsIDS != null)
                    {
                        this.FriendsIDS.Remove(ul[0].Id);
                    }
                    if (this.Friends != null)
                    {
                        this.Friends.RemoveAtID(ul[0].Id);
                    }
                    cea.Success = true;
                }
                catch
                {

                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void AddToList(string screenName, ulong listID, CompleateEventDelegate complateEvent)
        {
            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = null;
            cea.Type = RequestType.ListMemberAdd;

            AsyncDelegate del = delegate()
            {
                // Adds by numeric list ID, and the reply is discarded.
                string URL = CreateListMemberAdd(listID, screenName);

                try
                {
                    this.PostData(URL);

                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }

        public void RemoveFromList(string screenName , string ownerName, string listName, CompleateEventDelegate complateEvent)
        {
            CompleateEventArgs cea = new CompleateEventArgs();
            cea.RequestStatus = null;
            cea.Type = RequestType.ListMemberRemove;

            AsyncDelegate del = delegate()
            {
                ulong listId;
                string URL = "";
                // listName may hold a list ID or a slug. Text that parses as ulong, such as "123",
                // uses the ID-based URL and ignores ownerName; anything else, such as "friends",
                // uses the slug with ownerName.
                if (ulong.TryParse(listName, out listId))
                {
                    URL = this.CreateListMemberRemove(listId, screenName);
                }
                else
                {
                    URL = this.CreateListMemberRemove( ownerName ,listName , screenName);
                }

                try
                {
                    this.PostData(URL);

                    cea.Success = true;
                }
                catch
                {
                    cea.Success = false;
                }
                finally
                {
                    if (complateEvent != null)
                        complateEvent(cea);
                }
            };

            del.BeginInvoke(null, null);
        }


        public void GetFollowsAsync()
        {
            // Loads friends and then followers on one thread. Friends and FriendsIDS are assigned
            // as soon as the first fetch ends, so readers may see friends filled while Followers
            // is still null or old. Each call starts a new thread and replaces GetFollowsThread.
            GetFollowsThread = new Thread(() => { 
                 UserUtility uu = new UserUtility(this);
                uu.GetAllFriends("");
                Friends = uu.Friends;
                FriendsIDS = uu.FriendsIDS;
                uu.GetAllFollowers("");
                Followers = uu.Followers;
                FollowersIDS = uu.FollowersIDS;
                
            
            });
            // A background thread does not keep the process alive when the foreground threads end.
            GetFollowsThread.IsBackground = true;
            GetFollowsThread.Start();
        }

        #endregion

        #region スタティック変換メソッド

        /// <summary>
        /// 指定したStatusのURLを返す
        /// </summary>
        /// <param name="s">参照するStatus</param>
        /// <returns>指定したStatusのURL</returns>
        public static string GetTweetURL(Status s)
        {
            // Joins the author's screen name and the status ID into the web path, for example
            // abc/status/123.
            return "https://twitter.com/" + s.User.Screen_name + "/status/" + s.Id;
        }
        /// <summary>
        /// 指定したStatusのユーザーURLを返す
        /// </summary>
        /// <param name="s">参照するStatus</param>
        /// <returns>指定したStatusのユーザーURL</returns>
        public static string GetUserURL(Status s)
        {
            return "https://twitter.com/" + s.User.Screen_name;
        }

        /// <summary>
        /// 指定した文字列のユーザーURLを返す。
        /// </summary>
        /// <param name="screen_name">参照する文字列。Screen_name</param>
        /// <returns>指定した文字列のユーザーURL</returns>
        public static string GetUserURL(string screen_name)
        {
            // Strips one leading '@', so "@abc" and "abc" give the same profile path. An empty
            // name gives the site root.
            if (screen_name.Length > 0 && screen_name[0] == '@')
                return "https://twitter.com/" + screen_name.Substring(1);
            else
                return "https://twitter.com/" + screen_name;
        }

        /// <summary>
        /// 指定した文字列のハッシュタグURLを返す
        /// </summary>
        /// <param name="hash">参照する文字列。Hash文字列</param>
        /// <returns>指定した文字列のハッシュタグURL</returns>
        public static string GetHashUrl(string hash)
        {
            // Strips one leading '#' or full-width '＃', HTML-encodes the rest and always prefixes
            // %23, the URL-encoded '#'. So "#abc", "＃abc" and "abc" all give the query %23abc with
            // src=hash.
            if (hash.Length > 0 && (hash[0] == '#' || hash[0] == '＃'))
                return string.Format("https://twitter.com/search?q=%23{0}&src=hash", System.Net.WebUtility.HtmlEncode(hash.Substring(1)));
            else
                return string.Format("https://twitter.com/search?q=%23{0}&src=hash", System.Net.WebUtility.HtmlEncode(hash));
        }
        #endregion

        #region DirectMessageのJSONパース前の準備

        /// <summary>
        /// Rewrites direct-message JSON so that the status parsers can read it. A whole string of
        /// the form {"direct_message":X} is unwrapped to X, and the greedy group with the $ anchor
        /// makes X run to the final '}'. Then key names are renamed: direct-messages to statuses,
        /// direct_message to statuse, sender to user and recipient_screen_name to
        /// in_reply_to_screen_name. These are plain text replacements, so any key that ends in, for
        /// example, sender" followed by a colon is renamed too.
        /// </summary>
        public static string DMSourceToTimeLineSource(string source)
        {
            string result = Regex.Replace(source, "\\{\"direct_message\":(.*)}$", "${1}");

            result = result.Replace("direct-messages\":", "statuses\":");
            result = result.Replace("direct_message\":", "statuse\":");
            result = result.Replace("sender\":", "user\":");
            result = result.Replace("recipient_screen_name\":", "in_reply_to_screen_name\":");

            return result;
        }
        #endregion
    }

}
