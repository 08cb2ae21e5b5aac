namespace twitter_text {
    using RegularExpression = System.Text.RegularExpressions.Regex;
    using System.Text.RegularExpressions;

    /// <summary>
    /// extractor が使う正規表現とグループ番号
    /// </summary>
    public static class Regex {

        /// <summary>
        /// 英数字や記号の直後ではない @名前 (半角・全角の@、名前は英数字と_で20文字まで)
        /// </summary>
        public static readonly RegularExpression EXTRACT_MENTIONS =
            new RegularExpression(@"(^|[^a-zA-Z0-9_!#$%&*@＠])([@＠])([a-zA-Z0-9_]{1,20})", RegexOptions.Compiled);
        public const int EXTRACT_MENTIONS_GROUP_USERNAME = 3;

        /// <summary>
        /// 名前の直後に続くと、それは @名前 ではない(21文字以上の名前、メールアドレス、URL)
        /// </summary>
        public static readonly RegularExpression SCREEN_NAME_MATCH_END =
            new RegularExpression(@"^(?:[a-zA-Z0-9_@＠]|://)", RegexOptions.Compiled);

        /// <summary>
        /// http(s)のURL。末尾の句読点や閉じ括弧は含めない
        /// </summary>
        public static readonly RegularExpression VALID_URL =
            new RegularExpression(@"(^|[^a-zA-Z0-9_@#$/＃])(https?://[a-zA-Z0-9](?:[-a-zA-Z0-9]*[a-zA-Z0-9])?(?:\.[a-zA-Z0-9](?:[-a-zA-Z0-9]*[a-zA-Z0-9])?)+(?::[0-9]+)?(?:/(?:[-a-zA-Z0-9_.~%/?#=&+!*'(),;:@$]*[-a-zA-Z0-9_~%/#=&+@$])?)?)", RegexOptions.Compiled);
        public const int VALID_URL_GROUP_URL = 2;
    }
}
