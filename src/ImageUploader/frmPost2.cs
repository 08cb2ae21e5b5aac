/*
 * Runs the post window: it collects up to four images, lets the user crop, draw on, erase, rotate
 * and resize each one, and then sends them with the typed text. Each image is a PostImage2 held in
 * _postImages. Four thumbnail boxes show the images, and each box's Tag holds its index into that
 * list, or null when the box serves as the add button. setCurrentImage chooses which PostImage2
 * feeds the large preview and moves the refresh-event subscriptions to that image, so edits made
 * through the preview mouse handlers repaint the preview and its thumbnail. On send, each image is
 * rendered to a temporary file and posted, and the temporary files are then deleted whether or not
 * the post succeeded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.IO;

using OAuth;
using ZendeZa;

namespace ImageUploader
{
	public partial class frmPost2 : Form
	{
		/// <summary>
		/// 排他制御用
		/// </summary>
		object _lock=new object();

		/// <summary>
		/// 投稿する画像の情報
		/// </summary>
		private List<PostImage2> _postImages;

		/// <summary>
		/// 選択されているPostImage
		/// </summary>
		private PostImage2 _currentImage;

		/// <summary>
		/// トリミング範囲　実態 表示サイズ
		/// </summary>
		private Rectangle _trimingAreaWork = new Rectangle(0, 0, 0, 0);

		/// <summary>
		/// 投稿結果
		/// </summary>
		public UploadResult UploadResult;

		/// <summary>
		/// PictureBoxの設定を簡単に行うための配列
		/// </summary>
		private PictureBox[] _imageListPictureBox;

		/// <summary>
		/// 選択されているインデクス
		/// </summary>
		private int _currentIndex = 0;

		/// <summary>
		/// マウスがダウンしているかどうか
		/// </summary>
		private bool _mouseDown = false;

		/// <summary>
		/// マウスダウン時の位置
		/// </summary>
		private Point _mouseDownPoint;

		/// <summary>
		/// 0:トリミングの枠 1:ペン 2: 消しゴム(ここまで)
		/// 
		/// </summary>
		private int _tool=0;

		/// <summary>
		/// 画像として投稿する画像ファイル一覧（PNG/JPGファイル）
		/// </summary>
		public List<string> UploadImages
		{
			// Builds a new list on each call from OriginalFilePath, in list order, so callers get
			// the source paths rather than the edited images.
			get
			{
				List<string> returnList = new List<string>();

				foreach (PostImage2 item in _postImages)
				{
					returnList.Add(item.OriginalFilePath);
				}
				return returnList;
			}
		}

		/// <summary>
		/// 返信先のReplyID
		/// </summary>
		string _InReplyTo = "";

		/// <summary>
		/// 投稿できる画像ファイルの名前（ドロップと監視フォルダで共通）
		/// </summary>
		internal const string ImageFilePattern = @".*\.(jpg|png|bmp|gif|jpeg)";

		/// <summary>
		/// Loads a single file as the first and only image; Load later relies on at least one image
		/// being present.
		/// </summary>
		public frmPost2(string filePath, int maxSize)
		{
			InitializeComponent();

			_postImages = new List<PostImage2>();

			PostImage2 item=new PostImage2();
			item.LoadImage(filePath, maxSize);

			_postImages.Add(item);
		}

		/// <summary>
		/// Loads one PostImage2 per path, in the given order; Load assigns thumbnail slots in that
		/// same order.
		/// </summary>
		public frmPost2(List<string> files,int maxSize)
		{
			InitializeComponent();

			_postImages = new List<PostImage2>();

			PostImage2 item;
			foreach(string file in files)
			{
				item = new PostImage2();
				item.LoadImage(file, maxSize);

				_postImages.Add(item);
			}

		}

		/// <summary>
		/// 読み込み時処理
		/// </summary>
		private void frmPost2_Load(object sender, EventArgs e)
		{
			// Gathers the four designer boxes into an array, so that image i of _postImages is
			// always shown in box i.
			_imageListPictureBox = new PictureBox[4];

			_imageListPictureBox[0] = pictureBoxFile1;
			_imageListPictureBox[1] = pictureBoxFile2;
			_imageListPictureBox[2] = pictureBoxFile3;
			_imageListPictureBox[3] = pictureBoxFile4;

			// Each loaded image gets its index in Tag and is shown; boxes past the end keep a null
			// Tag and stay hidden.
			for (int i = 0; i < _postImages.Count; i++)
			{
				_imageListPictureBox[i].Tag = i;
				_imageListPictureBox[i].Visible = true;
			}
			// The box right after the last image becomes visible as the add slot. When all four
			// slots are filled, no add slot is shown.
			if (_postImages.Count < 4)
			{
				_imageListPictureBox[_postImages.Count].Visible = true;
			}

			// Index 2 gives 100% display and an 800 px size; zoning index 0 makes buttonSend_Click
			// send an empty zoning value. setCurrentImage then overwrites the size combo from the
			// image's own MaxLength.
			comboBoxShowMode.SelectedIndex = 2;
			comboBoxSize.SelectedIndex = 2;
			comboBoxZooning.SelectedIndex = 0;

			checkBoxAddFooterBar.Checked = SettingManager.Instance.AddFooterBar;
			checkBoxAddTag.Checked = SettingManager.Instance.AddTag;


			// Runs after the array is built so that the thumbnail refresh inside setCurrentImage
			// takes effect.
			setCurrentImage(0);
		}

		/// <summary>
		/// ImageList内の指定インデックスの画像を現在の操作対象に変更する
		/// </summary>
		/// <param name="index">操作対象にする画像のインデックス</param>
		private void setCurrentImage(int index)
		{
			lock (_lock)
			{

				// Detaches from the previously selected image; otherwise its later edits would
				// keep resizing and repainting the preview meant for the new image.
				if (_currentImage != null)
				{
					//描画更新のイベントハンドラ削除
					_currentImage.RefreshImageWithResize -= _currentImage_RefreshImageWithResize;
					_currentImage.RefreshImage -= _currentImage_RefreshImage;
				}

				_currentIndex = index;
				_currentImage = _postImages[index];
				// Sizing the preview box to ShowImage lets panel1's AutoScroll scroll across
				// images larger than the panel.
				pictureBoxPreview.Width = _currentImage.ShowImage.Width;
				pictureBoxPreview.Height = _currentImage.ShowImage.Height;

				//描画更新のイベントハンドラ追加
				_currentImage.RefreshImage += _currentImage_RefreshImage;
				_currentImage.RefreshImageWithResize +=_currentImage_RefreshImageWithResize;

				//トリミングキャンセルボタン追加処理
				if (_currentImage.isTriming)
				{
					// The cancel-crop button follows the newly selected image's own crop state.
					buttonCancelTriming.Enabled = true;
				}
				else
				{
					buttonCancelTriming.Enabled = false;
				}

				//ComboBoxの選択状態を現在選択中のものにする
                switch (_currentImage.MaxLength)
                {
                    // Syncs the size combo to this image's limit; a MaxLength outside the four
                    // listed values leaves the combo unchanged.
                    case 250:
                        comboBoxSize.SelectedIndex = 0;
                        break;
                    case 640:
                        comboBoxSize.SelectedIndex = 1;
                        break;
                    case 800:
                        comboBoxSize.SelectedIndex = 2;
                        break;
                    case 1200:
                        comboBoxSize.SelectedIndex = 3;
                        break;
                }

				// All thumbnails are repainted because the highlight frame moves from the old
				// selection to the new one.
				pictureBoxPreview.Refresh();

				if (_imageListPictureBox != null)
				{
					foreach (PictureBox item in _imageListPictureBox)
					{
						item.Refresh();
					}
				}
			}
			
		}

		/// <summary>
		/// 指定したインデックスの画像情報を削除する
		/// </summary>
		/// <param name="index"></param>
		private void removeImage(int index)
		{
			// Removing an image shifts every later image down by one index. For that reason all
			// Tags are cleared and then reassigned in order, and once the lock is released the
			// first image becomes current, which keeps _currentIndex valid.
			lock (_lock)
			{
				//バックアップ
				PostImage2 backupWork = _postImages[index];

				_postImages.Remove(backupWork);
				// Disposed only after it has left the list, so no later paint reaches it through
				// _postImages.
				backupWork.Dispose();




				//初期化
				for (int i = 0; i < _imageListPictureBox.Length; i++)
				{
					_imageListPictureBox[i].Tag = null;
					_imageListPictureBox[i].Visible = false;
				}

				for (int i = 0; i < _postImages.Count; i++)
				{
					_imageListPictureBox[i].Tag = i;
					_imageListPictureBox[i].Visible = true;
				}
				// As in Load, the box just past the last image is reopened as the add slot.
				if (_postImages.Count < 4)
				{
					_imageListPictureBox[_postImages.Count].Visible = true;
				}




			}
			
			//先頭のもののを再表示
			setCurrentImage(0);

		}

		/// <summary>
		/// 現在のPostImageが更新されたときに表示を更新する
		/// </summary>
		void _currentImage_RefreshImageWithResize(EventArgs e, object sender)
		{
			// Keeps the preview box matched to ShowImage's current size before repainting, then
			// repaints only the selected thumbnail.
			pictureBoxPreview.Width = _currentImage.ShowImage.Width;
			pictureBoxPreview.Height = _currentImage.ShowImage.Height;


			pictureBoxPreview.Refresh();
			_imageListPictureBox[_currentIndex].Refresh();
		}

		/// <summary>
		/// 現在のPostImageが更新されたときに表示を更新する
		/// </summary>
		/// <param name="e"></param>
		/// <param name="sender"></param>
		void _currentImage_RefreshImage(EventArgs e, object sender)
		{
			// Repaints without resizing; used when the image content changes but its size stays
			// the same.
			pictureBoxPreview.Refresh();
			_imageListPictureBox[_currentIndex].Refresh();
		}

		/// <summary>
		/// 投稿する画像を表示する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pictureBoxFile_Paint(object sender, PaintEventArgs e)
		{
			// Until Load builds the thumbnail array, nothing is drawn.
			if (_imageListPictureBox == null)
			{
				return;
			}
			PictureBox p = (PictureBox)sender;

			//まだ情報入ってないっていう状態　追加ボタンだけー
			if (p.Tag == null)
			{
				// Empty slot: draws a dashed border and a 30 px circle containing a plus sign.
				using (Pen rectPen = new Pen(SystemColors.ControlDark))
				{
					rectPen.DashStyle = DashStyle.Dash;
					Rectangle rect = new Rectangle(0, 0, p.Width - 1, p.Height - 1);
					e.Graphics.DrawRectangle(rectPen, rect);
				}

				using (Pen addButtonPen = new Pen(SystemColors.ActiveCaption, 3))
				{
					e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

					// Centers the circle; in an 80x60 box, left is 25 and top is 15, so the circle
					// spans 25..55 by 15..45.
					int left = p.Width / 2 - 15;
					int top = p.Height / 2 - 15;

					e.Graphics.FillEllipse(Brushes.White, left, top, 30, 30);
					e.Graphics.DrawEllipse(addButtonPen, left, top, 30, 30);

					e.Graphics.DrawLine(addButtonPen, left + 5, top + 15, left + 25, top + 15);
					e.Graphics.DrawLine(addButtonPen, left + 15, top + 5, left + 15, top + 25);

					// Paint receives no mouse data, so hover is decided from the live cursor
					// position; MouseEnter and MouseLeave force the repaint that updates it.
					Point cursolPoint = p.PointToClient(Cursor.Position);

					// A 1x1 rectangle at the cursor intersects the client rectangle only when the
					// cursor is inside the box.
					if (p.ClientRectangle.IntersectsWith(new Rectangle(cursolPoint.X, cursolPoint.Y, 1, 1)))
					{
						// While hovered, a dashed ring 5 px larger than the circle is drawn around
						// it.
						using (Pen hoverPen = new Pen(SystemColors.ActiveCaption, 1))
						{
							hoverPen.DashStyle = DashStyle.Dash;
							e.Graphics.DrawEllipse(hoverPen, left - 5, top - 5, 40, 40);

						}
					}
				}
			}
			else//画像がセットされてるよ
			{
                lock (_lock)
                {
					e.Graphics.SmoothingMode = SmoothingMode.HighQuality;


					int index = (int)p.Tag;


					//縦横の長さに合わせた位置の調整
					int left;
					int top;
					int width;
					int height;

					// Fits the image by its longer side. A 400x300 image in an 80x60 box is drawn
					// at 80x60; a 300x600 image is drawn at 30x60 with left = 40 - 15 = 25 and top
					// = 0.
					if (_postImages[index].ShowImage.Width > _postImages[index].ShowImage.Height)
					{
						width = p.Width;
						height = (int)(_postImages[index].ShowImage.Height * ((double)width / (double)_postImages[index].ShowImage.Width));
					}
					else
					{
						height = p.Height;
						width = (int)(_postImages[index].ShowImage.Width * ((double)height / (double)_postImages[index].ShowImage.Height));
					}

					left = p.Width / 2 - width / 2;
					top = p.Height / 2 - height / 2;

					e.Graphics.DrawImage(_postImages[index].ShowImage, left, top, width, height);


					//選択中のやつにはハイライト色の枠、ほかは暗い灰色の枠
					if (index == _currentIndex)
					{
						// Only the thumbnail of _currentIndex gets the highlight frame.
						using (Pen rectPen = new Pen(SystemColors.Highlight))
						{
							Rectangle rect = new Rectangle(0, 0, p.Width - 1, p.Height - 1);
							e.Graphics.DrawRectangle(rectPen, rect);
						}
					}
					else
					{
						using (Pen rectPen = new Pen(SystemColors.ControlDark))
						{
							Rectangle rect = new Rectangle(0, 0, p.Width - 1, p.Height - 1);
							e.Graphics.DrawRectangle(rectPen, rect);
						}
					}

					//現在のカーソルがビットマップ上にあるなら削除ボタンを表示

					//削除ボタンとその上にあるカーソルがあるかどうか
					if (_postImages.Count > 1)
					{
						// The delete mark appears only while hovered and only when more than one
						// image remains. Its 12x12 square at the bottom right must match the hit
						// rectangle in pictureBoxFile_Click; in an 80x60 box it spans 64..76 by
						// 44..56.
						Point cursolPoint = p.PointToClient(Cursor.Position);
						if (p.ClientRectangle.IntersectsWith(new Rectangle(cursolPoint.X, cursolPoint.Y, 1, 1)))
						{
							left = p.Width - 14;
							top = p.Height - 14;

							e.Graphics.FillRectangle(Brushes.Gray, new Rectangle(left - 2, top - 2, 12, 12));

							using (Pen X = new Pen(Color.White, 2))
							{
								e.Graphics.DrawLine(X, new Point(left, top), new Point(left + 8, top + 8));
								e.Graphics.DrawLine(X, new Point(left + 8, top), new Point(left, top + 8));
							}

						}
					}
				}
			}

		}

		/// <summary>
		/// マウスがのったときにもう一回Paintイベント呼ぶ
		/// </summary>
		private void pictureBoxFile_MouseEnter(object sender, EventArgs e)
		{
			// Repaints so that the hover-dependent add ring or delete mark appears.
			PictureBox p = (PictureBox)sender;
			p.Refresh();
		}

		/// <summary>
		/// マウスが離れたときにもう一回Paintイベント呼ぶ
		/// </summary>
		private void pictureBoxFile_MouseLeave(object sender, EventArgs e)
		{
			// Repaints so that the hover-dependent marks disappear.
			PictureBox p = (PictureBox)sender;
			p.Refresh();
		}

		//表示描画
		private void pictureBoxPreview_Paint(object sender, PaintEventArgs e)
		{
            lock (_lock)
            {
				//投稿する画像
				e.Graphics.DrawImage(_currentImage.ShowImage, 0, 0);

				// While the button is held, the rectangle is drawn solid white and then dashed
				// black so it shows on both light and dark pixels. MouseDown resets it to 1x1 for
				// every tool.
				if (_mouseDown)
				{
					using (Pen p = new Pen(Brushes.Black))
					{
						p.DashStyle = DashStyle.Dash;

						e.Graphics.DrawRectangle(Pens.White, _trimingAreaWork);
						e.Graphics.DrawRectangle(p, _trimingAreaWork);
					}
				}
			}
		}

		/// <summary>
		/// Every tool starts here: the point becomes the crop anchor or the start of the first pen
		/// or eraser segment.
		/// </summary>
		private void pictureBoxPreview_MouseDown(object sender, MouseEventArgs e)
		{
			_mouseDown = true;
			_mouseDownPoint = e.Location;
			_trimingAreaWork = new Rectangle(e.Location.X,e.Location.Y,1,1);
		}

		private void pictureBoxPreview_MouseMove(object sender, MouseEventArgs e)
		{
			if (_mouseDown)
			{
				switch (_tool)
				{
					case 0:
						{
							// Only negative coordinates are clamped to 0, which covers drags past
							// the top or left edge.
							int x = _mouseDownPoint.X;
							int y = _mouseDownPoint.Y;
							int x2 = e.X;
							if (x2 < 0)
							{
								x2 = 0;
							}
							int y2 = e.Y;
							if (y2 < 0)
							{
								y2 = 0;
							}

							// A drag up or left gives a negative size, so the origin moves to the
							// clamped current point and the size is flipped. Example: a press at
							// (100,50) and a move to (40,20) gives the rectangle (40,20,60,30).
							int width = x2 - x;
							int height = y2 - y;

							if (width < 0)
							{
								x = x2;
								width *= -1;
							}

							if (height < 0)
							{
								y = y2;
								height *= -1;
							}

							// Stores the normalized rectangle in preview coordinates and repaints
							// at once so the frame follows the mouse.
							_trimingAreaWork = new Rectangle(x, y, width, height);
							
							pictureBoxPreview.Refresh();
							break;
						}
					case 1:
						{
							// Draws from the previous point to the current one in black at width
							// 10, then advances the previous point, so consecutive moves join into
							// one continuous stroke.
							_currentImage.DrawLine(_mouseDownPoint.X, _mouseDownPoint.Y, e.X, e.Y, Color.Black, 10);
							_mouseDownPoint.X = e.X;
							_mouseDownPoint.Y = e.Y;
							break;
						}
					case 2:
						{
							// Erases along the segment at width 10, chaining segments the same way
							// the pen does.
							_currentImage.EraseLine(_mouseDownPoint.X, _mouseDownPoint.Y, e.X, e.Y, 10);

							_mouseDownPoint.X = e.X;
							_mouseDownPoint.Y = e.Y;

							break;
						}
				}
			}
		}

		private void pictureBoxPreview_MouseUp(object sender, MouseEventArgs e)
		{
			_mouseDown = false;

			// Only the crop tool acts on release; the pen and eraser have already applied their
			// changes during the moves.
			switch (_tool)
			{
				case 0:
					{
						// A drag smaller than 3 px in either direction counts as a click and is
						// discarded; for example, a 2x40 box is dropped.
						if (_trimingAreaWork.Width < 3 || _trimingAreaWork.Height < 3)
						{
							_trimingAreaWork = new Rectangle(0, 0, 0, 0);

						}
						else
						{
							lock (_lock)
							{
								// Hands the preview-space rectangle to the current image and
								// enables the cancel button.
								_currentImage.SetTrimngArea(_trimingAreaWork, false);
								buttonCancelTriming.Enabled = true;
							}
						}
						break;
					}
			}

			
		}

		private void buttonCancelTriming_Click(object sender, EventArgs e)
		{
			// Clears only the current image's crop; setCurrentImage sets the button again from
			// isTriming whenever the selection changes.
			_currentImage.ClearTriming();
			buttonCancelTriming.Enabled = false;
		}

		/// <summary>
		/// 画像追加/切り替え/削除処理
		/// </summary>
		private void pictureBoxFile_Click(object sender, EventArgs e)
		{
			PictureBox p = (PictureBox)sender;

			//追加処理
			if (p.Tag == null)
			{
				// Clicking an empty slot opens the file dialog; images added this way are loaded
				// with an 800 px limit.
				if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					PostImage2 addWork = new PostImage2();

					addWork.LoadImage(openFileDialog.FileName, 800);
					_postImages.Add(addWork);

					// The new image is last in the list, and the clicked add slot takes that
					// index.
					p.Tag = _postImages.Count - 1;

					setCurrentImage(_postImages.Count - 1);

					// Reveals the next box as the new add slot, unless all four are now filled.
					if (_imageListPictureBox.Length > _postImages.Count)
					{
						_imageListPictureBox[_postImages.Count].Visible=true;
					}

					
				}
			}
			else//切り替え処理
			{
				//複数枚ある場合
				if (_postImages.Count > 1)
				{
					//削除処理
					int left = p.Width -14;
					int top = p.Height -14;

					// Uses the same rectangle as the drawn delete mark. A click inside it removes
					// the image; a click anywhere else selects it.
					Rectangle deletePointArea = new Rectangle(left-2, top-2, 12, 12);

					Point cursolPoint = p.PointToClient(Cursor.Position);


					//削除ボタンを押した

					if (deletePointArea.IntersectsWith(new Rectangle(cursolPoint.X, cursolPoint.Y, 1, 1)))
					{

						removeImage((int)p.Tag);

					}
					else//削除ボタンを押していない
					{
						setCurrentImage((int)p.Tag);
					}
				}
				else//一枚しかない場合→切り替えしか行えないよ
				{
					// With a single image there is no delete mark, so a click can only select it.
					setCurrentImage((int)p.Tag);
				}
			}
		}

		/// <summary>
		/// 現在選択中の画像の投稿サイズを切り替える
		/// </summary>
		private void comboBoxSize_SelectionChangeCommitted(object sender, EventArgs e)
		{
            if (_currentImage == null)
            {
                return;
            }

			// Maps the combo index to a pixel limit, for example index 1 to 640; an unexpected
			// index falls back to 800.
			int size = 800;

			switch (comboBoxSize.SelectedIndex)
			{
				case 0:
					size = 250;
					break;
				case 1:
					size = 640;
					break;
				case 2:
					size = 800;
					break;
				case 3:
					size = 1200;
					break;
			}

			// Applies only to the selected image; each PostImage2 keeps its own MaxLength.
			_currentImage.MaxLength = size;
		}

		/// <summary>
		/// 現在選択中の画像の表示率を切り替える
		/// </summary>
		private void comboBoxShowMode_SelectionChangeCommitted(object sender, EventArgs e)
		{
            if (_currentImage == null)
            {
                return;
            }

			// Maps the combo index to a display scale, for example index 3 to 0.75; an unexpected
			// index falls back to 1.
			double size = 1;

			switch (comboBoxShowMode.SelectedIndex)
			{
				case 0:
					size = 3;
					break;
				case 1:
					size = 2;
					break;
				case 2:
					size = 1;
					break;
				case 3:
					size = 0.75;
					break;
				case 4:
					size = 0.5;
					break;
				case 5:
					size = 0.25;
					break;
			}

			// Applies only to the selected image; setCurrentImage does not sync this combo when
			// the selection changes.
			_currentImage.ShowResizePer = size;
		}

		/// <summary>
		/// ツイートボタン押下
		/// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            bool result = false;
            // Declared outside the try so the finally block can delete every file written before a
            // failure.
            List<string> imageFilesPath=new List<string>();

            try
            {

                //投稿する内容を作る

                string name = string.Format("{0} by {1}",
                    System.DateTime.Now.ToString("yy-MM-dd HH:mm"),
                    "@" + SettingManager.Instance.ScreenName);


                // name is a yy-MM-dd HH:mm timestamp followed by "by @" and the screen name,
                // passed to GetImage together with the footer-bar flag. tmpCount numbers the
                // temporary files by list position.
                int tmpCount = 0;

                foreach(var uploadImage in _postImages)
                {
                    string format="png";
                    bool png =true;
                    // A path containing ".jpg" anywhere, in any case, is saved as JPEG; every
                    // other extension, including .jpeg, .gif and .bmp, is saved as PNG.
                    if(Regex.IsMatch(uploadImage.OriginalFilePath,@"\.jpg",RegexOptions.IgnoreCase))
                    {
                        format="jpg";
                        png=false;
                    }
                    else
                    {
                        format="png";
                        png=true;
                    }

                    // Produces names such as tmpFile0.png and tmpFile1.jpg, placed in the
                    // application's folder under ApplicationData.
                    string tmpFileName = string.Format("tmpFile{0}.{1}",tmpCount,format);

                    System.Drawing.Imaging.ImageFormat imageFormat = png ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg;

                    //テンポラリに保存
                    string savePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "PoitTweet", tmpFileName);



                    // When colors are fixed in the settings, the overload that takes the fixed
                    // foreground and background colors is used.
                    if(SettingManager.Instance.FooterBarColorFix)
                    {
                        uploadImage.GetImage(png,checkBoxAddFooterBar.Checked,name,SettingManager.Instance.FixColorFore,SettingManager.Instance.FixColorBack).Save(savePath, imageFormat);
                    }
                    else
                    {
                        uploadImage.GetImage(png,checkBoxAddFooterBar.Checked,name).Save(savePath, imageFormat);
                    }
                    
                        
                    tmpCount++;

                    // A path is recorded only after its Save completes, so the cleanup deletes
                    // only files that were actually written.
                    imageFilesPath.Add(savePath);
                }

                //投稿
                Token accessToken = new Token(SettingManager.Instance.AccessToken, SettingManager.Instance.AccessTokenSecret);

                string tweet = textBoxTweet.Text;

                // The tag is appended with a leading space after the user's text.
                if (checkBoxAddTag.Checked)
                {
                    tweet += " #poittweet";
                }

                // Zoning index 0 sends an empty string, 1 sends "false" and 2 sends "true".
                string zooning = "";

                if (comboBoxZooning.SelectedIndex == 1)
                {
                    zooning = "false";
                }
                else if (comboBoxZooning.SelectedIndex == 2)
                {
                    zooning = "true";
                }

                //投稿の返信結果を取得 
                string postResult = TwitterUtility.Send(tweet, imageFilesPath, accessToken, _InReplyTo, zooning);

                // The single status returned by Send is wrapped in brackets so it parses as a
                // one-element list, which status[0] then reads.
                StatusList status = StatusList.ParseStatusJson("[" + postResult + "]");

                //URLの生成
                string showUrl = ZendeZa.TwitterUtility.GetTweetURL(status[0]);

                //メッセージ
                MessageBox.Show(this, "投稿が完了しました", "確認", MessageBoxButtons.OK, MessageBoxIcon.Information);

                //ブラウザで見る
                if (SettingManager.Instance.ShowPostResult)
                {
                    ZendeZa.Utility.OpenUrlOnBrowser(this,showUrl, false, "");
                }

                //項目保存

                SettingManager.Instance.AddFooterBar = checkBoxAddFooterBar.Checked;
                // Saves the checkbox states so the next Load starts with them.
                SettingManager.Instance.AddTag = checkBoxAddTag.Checked;




                SettingManager.Instance.SaveSetting();


                // result becomes true only after every step has succeeded; any exception shows its
                // message and leaves the form open for another try.
                result = true;

                // Clears the reply target so a later send does not reuse it.
                _InReplyTo = "";

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor.Current = Cursors.Default;

                //テンポラリを削除（投稿に失敗したときも）
                foreach (var item in imageFilesPath)
                {
                    // Runs on both success and failure, so no rendered copy stays on disk.
                    File.Delete(item);
                }
            }
            if (result == true)
            {
                // Closing happens after the finally block, so the temporary files are already
                // gone, and FormClosed then disposes the images.
                UploadResult = ImageUploader.UploadResult.Uploaded;
                this.Close();
            }
        }
        /// <summary>
        /// 複数ファイルの投稿を開始する
        /// </summary>
        /// <param name="files"></param>
        public void AddFiles(List<string> files)
        {
            // A path already in the list ends the entire call, so any paths after it are not
            // added.
            foreach (string path in files)
            {
                //既に登録されているものなら登録済み
                foreach (var item in _postImages)
                {
                    if (item.OriginalFilePath == path)
                    {
                        return;
                    }
                }

                // Takes the first box with a null Tag. Because Tags are kept contiguous, this is
                // the slot at index Count; when all four are full, the path is ignored.
                for (int i = 0; i < 4; i++)
                {
                    if (_imageListPictureBox[i].Tag == null)
                    {
                        PostImage2 addWork = new PostImage2();

                        addWork.LoadImage(path, 800);
                        _postImages.Add(addWork);

                        _imageListPictureBox[i].Tag = _postImages.Count - 1;

                        setCurrentImage(_postImages.Count - 1);

                        if (_imageListPictureBox.Length > _postImages.Count)
                        {
                            _imageListPictureBox[_postImages.Count].Visible = true;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a single file using the same duplicate check and slot search as AddFiles.
        /// </summary>
        public void AddFile(string fileName)
        {
            //既に登録されているものなら登録済み
            foreach (var item in _postImages)
            {
                if (item.OriginalFilePath == fileName)
                {
                    return;
                }
            }

            for (int i = 0; i < 4; i++)
            {
                if (_imageListPictureBox[i].Tag == null)
                {
                    PostImage2 addWork = new PostImage2();

                    addWork.LoadImage(fileName, 800);
                    _postImages.Add(addWork);

                    _imageListPictureBox[i].Tag = _postImages.Count - 1;

                    setCurrentImage(_postImages.Count - 1);

                    if (_imageListPictureBox.Length > _postImages.Count)
                    {
                        _imageListPictureBox[_postImages.Count].Visible = true;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// 返信先を選択する
        /// </summary>
        private void buttonReplay_Click(object sender, EventArgs e)
        {
            // OK stores the chosen status id and prepends the user id plus a space to the text;
            // each OK prepends again. Cancel clears the reply target but leaves the text.
            TegakiDat.frmInReplyTo dlg = new TegakiDat.frmInReplyTo();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _InReplyTo = dlg.StatusID;
                textBoxTweet.Text = dlg.UserID + " " + textBoxTweet.Text;
            }
            else
            {
                _InReplyTo = "";
            }
        }

		//ドラック＆ドロップ
		private void form_DragDrop(object sender, DragEventArgs e)
		{
			// Unlike AddFile, no duplicate check is made here. Files beyond the free slots are
			// skipped, and DragEnter has already refused drops that would exceed four images.
			string[] f = (string[])e.Data.GetData(DataFormats.FileDrop, false);

			foreach (string file in f)
			{
				//追加部分
				for (int i = 0; i < 4; i++)
				{
					if (_imageListPictureBox[i].Tag == null)
					{
						PostImage2 addWork = new PostImage2();


						addWork.LoadImage(file, 800);
						_postImages.Add(addWork);

						_imageListPictureBox[i].Tag = _postImages.Count - 1;

						setCurrentImage(_postImages.Count - 1);
                        if (_imageListPictureBox.Length > _postImages.Count)
						{
							_imageListPictureBox[_postImages.Count].Visible = true;
						}

						break;
					}
				}
			}
		}

		//ファイルをドラッグアンドドロップで窓の上に持ってきたときの処理
		private void form_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				//ドロップされたファイルの一覧を取得
				string[] f = (string[])e.Data.GetData(DataFormats.FileDrop, false);

				//画像ファイルかどうかを判定（判定に失敗してもエラーは吐かないっぽいです）

				if (f.Length + _postImages.Count > 4)
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				else
				{
					e.Effect = DragDropEffects.Copy;


					// A single name that fails ImageFilePattern makes the whole drop refused.
					foreach (string item in f)
					{
						if (!Regex.IsMatch(item, ImageFilePattern))
						{
							e.Effect = DragDropEffects.None;
						}
						
					}
				}
				return;
			}
			else
			{
				// Anything other than a file drop is refused.
				e.Effect = DragDropEffects.None;
			}
		}

		private void frmPost2_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Disposes every remaining image whether the form closed after sending, after cancel
			// or by any other means.
			foreach (PostImage2 item in _postImages)
			{
				item.Dispose();
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Records the cancel result before closing so the caller can read it.
			UploadResult = ImageUploader.UploadResult.Cancel;
			this.Close();
		}

		private void buttonRotate_Click(object sender, EventArgs e)
		{
			// Rotates only the selected image.
			_currentImage.Rotate90();
		}

		private void checkBoxTriming_CheckedChanged(object sender, EventArgs e)
		{
			// Selecting a tool sets _tool (0 crop, 1 pen, 2 eraser) and unchecks the other two;
			// the unchecked event does nothing, so only the newly checked button changes _tool.
			if (checkBoxTriming.Checked)
			{
				_tool = 0;
				checkBoxPen.Checked = false;
				checkBoxEraser.Checked = false;
			}
		}

		private void checkBoxPen_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxPen.Checked)
			{
				_tool = 1;
				checkBoxTriming.Checked = false;
				checkBoxEraser.Checked = false;
			}
		}

		private void checkBoxEraser_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxEraser.Checked)
			{
				_tool = 2;
				checkBoxPen.Checked = false;
				checkBoxTriming.Checked = false;
			}
		}
	}
}
