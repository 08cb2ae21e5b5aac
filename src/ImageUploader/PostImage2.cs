/*
 * Holds one picture for editing: the original bitmap, a transparent pen layer of the same size for
 * drawn lines, a crop rectangle in original pixels, and a preview bitmap. The preview is the crop
 * scaled by a resize factor that fits its longer side within MaxLength, times ShowResizePer;
 * preview coordinates are divided by that product and shifted by the crop origin before drawing.
 * UpdatePreview redraws the preview in place, while UpdatePreviewWithResize rebuilds it. LoadImage
 * must come first, as most members read the original bitmap. GetImage composes both layers at the
 * resize factor alone, with an optional footer bar.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using ColorTest;

namespace ImageUploader
{
    /// <summary>
    /// 画像のリサイズ・トリミング・ラインの記憶・透過PNG向けデータの作成を行うクラス。
    /// </summary>
    public class PostImage2 : IDisposable
    {
        /// <summary>
        /// Upper bound in pixels for the longer side of the exported crop; a crop already within it
        /// is not enlarged.
        /// </summary>
        private int _maxLength = 800;
        /// <summary>
        /// Extra factor applied to the preview and to pointer coordinates only; GetImage ignores
        /// it.
        /// </summary>
        private double _showResizePer = 1;

        public string OriginalFilePath;
        private Image originalImage;
        private Image penImage;
        /// <summary>
        /// Crop in original-image pixels; ClearTriming sets it to the whole image.
        /// </summary>
        private Rectangle trimingArea;
        /// <summary>
        /// RefreshImageのイベント制御用。
        /// </summary>
        public delegate void RefreshImageDelegate(EventArgs e, Object sender);

        /// <summary>
        /// 編集用画像のみが更新されたときに発生するイベント。詳細は<see cref="RefreshImageWithResize"/>参照。
        /// </summary>
        public event RefreshImageDelegate RefreshImage;
        /// <summary>
        /// 画像更新時に発生するイベント。編集用画像・プレビュー画像がが同じ場合はこちらのイベントしか発生しない。
        /// プレビュー側は ShowImageを取得する。
        /// </summary>
        public event RefreshImageDelegate RefreshImageWithResize;

        /// <summary>
        /// プレビュー用画像
        /// </summary>
        public Image ShowImage;


        /// <summary>
        /// リサイズを許可する最大の辺の長さ。
        /// 横が最大長を超えた場合は横が最大になるように、縦が超えていた場合は縦を最大になるように自動でリサイズされる。
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                // A new limit changes the preview size, so the bitmap is rebuilt and
                // RefreshImageWithResize fires; before an image is loaded there is none to rebuild.
                _maxLength = value;
                if (originalImage != null)
                    UpdatePreviewWithResize();
            }
        }

        public double ShowResizePer
        {
            get { return _showResizePer; }
            set
            {
                _showResizePer = value;
                if (originalImage != null)
                    UpdatePreviewWithResize();
            }
        }

        public bool isTriming
        {
            get
            {
                // Only the size is compared, so a crop of full size reads as no crop; with no
                // image loaded the originalImage access throws.
                if (trimingArea.Width != originalImage.Width || trimingArea.Height != originalImage.Height)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Draws into penImage with SourceCopy, so a transparent colour replaces pixels instead of
        /// blending with them, which is how EraseLine clears strokes.
        /// </summary>
        private Graphics _penGraphic;
        /// <summary>
        /// 編集用画像のイベント制御
        /// </summary>
        private void RiseRefreshImage()
        {
            // Handlers receive the EventArgs first and the sender second, the reverse of the usual
            // EventHandler order.
            if (this.RefreshImage != null)
                RefreshImage(new EventArgs(), this);
        }

        /// <summary>
        /// リサイズ・トリミング状態も変更されたときのイベント制御
        /// </summary>
        private void RiseRefreshImageWithResize()
        {
            if (this.RefreshImageWithResize != null)
                RefreshImageWithResize(new EventArgs(), this);
        }

        /// <summary>
        /// Graphics bound to ShowImage; UpdatePreview draws through it, and UpdatePreviewWithResize
        /// disposes and recreates both together.
        /// </summary>
        private Graphics showImageGraphic;
        /// <summary>
        /// 画像ファイルを読み込みプレビューが描写可能な状態にする。
        /// </summary>
        /// <param name="filePath">読み込み対象の画像ファイルのパスを指定する。</param>
        /// <param name="maxLength">
        /// リサイズを許可する最大の辺の長さ。
        /// 横が最大長を超えた場合は横が最大になるように、縦が超えていた場合は縦を最大になるように自動でリサイズされる。
        /// </param>
        public void LoadImage(string filePath, int maxLength)
        {
            // Set through the field rather than the property, so no preview is built before the
            // bitmap exists; ClearTriming below builds it.
            _maxLength = maxLength;
            OriginalFilePath = filePath;
            // An earlier image, its pen layer and preview are released before new ones replace them.
            Dispose();
            // libgdiplus ends the process when a bitmap read straight from a file is rotated after it was drawn; a copy rotates safely.
            using (Bitmap loaded = new Bitmap(filePath))
                originalImage = new Bitmap(loaded);

            // A new Bitmap starts fully transparent, so the pen layer shows nothing until lines
            // are drawn, and its size matches the original so both share crop coordinates.
            penImage = new Bitmap(originalImage.Width, originalImage.Height);
            _penGraphic = Graphics.FromImage(penImage);
            _penGraphic.CompositingMode = CompositingMode.SourceCopy;
            // Resets the crop to the whole picture and builds the first preview, raising
            // RefreshImageWithResize.
            ClearTriming();
        }

        /// <summary>
        /// 線を書き込む
        /// </summary>
        /// <param name="startPoint">始点</param>
        /// <param name="endPoint">終点</param>
        /// <param name="color">線の色</param>
        /// <param name="size">線のサイズ</param>
        public void DrawLine(Point startPoint, Point endPoint, Color color, int size)
        {
            Point orSp;
            Point orEp;

            // Preview points are divided by the show factor and truncated, then moved by the crop
            // origin. With a factor of 0.5 and no crop, (100, 40) maps to (200, 80).
            orSp = getOriginalPointFromShowSize(startPoint);
            orEp = getOriginalPointFromShowSize(endPoint);

            //丸く描く
            using (SolidBrush myBrush = new SolidBrush(color))
            {
                // A disc of diameter size centred on the end point rounds the joint; with size 6
                // and end point (200, 80) it fills the square at (197, 77).
                int RectX = orEp.X - (size / 2);
                int RectY = orEp.Y - (size / 2);
                _penGraphic.FillEllipse(myBrush, new Rectangle(RectX, RectY, size, size));
            }

            //線引く
            using (Pen pen = new Pen(color, size))
            {
                // Pen width is in original pixels, so on a preview scaled by 0.5 a width of 6
                // looks 3 pixels wide.
                _penGraphic.DrawLine(pen, orSp, orEp);
            }

            // The preview keeps its size, so the in-place redraw is enough and only RefreshImage
            // fires.
            UpdatePreview();
        }

        /// <summary>
        /// 線を書き込む
        /// </summary>
        /// <param name="x">始点</param>
        /// <param name="y">終点</param>
        /// <param name="x2">始点</param>
        /// <param name="y2">終点</param>
        /// <param name="color">線の色</param>
        /// <param name="size">線のサイズ</param>
        public void DrawLine(int x, int y, int x2, int y2, Color color, int size)
        {
            this.DrawLine(new Point(x, y), new Point(x2, y2), color, size);
        }

        /// <summary>
        /// 指定軌跡上を消す
        /// </summary>
        /// <param name="startPoint">始点</param>
        /// <param name="endPoint">終点</param>
        /// <param name="size"></param>
        public void EraseLine(Point startPoint, Point endPoint, int size)
        {
            // Relies on the SourceCopy mode of the pen graphics: transparent pixels overwrite the
            // stroke so the original shows through again.
            DrawLine(startPoint, endPoint, Color.Transparent, size);
        }

        /// <summary>
        /// 指定軌跡上を消す
        /// </summary>
        /// <param name="startPoint">始点</param>
        /// <param name="endPoint">終点</param>
        /// <param name="size"></param>
        public void EraseLine(int x, int y, int x2, int y2, int size)
        {
            EraseLine(new Point(x, y), new Point(x2, y2), size);
        }

        /// <summary>
        /// 画面を完全に消去する
        /// </summary>
        public void ClearLine()
        {
        }

        /// <summary>
        /// トリミング領域を設定する
        /// </summary>
        /// <param name="newTrimingAreaOriginal">表示作業域上でのトリミング領域を指定（現在トリミング済みでも正常に動作する）</param>
        /// <param name="newSet">現在の状態を無視してトリミング領域を設定する場合Trueを指定。</param>
        public void SetTrimngArea(Rectangle newTrimingAreaOriginal, bool newSet = false)
        {
            // The rectangle is in pixels of the current preview, so it is divided by the current
            // show factor before the crop changes.
            double pers = getShowPer();
            Rectangle trimingAreaOriginal = new Rectangle(
                (int)(newTrimingAreaOriginal.X / pers),
                (int)(newTrimingAreaOriginal.Y / pers),
                (int)(newTrimingAreaOriginal.Width / pers),
                (int)(newTrimingAreaOriginal.Height / pers));

            // Example: with the crop at (100, 50), a factor of 0.5 and a new rectangle (20, 10,
            // 200, 100), the scaled rectangle is (40, 20, 400, 200) and the crop becomes (140, 70,
            // 400, 200). With newSet the offset is not added and the scaled rectangle is used as
            // it is.
            if (!newSet && (this.trimingArea.Width != originalImage.Width || this.trimingArea.Height != originalImage.Height))//現在セット済みの場合はそこからトリミングを行います
            {
                int newX = this.trimingArea.X + trimingAreaOriginal.X;
                int newY = this.trimingArea.Y + trimingAreaOriginal.Y;
                this.trimingArea = new Rectangle(newX, newY, trimingAreaOriginal.Width, trimingAreaOriginal.Height);
            }
            else//セットしていない場合は普通にトリミング設定します
            {
                this.trimingArea = trimingAreaOriginal;
            }
            // The resize factor is recomputed from the new crop size, so the preview usually
            // changes size.
            UpdatePreviewWithResize();
        }

        /// <summary>
        /// トリミング範囲をクリアします。
        /// </summary>
        public void ClearTriming()
        {
            trimingArea = new Rectangle(0, 0, originalImage.Width, originalImage.Height);
            UpdatePreviewWithResize();
        }

        /// <summary>
        /// 編集対象画像・残骸・トリミングデータ全てを含んだ状態の画像をBitmapで取得します。
        /// </summary>
        /// <param name="TransParentPng">透過PNG向けに変更を行う場合はTrueを指定。最後の1ピクセルの色がわずかに変更されます。</param>
        /// <returns></returns>
        public Bitmap GetImage(bool TransParentPng, bool addFooter, string footerString, Color textColor, Color footerBarColor)
        {
            // Output uses the resize factor only: a 1600 by 1200 crop with MaxLength 800 gives 0.5
            // and an 800 by 600 picture, 800 by 615 with the footer.
            double per = getResizePer();

            Bitmap img;
            int Width = trimingArea.Width;
            int Height = trimingArea.Height;
            Width = (int)(Width * per);
            Height = (int)(Height * per);

            int footerBarAreaHeight = 0;
            if (addFooter) footerBarAreaHeight = 15;

            // 32-bit ARGB keeps the transparency of the pen layer and lets the alpha of the last
            // pixel be changed below.
            img = new Bitmap(Width, Height + footerBarAreaHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            if (addFooter)
            {
                using (Graphics neoGraphic = Graphics.FromImage(img))
                {
                    neoGraphic.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // The original is drawn first and the pen layer over it, both cut to the crop
                    // and scaled into the picture area above the footer.
                    neoGraphic.DrawImage(originalImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);
                    neoGraphic.DrawImage(penImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);

                    using (SolidBrush backBrush = new SolidBrush(footerBarColor))
                    using (SolidBrush textBrush = new SolidBrush(textColor))
                    {
                        neoGraphic.FillRectangle(backBrush, new Rectangle(0, img.Height - footerBarAreaHeight, img.Width, footerBarAreaHeight));

                        using (Font versionFont = new Font(FontFamily.GenericMonospace, 8))
                        {
                            Assembly myassembly = Assembly.GetExecutingAssembly();
                            // ToString(3) keeps the major, minor and build numbers of the
                            // executing assembly's version.
                            string version = "from Poittweet ver." + myassembly.GetName().Version.ToString(3);

                            SizeF textSize = neoGraphic.MeasureString(version, versionFont);
                            // The version text is right-aligned 3 pixels from the edge;
                            // versionAreaWidth is where it starts and how much room footerString
                            // has.
                            float versionAreaWidth = img.Width - textSize.Width - 3;

                            textSize = neoGraphic.MeasureString(footerString, versionFont);

                            // When footerString plus its 3-pixel left margin does not fit before
                            // the version, it is clipped to a rectangle ending the ellipsis width
                            // plus 5 pixels before the version, and the ellipsis is drawn in that
                            // gap.
                            if ((textSize.Width + 3) > versionAreaWidth)
                            {
                                SizeF ellipsisSize;
                                ellipsisSize = neoGraphic.MeasureString("...", versionFont);
                                neoGraphic.DrawString(footerString, versionFont, textBrush, new Rectangle(3, img.Height - footerBarAreaHeight, (int)(versionAreaWidth - ellipsisSize.Width - 5), footerBarAreaHeight));
                                neoGraphic.DrawString("...", versionFont, textBrush, (versionAreaWidth - ellipsisSize.Width - 5), img.Height - footerBarAreaHeight);
                                neoGraphic.DrawString(version, versionFont, textBrush, versionAreaWidth, img.Height - footerBarAreaHeight);
                            }
                            else
                            {
                                neoGraphic.DrawString(footerString, versionFont, textBrush, new PointF(3, img.Height - footerBarAreaHeight));
                                neoGraphic.DrawString(version, versionFont, textBrush, new PointF(versionAreaWidth, img.Height - footerBarAreaHeight));
                            }
                        }
                    }
                }
            }
            else
            {
                using (Graphics neoGraphic = Graphics.FromImage(img))
                {
                    neoGraphic.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    neoGraphic.DrawImage(originalImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);
                    neoGraphic.DrawImage(penImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);
                }

            }

            if (TransParentPng)
            {
                // 透過PNG向けに最後の1ピクセルの色を変更する
                // 余計なキャンパスマットが損失しないように
                var col = img.GetPixel(Width - 1, Height - 1);
                var newCol = Color.FromArgb(254, col);
                img.SetPixel(Width - 1, Height - 1, newCol);
            }
            return img;
        }

        /// <summary>
        /// 編集対象画像・残骸・トリミングデータ全てを含んだ状態の画像をBitmapで取得します。
        /// </summary>
        /// <param name="TransParentPng">透過PNG向けに変更を行う場合はTrueを指定。最後の1ピクセルの色がわずかに変更されます。</param>
        /// <param name="addFooter">フッターを作る場合はTrueを指定。15px増えます。</param>
        /// <param name="footerString">追加されるフッターに表示する文字</param>
        /// <returns></returns>
        public Bitmap GetImage(bool TransParentPng, bool addFooter, string footerString = "")
        {
            double per = getResizePer();

            int Width = trimingArea.Width;
            int Height = trimingArea.Height;
            Width = (int)(Width * per);
            Height = (int)(Height * per);

            // The sample is half the output size and drawn from the whole original, not the crop,
            // and without the pen layer.
            Bitmap halfImage = new Bitmap(Width / 2, Height / 2, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics halfImageGraphics = Graphics.FromImage(halfImage))
            {
                halfImageGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                halfImageGraphics.DrawImage(originalImage, new Rectangle(0, 0, Width / 2, Height / 2), new Rectangle(0, 0, originalImage.Width, originalImage.Height), GraphicsUnit.Pixel);
            }

            ColorTest.PointColorAnalysis analysis = new ColorTest.PointColorAnalysis();
            // The analysis's BackColor fills the footer bar and its ForeColor draws the footer
            // text.
            analysis.Analys(halfImage);

            Color back = analysis.BackColor;
            Color foreColorCol = analysis.ForeColor;
            halfImage.Dispose();
            return GetImage(TransParentPng, addFooter, footerString, foreColorCol, back);
        }

        /// <summary>
        /// Draws over the existing preview without resizing it, so it must follow an
        /// UpdatePreviewWithResize made with the current crop and factors.
        /// </summary>
        public void UpdatePreview()
        {
            double per = getShowPer();

            int Width = trimingArea.Width;
            int Height = trimingArea.Height;
            Width = (int)(Width * per);
            Height = (int)(Height * per);

            // Drawing the original first covers earlier pen pixels, so erased strokes vanish from
            // the preview too.
            showImageGraphic.DrawImage(originalImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);
            showImageGraphic.DrawImage(penImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);
            RiseRefreshImage();
        }

        public void UpdatePreviewWithResize()
        {

            // The previous preview and its Graphics are released before new ones replace them;
            // handlers holding the old ShowImage need to take the new one when
            // RefreshImageWithResize fires.
            if (ShowImage != null)
            {
                showImageGraphic.Dispose();
                ShowImage.Dispose();
            }

            double per = getShowPer();

            int Width = trimingArea.Width;
            int Height = trimingArea.Height;
            Width = (int)(Width * per);
            Height = (int)(Height * per);

            // Example: a 1600 by 1200 crop, MaxLength 800 and ShowResizePer 0.5 give a factor of
            // 0.25 and a 400 by 300 preview.
            ShowImage = new Bitmap(Width, Height);
            showImageGraphic = Graphics.FromImage(ShowImage);

            showImageGraphic.DrawImage(originalImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);
            showImageGraphic.DrawImage(penImage, new Rectangle(0, 0, Width, Height), trimingArea, GraphicsUnit.Pixel);
            RiseRefreshImageWithResize();
        }

        /// <summary>
        /// プレビュー作業域画面上での座標から元画像（ペン画像）上の座標を取得する
        /// </summary>
        /// <param name="showPoint"></param>
        /// <returns></returns>
        private Point getOriginalPointFromShowSize(Point showPoint)
        {
            // The preview shows the crop only, so its origin is added to reach the pen layer,
            // which has the size of the whole original.
            double per = getShowPer();
            return new Point((int)(showPoint.X / per) + trimingArea.X, (int)(showPoint.Y / per) + trimingArea.Y);
        }

        /// <summary>
        /// 画面描写の中で使われている倍率を取得する
        /// </summary>
        /// <returns></returns>
        private double getShowPer()
        {
            // Preview pixels per original pixel: the resize factor times ShowResizePer.
            return getResizePer() * _showResizePer;
        }

        /// <summary>
        /// リサイズ倍率を取得する
        /// </summary>
        /// <returns></returns>
        private double getResizePer()
        {
            double per = 1;

            int Width = trimingArea.Width;
            int Height = trimingArea.Height;
            // The longer side of the crop decides, and a tie takes the height branch, so a 1000 by
            // 1000 crop with MaxLength 800 gives 0.8. The factor never exceeds 1.
            if (Width > Height)
            {
                if (Width > MaxLength)
                {
                    per = MaxLength / (double)Width;
                }
            }
            else
            {
                if (Height > MaxLength)
                {
                    per = MaxLength / (double)Height;
                }
            }

            return per;
        }

        public void Rotate90()
        {
            // Rotate90FlipNone turns clockwise, so the crop's new left edge comes from its old
            // bottom edge and its new top from its old left edge. Example: in a 400 by 300 image,
            // crop (10, 20, 100, 50) becomes (230, 10, 50, 100).
            int originalH = this.originalImage.Height;

            int newX = originalH - this.trimingArea.Y - this.trimingArea.Height;
            int newY = this.trimingArea.X;

            // Both layers rotate together so strokes stay aligned with the picture.
            this.originalImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.penImage.RotateFlip(RotateFlipType.Rotate90FlipNone);

            this.trimingArea = new Rectangle(newX, newY, trimingArea.Height, trimingArea.Width);
            UpdatePreviewWithResize();

        }




        #region IDisposable メンバー

        /// <summary>
        /// Releases all five GDI+ objects; the instance works again only after LoadImage, which
        /// creates each of them anew.
        /// </summary>
        public void Dispose()
        {

            if (originalImage != null)
                originalImage.Dispose();
            if (_penGraphic != null)
                _penGraphic.Dispose();
            if (penImage != null)
                penImage.Dispose();
            if (showImageGraphic != null)
                showImageGraphic.Dispose();
            if (ShowImage != null)
                ShowImage.Dispose();
        }
        #endregion
    }
}
