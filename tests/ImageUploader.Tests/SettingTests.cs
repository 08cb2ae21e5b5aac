/*
 * Saves and reloads SettingManager through a temporary settings folder, and reads hand-written
 * files of an older and the current version. Reading a version 2 file raises it to version 4. That
 * step replaces its ShowPostResult and FooterBarColorFix and sets FixColorBack, while the screen
 * name survives.
 */
using System.Drawing;
using System.IO;
using Xunit;

namespace ImageUploader.Tests
{
    public class SettingTests
    {
        readonly string settingsFolder = TestFiles.UseTemporarySettingsFolder();

        [Fact]
        public void SavedSettingsAreReadBack()
        {
            var setting = SettingManager.ReadSetting();
            setting.ScreenName = "alice";
            setting.AccessToken = "token";
            setting.AccessTokenSecret = "token secret";
            setting.TaregtFolderPath = "/tmp/in";
            setting.PostAfterAction = PostAfterAction.FileMomve;
            setting.FooterBarColorFix = true;
            setting.FixColorBack = Color.Navy;

            setting.SaveSetting();
            var read = SettingManager.ReadSetting();

            // A new object is read back from disk, not the one that was saved.
            Assert.NotSame(setting, read);
            Assert.Equal("alice", read.ScreenName);
            Assert.Equal("token secret", read.AccessTokenSecret);
            Assert.Equal("/tmp/in", read.TaregtFolderPath);
            Assert.Equal(PostAfterAction.FileMomve, read.PostAfterAction);
            Assert.True(read.FooterBarColorFix);
            Assert.Equal(Color.Navy, read.FixColorBack);
            // The secret must not appear as written in setting.json, even though ReadSetting
            // returns it unchanged.
            Assert.DoesNotContain("token secret", File.ReadAllText(Path.Combine(settingsFolder, "setting.json")));
        }

        [Fact]
        public void OlderVersionsStepUpToVersionFour()
        {
            var folder = TestFiles.NewFolder();
            var version2 = Path.Combine(folder, "2.json");
            File.WriteAllText(version2, "{\"SettingVersion\":2,\"ShowPostResult\":false,\"FooterBarColorFix\":true,\"ScreenName\":\"bob\"}");
            var version4 = Path.Combine(folder, "4.json");
            File.WriteAllText(version4, "{\"SettingVersion\":4,\"ShowPostResult\":false,\"FooterBarColorFix\":true}");

            var fromTwo = SettingManager.ReadSetting(version2);
            var fromFour = SettingManager.ReadSetting(version4);
            // A missing file gives a new setting at version 4.
            var missing = SettingManager.ReadSetting(Path.Combine(folder, "none.json"));

            Assert.Equal(4, fromTwo.SettingVersion);
            Assert.True(fromTwo.ShowPostResult);
            // Stepping up from version 2 discards the stored ShowPostResult and FooterBarColorFix,
            // while a version 4 file keeps them as written.
            Assert.False(fromTwo.FooterBarColorFix);
            Assert.Equal(Color.DarkSlateGray, fromTwo.FixColorBack);
            Assert.Equal("bob", fromTwo.ScreenName);
            Assert.False(fromFour.ShowPostResult);
            Assert.True(fromFour.FooterBarColorFix);
            Assert.Equal(4, missing.SettingVersion);
        }
    }
}
