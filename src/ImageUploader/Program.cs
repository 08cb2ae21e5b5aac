/*
 * Entry point of the uploader. With no argument it starts the main form. With addRightClickMenu or
 * deleteRightClickMenu it writes or removes shell verbs under HKEY_CLASSES_ROOT. With any other
 * first argument it loads the settings, warns if they are incomplete, and starts the form with the
 * files only when that argument is an existing file. ApplicationRun holds a named mutex so that
 * one instance owns the form; a later instance passes its joined file names through
 * _mutex.SendMessage and returns. The static _mutex is shared by Main and ApplicationRun and
 * released when Main ends.
 */
using System;
using System.Windows.Forms;
using CommonLib;
using System.Net;

namespace ImageUploader
{
    static class Program
    {
        /// <summary>
        /// Set only by ApplicationRun and still null after the registry commands, so Main checks it
        /// before releasing.
        /// </summary>
        static MutexEx _mutex;
        static frmMain _mainForm;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Makes connections that go through ServicePointManager use TLS 1.2 for the whole
            // process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; 

            // GetCommandLineArgs puts the executable path at index 0, so the first real argument
            // is commands[1] and the upload files start at index 1.
            String[] commands = Environment.GetCommandLineArgs();

            if (commands.Length >= 2)
            {
                switch (commands[1])
                {
                    case "addRightClickMenu":   //右クリックメニュー追加
                        createRightClickMenu();
                        break;
                    case "deleteRightClickMenu":    //右クリックメニュー削除
                        deleteRightClickMenu();
                        break;
                    default:
                        SettingManager.ReadSetting();
                        // This is only a warning: execution continues to the file check even when
                        // the settings are incomplete.
                        if ((SettingManager.Instance.AccessToken == null ||
                                SettingManager.Instance.AccessToken == "" ||
                                SettingManager.Instance.ScreenName == null ||
                                SettingManager.Instance.ScreenName == "" ||
                                SettingManager.Instance.TaregtFolderPath == ""))
                        {
                            MessageBox.Show("設定を完了してから再度操作してください");
                        }

                        // Only the first argument is checked. When it names an existing file, the
                        // whole argument array is passed on, and ApplicationRun reads the files
                        // from index 1.
                        if (System.IO.File.Exists(commands[1]))
                        {
                            //実体ファイルパス指定で実行した場合、Fileを取得する。
                            ApplicationRun(commands);
                        }
                        break;
                }
                // Runs after ApplicationRun has returned, because Application.Run blocks while the
                // form is open.
                Application.Exit();
            } else {
                ApplicationRun(null);
            }

            if (_mutex != null)
            {
                _mutex.ReleaseMutex();
            }
        }

        private static void ApplicationRun(string[] files = null) {
            // Backslashes are replaced because the name must not contain them, and the name is
            // built from the zallalor.exe path in the startup folder.
            string mutexId = "mutex_" + (Application.StartupPath + "\\zallalor.exe").Replace("\\", "-");
            _mutex = new MutexEx(mutexId);
            // Joins files[1] onward with '|' into one string for SendMessage, skipping files[0],
            // the executable path. For example, a.png and b.jpg give "a.png|b.jpg"; with files
            // null, the string stays empty.
            string fileNames = "";
            if (files != null)
            {
                for (int i = 1; i < files.Length; i++)
                {
                    if (fileNames != "")
                    {
                        fileNames += "|";
                    }
                    fileNames += files[i];    //2以降の文字列はアップロードするファイル群
                }
            }

            try
            {
                // A false result means another instance owns the mutex, so the file list is sent
                // to it and this process starts no form.
                if (!_mutex.RegestMutex())
                {
                    _mutex.SendMessage(fileNames);
                    return;
                }
                try
                {
                    // If registering the event fails, this instance still sends its files, calls
                    // ReleaseMutex and returns without a form.
                    _mutex.RegestEvent();
                }
                catch
                {
                    _mutex.SendMessage(fileNames);
                    _mutex.ReleaseMutex();
                    return;
                }
            }
            catch
            {
                // Any exception from RegestMutex, SendMessage or the inner catch ends
                // ApplicationRun without a form.
                return;
            }

            if (files == null)
            {
                // The form gets the same mutex wrapper. With files, it gets the full argument
                // array, executable path included.
                Application.Run(new frmMain(_mutex));
            } else {
                Application.Run(new frmMain(_mutex, files));
            }
        }

