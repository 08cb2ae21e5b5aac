namespace ImageUploader
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxAccount = new System.Windows.Forms.GroupBox();
            this.labelScreenName = new System.Windows.Forms.Label();
            this.textBoxScreenName = new System.Windows.Forms.TextBox();
            this.buttonOAuth = new System.Windows.Forms.Button();
            this.groupBoxFolder = new System.Windows.Forms.GroupBox();
            this.textBoxTargetFolder = new System.Windows.Forms.TextBox();
            this.buttonTargetFolder = new System.Windows.Forms.Button();
            this.groupBoxPostAfter = new System.Windows.Forms.GroupBox();
            this.radioButtonNone = new System.Windows.Forms.RadioButton();
            this.radioButtonMove = new System.Windows.Forms.RadioButton();
            this.radioButtonDelete = new System.Windows.Forms.RadioButton();
            this.labelPostedFolder = new System.Windows.Forms.Label();
            this.textBoxPostedFolder = new System.Windows.Forms.TextBox();
            this.buttonPostedFolder = new System.Windows.Forms.Button();
            this.groupBoxOption = new System.Windows.Forms.GroupBox();
            this.checkBoxShowPostResult = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoCheckClipboard = new System.Windows.Forms.CheckBox();
            this.checkBoxCreateRightClickMenu = new System.Windows.Forms.CheckBox();
            this.checkBoxFooterBarColorFix = new System.Windows.Forms.CheckBox();
            this.labelFooterSample = new System.Windows.Forms.Label();
            this.buttonFixColorFore = new System.Windows.Forms.Button();
            this.buttonFixColorBack = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.fileSystemWatcher = new System.IO.FileSystemWatcher();
            this.timerWait = new System.Windows.Forms.Timer(this.components);
            this.groupBoxAccount.SuspendLayout();
            this.groupBoxFolder.SuspendLayout();
            this.groupBoxPostAfter.SuspendLayout();
            this.groupBoxOption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxAccount
            // 
            this.groupBoxAccount.Controls.Add(this.buttonOAuth);
            this.groupBoxAccount.Controls.Add(this.textBoxScreenName);
            this.groupBoxAccount.Controls.Add(this.labelScreenName);
            this.groupBoxAccount.Location = new System.Drawing.Point(12, 12);
            this.groupBoxAccount.Name = "groupBoxAccount";
            this.groupBoxAccount.Size = new System.Drawing.Size(416, 52);
            this.groupBoxAccount.TabIndex = 0;
            this.groupBoxAccount.TabStop = false;
            this.groupBoxAccount.Text = "アカウント";
            // 
            // labelScreenName
            // 
            this.labelScreenName.AutoSize = true;
            this.labelScreenName.Location = new System.Drawing.Point(10, 22);
            this.labelScreenName.Name = "labelScreenName";
            this.labelScreenName.Size = new System.Drawing.Size(53, 12);
            this.labelScreenName.TabIndex = 0;
            this.labelScreenName.Text = "ユーザー名";
            // 
            // textBoxScreenName
            // 
            this.textBoxScreenName.Location = new System.Drawing.Point(80, 19);
            this.textBoxScreenName.Name = "textBoxScreenName";
            this.textBoxScreenName.ReadOnly = true;
            this.textBoxScreenName.Size = new System.Drawing.Size(220, 19);
            this.textBoxScreenName.TabIndex = 1;
            // 
            // buttonOAuth
            // 
            this.buttonOAuth.Location = new System.Drawing.Point(310, 17);
            this.buttonOAuth.Name = "buttonOAuth";
            this.buttonOAuth.Size = new System.Drawing.Size(94, 23);
            this.buttonOAuth.TabIndex = 2;
            this.buttonOAuth.Text = "認証...";
            this.buttonOAuth.UseVisualStyleBackColor = true;
            this.buttonOAuth.Click += new System.EventHandler(this.buttonOAuth_Click);
            // 
            // groupBoxFolder
            // 
            this.groupBoxFolder.Controls.Add(this.buttonTargetFolder);
            this.groupBoxFolder.Controls.Add(this.textBoxTargetFolder);
            this.groupBoxFolder.Location = new System.Drawing.Point(12, 70);
            this.groupBoxFolder.Name = "groupBoxFolder";
            this.groupBoxFolder.Size = new System.Drawing.Size(416, 52);
            this.groupBoxFolder.TabIndex = 1;
            this.groupBoxFolder.TabStop = false;
            this.groupBoxFolder.Text = "監視フォルダ（新しい画像を投稿します）";
            // 
            // textBoxTargetFolder
            // 
            this.textBoxTargetFolder.Location = new System.Drawing.Point(12, 19);
            this.textBoxTargetFolder.Name = "textBoxTargetFolder";
            this.textBoxTargetFolder.Size = new System.Drawing.Size(292, 19);
            this.textBoxTargetFolder.TabIndex = 0;
            // 
            // buttonTargetFolder
            // 
            this.buttonTargetFolder.Location = new System.Drawing.Point(310, 17);
            this.buttonTargetFolder.Name = "buttonTargetFolder";
            this.buttonTargetFolder.Size = new System.Drawing.Size(94, 23);
            this.buttonTargetFolder.TabIndex = 1;
            this.buttonTargetFolder.Text = "参照...";
            this.buttonTargetFolder.UseVisualStyleBackColor = true;
            this.buttonTargetFolder.Click += new System.EventHandler(this.buttonTargetFolder_Click);
            // 
            // groupBoxPostAfter
            // 
            this.groupBoxPostAfter.Controls.Add(this.buttonPostedFolder);
            this.groupBoxPostAfter.Controls.Add(this.textBoxPostedFolder);
            this.groupBoxPostAfter.Controls.Add(this.labelPostedFolder);
            this.groupBoxPostAfter.Controls.Add(this.radioButtonDelete);
            this.groupBoxPostAfter.Controls.Add(this.radioButtonMove);
            this.groupBoxPostAfter.Controls.Add(this.radioButtonNone);
            this.groupBoxPostAfter.Location = new System.Drawing.Point(12, 128);
            this.groupBoxPostAfter.Name = "groupBoxPostAfter";
            this.groupBoxPostAfter.Size = new System.Drawing.Size(416, 92);
            this.groupBoxPostAfter.TabIndex = 2;
            this.groupBoxPostAfter.TabStop = false;
            this.groupBoxPostAfter.Text = "投稿後の画像ファイル";
            // 
            // radioButtonNone
            // 
            this.radioButtonNone.AutoSize = true;
            this.radioButtonNone.Location = new System.Drawing.Point(12, 20);
            this.radioButtonNone.Name = "radioButtonNone";
            this.radioButtonNone.Size = new System.Drawing.Size(64, 16);
            this.radioButtonNone.TabIndex = 0;
            this.radioButtonNone.Text = "そのまま";
            this.radioButtonNone.UseVisualStyleBackColor = true;
            // 
            // radioButtonMove
            // 
            this.radioButtonMove.AutoSize = true;
            this.radioButtonMove.Location = new System.Drawing.Point(110, 20);
            this.radioButtonMove.Name = "radioButtonMove";
            this.radioButtonMove.Size = new System.Drawing.Size(68, 16);
            this.radioButtonMove.TabIndex = 1;
            this.radioButtonMove.Text = "移動する";
            this.radioButtonMove.UseVisualStyleBackColor = true;
            // 
            // radioButtonDelete
            // 
            this.radioButtonDelete.AutoSize = true;
            this.radioButtonDelete.Location = new System.Drawing.Point(208, 20);
            this.radioButtonDelete.Name = "radioButtonDelete";
            this.radioButtonDelete.Size = new System.Drawing.Size(68, 16);
            this.radioButtonDelete.TabIndex = 2;
            this.radioButtonDelete.Text = "削除する";
            this.radioButtonDelete.UseVisualStyleBackColor = true;
            // 
            // labelPostedFolder
            // 
            this.labelPostedFolder.AutoSize = true;
            this.labelPostedFolder.Location = new System.Drawing.Point(10, 46);
            this.labelPostedFolder.Name = "labelPostedFolder";
            this.labelPostedFolder.Size = new System.Drawing.Size(77, 12);
            this.labelPostedFolder.TabIndex = 3;
            this.labelPostedFolder.Text = "移動先フォルダ";
            // 
            // textBoxPostedFolder
            // 
            this.textBoxPostedFolder.Location = new System.Drawing.Point(12, 63);
            this.textBoxPostedFolder.Name = "textBoxPostedFolder";
            this.textBoxPostedFolder.Size = new System.Drawing.Size(292, 19);
            this.textBoxPostedFolder.TabIndex = 4;
            // 
            // buttonPostedFolder
            // 
            this.buttonPostedFolder.Location = new System.Drawing.Point(310, 61);
            this.buttonPostedFolder.Name = "buttonPostedFolder";
            this.buttonPostedFolder.Size = new System.Drawing.Size(94, 23);
            this.buttonPostedFolder.TabIndex = 5;
            this.buttonPostedFolder.Text = "参照...";
            this.buttonPostedFolder.UseVisualStyleBackColor = true;
            this.buttonPostedFolder.Click += new System.EventHandler(this.buttonPostedFolder_Click);
            // 
            // groupBoxOption
            // 
            this.groupBoxOption.Controls.Add(this.buttonFixColorBack);
            this.groupBoxOption.Controls.Add(this.buttonFixColorFore);
            this.groupBoxOption.Controls.Add(this.labelFooterSample);
            this.groupBoxOption.Controls.Add(this.checkBoxFooterBarColorFix);
            this.groupBoxOption.Controls.Add(this.checkBoxCreateRightClickMenu);
            this.groupBoxOption.Controls.Add(this.checkBoxAutoCheckClipboard);
            this.groupBoxOption.Controls.Add(this.checkBoxShowPostResult);
            this.groupBoxOption.Location = new System.Drawing.Point(12, 226);
            this.groupBoxOption.Name = "groupBoxOption";
            this.groupBoxOption.Size = new System.Drawing.Size(416, 146);
            this.groupBoxOption.TabIndex = 3;
            this.groupBoxOption.TabStop = false;
            this.groupBoxOption.Text = "オプション";
            // 
            // checkBoxShowPostResult
            // 
            this.checkBoxShowPostResult.AutoSize = true;
            this.checkBoxShowPostResult.Location = new System.Drawing.Point(12, 20);
            this.checkBoxShowPostResult.Name = "checkBoxShowPostResult";
            this.checkBoxShowPostResult.Size = new System.Drawing.Size(196, 16);
            this.checkBoxShowPostResult.TabIndex = 0;
            this.checkBoxShowPostResult.Text = "投稿したツイートをブラウザで開く";
            this.checkBoxShowPostResult.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoCheckClipboard
            // 
            this.checkBoxAutoCheckClipboard.AutoSize = true;
            this.checkBoxAutoCheckClipboard.Location = new System.Drawing.Point(12, 42);
            this.checkBoxAutoCheckClipboard.Name = "checkBoxAutoCheckClipboard";
            this.checkBoxAutoCheckClipboard.Size = new System.Drawing.Size(233, 16);
            this.checkBoxAutoCheckClipboard.TabIndex = 1;
            this.checkBoxAutoCheckClipboard.Text = "クリップボードにコピーした画像を投稿する";
            this.checkBoxAutoCheckClipboard.UseVisualStyleBackColor = true;
            // 
            // checkBoxCreateRightClickMenu
            // 
            this.checkBoxCreateRightClickMenu.AutoSize = true;
            this.checkBoxCreateRightClickMenu.Location = new System.Drawing.Point(12, 64);
            this.checkBoxCreateRightClickMenu.Name = "checkBoxCreateRightClickMenu";
            this.checkBoxCreateRightClickMenu.Size = new System.Drawing.Size(298, 16);
            this.checkBoxCreateRightClickMenu.TabIndex = 2;
            this.checkBoxCreateRightClickMenu.Text = "画像の右クリックメニューに「Twitterに投稿」を追加する";
            this.checkBoxCreateRightClickMenu.UseVisualStyleBackColor = true;
            // 
            // checkBoxFooterBarColorFix
            // 
            this.checkBoxFooterBarColorFix.AutoSize = true;
            this.checkBoxFooterBarColorFix.Location = new System.Drawing.Point(12, 86);
            this.checkBoxFooterBarColorFix.Name = "checkBoxFooterBarColorFix";
            this.checkBoxFooterBarColorFix.Size = new System.Drawing.Size(160, 16);
            this.checkBoxFooterBarColorFix.TabIndex = 3;
            this.checkBoxFooterBarColorFix.Text = "フッターバーの色を固定する";
            this.checkBoxFooterBarColorFix.UseVisualStyleBackColor = true;
            // 
            // labelFooterSample
            // 
            this.labelFooterSample.Location = new System.Drawing.Point(30, 110);
            this.labelFooterSample.Name = "labelFooterSample";
            this.labelFooterSample.Size = new System.Drawing.Size(150, 23);
            this.labelFooterSample.TabIndex = 4;
            this.labelFooterSample.Text = "フッターバー";
            this.labelFooterSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonFixColorFore
            // 
            this.buttonFixColorFore.Location = new System.Drawing.Point(190, 110);
            this.buttonFixColorFore.Name = "buttonFixColorFore";
            this.buttonFixColorFore.Size = new System.Drawing.Size(94, 23);
            this.buttonFixColorFore.TabIndex = 5;
            this.buttonFixColorFore.Text = "文字色...";
            this.buttonFixColorFore.UseVisualStyleBackColor = true;
            this.buttonFixColorFore.Click += new System.EventHandler(this.buttonFixColorFore_Click);
            // 
            // buttonFixColorBack
            // 
            this.buttonFixColorBack.Location = new System.Drawing.Point(290, 110);
            this.buttonFixColorBack.Name = "buttonFixColorBack";
            this.buttonFixColorBack.Size = new System.Drawing.Size(94, 23);
            this.buttonFixColorBack.TabIndex = 6;
            this.buttonFixColorBack.Text = "背景色...";
            this.buttonFixColorBack.UseVisualStyleBackColor = true;
            this.buttonFixColorBack.Click += new System.EventHandler(this.buttonFixColorBack_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(353, 382);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Text = "保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // fileSystemWatcher
            // 
            this.fileSystemWatcher.SynchronizingObject = this;
            this.fileSystemWatcher.Created += new System.IO.FileSystemEventHandler(this.fileSystemWatcher_Created);
            this.fileSystemWatcher.Renamed += new System.IO.RenamedEventHandler(this.fileSystemWatcher_Renamed);
            // 
            // timerWait
            // 
            this.timerWait.Interval = 500;
            this.timerWait.Tick += new System.EventHandler(this.timerWait_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 417);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.groupBoxOption);
            this.Controls.Add(this.groupBoxPostAfter);
            this.Controls.Add(this.groupBoxFolder);
            this.Controls.Add(this.groupBoxAccount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ぽいっついーと";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.groupBoxAccount.ResumeLayout(false);
            this.groupBoxAccount.PerformLayout();
            this.groupBoxFolder.ResumeLayout(false);
            this.groupBoxFolder.PerformLayout();
            this.groupBoxPostAfter.ResumeLayout(false);
            this.groupBoxPostAfter.PerformLayout();
            this.groupBoxOption.ResumeLayout(false);
            this.groupBoxOption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxAccount;
        private System.Windows.Forms.Label labelScreenName;
        private System.Windows.Forms.TextBox textBoxScreenName;
        private System.Windows.Forms.Button buttonOAuth;
        private System.Windows.Forms.GroupBox groupBoxFolder;
        private System.Windows.Forms.TextBox textBoxTargetFolder;
        private System.Windows.Forms.Button buttonTargetFolder;
        private System.Windows.Forms.GroupBox groupBoxPostAfter;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private System.Windows.Forms.RadioButton radioButtonMove;
        private System.Windows.Forms.RadioButton radioButtonDelete;
        private System.Windows.Forms.Label labelPostedFolder;
        private System.Windows.Forms.TextBox textBoxPostedFolder;
        private System.Windows.Forms.Button buttonPostedFolder;
        private System.Windows.Forms.GroupBox groupBoxOption;
        private System.Windows.Forms.CheckBox checkBoxShowPostResult;
        private System.Windows.Forms.CheckBox checkBoxAutoCheckClipboard;
        private System.Windows.Forms.CheckBox checkBoxCreateRightClickMenu;
        private System.Windows.Forms.CheckBox checkBoxFooterBarColorFix;
        private System.Windows.Forms.Label labelFooterSample;
        private System.Windows.Forms.Button buttonFixColorFore;
        private System.Windows.Forms.Button buttonFixColorBack;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.IO.FileSystemWatcher fileSystemWatcher;
        private System.Windows.Forms.Timer timerWait;
    }
}
