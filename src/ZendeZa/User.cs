using System.Runtime.Serialization;

namespace ZendeZa
{
    /// <summary>
    /// Twitterユーザー
    /// </summary>
    [DataContract]
    public class User
    {
        /// <summary>
        /// 行の種類
        /// </summary>
        public enum UserType
        {
            Normal,     //通常のユーザー
            ReadNext    //次頁読み込み行
        }

        [DataMember(Name = "id")]
        public ulong Id;

        [DataMember(Name = "name")]
        public string Name;

        [DataMember(Name = "screen_name")]
        public string Screen_name;

        [DataMember(Name = "profile_image_url")]
        public string Profile_image_url;

        public UserType Type = UserType.Normal;
    }
}
