/*
 * Settings form that also routes image files into the post dialog. Files arrive in four ways: from
 * the start arguments when the form is shown, from a second process through the mutex event, from
 * new or renamed files in the watched folder, and from the clipboard. Clipboard images are saved
 * as PNG into the watched folder, so they reach posting through the folder watcher. Folder files
 * wait in a list that a 500 ms timer polls until each one opens as an image, then go to PostFiles.
 * PostFiles opens one modal post dialog, or adds files to the one already open, and afterwards
 * moves or deletes the uploaded files as the settings say.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ClipboardViewer;
using CommonLib;

namespace ImageUploader
{
    /// <summary>
    /// 設定画面
    /// 起動時のファイル・2つ目のプロセスから渡されたファイル・監視フォルダに現れたファイルを投稿画面に渡す
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// Subscribed in the constructor and unsubscribed on FormClosed, so later messages no
        /// longer reach this form.
        /// </summary>
        private MutexEx _mutex;

        /// <summary>
        /// 起動時に渡されたファイル
        /// </summary>
        private List<string> _startFiles;

        /// <summary>
        /// 開いている投稿画面
        /// </summary>
        private frmPost2 _postForm;

        /// <summary>
        /// まだ画像として読めないファイル（書き込み中）
        /// </summary>
        private List<string> _waitingFiles = new List<string>();

        /// <summary>
        /// Shown while any file is waiting; AddWaitingFile creates it and timerWait_Tick closes it
        /// and resets it to null once the list is empty.
        /// </summary>
        private frmWaitInfomation _waitForm;

        /// <summary>
        /// Its Enabled flag follows AutoCheckClipboard in applySetting; it is disposed when the
        /// form closes.
        /// </summary>
        private ClipboardStatus _clipboard;

        public frmMain(MutexEx mutex)
        {
            // Must run first so the designer fields exist before anything touches them.
            InitializeComponent();

            _mutex = mutex;
            _mutex.eventCall += mutex_eventCall;

            _clipboard = new ClipboardStatus();
            _clipboard.Change += clipboard_Change;
        }

        /// <summary>
        /// 添字0は実行ファイルのパス、1以降が投稿するファイル
        /// </summary>
        public frmMain(MutexEx mutex, string[] files) : this(mutex)
        {
            // Drops the executable path, so {"app.exe", "a.png"} gives ["a.png"]; with only the
            // exe path the list is empty and PostFiles just activates the form. When the
            // one-argument constructor is used, _startFiles stays null and nothing is posted on
            // Shown.
            _startFiles = files.Skip(1).ToList();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Settings are read before showSetting and applySetting because both read
            // SettingManager.Instance.
            SettingManager.ReadSetting();
            showSetting();
            applySetting();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            if (_startFiles != null)
            {
                // Done in Shown rather than Load so the modal post dialog opens over a form that
                // is already visible.
                PostFiles(_startFiles);
            }
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops folder events first so no Created or Renamed handler runs against a closing
            // form.
            fileSystemWatcher.EnableRaisingEvents = false;
            _clipboard.Dispose();
            _mutex.eventCall -= mutex_eventCall;
        }

        #region 設定

        /// <summary>
        /// 設定を画面に表示する
        /// </summary>
        private void showSetting()
        {
            SettingManager setting = SettingManager.Instance;
            textBoxScreenName.Text = setting.ScreenName;
            textBoxTargetFolder.Text = setting.TaregtFolderPath;
            textBoxPostedFolder.Text = setting.PostedFolderPath;
            radioButtonNone.Checked = setting.PostAfterAction == PostAfterAction.None;
            radioButtonMove.Checked = setting.PostAfterAction == PostAfterAction.FileMomve;
            radioButtonDelete.Checked = setting.PostAfterAction == PostAfterAction.FileDelete;
            checkBoxShowPostResult.Checked = setting.ShowPostResult;
            checkBoxAutoCheckClipboard.Checked = setting.AutoCheckClipboard;
            checkBoxCreateRightClickMenu.Checked = setting.CreateRightClickMenu;
            checkBoxFooterBarColorFix.Checked = setting.FooterBarColorFix;
            labelFooterSample.ForeColor = setting.FixColorFore;
            labelFooterSample.BackColor = setting.FixColorBack;
        }

        /// <summary>
        /// 画面の内容を設定に保存する
        /// </summary>
        internal void SaveSetting()
        {
            SettingManager setting = SettingManager.Instance;
            // Computed before the assignments below, because after CreateRightClickMenu is
            // overwritten the two values would always match.
            bool rightClickMenuChanged = setting.CreateRightClickMenu != checkBoxCreateRightClickMenu.Checked;

            setting.TaregtFolderPath = textBoxTargetFolder.Text;
            setting.PostedFolderPath = textBoxPostedFolder.Text;
            // Move takes precedence over Delete, and when no radio button is checked the result is
            // None.
            if (radioButtonMove.Checked)
            {
                setting.PostAfterAction = PostAfterAction.FileMomve;
            }
            else if (radioButtonDelete.Checked)
            {
                setting.PostAfterAction = PostAfterAction.FileDelete;
            }
            else
            {
                setting.PostAfterAction = PostAfterAction.None;
            }
            setting.ShowPostResult = checkBoxShowPostResult.Checked;
            setting.AutoCheckClipboard = checkBoxAutoCheckClipboard.Checked;
            setting.CreateRightClickMenu = checkBoxCreateRightClickMenu.Checked;
            setting.FooterBarColorFix = checkBoxFooterBarColorFix.Checked;
            setting.FixColorFore = labelFooterSample.ForeColor;
            setting.FixColorBack = labelFooterSample.BackColor;
            setting.SaveSetting();

            if (rightClickMenuChanged)
            {
                // Runs only when the checkbox actually changed, so an ordinary save does not start
                // an elevated process.
                runRightClickMenuCommand(setting.CreateRightClickMenu ? "addRightClickMenu" : "deleteRightClickMenu");
            }
            applySetting();
        }

        /// <summary>
        /// 右クリックメニューの追加・削除は管理者権限が要るので、このプログラムを別に起動して行う
        /// </summary>
        private void runRightClickMenuCommand(string command)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(Application.ExecutablePath, command);
                info.Verb = "runas";
                // The "runas" verb asks for elevation; if the user declines, Process.Start throws
                // and the warning below is shown.
                Process.Start(info);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "右クリックメニューを変更できませんでした\r\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// フォルダ監視とクリップボード監視を設定に合わせる
        /// </summary>
        private void applySetting()
        {
            string folder = SettingManager.Instance.TaregtFolderPath;
            // Events are switched off before Path changes; when the folder is empty or missing,
            // watching stays off.
            fileSystemWatcher.EnableRaisingEvents = false;
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                fileSystemWatcher.Path = folder;
                fileSystemWatcher.EnableRaisingEvents = true;
            }
            // Turning this on records the image already on the clipboard, so an existing copy is
            // not posted.
            _clipboard.Enabled = SettingManager.Instance.AutoCheckClipboard;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from saving or applying shows a warning and skips the confirmation
                // message.
                SaveSetting();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MessageBox.Show(this, "設定を保存しました", "確認", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonTargetFolder_Click(object sender, EventArgs e)
        {
            selectFolder(textBoxTargetFolder);
        }

        private void buttonPostedFolder_Click(object sender, EventArgs e)
        {
            selectFolder(textBoxPostedFolder);
        }

        private void selectFolder(TextBox textBox)
        {
            // The dialog opens at the path currently typed in the box.
            folderBrowserDialog.SelectedPath = textBox.Text;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void buttonFixColorFore_Click(object sender, EventArgs e)
        {
            colorDialog.Color = labelFooterSample.ForeColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                labelFooterSample.ForeColor = colorDialog.Color;
            }
        }

        private void buttonFixColorBack_Click(object sender, EventArgs e)
        {
            colorDialog.Color = labelFooterSample.BackColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                labelFooterSample.BackColor = colorDialog.Color;
            }
        }

        #endregion

        #region 認証

        private void buttonOAuth_Click(object sender, EventArgs e)
        {
            // A null user means authentication did not finish; the settings are left untouched.
            UserSetting user = TwitterUtility.Oauth(this);
            if (user == null)
            {
                MessageBox.Show(this, "認証できませんでした", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            SetUser(user);
        }

        /// <summary>
        /// 認証したアカウントを設定に保存する
        /// </summary>
        internal void SetUser(UserSetting user)
        {
            SettingManager.Instance.AccessToken = user.AccessToken;
            SettingManager.Instance.AccessTokenSecret = user.AccessTokenSecret;
            SettingManager.Instance.ScreenName = user.UserName;
            textBoxScreenName.Text = user.UserName;
            // Saves at once without the Save button; other edits on the screen are not copied into
            // the settings here, so they are not stored by this call.
            SettingManager.Instance.SaveSetting();
        }

        #endregion

        #region 投稿

        /// <summary>
        /// 投稿画面でファイルを投稿する。投稿画面が開いていればそこに追加する
        /// </summary>
        internal void PostFiles(IEnumerable<string> files)
        {
            // Empty strings are dropped, so a mutex message "" (which splits to [""]) leaves an
            // empty list and only brings this form forward.
            List<string> list = files.Where(f => f != "").ToList();
            if (list.Count == 0)
            {
                Activate();
                return;
            }
            // The dialog is modal, but calls queued with BeginInvoke still run while it is open,
            // so later files join the open dialog instead of opening a second one.
            if (_postForm != null)
            {
                _postForm.AddFiles(list);
                _postForm.Activate();
                return;
            }

            UploadResult result;
            List<string> images;
            try
            {
                // 投稿画面は4枚まで。閉じるボタンで閉じた場合は投稿していない
                _postForm = new frmPost2(list.Take(4).ToList(), 800);
                // Preset to Cancel so closing the dialog without uploading reads back as Cancel.
                _postForm.UploadResult = UploadResult.Cancel;
                _postForm.ShowDialog(this);
                result = _postForm.UploadResult;
                images = _postForm.UploadImages;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            finally
            {
                // Runs on success and on exception alike; resetting the field to null lets the
                // next PostFiles open a new dialog.
                if (_postForm != null)
                {
                    _postForm.Dispose();
                    _postForm = null;
                }
            }

            // Only a finished upload moves or deletes files; each failing file is reported on its
            // own and the loop goes on.
            if (result == UploadResult.Uploaded)
            {
                foreach (string file in images)
                {
                    try
                    {
                        DoPostAfterAction(SettingManager.Instance.PostAfterAction, file, SettingManager.Instance.PostedFolderPath);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message + "\r\n" + file, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// 投稿したファイルを設定に従って移動・削除する
        /// </summary>
        internal static void DoPostAfterAction(PostAfterAction action, string file, string postedFolder)
        {
            switch (action)
            {
                case PostAfterAction.FileMomve:
                    // Keeps the file name in the posted folder; File.Move throws if the target
                    // already exists, and the caller reports that error.
                    File.Move(file, Path.Combine(postedFolder, Path.GetFileName(file)));
                    break;
                case PostAfterAction.FileDelete:
                    File.Delete(file);
                    break;
            }
        }

        /// <summary>
        /// 2つ目のプロセスから'|'区切りでファイルが渡された（別スレッド）
        /// </summary>
        private void mutex_eventCall(string str)
        {
            // Called off the UI thread, so BeginInvoke queues the work onto it; "a.png|b.jpg"
            // becomes two files.
            BeginInvoke(new Action(() => PostFiles(str.Split('|'))));
        }

        #endregion

        #region フォルダ監視

        private void fileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            AddWaitingFile(e.FullPath);
        }

        private void fileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // Uses the new path, so a file renamed to an image name is picked up as well.
            AddWaitingFile(e.FullPath);
        }

        /// <summary>
        /// 画像ファイルなら、画像として読めるようになるまで待ってから投稿する
        /// </summary>
        internal void AddWaitingFile(string path)
        {
            // Only paths matching the image pattern are kept; a path already waiting is skipped,
            // since the watcher can report the same file more than once.
            if (!Regex.IsMatch(path, frmPost2.ImageFilePattern) || _waitingFiles.Contains(path))
            {
                return;
            }
            _waitingFiles.Add(path);
            if (_waitForm == null)
            {
                _waitForm = new frmWaitInfomation();
                // One wait form serves all waiting files.
                _waitForm.Show(this);
            }
            timerWait.Start();
        }

        private void timerWait_Tick(object sender, EventArgs e)
        {
            // Each tick takes the files that now open as images and leaves the rest for the next
            // tick. A file that never becomes readable, for example one deleted meanwhile, stays
            // in the list and keeps the timer running.
            List<string> readable = _waitingFiles.Where(isReadableImage).ToList();
            _waitingFiles.RemoveAll(readable.Contains);
            if (_waitingFiles.Count == 0)
            {
                timerWait.Stop();
                if (_waitForm != null)
                {
                    _waitForm.Close();
                    _waitForm = null;
                }
            }
            // readable is a separate list from ToList, so later changes to _waitingFiles do not
            // affect the files queued here.
            if (readable.Count > 0)
            {
                // 投稿画面はTickを抜けてから開く。開いている間もタイマーが動き、後から来たファイルを追加できる
                BeginInvoke(new Action(() => PostFiles(readable)));
            }
        }

        /// <summary>
        /// 書き込みが終わり、画像として読めるか
        /// </summary>
        private static bool isReadableImage(string path)
        {
            // FileShare.Read makes the open fail while a writer still holds the file, and
            // Image.FromStream throws on partial data; both cases end in false.
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (Image image = Image.FromStream(fs))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region クリップボード監視

        /// <summary>
        /// コピーされた画像を監視フォルダにPNGで保存する。フォルダ監視がそれを投稿する
        /// </summary>
        private void clipboard_Change(object sender, ClipboardEventArgs ev)
        {
            // The using block disposes the event's image on every path, including the early
            // return, because this handler owns it.
            string folder = SettingManager.Instance.TaregtFolderPath;
            using (Image image = ev.Image)
            {
                // Without a valid watched folder the image is dropped, but ClipboardStatus has
                // already recorded its key, so the same copy is not raised again.
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                {
                    return;
                }
                try
                {
                    // The millisecond timestamp keeps names distinct between ticks; the new file
                    // then raises Created on the folder watcher and is posted from there.
                    image.Save(Path.Combine(folder, "clipboard_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png"), ImageFormat.Png);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        #endregion
    }
}
