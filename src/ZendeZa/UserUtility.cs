/*
 * Holds a user's friends and followers as UserLists, along with the full ID lists they are built
 * from, all fetched through a TwitterUtility. ID lists are fetched page by page with cursors; user
 * details are looked up in batches of at most 100 IDs and added in the order of the ID list.
 * GetFollowers and GetFriends load one 100-ID page per call and append a ReadNext placeholder
 * while more remain, whereas GetAllFollowers and GetAllFriends rebuild a whole list. Clear, the
 * Update methods, the paging methods and the instance ID fetchers take _lockObject;
 * GetAllFollowers, GetAllFriends and the property getters do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace ZendeZa
{
    /// <summary>
    /// ユーザの情報
    /// </summary>
    [DataContract]
    class UserUtility
    {
        public TwitterUtility Twitter;
        /// <summary>
        /// These four fields are serialised by the data contract; Twitter and ScreenName are not.
        /// </summary>
        [DataMember]
        private UserList followers;
        [DataMember]
        private UserList friends;
        [DataMember]
        private List<ulong> followersIDS;
        [DataMember]
        private List<ulong> friendsIDS;
        public string ScreenName;
        /// <summary>
        /// Creates an empty list on first read, so this property never returns null, while
        /// FollowersIDS and FriendsIDS can.
        /// </summary>
        public UserList Followers
        {
            get
            {
                if (followers == null)
                {
                    followers = new UserList();
                }
                return followers;
            }
        }
        public UserList Friends
        {
            get
            {
                if (friends == null)
                {
                    friends = new UserList();
                }
                return friends;
            }
        }
        public List<ulong> FollowersIDS
        {
            get { return followersIDS; }
        }
        public List<ulong> FriendsIDS
        {
            get { return friendsIDS; }
        }

        private object _lockObject = new object();

        /// <summary>
        /// 空のインスタンスを生成する
        /// </summary>
        public UserUtility(TwitterUtility twitter)
        {
            Twitter = twitter;

        }

        /// <summary>
        /// スクリーンネームを指定してインスタンスを生成する
        /// </summary>
        /// <param name="screenName"></param>
        public UserUtility(String screenName, TwitterUtility twitter)
        {
            this.ScreenName = screenName;
            Twitter = twitter;
        }



        /// <summary>
        /// Drops all four lists, so the next GetFollowers or GetFriends fetches the IDs again.
        /// </summary>
        public void Clear()
        {
            lock (_lockObject)
            {
                followers = null;
                followersIDS = null;
                friends = null;
                friendsIDS = null;

            }
        }

        /// <summary>
        /// フレンドを更新する（フレンドPageの更新ボタン）
        /// </summary>
        public void UpdateFriends(UserUtility uu)
        {
            lock (_lockObject)
            {
                // friends may exist without friendsIDS, as the Friends property creates the list
                // alone, so the IDs start again from a new list in either case.
                if (friends != null)
                {
                    friends.Clear();
                }
                else
                {
                    friends = new UserList();
                }
                friendsIDS = new List<UInt64>();
                // With one argument, this is List<User>.AddRange, so uu's items, placeholders
                // included, are copied as they are. The empty friendsIDS makes the next GetFriends
                // fetch the IDs again.
                friends.AddRange(uu.Friends);
            }
        }

        /// <summary>
        /// フォロワーを更新する（フォロワーPageの更新ボタン）
        /// </summary>
        public void UpdateFollowers(UserUtility uu)
        {
            lock (_lockObject)
            {
                // followers may exist without followersIDS, as for friends.
                if (followers != null)
                {
                    followers.Clear();
                }
                else
                {
                    followers = new UserList();
                }
                followersIDS = new List<UInt64>();
                // Same copy as in UpdateFriends, including placeholders, and the empty
                // followersIDS is refetched by the next GetFollowers.
                followers.AddRange(uu.Followers);
            }
        }

        /// <summary>
        /// フォロワー一覧を取得する（フォロワーPage、データグリッドビューのスクロールさせた時）
        /// </summary>
        /// <param name="index"></param>
        /// <returns>追加されたフォロワー</returns>
        public UserList GetFollowers(int index)
        {
            UserList added = new UserList();
            lock (_lockObject)
            {
                // An empty list counts as not fetched, so a failed fetch, which returns an empty
                // list, is retried on the next call.
                if ((followersIDS == null) || (followersIDS.Count == 0))
                {
                    followersIDS = GetAllFollowersIDS(ScreenName, this.Twitter);
                }

                if (followers == null)
                {
                    followers = new UserList();
                }

                // The page index times 100 gives the first ID of the page. For example, index 2
                // with 250 IDs gives rowCount 200, fetches 50 IDs and appends no placeholder.
                int rowCount = index * 100;
                UserList temp = new UserList();
                // An index past the end leaves followers unchanged and returns an empty list.
                if (rowCount < followersIDS.Count)
                {
                    int getUserCount = 100;

                    bool addNextRow = true;
                    if (followersIDS.Count < rowCount + getUserCount)
                    {
                        getUserCount = followersIDS.Count - rowCount;
                        addNextRow = false;
                    }
                    ulong[] ids = new ulong[getUserCount];
                    followersIDS.CopyTo(rowCount, ids, 0, getUserCount);
                    string json = Twitter.PostData(Twitter.CreateUsersLookupUrl(ids, true, "json"), 3);
                    // temp serves only as a lookup table; the order of the added users comes from
                    // followersIDS.
                    temp = UserList.ParseUserJson(json);
                    // Walks followersIDS from rowCount to its end and adds each ID found in temp;
                    // IDs missing from the response are skipped.
                    for (; rowCount < followersIDS.Count; rowCount++)
                    {
                        User user = temp.GetAtID(followersIDS[rowCount]);
                        if (user != null)
                        {
                            followers.Add(user);
                            added.Add(user);
                        }
                    }
                    if (addNextRow)
                    {
                        User next = new User();
                        // The placeholder's Id holds the next page index, index + 1, which matches
                        // this method's index argument.
                        next.Id = (ulong)index + 1;
                        next.Type = User.UserType.ReadNext;
                        followers.Add(next);
                    }
                }
            }
            return added;

        }
        /// <summary>
        /// フレンド一覧を取得する（フレンドPage、データグリッドビューのスクロールさせた時）
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public UserList GetFriends(int index)
        {
            UserList added = new UserList();

            // Same paging as GetFollowers, applied to the friends lists, with the same placeholder
            // and empty-result rules.
            lock (_lockObject)
            {
                if ((friendsIDS == null) || (friendsIDS.Count == 0))
                {
                    friendsIDS = GetAllFriendsIDS(ScreenName, this.Twitter);
                }

                if (friends == null)
                {
                    friends = new UserList();
                }

                int rowCount = index * 100;
                UserList temp = new UserList();
                if (rowCount < friendsIDS.Count)
                {
                    int getUserCount = 100;

                    bool addNextRow = true;
                    if (friendsIDS.Count < rowCount + getUserCount)
                    {
                        getUserCount = friendsIDS.Count - rowCount;
                        addNextRow = false;
                    }
                    ulong[] ids = new ulong[getUserCount];
                    friendsIDS.CopyTo(rowCount, ids, 0, getUserCount);
                    string json = Twitter.PostData(Twitter.CreateUsersLookupUrl(ids, true, "json"), 3);
                    temp = UserList.ParseUserJson(json);
                    for (; rowCount < friendsIDS.Count; rowCount++)
                    {
                        User user = temp.GetAtID(friendsIDS[rowCount]);
                        if (user != null)
                        {
                            friends.Add(user);
                            added.Add(user);
                        }
                    }
                    if (addNextRow)
                    {
                        User next = new User();
                        next.Id = (ulong)index + 1;
                        next.Type = User.UserType.ReadNext;
                        friends.Add(next);
                    }
                }
            }
            return added;

        }

        public void GetAllFriendsIDS()
        {
            // Replaces the stored ID list under the lock; an error during paging leaves it empty.
            lock (_lockObject)
            {
                friendsIDS = GetAllFriendsIDS(ScreenName, Twitter);
            }
        }
        public void GetAllFollowersIDS()
        {
            lock (_lockObject)
            {
                followersIDS = GetAllFollowersIDS(ScreenName, Twitter);
            }
        }

        public static List<UInt64> GetAllFollowersIDS(string screenName, TwitterUtility Twitter)
        {
            List<UInt64> followersIDS = new List<UInt64>();
            try
            {
                // Cursor -1 asks for the first page. Paging stops when next_cursor is 0 or equal
                // to previous_cursor.
                string cursor = "-1";
                for (; ; )
                {
                    string url = Twitter.CreateFollowersIdsUrl(0, screenName, cursor, "json");
                    string tempIDS = Twitter.DownloadData(url, 3, true);
                    UserIdsList l = Common.JsonUtility.JsonDeserialize<UserIdsList>(tempIDS);
                    // ids is a HashSet, so IDs within a page are appended in the set's enumeration
                    // order, which need not match the response order.
                    followersIDS.AddRange(l.ids);
                    if ((l.next_cursor == 0) || (l.next_cursor == l.previous_cursor))
                    {
                        break;
                    }
                    cursor = l.next_cursor.ToString();
                }
            }
            catch
            {
                // A part of the IDs is not kept as if it were all; GetFollowers fetches an empty list again.
                followersIDS.Clear();
            }
            return followersIDS;
        }

        public static List<UInt64> GetAllFriendsIDS(string screenName, TwitterUtility Twitter)
        {
            List<UInt64> friendsIDS = new List<UInt64>();
            try
            {
                string cursor = "-1";
                for (; ; )
                {
                    string url = Twitter.CreateFriendsIdsUrl(0, screenName, cursor, "json");
                    // Same cursor loop as GetAllFollowersIDS, with the friends URL.
                    string tempIDS = Twitter.DownloadData(url, 3, true);
                    UserIdsList l = Common.JsonUtility.JsonDeserialize<UserIdsList>(tempIDS);
                    friendsIDS.AddRange(l.ids);
                    if ((l.next_cursor == 0) || (l.next_cursor == l.previous_cursor))
                    {
                        break;
                    }
                    cursor = l.next_cursor.ToString();
                }
            }
            catch
            {
                // As for followers, a failed paging gives no IDs.
                friendsIDS.Clear();
            }
            return friendsIDS;
        }

        /// <summary>
        /// 全フォロワーを取得する
        /// </summary>
        public void GetAllFollowers(string screenName = "")
        {
            try
            {
                if (followers == null)
                {
                    followers = new UserList();
                }

                // Cleared before any request, so if a lookup throws, Followers stays empty and
                // followersIDS keeps its previous value, since the catch below ignores the
                // exception.
                this.Followers.Clear();
                // Uses the screenName argument, which defaults to empty, not the ScreenName field.
                List<UInt64> followersIDS = GetAllFollowersIDS(screenName, this.Twitter);
                int rowCount = 0;
                UserList tempUserTable = new UserList();
                // Requests go out in batches of 100: 250 IDs give lookups of 100, 100 and 50.
                while (rowCount < followersIDS.Count)
                {
                    int getUserCount = 100;
                    if (followersIDS.Count - rowCount < 100)
                    {
                        getUserCount = followersIDS.Count - rowCount;
                    }
                    ulong[] ids = new ulong[getUserCount];
                    followersIDS.CopyTo(rowCount, ids, 0, getUserCount);
                    string json = Twitter.PostData(Twitter.CreateUsersLookupUrl(ids, true, "json"), 3);
                    // This is List<User>.AddRange, which keeps a user repeated across batches;
                    // GetAtID below takes the first.
                    tempUserTable.AddRange(UserList.ParseUserJson(json));
                    rowCount += getUserCount;
                }
                rowCount = 0;
                // Users are added in ID-list order; IDs with no looked-up user are dropped.
                for (; rowCount < followersIDS.Count; rowCount++)
                {
                    User u = tempUserTable.GetAtID(followersIDS[rowCount]);
                    if (u != null)
                    {
                        Followers.Add(u);
                    }
                }

                // The instance ID list is replaced only after every batch has succeeded.
                this.followersIDS = followersIDS;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 全フレンドを取得する
        /// </summary>
        public void GetAllFriends(string screenName = "")
        {
            try
            {
                if (friends == null)
                {
                    friends = new UserList();
                }
                this.Friends.Clear();
                // Same steps as GetAllFollowers applied to friends, including the use of the
                // screenName argument and the ignored exception.
                List<UInt64> friendsIDS = GetAllFriendsIDS(screenName, this.Twitter);
                int rowCount = 0;
                UserList tempUserTable = new UserList();
                while (rowCount < friendsIDS.Count)
                {
                    int getUserCount = 100;
                    if (friendsIDS.Count - rowCount < 100)
                    {
                        getUserCount = friendsIDS.Count - rowCount;
                    }
                    ulong[] ids = new ulong[getUserCount];
                    friendsIDS.CopyTo(rowCount, ids, 0, getUserCount);
                    string json = Twitter.PostData(Twitter.CreateUsersLookupUrl(ids, true, "json"), 3);
                    tempUserTable.AddRange(UserList.ParseUserJson(json));
                    rowCount += getUserCount;
                }
                rowCount = 0;
                for (; rowCount < friendsIDS.Count; rowCount++)
                {
                    User u = tempUserTable.GetAtID(friendsIDS[rowCount]);
                    if (u != null)
                    {
                        Friends.Add(u);
                    }
                }

                this.friendsIDS = friendsIDS;
            }
            catch
            {
            }
        }
    }
}
