/*
 * Tests frmMain: saving its settings, signing in through the OAuth dialog, the action taken on a
 * posted file, files given at start, files written into the watched folder, copied images and a
 * second program instance. The window tests save a SettingManager built by Setting before the
 * window is created, because the window is expected to start from the saved values. No posting
 * window ever posts. ClosePostingWindows records the files each frmPost2 holds and closes it,
 * marking only the first ones as uploaded. The asserts then run on those recorded lists and on the
 * files left on disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using ClipboardViewer;
using CommonLib;
using Xunit;

namespace ImageUploader.Tests
{
    /// <summary>
    /// The main window: settings, sign-in, and the files it hands to the posting window.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own temporary settings
        /// folder and its own working folder.
        /// </summary>
        readonly string settingsFolder = TestFiles.UseTemporarySettingsFolder();
        readonly string folder = TestFiles.NewFolder();

        static frmMain Open(SettingManager setting, string[] files = null)
        {
            // The settings are saved before the window is built, so the new window reads these
            // values, as the settings test checks through the screen name box.
            setting.SaveSetting();
            // A fresh name for each window keeps test windows from sharing a MutexEx name with
            // each other or with the name that ASecondInstanceHandsItsFilesToTheFirst builds.
            var mutex = new MutexEx("test-" + Guid.NewGuid().ToString("N"));
            // The constructor that takes files is used only when files are given;
            // FilesGivenAtStartArePostedAndMovedOnlyWhenUploaded passes the program's name first,
            // then the file.
            var form = files == null ? new frmMain(mutex) : new frmMain(mutex, files);
            form.Show();
            return form;
        }

        /// <summary>
        /// Closes each posting window, keeping the files it shows; the first `uploaded` are
        /// closed as posted.
        /// </summary>
        static Action<Form> ClosePostingWindows(List<List<string>> shown, int uploaded = 0)
        {
            return window =>
            {
                // Other forms, such as the wait window, are let through untouched.
                var post = window as frmPost2;
                if (post == null)
                    return;
                shown.Add(post.UploadImages);
                // The count is read after the add. With uploaded = 1 the first window sees 1 <= 1
                // and is marked Uploaded, and the second sees 2 <= 1 and closes with its result
                // unchanged. With the default 0, no window is marked.
                if (shown.Count <= uploaded)
                    post.UploadResult = UploadResult.Uploaded;
                post.Close();
            };
        }

        SettingManager Setting(string target = "", PostAfterAction action = PostAfterAction.None, string posted = "")
        {
            // Reading a file that does not exist yields default settings, as SettingTests checks,
            // so only the values set below differ from the defaults.
            var setting = SettingManager.ReadSetting(Path.Combine(folder, "none.json"));
            setting.ScreenName = "alice";
            setting.AccessToken = "token";
            setting.AccessTokenSecret = "secret";
            setting.TaregtFolderPath = target;
            setting.PostAfterAction = action;
            setting.PostedFolderPath = posted;
            setting.ShowPostResult = false;
            return setting;
        }

        [Fact]
        public void ShowsTheSettingsAndSavesWhatItShows()
        {
            var setting = Setting(folder, PostAfterAction.FileDelete, "/posted");
            setting.AutoCheckClipboard = true;
            setting.FooterBarColorFix = true;
            setting.FixColorFore = Color.Yellow;
            setting.FixColorBack = Color.Navy;
            using (var form = Open(setting))
            {
                Assert.Equal("alice", Ui.Field<TextBox>(form, "textBoxScreenName").Text);
                // The form's SaveSetting is expected to write back every value set above after
                // they have passed through the opened window.
                form.SaveSetting();
            }

            var read = SettingManager.ReadSetting();
            Assert.Equal(folder, read.TaregtFolderPath);
            Assert.Equal("/posted", read.PostedFolderPath);
            Assert.Equal(PostAfterAction.FileDelete, read.PostAfterAction);
            Assert.False(read.ShowPostResult);
            Assert.True(read.AutoCheckClipboard);
            Assert.True(read.FooterBarColorFix);
            // Colours are compared by ToArgb because Color equality also weighs whether a colour
            // is a named one, and only the colour value matters here.
            Assert.Equal(Color.Yellow.ToArgb(), read.FixColorFore.ToArgb());
            Assert.Equal(Color.Navy.ToArgb(), read.FixColorBack.ToArgb());
            Assert.Equal("secret", read.AccessTokenSecret);
        }

        [Fact]
        public void SignInStoresTheAccount()
        {
            using (var form = Open(Setting()))
            {
                UserSetting user = null;
                // The sign-in is queued on the window's thread instead of being called here, since
                // TwitterUtility.Oauth opens the frmOAuth dialog that the handler below has to
                // answer.
                form.BeginInvoke(new Action(() => user = TwitterUtility.Oauth(form)));
                Ui.RunUntil(() => user != null, dialog =>
                {
                    var oauth = dialog as ZendeZa.frmOAuth;
                    if (oauth == null)
                        return;
                    // The real PIN, read from the authorisation page, must be accepted; setting
                    // DialogResult then closes the modal dialog so that Oauth can return the user.
                    Assert.Null(oauth.ExchangePin(StandIn.ReadPin(oauth.RequestAuthorizeURL())));
                    oauth.DialogResult = DialogResult.OK;
                });
                form.SetUser(user);
            }

            var read = SettingManager.ReadSetting();
            // The PIN flow with no screen name yields poittweet_user, and SetUser must save that
            // name with both tokens.
            Assert.Equal("poittweet_user", read.ScreenName);
            Assert.NotEqual("", read.AccessToken);
            Assert.NotEqual("", read.AccessTokenSecret);
        }

        [Fact]
        public void EachAfterPostActionAppliesToThePostedFile()
        {
            var posted = TestFiles.NewFolder();
            var kept = TestFiles.Image(folder, "kept.png", 4, 4, Rectangle.Empty);
            var moved = TestFiles.Image(folder, "moved.png", 4, 4, Rectangle.Empty);
            var deleted = TestFiles.Image(folder, "deleted.png", 4, 4, Rectangle.Empty);

            frmMain.DoPostAfterAction(PostAfterAction.None, kept, posted);
            frmMain.DoPostAfterAction(PostAfterAction.FileMomve, moved, posted);
            frmMain.DoPostAfterAction(PostAfterAction.FileDelete, deleted, posted);

            Assert.True(File.Exists(kept));
            Assert.False(File.Exists(moved));
            Assert.True(File.Exists(Path.Combine(posted, "moved.png")));
            Assert.False(File.Exists(deleted));
            // This recreates moved.png so that a second move meets a file of the same name already
            // in the posted folder; that move must throw and leave the source in place.
            File.Copy(kept, moved);
            Assert.ThrowsAny<IOException>(() => frmMain.DoPostAfterAction(PostAfterAction.FileMomve, moved, posted));
            Assert.True(File.Exists(moved));
        }

        [Fact]
        public void FilesGivenAtStartArePostedAndMovedOnlyWhenUploaded()
        {
            var posted = TestFiles.NewFolder();
            var file = TestFiles.Image(folder, "start.png", 40, 30, Rectangle.Empty);
            var closed = TestFiles.Image(folder, "closed.png", 40, 30, Rectangle.Empty);
            var windows = new List<List<string>>();
            // The first window is posted; the second is closed with its close button.
            using (Ui.Answer(ClosePostingWindows(windows, 1)))
            using (var form = Open(Setting("", PostAfterAction.FileMomve, posted), new[] { "ImageUploader.exe", file }))
            {
                // The test waits until the file given at start has been moved into the posted
                // folder, which happens only because the first posting window was marked Uploaded.
                Ui.PumpUntil(() => File.Exists(Path.Combine(posted, "start.png")));
                var done = false;
                // done is set only after PostFiles returns on the window's thread, so the wait
                // below covers the second posting window being shown and closed.
                form.BeginInvoke(new Action(() => { form.PostFiles(new[] { closed }); done = true; }));
                Ui.PumpUntil(() => done);
            }

            Assert.Equal(new List<string> { file }, windows[0]);
            Assert.Equal(new List<string> { closed }, windows[1]);
            // The second window was not marked Uploaded, so no move happens and closed.png stays
            // where it was.
            Assert.True(File.Exists(closed));
        }

        [Fact]
        public void AWatchedFileWaitsUntilItReadsAsAnImage()
        {
            var file = Path.Combine(folder, "new.png");
            // The bytes of a complete 40 by 30 image are made in another folder, so the watched
            // folder sees nothing yet.
            var image = File.ReadAllBytes(TestFiles.Image(TestFiles.NewFolder(), "a.png", 40, 30, Rectangle.Empty));
            using (var form = Open(Setting(folder)))
            {
                var shown = new List<List<string>>();
                // Only the first 20 bytes are written, a file that does not yet read as an image,
                // and the wait window must appear for it.
                File.WriteAllBytes(file, image.Take(20).ToArray());
                Ui.PumpUntil(() => Application.OpenForms.OfType<frmWaitInfomation>().Any());
                // For 1.5 seconds any posting window would be recorded; none may open while the
                // file is incomplete, and the wait window must stay open.
                var until = DateTime.Now.AddSeconds(1.5);
                Ui.RunUntil(() => DateTime.Now > until, ClosePostingWindows(shown));
                Assert.Empty(shown);
                Assert.True(Application.OpenForms.OfType<frmWaitInfomation>().Any());

                // Once the whole image is written, exactly one posting window must show this file
                // and the wait window must be gone.
                File.WriteAllBytes(file, image);
                Ui.RunUntil(() => shown.Any(), ClosePostingWindows(shown));
                Assert.Equal(new List<string> { file }, shown.Single());
                Assert.False(Application.OpenForms.OfType<frmWaitInfomation>().Any());
            }
        }

        [Fact]
        public void AFileReachingTheWatchedFolderJoinsTheOpenPostingWindow()
        {
            var image = File.ReadAllBytes(TestFiles.Image(TestFiles.NewFolder(), "a.png", 40, 30, Rectangle.Empty));
            var first = Path.Combine(folder, "first.png");
            var second = Path.Combine(folder, "second.png");
            using (var form = Open(Setting(folder)))
            {
                var shown = new List<List<string>>();
                File.WriteAllBytes(first, image);
                // The handler acts on the posting window opened for the first file and keeps it
                // open until the second file has joined or the deadline passes.
                Ui.RunUntil(() => shown.Any(), window =>
                {
                    var post = window as frmPost2;
                    if (post == null)
                        return;
                    // The second file is written in two halves, a second apart.
                    File.WriteAllBytes(second, image.Take(20).ToArray());
                    // rest marks when the rest of the second file is written, and until caps the
                    // whole wait at 15 seconds so that a failing run still closes the window.
                    var rest = DateTime.Now.AddSeconds(1);
                    var until = DateTime.Now.AddSeconds(15);
                    // This is the WinForms timer, so each tick runs on the UI thread, where the
                    // posting window and the open forms can be read.
                    var poll = new Timer { Interval = 100 };
                    poll.Tick += (s, e) =>
                    {
                        if (rest < DateTime.Now)
                        {
                            File.WriteAllBytes(second, image);
                            // Setting MaxValue makes the full write happen on one tick only; later
                            // ticks just check the window.
                            rest = DateTime.MaxValue;
                        }
                        var waiting = Application.OpenForms.OfType<frmWaitInfomation>().Any();
                        // The wait ends when the window holds both files and no wait window is
                        // left, or at the deadline, in which case the assert below fails.
                        if ((post.UploadImages.Count == 2 && !waiting) || DateTime.Now > until)
                        {
                            poll.Dispose();
                            shown.Add(post.UploadImages);
                            post.Close();
                        }
                    };
                    poll.Start();
                });
                Assert.Equal(new List<string> { first, second }, shown.Single());
                Assert.False(Application.OpenForms.OfType<frmWaitInfomation>().Any());
            }
        }

        [Fact]
        public void ACopiedImageIsSavedIntoTheWatchedFolderAndPosted()
        {
            var setting = Setting(folder);
            setting.AutoCheckClipboard = true;
            using (var form = Open(setting))
            using (var copied = new Bitmap(30, 20))
            {
                // Check is called directly on the window's _clipboard with a new Bitmap made from
                // copied, so the system clipboard is not involved.
                Ui.Field<ClipboardStatus>(form, "_clipboard").Check(new Bitmap(copied));
                var shown = new List<List<string>>();
                Ui.RunUntil(() => shown.Any(), ClosePostingWindows(shown));
                // The single file shown lies in the watched folder, starts with clipboard_ and
                // ends with .png.
                Assert.StartsWith(Path.Combine(folder, "clipboard_"), shown.Single().Single());
                Assert.EndsWith(".png", shown.Single().Single());
            }
        }

        [Fact]
        public void AClipboardImageIsSeenOnceAndNotAgain()
        {
            var seen = new List<Image>();
            using (var status = new ClipboardStatus())
            {
                // Each Change event is recorded with the image it reports.
                status.Change += (sender, e) => seen.Add(e.Image);
                var red = new Bitmap(10, 10);
                using (var g = Graphics.FromImage(red))
                    g.Clear(Color.Red);

                status.Check(red);
                // A separate bitmap with the same red pixels, then null, then a blank bitmap: only
                // the blank one differs from the red image. Two changes are therefore expected in
                // all, red first, so the copy of red and null raise nothing.
                status.Check(new Bitmap(red));
                status.Check(null);
                status.Check(new Bitmap(10, 10));
            }

            Assert.Equal(2, seen.Count);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)seen[0]).GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void ASecondInstanceHandsItsFilesToTheFirst()
        {
            var file = TestFiles.Image(folder, "handed.png", 40, 30, Rectangle.Empty);
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImageUploader.exe");
            // The name that Program.ApplicationRun makes from the program's folder.
            var mutex = new MutexEx("mutex_" + (Path.GetDirectoryName(exe) + "\\zallalor.exe").Replace("\\", "-"));
            // RegestMutex must succeed, which makes this test the first instance under the name
            // the program builds.
            Assert.True(mutex.RegestMutex());
            // Leases of a second: the first instance must still answer after they have run out.
            LifetimeServices.LeaseTime = LifetimeServices.RenewOnCallTime = TimeSpan.FromSeconds(1);
            // Leases are checked every 100 ms, so they do run out within the three seconds pumped
            // below.
            LifetimeServices.LeaseManagerPollTime = TimeSpan.FromMilliseconds(100);
            mutex.RegestEvent();
            Setting(folder).SaveSetting();
            using (var form = new frmMain(mutex))
            {
                form.Show();
                var started = DateTime.Now;
                // Three seconds, well past the one-second lease, pass before the second instance
                // starts.
                Ui.PumpUntil(() => DateTime.Now > started.AddSeconds(3));
                // The second instance runs under mono with the file as its argument. It must hand
                // the file to this window, which shows it in one posting window, and then exit
                // within 20 seconds.
                var second = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + file + "\"") { UseShellExecute = false });

                var shown = new List<List<string>>();
                Ui.RunUntil(() => shown.Any(), ClosePostingWindows(shown));
                Assert.Equal(new List<string> { file }, shown.Single());
                Assert.True(second.WaitForExit(20000));
            }
        }
    }
}
