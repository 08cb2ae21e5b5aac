using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Common;
using OAuth;
using Xunit;
using ZendeZa;

namespace ImageUploader.Tests
{
    /// <summary>
    /// The program's calls against the service stand-in.
    /// </summary>
    public class StandInTests
    {
        [Fact]
        public void SignInGivesAnAccountWhoseProfileImageLoads()
        {
            var twitter = StandIn.SignIn();

            var user = TwitterUtility.GetUserData(twitter.AccessToken.AccessToken, twitter.AccessToken.AccessTokenSecret);

            Assert.Equal("poittweet_user", user.UserName);
            Assert.Equal(twitter.UserScreenName, user.UserName);
            Assert.Equal(twitter.UserID.ToString(), user.UserID);
            var file = Path.GetTempFileName();
            TwitterUtility.SaveWebImage(user.ImageUrl, file);
            using (var image = new Bitmap(file))
            {
                Assert.Equal(48, image.Width);
            }
        }
    }
}
