/*
 * Pulls mentioned screen names and URLs out of tweet text using the patterns of the Regex class;
 * both methods return null for null text.
 */
namespace twitter_text {
    using System.Text.RegularExpressions;
    using System.Collections.Generic;

    public class extractor {

        public static List<string> extractMentionedScreennames(string text) {
            if (text == null) {
                return null;
            }

            List<string> screenNames = new List<string>();

            MatchCollection matches = Regex.EXTRACT_MENTIONS.Matches(text);
            foreach (Match match in matches) {
                // The rest of the text after the match; when it matches SCREEN_NAME_MATCH_END, the
                // mention is skipped.
                string after = text.Substring(match.Length + match.Index);
                if (!Regex.SCREEN_NAME_MATCH_END.Match(after).Success) {
                    screenNames.Add(match.Groups[Regex.EXTRACT_MENTIONS_GROUP_USERNAME].Value);
                }
            }

            return screenNames;
        }

        public static List<string> extractURLs(string text) {
            if (text == null) {
                return null;
            }

            List<string> urls = new List<string>();

            MatchCollection matches = Regex.VALID_URL.Matches(text);
            foreach (Match match in matches) {
                // Only the URL group of each match is kept, not the whole match text.
                urls.Add(match.Groups[Regex.VALID_URL_GROUP_URL].Value);
            }

            return urls;
        }

    }
}
