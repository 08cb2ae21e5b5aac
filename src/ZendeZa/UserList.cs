/*
 * A list of User objects in which AddRange(UserList, bool, int) skips users whose Id is already
 * present and can append a placeholder User of type ReadNext to mark that another page can be
 * loaded. ParseUserJson turns a JSON string into a UserList through Common.JsonUtility; the string
 * constructor merges such a parse into a new list, and WriteUserJson and ReadUserJson save and
 * restore the list as a JSON file. The lookup helpers scan the list linearly by Id or screen name.
 */
using ZendeZa;
using System;
using System.Collections.Generic;

namespace ZendeZa
{
    /// <summary>
    /// Twitterユーザーリスト
    /// </summary>
    public class UserList : List<User>
    {
        /// <summary>
        /// 順序付きリストの並び順
        /// </summary>
        public enum UserListSort
        {
            Asc,    //昇順
            Desc    //降順
        }

        /// <summary>
        /// Taken only by the merging AddRange.
        /// </summary>
        private object blockingObject = new object();

        /// <summary>
        /// リストの並び順
        /// </summary>
        private UserListSort SortOrder = UserListSort.Desc;

        /// <summary>
        /// リストの次ページ
        /// </summary>
        public int nextCursor = 1;

        /// <summary>
        /// 最大IDを返す
        /// </summary>
        /// <returns></returns>
        public ulong GetMaxID()
        {
            ulong id = 0;

            // Compares only the first and last items, so the result is the larger of the two end
            // IDs, or 0 for an empty list.
            if (this.Count > 0)
            {
                id = this[Count - 1].Id;

                if (id < this[0].Id)
                {
                    id = this[0].Id;
                }
            }

            return id;
        }

        /// <summary>
        /// 順序づけられたIDを返す
        /// </summary>
        /// <param name="orderIndex"></param>
        /// <returns></returns>
        public ulong GetID(int orderIndex)
        {
            if (this.Count == 0)
            {
                return 0;
            }

            // An orderIndex past the last item is clamped to Count - 1. SortOrder is initialised
            // to Desc and is not assigned elsewhere in this class, so the index is used directly.
            int index = orderIndex;
            if (index > this.Count - 1)
            {
                index = this.Count - 1;
            }
            if (SortOrder == UserListSort.Desc)
            {
                return this[index].Id;
            }
            else
            {
                return this[Count - index].Id;
            }
        }

        /// <summary>
        /// 指定したリストをこのインスタンスの末尾に追加する。
        /// </summary>
        /// <param name="newList"></param>
        /// <param name="AddNextRow"></param>
        /// <param name="next100sIndex"></param>
        /// <returns></returns>
        public UserList AddRange(UserList newList, bool AddNextRow, int next100sIndex)
        {
            lock (blockingObject)
            {
                UserList added = new UserList();
                foreach (User user in newList)
                {
                    // Each user of newList is compared only with the items already present, so
                    // duplicates within newList are all added. A single match also clears
                    // AddNextRow, so no placeholder is appended.
                    bool exists = false;
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (user.Id == this[i].Id)
                        {
                            exists = true;
                            AddNextRow = false;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        added.Add(user);
                    }
                }
                base.AddRange(added);
                // The non-short-circuit & on two plain bools gives the same result as &&. The
                // placeholder carries next100sIndex as its Id, and the nested lock on the same
                // object re-enters without blocking.
                if ((AddNextRow) & (added.Count > 0))
                {
                    lock (blockingObject)
                    {
                        User next = new User();
                        next.Id = (ulong)next100sIndex;
                        next.Type = User.UserType.ReadNext;
                        this.Add(next);
                    }
                }

                // Returns only the newly added users, without the placeholder.
                return added;
            }
        }

        /// <summary>
        /// 空のインスタンスを生成する
        /// </summary>
        public UserList()
        {
        }

        /// <summary>
        /// phpから返却されるJSONを基にUserListのインスタンスを生成する
        /// </summary>
        /// <param name="json"></param>
        public UserList(string json)
        {
            // Goes through the merging AddRange on an empty list, so IDs repeated in the JSON are
            // all kept and no placeholder is added.
            this.AddRange(ParseUserJson(json), false, 0);
        }

        /// <summary>
        /// phpから返却されるJSONをパースしてインスタンスを返却する
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static UserList ParseUserJson(string json)
        {
            // Only line breaks are removed before deserialisation; other whitespace stays.
            json = json.Replace("\r", "");
            json = json.Replace("\n", "");

            UserList list = Common.JsonUtility.JsonDeserialize<UserList>(json);

            return list;
        }

        /// <summary>
        /// このインスタンスをJSONに保存する
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteUserJson(string fileName)
        {
            Common.JsonUtility.JsonFileWrite<UserList>(this, fileName);
        }

        /// <summary>
        /// JSONを読み込んでデータをこのインスタンスに格納する
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadUserJson(string fileName)
        {
            UserList readedList = Common.JsonUtility.JsonFileRead<UserList>(fileName);
            this.Clear();
            // With one argument, this resolves to List<User>.AddRange, so the file's items,
            // placeholders and duplicates included, are copied as they are. If reading throws, the
            // list keeps its contents because Clear comes after the read.
            this.AddRange(readedList);
        }

        /// <summary>
        /// Returns the first user with that Id, or null.
        /// </summary>
        public User GetAtID(ulong id)
        {
            foreach (User user in this)
            {
                if (user.Id == id)
                {
                    return user;
                }
            }
            return null;
        }

        public void RemoveAtID(ulong id)
        {
            // Matches are collected first, because removing while enumerating the list would
            // throw; every item with the Id is removed.
            List<User> removeList = new List<User>();
            foreach (User user in this)
            {
                if (user.Id == id)
                {
                    removeList.Add(user);
                }
            }
            foreach (User user in removeList)
            {
                this.Remove(user);
            }
            removeList.Clear();
        }

        public Boolean Exists(ulong id)
        {
            foreach (User user in this)
            {
                if (user.Id == id)
                {
                    return true;
                }
            }
            return false;
        }

        public Boolean Exists(string screen_name)
        {
            foreach (User user in this)
            {
                // Compared with ==, so the screen-name match is ordinal and case-sensitive.
                if (user.Screen_name == screen_name)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
