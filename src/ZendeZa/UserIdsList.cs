/*
 * Data contract for one page of user IDs, with the cursors that UserUtility follows to fetch the
 * next page.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendeZa
{
    /// <summary>
    /// ユーザIDの一覧（カーソル付き）
    /// </summary>
    [DataContract]
    class UserIdsList
    {
        [DataMember]
        public long next_cursor;
        [DataMember]
        public long previous_cursor;
        [DataMember]
        public HashSet<ulong> ids;
    }
}
