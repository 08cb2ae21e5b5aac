using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ImageUploader.Tests
{
    /// <summary>
    /// A temporary folder for each test, and the settings folder kept away from the user's own.
    /// </summary>
    static class TestFiles
    {
        static readonly string configFolder = NewFolder();

        /// <summary>
        /// Points the application-data folder (Mono takes it from XDG_CONFIG_HOME) at a new
        /// temporary folder; answers the program's settings folder in it.
        /// </summary>
        public static string UseTemporarySettingsFolder()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PoitTweet");
        }

        public static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "poittweet-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A white image with a red block, saved as PNG unless another format is given.
        /// </summary>
        public static string Image(string folder, string name, int width, int height, Rectangle red, ImageFormat format = null)
        {
            var path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, red);
                bitmap.Save(path, format ?? ImageFormat.Png);
            }
            return path;
        }
    }
}
