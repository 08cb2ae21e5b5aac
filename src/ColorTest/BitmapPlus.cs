/*
 * Copies a bitmap's pixels once into a byte array so GetPixel reads plain memory instead of
 * calling GDI+ for each pixel. BeginAccess locks and copies the pixels and EndAccess unlocks them;
 * GetPixel works only between the two.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ColorTest
{
	/// <summary>
	/// Bitmapの画素をまとめて読み出して高速に参照するクラス
	/// BeginAccessからEndAccessの間だけGetPixelが使える
	/// </summary>
	public class BitmapPlus
	{
		public Bitmap Source;

		private BitmapData _data;
		private byte[] _pixels;

		public BitmapPlus(Bitmap source)
		{
			Source = source;
		}

		/// <summary>
		/// 画素を32bppARGBで読み出す
		/// </summary>
		public void BeginAccess()
		{
			// Asking for Format32bppArgb makes every pixel 4 bytes whatever the source format is,
			// which the index arithmetic in GetPixel relies on.
			_data = Source.LockBits(new Rectangle(0, 0, Source.Width, Source.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			_pixels = new byte[_data.Stride * _data.Height];
			Marshal.Copy(_data.Scan0, _pixels, 0, _pixels.Length);
		}

		public void EndAccess()
		{
			Source.UnlockBits(_data);
			_data = null;
			_pixels = null;
		}

		public Color GetPixel(int x, int y)
		{
			// 1画素はB,G,R,Aの順に4バイト
			int i = y * _data.Stride + x * 4;
			// For example, with a stride of 40 the pixel (2,1) starts at i = 1*40 + 2*4 = 48, and
			// bytes 48 to 51 hold B, G, R and A. Outside BeginAccess/EndAccess _data is null and
			// this throws NullReferenceException.
			return Color.FromArgb(_pixels[i + 3], _pixels[i + 2], _pixels[i + 1], _pixels[i]);
		}
	}
}
