namespace ImageUploader
{
	partial class frmPost2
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPost2));
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBoxFile1 = new System.Windows.Forms.PictureBox();
			this.pictureBoxFile2 = new System.Windows.Forms.PictureBox();
			this.pictureBoxFile3 = new System.Windows.Forms.PictureBox();
			this.pictureBoxFile4 = new System.Windows.Forms.PictureBox();
			this.buttonCancelTriming = new System.Windows.Forms.Button();
			this.buttonReplay = new System.Windows.Forms.Button();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxZooning = new System.Windows.Forms.ComboBox();
			this.checkBoxAddTag = new System.Windows.Forms.CheckBox();
			this.checkBoxAddFooterBar = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxSize = new System.Windows.Forms.ComboBox();
			this.comboBoxShowMode = new System.Windows.Forms.ComboBox();
			this.labelLength = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonSend = new System.Windows.Forms.Button();
			this.textBoxTweet = new System.Windows.Forms.TextBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.checkBoxEraser = new System.Windows.Forms.RadioButton();
			this.checkBoxPen = new System.Windows.Forms.RadioButton();
			this.buttonRotate = new System.Windows.Forms.Button();
			this.checkBoxTriming = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxPreview
			// 
			this.pictureBoxPreview.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.Size = new System.Drawing.Size(644, 269);
			this.pictureBoxPreview.TabIndex = 1;
			this.pictureBoxPreview.TabStop = false;
			this.pictureBoxPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxPreview_Paint);
			this.pictureBoxPreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseDown);
			this.pictureBoxPreview.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseMove);
			this.pictureBoxPreview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseUp);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.AutoScroll = true;
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.pictureBoxPreview);
			this.panel1.Location = new System.Drawing.Point(60, 78);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(542, 289);
			this.panel1.TabIndex = 2;
			// 
			// pictureBoxFile1
			// 
			this.pictureBoxFile1.Location = new System.Drawing.Point(13, 9);
			this.pictureBoxFile1.Name = "pictureBoxFile1";
			this.pictureBoxFile1.Size = new System.Drawing.Size(80, 60);
			this.pictureBoxFile1.TabIndex = 2;
			this.pictureBoxFile1.TabStop = false;
			this.pictureBoxFile1.Click += new System.EventHandler(this.pictureBoxFile_Click);
			this.pictureBoxFile1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxFile_Paint);
			this.pictureBoxFile1.MouseEnter += new System.EventHandler(this.pictureBoxFile_MouseEnter);
			this.pictureBoxFile1.MouseLeave += new System.EventHandler(this.pictureBoxFile_MouseLeave);
			// 
			// pictureBoxFile2
			// 
			this.pictureBoxFile2.Location = new System.Drawing.Point(99, 9);
			this.pictureBoxFile2.Name = "pictureBoxFile2";
			this.pictureBoxFile2.Size = new System.Drawing.Size(80, 60);
			this.pictureBoxFile2.TabIndex = 3;
			this.pictureBoxFile2.TabStop = false;
			this.pictureBoxFile2.Click += new System.EventHandler(this.pictureBoxFile_Click);
			this.pictureBoxFile2.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxFile_Paint);
			this.pictureBoxFile2.MouseEnter += new System.EventHandler(this.pictureBoxFile_MouseEnter);
			this.pictureBoxFile2.MouseLeave += new System.EventHandler(this.pictureBoxFile_MouseLeave);
			// 
			// pictureBoxFile3
			// 
			this.pictureBoxFile3.Location = new System.Drawing.Point(185, 9);
			this.pictureBoxFile3.Name = "pictureBoxFile3";
			this.pictureBoxFile3.Size = new System.Drawing.Size(80, 60);
			this.pictureBoxFile3.TabIndex = 4;
			this.pictureBoxFile3.TabStop = false;
			this.pictureBoxFile3.Visible = false;
			this.pictureBoxFile3.Click += new System.EventHandler(this.pictureBoxFile_Click);
			this.pictureBoxFile3.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxFile_Paint);
			this.pictureBoxFile3.MouseEnter += new System.EventHandler(this.pictureBoxFile_MouseEnter);
			this.pictureBoxFile3.MouseLeave += new System.EventHandler(this.pictureBoxFile_MouseLeave);
			// 
			// pictureBoxFile4
			// 
			this.pictureBoxFile4.Location = new System.Drawing.Point(271, 9);
			this.pictureBoxFile4.Name = "pictureBoxFile4";
			this.pictureBoxFile4.Size = new System.Drawing.Size(80, 60);
			this.pictureBoxFile4.TabIndex = 5;
			this.pictureBoxFile4.TabStop = false;
			this.pictureBoxFile4.Visible = false;
			this.pictureBoxFile4.Click += new System.EventHandler(this.pictureBoxFile_Click);
			this.pictureBoxFile4.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxFile_Paint);
			this.pictureBoxFile4.MouseEnter += new System.EventHandler(this.pictureBoxFile_MouseEnter);
			this.pictureBoxFile4.MouseLeave += new System.EventHandler(this.pictureBoxFile_MouseLeave);
			// 
			// buttonCancelTriming
			// 
			this.buttonCancelTriming.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancelTriming.Enabled = false;
			this.buttonCancelTriming.Location = new System.Drawing.Point(61, 373);
			this.buttonCancelTriming.Name = "buttonCancelTriming";
			this.buttonCancelTriming.Size = new System.Drawing.Size(128, 23);
			this.buttonCancelTriming.TabIndex = 2;
			this.buttonCancelTriming.Text = "トリミングをキャンセル";
			this.buttonCancelTriming.UseVisualStyleBackColor = true;
			this.buttonCancelTriming.Click += new System.EventHandler(this.buttonCancelTriming_Click);
			// 
			// buttonReplay
			// 
			this.buttonReplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonReplay.Location = new System.Drawing.Point(320, 533);
			this.buttonReplay.Name = "buttonReplay";
			this.buttonReplay.Size = new System.Drawing.Size(104, 23);
			this.buttonReplay.TabIndex = 24;
			this.buttonReplay.Text = "返信先の入力";
			this.buttonReplay.UseVisualStyleBackColor = true;
			this.buttonReplay.Click += new System.EventHandler(this.buttonReplay_Click);
			// 
			// pictureBox5
			// 
			this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox5.Location = new System.Drawing.Point(14, 443);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(40, 40);
			this.pictureBox5.TabIndex = 35;
			this.pictureBox5.TabStop = false;
			this.pictureBox5.Visible = false;
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(64, 422);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(52, 12);
			this.label4.TabIndex = 32;
			this.label4.Text = "ゾーニング";
			// 
			// comboBoxZooning
			// 
			this.comboBoxZooning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxZooning.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxZooning.FormattingEnabled = true;
			this.comboBoxZooning.Items.AddRange(new object[] {
            "公式設定に従う",
            "警告なし",
            "警告あり"});
			this.comboBoxZooning.Location = new System.Drawing.Point(122, 418);
			this.comboBoxZooning.Name = "comboBoxZooning";
			this.comboBoxZooning.Size = new System.Drawing.Size(104, 20);
			this.comboBoxZooning.TabIndex = 31;
			// 
			// checkBoxAddTag
			// 
			this.checkBoxAddTag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxAddTag.AutoSize = true;
			this.checkBoxAddTag.Checked = true;
			this.checkBoxAddTag.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAddTag.Location = new System.Drawing.Point(186, 540);
			this.checkBoxAddTag.Name = "checkBoxAddTag";
			this.checkBoxAddTag.Size = new System.Drawing.Size(131, 16);
			this.checkBoxAddTag.TabIndex = 28;
			this.checkBoxAddTag.Text = "#poittweetタグをつける";
			this.checkBoxAddTag.UseVisualStyleBackColor = true;
			// 
			// checkBoxAddFooterBar
			// 
			this.checkBoxAddFooterBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxAddFooterBar.AutoSize = true;
			this.checkBoxAddFooterBar.Checked = true;
			this.checkBoxAddFooterBar.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAddFooterBar.Location = new System.Drawing.Point(66, 540);
			this.checkBoxAddFooterBar.Name = "checkBoxAddFooterBar";
			this.checkBoxAddFooterBar.Size = new System.Drawing.Size(114, 16);
			this.checkBoxAddFooterBar.TabIndex = 26;
			this.checkBoxAddFooterBar.Text = "フッターバーをつける";
			this.checkBoxAddFooterBar.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(444, 378);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 12);
			this.label3.TabIndex = 34;
			this.label3.Text = "表示";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(268, 378);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 12);
			this.label2.TabIndex = 29;
			this.label2.Text = "投稿サイズ";
			// 
			// comboBoxSize
			// 
			this.comboBoxSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSize.FormattingEnabled = true;
			this.comboBoxSize.Items.AddRange(new object[] {
            "長辺250pxまで",
            "長辺640pxまで",
            "長辺800pxまで",
            "長辺1200pxまで"});
			this.comboBoxSize.Location = new System.Drawing.Point(332, 374);
			this.comboBoxSize.Name = "comboBoxSize";
			this.comboBoxSize.Size = new System.Drawing.Size(104, 20);
			this.comboBoxSize.TabIndex = 30;
			this.comboBoxSize.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSize_SelectionChangeCommitted);
			// 
			// comboBoxShowMode
			// 
			this.comboBoxShowMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxShowMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxShowMode.FormattingEnabled = true;
			this.comboBoxShowMode.Items.AddRange(new object[] {
            "300%",
            "200%",
            "100%",
            "75%",
            "50%",
            "25%"});
			this.comboBoxShowMode.Location = new System.Drawing.Point(481, 374);
			this.comboBoxShowMode.Name = "comboBoxShowMode";
			this.comboBoxShowMode.Size = new System.Drawing.Size(121, 20);
			this.comboBoxShowMode.TabIndex = 33;
			this.comboBoxShowMode.SelectionChangeCommitted += new System.EventHandler(this.comboBoxShowMode_SelectionChangeCommitted);
			// 
			// labelLength
			// 
			this.labelLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelLength.AutoSize = true;
			this.labelLength.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.labelLength.Location = new System.Drawing.Point(61, 525);
			this.labelLength.Name = "labelLength";
			this.labelLength.Size = new System.Drawing.Size(23, 12);
			this.labelLength.TabIndex = 27;
			this.labelLength.Text = "140";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(527, 533);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 25;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonSend
			// 
			this.buttonSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSend.Location = new System.Drawing.Point(446, 533);
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.Size = new System.Drawing.Size(75, 23);
			this.buttonSend.TabIndex = 23;
			this.buttonSend.Text = "ツイート";
			this.buttonSend.UseVisualStyleBackColor = true;
			this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
			// 
			// textBoxTweet
			// 
			this.textBoxTweet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxTweet.Location = new System.Drawing.Point(60, 443);
			this.textBoxTweet.Multiline = true;
			this.textBoxTweet.Name = "textBoxTweet";
			this.textBoxTweet.Size = new System.Drawing.Size(543, 79);
			this.textBoxTweet.TabIndex = 22;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "画像ファイル(*.png, *.jpg, *.gif, *.bmp)|*.png;*.jpg;*.gif;*.bmp";
			// 
			// checkBoxEraser
			// 
			this.checkBoxEraser.Appearance = System.Windows.Forms.Appearance.Button;
			this.checkBoxEraser.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxEraser.Image")));
			this.checkBoxEraser.Location = new System.Drawing.Point(12, 220);
			this.checkBoxEraser.Name = "checkBoxEraser";
			this.checkBoxEraser.Size = new System.Drawing.Size(40, 40);
			this.checkBoxEraser.TabIndex = 39;
			this.checkBoxEraser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.checkBoxEraser.UseVisualStyleBackColor = true;
			this.checkBoxEraser.Visible = false;
			this.checkBoxEraser.CheckedChanged += new System.EventHandler(this.checkBoxEraser_CheckedChanged);
			// 
			// checkBoxPen
			// 
			this.checkBoxPen.Appearance = System.Windows.Forms.Appearance.Button;
			this.checkBoxPen.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxPen.Image")));
			this.checkBoxPen.Location = new System.Drawing.Point(12, 174);
			this.checkBoxPen.Name = "checkBoxPen";
			this.checkBoxPen.Size = new System.Drawing.Size(40, 40);
			this.checkBoxPen.TabIndex = 38;
			this.checkBoxPen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.checkBoxPen.UseVisualStyleBackColor = true;
			this.checkBoxPen.Visible = false;
			this.checkBoxPen.CheckedChanged += new System.EventHandler(this.checkBoxPen_CheckedChanged);
			// 
			// buttonRotate
			// 
			this.buttonRotate.Image = ((System.Drawing.Image)(resources.GetObject("buttonRotate.Image")));
			this.buttonRotate.Location = new System.Drawing.Point(12, 124);
			this.buttonRotate.Name = "buttonRotate";
			this.buttonRotate.Size = new System.Drawing.Size(40, 40);
			this.buttonRotate.TabIndex = 37;
			this.buttonRotate.UseVisualStyleBackColor = true;
			this.buttonRotate.Click += new System.EventHandler(this.buttonRotate_Click);
			// 
			// checkBoxTriming
			// 
			this.checkBoxTriming.Appearance = System.Windows.Forms.Appearance.Button;
			this.checkBoxTriming.Checked = true;
			this.checkBoxTriming.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxTriming.Image")));
			this.checkBoxTriming.Location = new System.Drawing.Point(12, 78);
			this.checkBoxTriming.Name = "checkBoxTriming";
			this.checkBoxTriming.Size = new System.Drawing.Size(40, 40);
			this.checkBoxTriming.TabIndex = 36;
			this.checkBoxTriming.TabStop = true;
			this.checkBoxTriming.UseVisualStyleBackColor = true;
			this.checkBoxTriming.CheckedChanged += new System.EventHandler(this.checkBoxTriming_CheckedChanged);
			// 
			// frmPost2
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(614, 562);
			this.Controls.Add(this.checkBoxEraser);
			this.Controls.Add(this.checkBoxPen);
			this.Controls.Add(this.buttonRotate);
			this.Controls.Add(this.checkBoxTriming);
			this.Controls.Add(this.buttonReplay);
			this.Controls.Add(this.pictureBox5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.comboBoxZooning);
			this.Controls.Add(this.checkBoxAddTag);
			this.Controls.Add(this.checkBoxAddFooterBar);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBoxSize);
			this.Controls.Add(this.comboBoxShowMode);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSend);
			this.Controls.Add(this.textBoxTweet);
			this.Controls.Add(this.buttonCancelTriming);
			this.Controls.Add(this.pictureBoxFile4);
			this.Controls.Add(this.pictureBoxFile3);
			this.Controls.Add(this.pictureBoxFile2);
			this.Controls.Add(this.pictureBoxFile1);
			this.Controls.Add(this.panel1);
			this.MinimumSize = new System.Drawing.Size(630, 600);
			this.Name = "frmPost2";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "投稿";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPost2_FormClosed);
			this.Load += new System.EventHandler(this.frmPost2_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.form_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.form_DragEnter);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFile4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.PictureBox pictureBoxPreview;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBoxFile1;
		private System.Windows.Forms.PictureBox pictureBoxFile2;
		private System.Windows.Forms.PictureBox pictureBoxFile3;
		private System.Windows.Forms.PictureBox pictureBoxFile4;
		private System.Windows.Forms.Button buttonCancelTriming;
		private System.Windows.Forms.Button buttonReplay;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBoxZooning;
		private System.Windows.Forms.CheckBox checkBoxAddTag;
		private System.Windows.Forms.CheckBox checkBoxAddFooterBar;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxSize;
		private System.Windows.Forms.ComboBox comboBoxShowMode;
		private System.Windows.Forms.Label labelLength;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSend;
		private System.Windows.Forms.TextBox textBoxTweet;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.RadioButton checkBoxEraser;
		private System.Windows.Forms.RadioButton checkBoxPen;
		private System.Windows.Forms.Button buttonRotate;
		private System.Windows.Forms.RadioButton checkBoxTriming;
	}
}