        /// <summary>
        /// Registers the verb for the three extensions, then once under
        /// SystemFileAssociations\image, which the shell uses for files whose perceived type is
        /// image.
        /// </summary>
        private static void createRightClickMenu()
        {
            createRightClickMenu(".png");
            createRightClickMenu(".jpg");
            createRightClickMenu(".gif");

            createImageRightClickMenu();
        }
        private static void deleteRightClickMenu()
        {
            deleteRightClickMenu(".png");
            deleteRightClickMenu(".jpg");
            deleteRightClickMenu(".gif");

            deleteImageRightClickMenu();
        }

        private static void createRightClickMenu(string ext)
        {
            // Both the executable and %1, the shell's placeholder for the clicked file, are
            // quoted, so a path with spaces reaches Main as one argument in commands[1].
            string COMMAND = "\"" + Application.ExecutablePath + "\" \"%1\"";
            string SNAME = "SendToTwitter";
            string DNAME = "Twitterに投稿";

            Microsoft.Win32.RegistryKey classesRoot = 
                Microsoft.Win32.Registry.ClassesRoot;

            // CreateSubKey opens the extension key, creating it if absent. Its default value, when
            // set, names the ProgID whose shell key holds the verb; otherwise the extension key
            // itself is used. For example, a default value X puts the verb under
            // X\shell\SendToTwitter.
            Microsoft.Win32.RegistryKey rKey = classesRoot.CreateSubKey(ext);
            object obj = rKey.GetValue("");

            string key_name = ext;
            if (obj != null)
            {
                key_name = (string)obj;
            }
            rKey.Close();

            //追加
            Microsoft.Win32.RegistryKey verbKey = classesRoot.CreateSubKey(key_name + "\\shell\\" + SNAME);
            // The verb key's default value is the menu text, and its command subkey holds the
            // command line.
            verbKey.SetValue("", DNAME);
            verbKey.Close();

            // アプリケーションの実行パスを指定する
            Microsoft.Win32.RegistryKey commandKey = classesRoot.CreateSubKey(key_name + "\\shell\\" + SNAME + "\\command");
            commandKey.SetValue("", COMMAND);
            commandKey.Close();
        }

        private static void createImageRightClickMenu()
        {
            string COMMAND = "\"" + Application.ExecutablePath + "\" \"%1\"";
            string SNAME = "SendToTwitter";
            string DNAME = "Twitterに投稿";

            Microsoft.Win32.RegistryKey classesRoot =
                Microsoft.Win32.Registry.ClassesRoot;

            //追加
            Microsoft.Win32.RegistryKey verbKey = classesRoot.CreateSubKey("SystemFileAssociations\\image\\shell\\" + SNAME);
            verbKey.SetValue("", DNAME);
            verbKey.Close();

            // アプリケーションの実行パスを指定する
            Microsoft.Win32.RegistryKey commandKey = classesRoot.CreateSubKey("SystemFileAssociations\\image\\shell\\" + SNAME + "\\command");
            commandKey.SetValue("", COMMAND);
            commandKey.Close();
        }


        private static void deleteRightClickMenu(string ext)
        {
            string SNAME = "SendToTwitter";

            Microsoft.Win32.RegistryKey classesRoot =
                Microsoft.Win32.Registry.ClassesRoot;

            // Uses the same ProgID lookup as createRightClickMenu, so the deletion targets the key
            // where the verb was written; the extension key is created here if missing.
            Microsoft.Win32.RegistryKey rKey = classesRoot.CreateSubKey(ext);
            object obj = rKey.GetValue("");

            string key_name = ext;
            if (obj != null)
            {
                key_name = (string)obj;
            }
            rKey.Close();

            // もし、右クリックメニューに「Twitterに投稿」があったら、削除
            Microsoft.Win32.RegistryKey shellKey = classesRoot.CreateSubKey(key_name + "\\shell\\");
            // With false, DeleteSubKeyTree does not throw when SendToTwitter is absent, so running
            // the delete command twice does no harm.
            shellKey.DeleteSubKeyTree(SNAME, false);
            shellKey.Close();
        }

        private static void deleteImageRightClickMenu()
        {
            string SNAME = "SendToTwitter";

            Microsoft.Win32.RegistryKey classesRoot =
                Microsoft.Win32.Registry.ClassesRoot;

            // もし、右クリックメニューに「Twitterに投稿」があったら、削除
            Microsoft.Win32.RegistryKey shellKey = classesRoot.CreateSubKey("SystemFileAssociations\\image\\shell\\");
            // Same as the per-extension delete, but for the image association; the shell key is
            // created first if it did not exist.
            shellKey.DeleteSubKeyTree(SNAME, false);
            shellKey.Close();
        }
    }
}
