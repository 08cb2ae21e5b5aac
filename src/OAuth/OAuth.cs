/*
 * Builds signed OAuth request URLs and header parameter strings, and runs the request-token and
 * access-token exchange with HTTP GET. OAuthUtility gets the signature, timestamp and nonce from
 * its base class and supplies its own percent-encoding. The calls run in this order:
 * GetRequestToken, then CreateAuthorizeURL for the user, then GetAccessToken with the PIN. The
 * resulting Token then feeds CreateOAuthURL or CreateOAuthHeader.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

using System.Net;

namespace OAuth
{
    /// <summary>
    /// Holds the consumer credentials. The parameterless constructor sets both to empty strings,
    /// not null.
    /// </summary>
    public class ClientInfomation
    {
        public string ConsumerKey { get; set; }
        public string ConsumerKeySecret { get; set; }

        public ClientInfomation()
        {
            this.ConsumerKey = "";
            this.ConsumerKeySecret = "";
        }

        public ClientInfomation(string consumerKey, string consumerKeySecret)
        {
            this.ConsumerKey = consumerKey;
            this.ConsumerKeySecret = consumerKeySecret;
        }
    }

    public class OAuthUtility : OAuthBase
    {
        /// <summary>
        /// Signs with a null token and token secret, because no token exists at this step. A fresh
        /// timestamp and nonce are made on each call, so the URL differs every time.
        /// </summary>
        public string CreateRequestTokenRequestURL(string RequestTokenUrl, ClientInfomation ClientInfomation)
        {
            string normal;
            string parameter;

            string signature = this.GenerateSignature(
                new Uri(RequestTokenUrl),
                ClientInfomation.ConsumerKey, 
                ClientInfomation.ConsumerKeySecret,
                null,      // token
                null,      // token secret
                "GET",
                this.GenerateTimeStamp(), this.GenerateNonce(),
                out normal, out parameter);

            string url = normal + "?" + parameter + "&oauth_signature=" + this.UrlEncode(signature);
            return url;
        }

        /// <summary>
        /// Sends the request token's value, which is held in the AccessToken property. The secret
        /// is not sent.
        /// </summary>
        public string CreateAuthorizeURL(string AuthorizeURL, Token RequestToken)
        {
            return AuthorizeURL + "?oauth_token=" + this.UrlEncode(RequestToken.AccessToken);
        }

        /// <summary>
        /// Signs with the request token pair. oauth_verifier is appended only after signing, so it
        /// is not passed to GenerateSignature.
        /// </summary>
        public string CreateAccessTokenURL(string AccessToeknURL, string PinCode, Token RequestToken, ClientInfomation ClientInfo)
        {
            string normal;
            string parameter;

            string signature = this.GenerateSignature(
                new Uri(AccessToeknURL),
                ClientInfo.ConsumerKey,
                ClientInfo.ConsumerKeySecret,
                RequestToken.AccessToken,
                RequestToken.AccessTokenSecret,
                "Get",
                this.GenerateTimeStamp(), this.GenerateNonce(),
                out normal, out parameter);

            string url = normal + "?" + parameter + "&oauth_verifier=" + this.UrlEncode(PinCode) + "&oauth_signature=" + this.UrlEncode(signature);
            return url;
        }

        /// <summary>
        /// The result is rebuilt from the normalized URL and parameter string that
        /// GenerateSignature returns, so that is the URL to request.
        /// </summary>
        public string CreateOAuthURL(string originalURL, string HttpMethod, Token AccessToken, ClientInfomation ClientInfo, Encoding encode)
        {
            string normal;
            string parameter;
            
            string signature = this.GenerateSignature(
                new Uri(originalURL),
                ClientInfo.ConsumerKey,
                ClientInfo.ConsumerKeySecret,
                AccessToken.AccessToken,
                AccessToken.AccessTokenSecret,
                HttpMethod,
                this.GenerateTimeStamp(), this.GenerateNonce(),
                out normal, out parameter);

            string url = normal + "?" + parameter + "&oauth_signature=" + this.UrlEncode(signature);

            return url;
        }

        public string URLEncode(string value)
        {
            return this.UrlEncode(value);
        }

        /// <summary>
        /// Percent-encodes the UTF-8 bytes of value one byte at a time. ASCII bytes listed in
        /// unreservedChars pass through, and any other byte becomes % plus two uppercase hex
        /// digits, so "é" (C3 A9) becomes "%C3%A9". As an override, it also serves UrlEncode calls
        /// made from base-class code.
        /// </summary>
        protected override string UrlEncode(string value)
        {
            StringBuilder result = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            int len = bytes.Length;

            for (int i = 0; i < len; ++i)
            {
                int byteValue = bytes[i];
                // The < 128 test stops a byte from a multi-byte sequence, once cast to char, from
                // matching an entry in unreservedChars.
                if (byteValue < 128 && unreservedChars.IndexOf((char)byteValue) != -1)
                {
                    result.Append((char)byteValue);
                }
                else
                {
                    result.Append('%' + String.Format("{0:X2}", byteValue));
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Turns the signed parameters plus oauth_signature into comma-separated key=value pairs by
        /// replacing each &amp;.
        /// </summary>
        public string CreateOAuthHeader(string httpMethod, string VerifyCredentialsURL, Token AccessToken, ClientInfomation ClientInfo)
        {
            string normal;
            string parameter;

            string signature = this.GenerateSignature(
                new Uri(VerifyCredentialsURL),
                ClientInfo.ConsumerKey,
                ClientInfo.ConsumerKeySecret,
                AccessToken.AccessToken,
                AccessToken.AccessTokenSecret,
                httpMethod,
                this.GenerateTimeStamp(), this.GenerateNonce(),
                out normal, out parameter);

            string header = parameter + "&oauth_signature=" + this.UrlEncode(signature);
            header = header.Replace("&", ",");

            return header;
        }

        /// <summary>
        /// Uses the same byte-wise scheme as the override, but with the caller's Encoding.
        /// </summary>
        protected string UrlEncode(string value, Encoding encode)
        {
            StringBuilder result = new StringBuilder();
            byte[] bytes = encode.GetBytes(value);
            int len = bytes.Length;

            for (int i = 0; i < len; ++i)
            {
                int byteValue = bytes[i];
                if (byteValue < 128 && unreservedChars.IndexOf((char)byteValue) != -1)
                {
                    result.Append((char)byteValue);
                }
                else
                {
                    result.Append('%' + String.Format("{0:X2}", byteValue));
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Downloads the signed URL and decodes the body as UTF-8. An HTTP error status raises
        /// WebException, which is not caught here.
        /// </summary>
        public Token GetRequestToken(string RequestTokenUrl, ClientInfomation ClientInfomation)
        {
            string url = this.CreateRequestTokenRequestURL(RequestTokenUrl, ClientInfomation);
            WebClient wc = new WebClient();
            byte[] resultBytes = wc.DownloadData(url);
            string result = Encoding.UTF8.GetString(resultBytes);

            return this.getRequestTokenFromResult(result);
        }

        /// <summary>
        /// Splits on both &amp; and = and takes the second and fourth pieces, so
        /// "oauth_token=abc&amp;oauth_token_secret=xyz&amp;..." yields abc and xyz. Fewer than four
        /// pieces throws IndexOutOfRangeException.
        /// </summary>
        protected virtual Token getRequestTokenFromResult(string requestResult)
        {
            char[] separator = { '&', '=' };
            string[] resultArray = requestResult.Split(separator);
            return new Token() { AccessToken = resultArray[1], AccessTokenSecret = resultArray[3] };
        }

        /// <summary>
        /// Trades the approved request token and the PIN for the access token pair.
        /// </summary>
        public Token GetAccessToken(string AccessToeknURL, string PinCode, Token RequestToken, ClientInfomation ClientInfo)
        {
            string url = this.CreateAccessTokenURL(AccessToeknURL, PinCode, RequestToken, ClientInfo);
            WebClient wc = new WebClient();
            byte[] resultBytes = wc.DownloadData(url);
            string result = Encoding.UTF8.GetString(resultBytes);

            return this.getAccessTokenFromResult(result);
        }

        protected virtual Token getAccessTokenFromResult(string requestResult)
        {
            char[] separator = { '&', '=' };
            string[] resultArray = requestResult.Split(separator);
            return new Token() { AccessToken = resultArray[1], AccessTokenSecret = resultArray[3] };
        }
    }

    /// <summary>
    /// Serves as both the request token and the access token, so AccessToken may hold a request
    /// token.
    /// </summary>
    public class Token
    {
        public string AccessToken { get; set; }
        public string AccessTokenSecret { get; set; }
        public Token()
        {
            this.AccessToken = "";
            this.AccessTokenSecret = "";
        }
        public Token(string token, string tokenSecret)
        {
            this.AccessToken = token;
            this.AccessTokenSecret = tokenSecret;
        }        
    }    
}
