/*
 * Loads generated images into PostImage2 and checks the sizes and pixels it returns after
 * resizing, adding a footer bar, cropping, drawing and rotating, plus one tool choice in frmPost2.
 * TestFiles.Image draws a red block at the given rectangle on white, which the crop test relies
 * on. Pixel colours therefore show which part of the source ended up where.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Xunit;

namespace ImageUploader.Tests
{
    public class PostImageTests
    {
        /// <summary>
        /// maxLength is the limit on the longer side, 800 unless a test passes another value.
        /// </summary>
        static PostImage2 Load(int width, int height, Rectangle red, int maxLength = 800)
        {
            var image = new PostImage2();
            image.LoadImage(TestFiles.Image(TestFiles.NewFolder(), "a.png", width, height, red), maxLength);
            return image;
        }

        [Fact]
        public void ResizesTheLongSideToTheLimitAndAddsTheFooterBar()
        {
            var image = Load(1600, 1200, new Rectangle(0, 0, 1, 1));

            // 1600 by 1200, scaled so that the long side is 800, gives 800 by 600.
            using (var plain = image.GetImage(false, false))
                Assert.Equal(new Size(800, 600), plain.Size);
            // With the footer bar, 15 rows are added below the 600 rows, giving 615; the bottom
            // row takes the last colour passed, black.
            using (var footer = image.GetImage(true, true, "12-01-01 by @me", Color.White, Color.Black))
            {
                Assert.Equal(new Size(800, 615), footer.Size);
                Assert.Equal(Color.Black.ToArgb(), footer.GetPixel(0, 614).ToArgb());
                Assert.Equal(254, footer.GetPixel(799, 599).A);
            }
            // A footer text with the second flag set also adds the 15 rows, even when the first
            // flag is off.
            using (var chosen = image.GetImage(false, true, "footer"))
                Assert.Equal(615, chosen.Height);

            image.MaxLength = 250;
            // Changing MaxLength rescales from the source: 1200 * 250 / 1600 = 187.5 is kept as
            // 187, and ShowImage follows the new size too.
            Assert.Equal(new Size(250, 187), image.GetImage(false, false).Size);
            Assert.Equal(new Size(250, 187), image.ShowImage.Size);
        }

        [Fact]
        public void CropsFromPreviewCoordinatesAndWithinAnEarlierCrop()
        {
            var image = Load(1600, 1200, new Rectangle(100, 40, 400, 200));

            // The preview is at half size, so (50, 20, 200, 100) is the red block.
            image.SetTrimngArea(new Rectangle(50, 20, 200, 100));
            Assert.True(image.isTriming);
            using (var cropped = image.GetImage(false, false))
            {
                // The crop is cut at source resolution: 400 by 200 fits within 800, so it is not
                // scaled, and both corners are red.
                Assert.Equal(new Size(400, 200), cropped.Size);
                Assert.Equal(Color.Red.ToArgb(), cropped.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), cropped.GetPixel(399, 199).ToArgb());
            }

            // The new rectangle is read in the coordinates of the cropped preview, now at full
            // scale. It starts at source x 490 and runs past the red block's right edge at 500, so
            // pixel 5 (x 495) is red and pixel 15 (x 505) is white.
            image.SetTrimngArea(new Rectangle(390, 0, 20, 20));
            using (var inner = image.GetImage(false, false))
            {
                Assert.Equal(new Size(20, 20), inner.Size);
                Assert.Equal(Color.Red.ToArgb(), inner.GetPixel(5, 5).ToArgb());
                Assert.Equal(Color.White.ToArgb(), inner.GetPixel(15, 5).ToArgb());
            }

            image.ClearTriming();
            Assert.False(image.isTriming);
        }

        [Fact]
        public void DrawsOnACroppedPreviewWhereTheStrokeShows()
        {
            var image = Load(1600, 1200, new Rectangle(100, 40, 400, 200));
            image.SetTrimngArea(new Rectangle(50, 20, 200, 100));

            // The line is drawn in the crop's preview coordinates, and the stroke lands at the
            // same place in the 400 by 200 output, while a point 20 rows lower stays red.
            image.DrawLine(10, 10, 20, 10, Color.Blue, 4);

            using (var cropped = image.GetImage(false, false))
            {
                Assert.Equal(Color.Blue.ToArgb(), cropped.GetPixel(15, 10).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), cropped.GetPixel(15, 30).ToArgb());
            }
        }

        [Fact]
        public void ChoosingTheEraserUnchecksTheCropTool()
        {
            TestFiles.UseTemporarySettingsFolder();
            using (var window = new frmPost2(TestFiles.Image(TestFiles.NewFolder(), "a.png", 400, 300, new Rectangle(0, 0, 10, 10)), 800))
            {
                window.Show();
                // Both tools are RadioButtons despite their names, and checking the eraser must
                // clear the crop tool and set _tool to 2.
                Ui.Field<RadioButton>(window, "checkBoxTriming").Checked = true;
                Ui.Field<RadioButton>(window, "checkBoxEraser").Checked = true;

                Assert.True(Ui.Field<RadioButton>(window, "checkBoxEraser").Checked);
                Assert.False(Ui.Field<RadioButton>(window, "checkBoxTriming").Checked);
                Assert.Equal(2, Ui.Field<int>(window, "_tool"));
            }
        }

        [Fact]
        public void RotationTurnsTheCropWithTheImage()
        {
            var image = Load(400, 300, new Rectangle(10, 20, 100, 50));
            image.SetTrimngArea(new Rectangle(10, 20, 100, 50));

            // A quarter turn makes the 100 by 50 crop, which is exactly the red block, 50 by 100
            // and still all red.
            image.Rotate90();

            using (var rotated = image.GetImage(false, false))
            {
                Assert.Equal(new Size(50, 100), rotated.Size);
                Assert.Equal(Color.Red.ToArgb(), rotated.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), rotated.GetPixel(49, 99).ToArgb());
            }
        }

        [Fact]
        public void AJpegRotatesAgainAfterItIsDrawn()
        {
            var image = new PostImage2();
            image.LoadImage(TestFiles.Image(TestFiles.NewFolder(), "photo.jpg", 300, 500, new Rectangle(0, 0, 300, 100), ImageFormat.Jpeg), 800);

            // Two quarter turns keep the 300 by 500 size but turn the image upside down, so the
            // red top band moves to the bottom; the loose green thresholds allow for JPEG
            // compression.
            image.Rotate90();
            image.Rotate90();

            using (var rotated = image.GetImage(false, false))
            {
                Assert.Equal(new Size(300, 500), rotated.Size);
                Assert.True(rotated.GetPixel(150, 450).G < 50 && rotated.GetPixel(150, 50).G > 200);
            }
        }
    }
}
