/*
 * Checks the client library's data types against hand-built service JSON: parsing statuses, users
 * and search results, merging new items into held lists, the marker row that asks for the next
 * page, the launch of a link in a browser, and the string cipher. Small helpers assemble status
 * JSON so that each test shows only the fields it cares about.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using ZendeZa;

namespace ImageUploader.Tests
{
    /// <summary>
    /// The client library's data: statuses, users, search results and the settings cipher.
    /// </summary>
    public class ZendeZaTests
    {
        /// <summary>
        /// Builds one status with a fixed creation time and user; a non-null retweet is embedded
        /// whole as its retweeted_status.
        /// </summary>
        static string StatusJson(ulong id, string name = "bob", string retweet = null)
        {
            return "{\"id\":" + id + ",\"created_at\":\"Wed Aug 27 13:08:45 +0000 2008\",\"user\":{\"id\":5,\"name\":\"Bob\",\"screen_name\":\""
                + name + "\",\"profile_image_url\":\"https://example.com/5.png\"}" + (retweet == null ? "" : ",\"retweeted_status\":" + retweet) + "}";
        }

        static StatusList Statuses(params string[] json)
        {
            return StatusList.ParseStatusJson("[" + string.Join(",", json) + "]");
        }

        [Fact]
        public void StatusIsReadFromTheServiceJsonWithItsDate()
        {
            var list = Statuses(StatusJson(10, retweet: StatusJson(7, "carol")), "{\"id\":11}");

            Assert.Equal(new DateTime(2008, 8, 27, 13, 8, 45, DateTimeKind.Utc), list[0].Created_at);
            Assert.Equal(DateTimeKind.Utc, list[0].Created_at.Kind);
            Assert.Equal("bob", list[0].User.Screen_name);
            Assert.Equal("https://example.com/5.png", list[0].User.Profile_image_url);
            Assert.Equal(7UL, list[0].Retweeted_status.Id);
            Assert.Equal("carol", list[0].Retweeted_status.User.Screen_name);
            Assert.NotNull(list[1].User);

            // Serializing and parsing again must give the same creation time, so the kind and
            // value survive the round trip.
            var again = StatusList.ParseStatusJson(Common.JsonUtility.JsonSerialize(list));
            Assert.Equal(list[0].Created_at, again[0].Created_at);
        }

        [Fact]
        public void MergingKeepsNewestFirstAndAddsOneReadNextRow()
        {
            var list = new StatusList();
            // With true, the list is sorted newest first and a marker row is appended: 100, 300
            // and 200 become 300, 200, 100, then id 99, one below the lowest, dated one
            // millisecond before it.
            var added = list.AddRange(Statuses(StatusJson(100), StatusJson(300), StatusJson(200)), true);

            Assert.Equal(3, added.Count);
            Assert.Equal(new ulong[] { 300, 200, 100, 99 }, list.Select(s => s.Id).ToArray());
            Assert.Equal(Status.StatusType.ReadNext, list[3].Type);
            Assert.Equal(list[2].Created_at.AddMilliseconds(-1), list[3].Created_at);
            Assert.Equal(300UL, list.GetMaxID());

            // Clone must give a separate list: removing 300 from the original and adding a blank
            // status to the copy affect only that list.
            var copy = (StatusList)list.Clone();
            list.RemoveAtID(300);
            copy.Add(new Status());
            Assert.Equal(new ulong[] { 300, 200, 100, 99, 0 }, copy.Select(s => s.Id).ToArray());
            Assert.Equal(new ulong[] { 200, 100, 99 }, list.Select(s => s.Id).ToArray());
        }

        [Fact]
        public void MergingDropsDuplicatesAndRetweetsOfHeldStatusesWithoutAReadNextRow()
        {
            var list = new StatusList();
            list.AddRange(Statuses(StatusJson(100)), false);

            // 100 is already held and 400 is a retweet of it, so both are dropped; only 500 is
            // returned, and no marker row is expected.
            var added = list.AddRange(Statuses(StatusJson(100), StatusJson(400, retweet: StatusJson(100)), StatusJson(500)), true);

            Assert.Equal(new ulong[] { 500 }, added.Select(s => s.Id).ToArray());
            Assert.Equal(new ulong[] { 500, 100 }, list.Select(s => s.Id).ToArray());
            Assert.DoesNotContain(list, s => s.Type == Status.StatusType.ReadNext);
        }

        [Fact]
        public void UserListSkipsHeldUsersAndMarksTheNextPage()
        {
            var list = new UserList("[{\"id\":1,\"screen_name\":\"a\",\"name\":\"A\"}]");

            // The third argument becomes the id of the marker row, so 7 appears as the last user.
            var added = list.AddRange(UserList.ParseUserJson("[{\"id\":2,\"screen_name\":\"b\"},{\"id\":3,\"screen_name\":\"c\"}]"), true, 7);
            Assert.Equal(2, added.Count);
            Assert.Equal(User.UserType.ReadNext, list.Last().Type);
            Assert.Equal(7UL, list.Last().Id);
            Assert.Equal("A", list.GetAtID(1).Name);

            // User 3 is already held and is skipped; user 4 is placed after the earlier marker row
            // 7.
            list.AddRange(UserList.ParseUserJson("[{\"id\":3},{\"id\":4}]"), true, 8);
            Assert.Equal(new ulong[] { 1, 2, 3, 7, 4 }, list.Select(u => u.Id).ToArray());
            Assert.True(list.Exists("c"));
        }

        [Fact]
        public void SearchRefreshCopiesTheMetadataAndCarriesTheNextPageQuery()
        {
            var result = new SearchResult();
            var first = SearchResult.ParseSearchResultJson("{\"statuses\":[" + StatusJson(20) + "," + StatusJson(30) + ",{\"id\":25}],"
                + "\"search_metadata\":{\"max_id\":30,\"since_id\":0,\"refresh_url\":\"?since_id=30&q=a\",\"next_results\":\"?max_id=19&q=a\","
                + "\"count\":3,\"completed_in\":0.5,\"query\":\"a\"}}");

            // All three statuses are added; status 25 has no user and is expected to get the
            // screen name "null".
            var added = result.RefreshResult(first);

            Assert.Equal(3, added.Count);
            Assert.Equal("null", result.statuses.GetAtID(25).User.Screen_name);
            Assert.Equal(30UL, result.search_metadata.max_id);
            // The metadata's count is expected to land in resut_per_page.
            Assert.Equal(3, result.search_metadata.resut_per_page);
            Assert.Equal("?since_id=30&q=a", result.search_metadata.refresh_url);
            Assert.Equal("a", result.search_metadata.query);
            var next = result.statuses.Last();
            Assert.Equal(Status.StatusType.ReadNext, next.Type);
            // The marker row carries the next_results query, ready to request the following page.
            Assert.Equal("?max_id=19&q=a", next.ReadNextData);

            // This result has no next_results, so the copied value becomes null and only one
            // marker row remains.
            var last = SearchResult.ParseSearchResultJson("{\"statuses\":[" + StatusJson(40) + "],\"search_metadata\":{\"max_id\":40}}");
            result.RefreshResult(last);
            Assert.Null(result.search_metadata.next_results);
            Assert.Equal(1, result.statuses.Count(s => s.Type == Status.StatusType.ReadNext));
        }

        [Fact]
        public void LinkTextWithoutTheWebSchemeAtItsStartIsOpenedAsAWebAddress()
        {
            var browser = Path.Combine(TestFiles.NewFolder(), "browser");
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > \"$0.url\"\n");
            Process.Start("chmod", "+x \"" + browser + "\"").WaitForExit();

            // Any message box shown while opening is closed by Answer.
            using (Ui.Answer(_ => { }))
                Utility.OpenUrlOnBrowser(null, "www.example.com/?from=http://example.org", false, browser);

            // Waiting for the trailing newline means the script has finished writing.
            Ui.PumpUntil(() => File.Exists(browser + ".url") && File.ReadAllText(browser + ".url").EndsWith("\n"));
            Assert.Equal("http://www.example.com/?from=http://example.org\n", File.ReadAllText(browser + ".url"));
        }

        [Fact]
        public void CryptUtilityRoundTripsOnlyWithTheSameKey()
        {
            var secret = CryptUtility.EncryptString("秘密 secret", "password1");

            Assert.NotEqual("秘密 secret", secret);
            Assert.Equal("秘密 secret", CryptUtility.DecryptString(secret, "password1"));
            // A wrong key must not give back the plain text; an empty string decrypts to an empty
            // string.
            Assert.NotEqual("秘密 secret", CryptUtility.DecryptString(secret, "password2"));
            Assert.Equal("", CryptUtility.DecryptString("", "password1"));
        }
    }
}
