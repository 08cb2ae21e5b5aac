/*
 * Runs the program's client calls against the service that StandIn signs in to, and checks each
 * result by reading it back from that service. Wait turns the callback APIs into blocking calls,
 * and Post parses the single object returned for a new tweet. Tests that act as several accounts
 * sign in again just before each switch. The last test drives frmPost2 through its send button,
 * then checks the posted text, the media and the temporary files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Common;
using OAuth;
using Xunit;
using ZendeZa;

namespace ImageUploader.Tests
{
    /// <summary>
    /// The program's calls against the service stand-in. The client library keeps one access
    /// token for every instance, so each test signs in before its calls.
    /// </summary>
    public class StandInTests
    {
        readonly string folder = TestFiles.NewFolder();
        /// <summary>
        /// This fresh folder is where the posting-window test checks for leftover tmpFile files.
        /// </summary>
        readonly string settingsFolder = TestFiles.UseTemporarySettingsFolder();

        static JsonList Read(ZendeZa.TwitterUtility twitter, string url)
        {
            // ParseTwitterJson turns the downloaded text into a JsonList that the tests index by
            // key or by position.
            return Json.ParseTwitterJson(twitter.DownloadData(url));
        }

        static CompleateEventArgs Wait(Action<CompleateEventDelegate> action)
        {
            // The callback stores the result and releases the wait; if it is not called within 20
            // seconds, the assert fails instead of the test hanging.
            CompleateEventArgs result = null;
            using (var done = new ManualResetEvent(false))
            {
                action(e => { result = e; done.Set(); });
                Assert.True(done.WaitOne(20000));
            }
            return result;
        }

        static Status Post(ZendeZa.TwitterUtility twitter, string text)
        {
            // SimpleSend returns one status object, so it is wrapped in brackets to parse as a
            // list of one.
            return StatusList.ParseStatusJson("[" + twitter.SimpleSend(text) + "]")[0];
        }

        [Fact]
        public void SignInGivesAnAccountWhoseProfileImageLoads()
        {
            var twitter = StandIn.SignIn();

            // Reading the profile with the sign-in's token pair must give back the same account,
            // whose image URL must load as a picture 48 pixels wide.
            var user = TwitterUtility.GetUserData(twitter.AccessToken.AccessToken, twitter.AccessToken.AccessTokenSecret);

            Assert.Equal("poittweet_user", user.UserName);
            Assert.Equal(twitter.UserScreenName, user.UserName);
            Assert.Equal(twitter.UserID.ToString(), user.UserID);
            var file = Path.Combine(folder, "profile.png");
            TwitterUtility.SaveWebImage(user.ImageUrl, file);
            using (var image = new Bitmap(file))
                Assert.Equal(48, image.Width);
        }

        [Fact]
        public void PostsTwoImagesAsAReplyMarkedSensitive()
        {
            var twitter = StandIn.SignIn("alice");
            var target = Post(twitter, "the question");
            var files = new List<string>
            {
                TestFiles.Image(folder, "one.png", 30, 20, new Rectangle(0, 0, 5, 5)),
                TestFiles.Image(folder, "two.png", 20, 30, new Rectangle(5, 5, 5, 5)),
            };

            // The reply target's id and the string true are passed to Send, and the posted status
            // is read back by its id below.
            var posted = StatusList.ParseStatusJson("[" + TwitterUtility.Send("答え #poittweet", files, twitter.AccessToken, target.Id.ToString(), "true") + "]")[0];

            var shown = Read(twitter, twitter.CreateShowTweetURL(posted.Id));
            Assert.Equal("答え #poittweet", shown["text"].Value);
            Assert.Equal(target.Id.ToString(), shown["in_reply_to_status_id"].Value);
            Assert.Equal("true", shown["possibly_sensitive"].Value);
            // The media list sits under entities, and the download of the second entry must equal
            // two.png's bytes exactly.
            var media = (JsonList)((JsonList)shown["entities"].Value)["media"].Value;
            Assert.Equal(2, media.Count);
            using (var client = new WebClient())
            {
                var url = (string)((JsonList)media[1].Value)["media_url_https"].Value;
                Assert.Equal(File.ReadAllBytes(files[1]), client.DownloadData(url));
            }
            // GetTweetURL builds the address from the screen name the test signed in with and the
            // status id.
            Assert.Equal("https://twitter.com/alice/status/" + posted.Id, ZendeZa.TwitterUtility.GetTweetURL(posted));

            // With files passed, SimpleSend sends the text and both images in one request, and its
            // reply is parsed directly as one object.
            var withMedia = Json.ParseTwitterJson(twitter.SimpleSend("in one request", 0, files.ToArray()));
            Assert.Equal("in one request", withMedia["text"].Value);
            Assert.Equal(2, ((JsonList)((JsonList)withMedia["entities"].Value)["media"].Value).Count);
        }

        [Fact]
        public void TextStartingWithDIsSentAsADirectMessage()
        {
            var twitter = StandIn.SignIn("alice");
            var image = TestFiles.Image(folder, "dm.png", 10, 10, Rectangle.Empty);

            // Text that begins with D and a name goes out as a direct message to that name with
            // the prefix removed, and the @ form works too.
            TwitterUtility.Send("D bob look at this", new List<string> { image }, twitter.AccessToken, "");
            twitter.SimpleSend("D @bob and this");

            // Sent messages come back newest first, so the later one is at index 0.
            var sent = Json.ParseTwitterJson(twitter.DownloadData(twitter.CreateDMSentsURL()));
            Assert.Equal("and this", ((JsonList)sent[0].Value)["text"].Value);
            Assert.Equal("look at this", ((JsonList)sent[1].Value)["text"].Value);
            Assert.Equal("bob", ((JsonList)sent[1].Value)["recipient_screen_name"].Value);
        }

        [Fact]
        public void AsynchronousActionsReportTheirResult()
        {
            // bob posts first, and then alice signs in, because every later call acts as alice.
            var bob = StandIn.SignIn("bob");
            var bobs = Post(bob, "bob's tweet");
            var alice = StandIn.SignIn("alice");
            var own = Post(alice, "alice's tweet");

            Assert.Contains("\"retweeted_status\"", Wait(done => alice.Retweet(bobs, done)).ResultBody);
            Assert.True(Wait(done => alice.Favorite(bobs, done)).Success);
            Assert.True(Wait(done => alice.UnFavorite(bobs, done)).Success);
            Assert.Equal(bobs.Id, Wait(done => alice.GetStatus(ZendeZa.TwitterUtility.GetTweetURL(bobs), done)).RequestStatus.Id);
            Assert.False(Wait(done => alice.GetStatus("https://example.com/", done)).Success);
            // alice cannot delete bob's tweet; deleting her own succeeds, and deleting it a second
            // time is still reported as a success.
            Assert.False(Wait(done => alice.Delete(bobs, done)).Success);
            Assert.True(Wait(done => alice.Delete(own, done)).Success);
            Assert.True(Wait(done => alice.Delete(own, done)).Success);
            Assert.True(Wait(done => alice.Follow(bobs, done)).Success);
            Assert.True(Wait(done => alice.UnFollow(bobs, done)).Success);
            // Following an unknown name fails.
            Assert.False(Wait(done => alice.Follow("nobody", done)).Success);
            Assert.True(Wait(done => alice.Block("poittweet_user", done)).Success);
            Assert.True(Wait(done => alice.SpamReport(bobs, done)).Success);

            // The direct message is reshaped with DMSourceToTimeLineSource so that StatusList can
            // parse it into the Status that DMDelete takes.
            var message = StatusList.ParseStatusJson("[" + ZendeZa.TwitterUtility.DMSourceToTimeLineSource(alice.SimpleSend("D bob hi")) + "]")[0];
            Assert.True(Wait(done => alice.DMDelete(message, done)).Success);

            alice.CreateList("family", true, "");
            // The new list's id arrives as a string in the JSON and is parsed to ulong.
            var list = Json.ParseTwitterJson(alice.PostData(alice.CreateCreateListUrl("友達", false, "説明")));
            var listId = ulong.Parse((string)list["id"].Value);
            Assert.True(Wait(done => alice.AddToList("bob", listId, done)).Success);
            Assert.True(Wait(done => alice.RemoveFromList("bob", "alice", listId.ToString(), done)).Success);
            // Removing bob succeeds once, and a second removal of him from the same list fails.
            Assert.False(Wait(done => alice.RemoveFromList("bob", "alice", listId.ToString(), done)).Success);
            Assert.True(Wait(done => alice.AddToList("poittweet_user", listId, done)).Success);
            Assert.False(Wait(done => alice.RemoveFromList("bob", "alice", "family", done)).Success);
        }

        [Fact]
        public void AListIsReadUpdatedAndDeletedByItsName()
        {
            var bobs = Post(StandIn.SignIn("bob"), "bob in a list");
            var alice = StandIn.SignIn("alice");
            // A random name keeps this list apart from any other list alice holds.
            var name = "list" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var listId = ulong.Parse((string)Json.ParseTwitterJson(alice.PostData(alice.CreateCreateListUrl(name, false, "")))["id"].Value);
            Assert.True(Wait(done => alice.AddToList("bob", listId, done)).Success);

            // The list is found by its name among alice's lists, she has no subscriptions, and its
            // timeline shows bob's tweet.
            Assert.Contains("\"slug\":\"" + name + "\"", alice.DownloadData(alice.CreateListListUrl()));
            Assert.Contains("\"lists\":[]", alice.DownloadData(alice.CreateListSubscriptionsUrl()));
            Assert.Equal(bobs.Id, StatusList.ParseStatusJson(alice.DownloadData(alice.CreateListStatusesUrl(name)))[0].Id);
            // Updating by name to private with a new description must show both in the reply.
            var updated = Json.ParseTwitterJson(alice.PostData(alice.CreateUpdateListUrl(name, true, "changed")));
            Assert.Equal("private", updated["mode"].Value);
            Assert.Equal("changed", updated["description"].Value);
            alice.PostData(alice.CreateDeleteListUrl(name));
            // After deletion, reading the list's timeline by name fails with a WebException.
            Assert.Throws<WebException>(() => alice.DownloadData(alice.CreateListStatusesUrl(name)));
        }

        [Fact]
        public void ReadsAnswerFromTheStandInsStateAndReportTheRateLimit()
        {
            var own = Post(StandIn.SignIn("alice"), "to be retweeted");
            var bob = StandIn.SignIn("bob");
            // bob retweets alice's tweet, so it appears in her retweets-of-me read below.
            Wait(done => bob.Retweet(own, done));
            bob.PostData(bob.CreateBlockingCreateURL("poittweet_user"));
            var blocked = Json.ParseTwitterJson(bob.DownloadData(bob.CreateUserProfileUrl(0, "poittweet_user")));
            Assert.Equal("poittweet_user", blocked["screen_name"].Value);
            // Blocking poittweet_user puts exactly that id in bob's blocking ids, while the other
            // id lists stay empty.
            Assert.Contains("\"ids\":[" + blocked["id"].Value + "]", bob.DownloadData(bob.CreateBlockingIDSURL()));
            Assert.Equal("[]", bob.DownloadData(bob.CreateBlockingRetweetIDSURL()));
            Assert.Contains("\"ids\":[]", bob.DownloadData(bob.CreateFriendshipIncoming()));
            Assert.Contains("\"ids\":[]", bob.DownloadData(bob.CreateFriendshipOutgoing()));

            var alice = StandIn.SignIn("alice");
            APILimitEventArgs report = null;
            alice.ApiLimitReport += (sender, e) => report = e;
            // One read of the retweets-of-me timeline raises ApiLimitReport with limit 180 and
            // count 179, and APICount keeps that same count.
            Assert.Equal(own.Id, StatusList.ParseStatusJson(alice.DownloadData(alice.CreateRetweetedOfMeRequestURL()))[0].Id);
            Assert.Equal(180, report.APILateLimit);
            Assert.Equal(179, report.APILateCount);
            Assert.Equal(179, alice.APICount);
        }

        [Fact]
        public void UserUtilityReadsFriendsAndFollowers()
        {
            var owner = StandIn.SignIn("poittweet_user");
            // The follows are set up so that poittweet_user follows bob, and bob follows alice and
            // poittweet_user.
            owner.PostData(owner.CreateFriendshipCreateUrl(0, "bob"));
            var bob = StandIn.SignIn("bob");
            bob.PostData(bob.CreateFriendshipCreateUrl(0, "alice"));
            bob.PostData(bob.CreateFriendshipCreateUrl(0, "poittweet_user"));

            var users = new UserUtility("bob", bob);
            users.GetAllFriends("bob");
            users.GetAllFollowers("bob");
            // A first page read with GetFriends(0) on a fresh UserUtility holds both of bob's
            // friends.
            var page = new UserUtility("bob", bob).GetFriends(0);

            Assert.Equal(new[] { "alice", "poittweet_user" }, users.Friends.Select(u => u.Screen_name).OrderBy(n => n).ToArray());
            // FriendsIDS must be in the same order as Friends.
            Assert.Equal(users.FriendsIDS, users.Friends.Select(u => u.Id).ToList());
            Assert.Contains(users.Followers, u => u.Screen_name == "poittweet_user");
            Assert.Equal(2, page.Count);

            var refreshed = new UserUtility("bob", bob);
            Assert.Empty(refreshed.Friends);
            Assert.Empty(refreshed.Followers);
            // A new UserUtility starts empty and takes its lists from another one through
            // UpdateFriends and UpdateFollowers.
            refreshed.UpdateFriends(users);
            refreshed.UpdateFollowers(users);
            Assert.Equal(users.Friends, refreshed.Friends);
            Assert.Equal(users.Followers, refreshed.Followers);
            Assert.Equal("alice", UserList.ParseUserJson(bob.PostData(bob.CreateUsersLookupUrl(new[] { "alice" })))[0].Screen_name);
        }

        [Fact]
        public void TimelineSearchAndConfigurationAreReadThroughTheirParsers()
        {
            var bob = StandIn.SignIn("bob");
            // A unique word lets the search find only these 16 tweets.
            var word = "word" + Guid.NewGuid().ToString("N");
            var ids = Enumerable.Range(0, 16).Select(i => Post(bob, word + " " + i).Id).ToList();

            var timeline = StatusList.ParseStatusJson(bob.DownloadData(bob.CreateUserTimelineRequestURL(0, "bob", 0, 0, 5)));
            // Asking for 5 returns the last five posted, newest first, and Created_at must be
            // within five minutes of UtcNow.
            Assert.Equal(ids.AsEnumerable().Reverse().Take(5), timeline.Select(s => s.Id));
            Assert.True(Math.Abs((DateTime.UtcNow - timeline[0].Created_at).TotalMinutes) < 5);

            var search = new SearchResult();
            // The first page holds 15 tweets with a ReadNext entry last. Refreshing with the page
            // read from that entry's ReadNextData brings in the sixteenth, leaving all 16 in
            // descending id order.
            search.RefreshResult(SearchResult.ParseSearchResultJson(bob.DownloadData(bob.CreateSearthURL(word))));
            var next = search.statuses.Last();
            Assert.Equal(Status.StatusType.ReadNext, next.Type);
            Assert.Equal(15, search.statuses.Count(s => s.Type == Status.StatusType.Normal));
            search.RefreshResult(SearchResult.ParseSearchResultJson(bob.DownloadData(bob.CreateSearchURLfromParam(next.ReadNextData))));
            Assert.Equal(ids.OrderByDescending(i => i), search.statuses.Where(s => s.Type == Status.StatusType.Normal).Select(s => s.Id));

            var configuration = bob.GetConfiguration();
            Assert.Equal(4, configuration.max_media_per_upload);
            Assert.Equal(23, configuration.short_url_length_https);
        }

        [Fact]
        public void ABadSignatureIsRefused()
        {
            var alice = StandIn.SignIn("alice");
            // The URL is signed for status=a, so changing the text afterwards must be refused with
            // 401 Unauthorized.
            var signed = alice.CreateOAuthURL("https://api.twitter.com/1.1/statuses/update.json?status=a", "POST");

            using (var client = new WebClient())
            {
                var refused = Assert.Throws<WebException>(() => client.UploadString(signed.Replace("status=a", "status=b"), ""));
                Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);
            }
            // Keeping the token but changing its secret must also make a signed request fail.
            alice.AccessToken = new Token(alice.AccessToken.AccessToken, "not the secret");
            Assert.Throws<WebException>(() => alice.DownloadData(alice.CreateVerifyCredentialsURL()));
        }

        [Fact]
        public void ThePostingWindowPostsAndClosesAsUploaded()
        {
            var alice = StandIn.SignIn("alice");
            // The posting window takes its account from the saved settings, so alice's tokens are
            // stored before it opens.
            var setting = SettingManager.ReadSetting();
            setting.AccessToken = alice.AccessToken.AccessToken;
            setting.AccessTokenSecret = alice.AccessToken.AccessTokenSecret;
            setting.ScreenName = "alice";
            setting.ShowPostResult = false;
            setting.SaveSetting();
            var files = new List<string>
            {
                TestFiles.Image(folder, "window.png", 60, 40, new Rectangle(0, 0, 10, 10)),
                TestFiles.Image(folder, "photo.jpg", 60, 40, new Rectangle(0, 0, 10, 10), ImageFormat.Jpeg),
            };

            using (var window = new frmPost2(files, 800))
            {
                // On Shown, the text is set and the send button clicked, and ShowDialog must
                // return once the window has posted.
                window.Shown += (s, e) =>
                {
                    Ui.Field<TextBox>(window, "textBoxTweet").Text = "from the window";
                    Ui.Click(window, "buttonSend");
                };
                using (Ui.Answer(_ => { }))
                    window.ShowDialog();
                Assert.Equal(UploadResult.Uploaded, window.UploadResult);
            }

            Assert.Equal("確認", Ui.Messages.Last());
            var posted = Json.ParseTwitterJson(alice.DownloadData(alice.CreateUserTimelineRequestURL(0, "alice", 0, 0, 1)));
            // The window adds #poittweet, after a space, to the typed text.
            Assert.Equal("from the window #poittweet", ((JsonList)posted[0].Value)["text"].Value);
            var media = (JsonList)((JsonList)((JsonList)posted[0].Value)["entities"].Value)["media"].Value;
            using (var client = new WebClient())
            {
                // The media keep their formats and their order: the first starts with the PNG
                // signature and the second with the JPEG one.
                Assert.Equal(new byte[] { 0x89, 0x50 }, client.DownloadData((string)((JsonList)media[0].Value)["media_url_https"].Value).Take(2));
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, client.DownloadData((string)((JsonList)media[1].Value)["media_url_https"].Value).Take(2));
            }
            // No tmpFile files may be left in the settings folder after the post.
            Assert.Empty(Directory.GetFiles(settingsFolder, "tmpFile*"));
        }
    }
}
