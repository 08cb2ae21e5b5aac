/*
 * Holds the uploader's settings as a data-contract object kept as one shared instance, read from
 * and written to setting.json in a PoitTweet folder under the user's application data folder.
 * ReadSetting loads the file, or uses defaults when it is absent, upgrades older setting versions,
 * and replaces the shared instance. SaveSetting writes the current object back. The access token
 * secret is held only in encrypted form in the serialized data.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.IO;
using Common;
using System.Drawing;
using CommonLib;

namespace ImageUploader
{
    //設定保存クラス
    [System.Runtime.Serialization.DataContract]
    class SettingManager
    {
        [System.Runtime.Serialization.DataMember]
        public int SettingVersion = 3;

        [System.Runtime.Serialization.DataMember]
        public bool CreateShortcut = true;

        [System.Runtime.Serialization.DataMember]
        public bool CreateStartupShortcut = true;

        [System.Runtime.Serialization.DataMember]
        public bool ShowPostResult = true;

        [System.Runtime.Serialization.DataMember]
        public bool CreateRightClickMenu;

        [System.Runtime.Serialization.DataMember]
        private string AccessTokenSecretEncript;

        [System.Runtime.Serialization.DataMember]
        public bool FooterBarColorFix;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingManager()
        {
        }
        private static SettingManager _instance;
        /// <summary>
        /// Creates a default object on first use without reading the file, so ReadSetting must run
        /// first for saved values to appear here.
        /// </summary>
        public static SettingManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingManager();
                }
                return _instance;
            }
        }

        [System.Runtime.Serialization.DataMember]
        public string TaregtFolderPath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PostedFolderPath { get; set; }
        [System.Runtime.Serialization.DataMember]
        public PostAfterAction PostAfterAction { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string AccessToken = "";
        [System.Runtime.Serialization.DataMember]
        public string ScreenName = "";
        [System.Runtime.Serialization.DataMember]
        public bool AutoCheckClipboard { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool AddFooterBar = true;
        [System.Runtime.Serialization.DataMember]
        public bool AddTag = true;

        [System.Runtime.Serialization.DataMember]
        public System.Drawing.Color FixColorFore = System.Drawing.Color.White;

        [System.Runtime.Serialization.DataMember]
        public System.Drawing.Color FixColorBack = System.Drawing.Color.DarkSlateGray;
        /// <summary>
        /// Each read decrypts and each write encrypts through CryptUtility, so the plain secret is
        /// never a field of this object.
        /// </summary>
        public string AccessTokenSecret
        {
            get
            {
                return ZendeZa.CryptUtility.DecryptString(this.AccessTokenSecretEncript, "CRYPT_PASSWORD_PLACEHOLDER");
            }
            set
            {
                this.AccessTokenSecretEncript = ZendeZa.CryptUtility.EncryptString(value, "CRYPT_PASSWORD_PLACEHOLDER");
            }
        }

        public static SettingManager ReadSetting()
        {
            _instance = new SettingManager();
            var saveFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "PoitTweet");
            var filename = Path.Combine(saveFolder, "setting.json");
            // The object read from the file replaces the default assigned just above, so Instance
            // returns the loaded settings.
            _instance = ReadSetting(filename);

            return Instance;
        }


        /// <summary>
        /// Reads settings from the given path; a missing file yields a new default object rather
        /// than an error.
        /// </summary>
        public static SettingManager ReadSetting(string path)
        {
            SettingManager setting = null;
            if (System.IO.File.Exists(path))
            {
                setting = Common.JsonUtility.JsonFileRead<SettingManager>(path);
            }
            else
            {
                setting = new SettingManager();
            }
            // Upgrades run in sequence, so one file can pass through several: a version 2 file
            // gets ShowPostResult set, becomes 3, then goes through the version 3 step below and
            // ends at 4.
            if (setting.SettingVersion == 2)
            {
                setting.ShowPostResult = true;
                setting.SettingVersion = 3;
            }
            // Version 3 data, including a fresh default object whose SettingVersion starts at 3,
            // has its fixed footer colors reset to white on dark slate gray and color fixing
            // turned off, and is marked version 4.
            if (setting.SettingVersion == 3)
            {
                setting.FixColorFore = Color.White;
                setting.FixColorBack = Color.DarkSlateGray;
                setting.FooterBarColorFix = false;
                setting.SettingVersion = 4;
            }
            return setting;
        }

        public void SaveSetting()
        {
            var saveFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "PoitTweet");
            // Ensures the PoitTweet folder exists before the file is written into it; ReadSetting
            // needs no such step because a missing file falls back to defaults.
            if (!System.IO.Directory.Exists(saveFolder))
            {
                System.IO.Directory.CreateDirectory(saveFolder);
            }
            var filename = Path.Combine(saveFolder, "setting.json");
            this.SaveSetting(filename);
        }

        public void SaveSetting(string path)
        {
            Common.JsonUtility.JsonFileWrite<SettingManager>(this, path);
        }
    }


}
