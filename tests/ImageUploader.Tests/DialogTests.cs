/*
 * Tests the reply and sign-in dialogs, both through their methods and through a shown form. For
 * frmInReplyTo, ReadTweetUrl returns null when it accepts a URL and a non-null value when it
 * refuses one. Only an accepted URL sets StatusID and UserID. The frmOAuth test requests the
 * authorisation URL first, so that a real PIN exists, and then checks that wrong PINs leave no
 * access token.
 */
using System.Windows.Forms;
using TegakiDat;
using Xunit;
using ZendeZa;

namespace ImageUploader.Tests
{
    public class DialogTests
    {
        [Fact]
        public void ReplyTargetComesFromTheTweetUrl()
        {
            using (var dialog = new frmInReplyTo())
            {
                Assert.NotNull(dialog.ReadTweetUrl(""));
                Assert.NotNull(dialog.ReadTweetUrl("https://example.com/alice/status/123"));
                // An id of 23 digits is refused like the two bad URLs before it, and after all
                // three refusals StatusID is still empty.
                Assert.NotNull(dialog.ReadTweetUrl("https://twitter.com/alice/status/99999999999999999999999"));
                Assert.Equal("", dialog.StatusID);

                Assert.Null(dialog.ReadTweetUrl("https://twitter.com/alice_2/status/1234567890123"));
                Assert.Equal("1234567890123", dialog.StatusID);
                // The name between the host and /status/ comes back with an @ in front.
                Assert.Equal("@alice_2", dialog.UserID);
            }
        }

        [Fact]
        public void BadUrlKeepsTheReplyDialogOpen()
        {
            using (var dialog = new frmInReplyTo())
            {
                var url = Ui.Field<TextBox>(dialog, "textBoxUrl");
                var stillOpen = false;
                dialog.Shown += (s, e) =>
                {
                    url.Text = "not a tweet";
                    Ui.Click(dialog, "buttonOK");
                    // This is read between the two clicks: the refused URL must leave the dialog
                    // visible with DialogResult still None.
                    stillOpen = dialog.Visible && dialog.DialogResult == DialogResult.None;
                    url.Text = "https://twitter.com/bob/status/42";
                    Ui.Click(dialog, "buttonOK");
                };
                var messages = Ui.Messages.Count;
                DialogResult result;
                using (Ui.Answer(_ => { }))
                    result = dialog.ShowDialog();

                Assert.True(stillOpen);
                // Exactly one entry is added to Ui.Messages across both clicks, and the accepted
                // URL then closes the dialog with OK.
                Assert.Equal(messages + 1, Ui.Messages.Count);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("42", dialog.StatusID);
                Assert.Equal("@bob", dialog.UserID);
            }
        }

        [Fact]
        public void OAuthDialogRefusesAnEmptyOrWrongPin()
        {
            using (var dialog = new frmOAuth("", "ぽいっついーと", TwitterUtility.ClientToken, TwitterUtility.ClientTokenSecret))
            {
                var url = dialog.RequestAuthorizeURL();
                var pin = StandIn.ReadPin(url);

                Assert.NotNull(dialog.ExchangePin(" "));
                // The wrong PIN is picked so that it differs from the real one whatever that is,
                // and neither a blank nor a wrong PIN may set AccessToken or close the dialog with
                // OK.
                Assert.NotNull(dialog.ExchangePin(pin == "1234567" ? "7654321" : "1234567"));
                Assert.Null(dialog.AccessToken);
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            }
        }
    }
}
