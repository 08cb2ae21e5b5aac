/*
 * Checks OAuthUtility's OAuth 1.0 signing against fixed inputs. The assembly attribute below turns
 * off parallel runs for every test class in this assembly.
 */
using System;
using OAuth;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageUploader.Tests
{
    public class OAuthTests
    {
        [Fact]
        public void SignsThePublishedOAuthCoreExample()
        {
            string url, parameters;
            // The method is passed in lower case, and the fixed timestamp and nonce make the
            // signature repeatable.
            var signature = new OAuthUtility().GenerateSignature(
                new Uri("http://photos.example.net/photos?file=vacation.jpg&size=original"),
                "dpf43f3p2l4k3l03", "kd94hf93k423kf44", "nnpp935s01sl7vtp", "pfkkdhi9sl3r4s00",
                "get", "1191242096", "kllo9940pd9333jh", out url, out parameters);

            Assert.Equal("tR3+Ty81lMeYAr/Fid0kMTYa/WM=", signature);
            Assert.Equal("http://photos.example.net/photos", url);
            // The parameter string merges the query values with the oauth_ values, sorted by name,
            // while url has lost its query.
            Assert.Equal("file=vacation.jpg&oauth_consumer_key=dpf43f3p2l4k3l03&oauth_nonce=kllo9940pd9333jh"
                + "&oauth_signature_method=HMAC-SHA1&oauth_timestamp=1191242096&oauth_token=nnpp935s01sl7vtp"
                + "&oauth_version=1.0&size=original", parameters);
        }

        [Fact]
        public void RequestTokenStepSignsWithoutAToken()
        {
            var url = new OAuthUtility().CreateRequestTokenRequestURL("https://api.example.com/oauth/request_token",
                new ClientInfomation("key", "secret"));

            Assert.StartsWith("https://api.example.com/oauth/request_token?oauth_consumer_key=key&", url);
            // The request-token URL carries the consumer key first and a signature, but no
            // oauth_token.
            Assert.DoesNotContain("oauth_token=", url);
            Assert.Contains("&oauth_signature=", url);
        }
    }
}
