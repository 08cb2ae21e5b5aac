/*
 * Reduces a bitmap's pixels to counts of coarsened colours and uses the most frequent ones to
 * choose a background colour and a contrasting foreground colour. ColorAnalysis rebuilds the
 * shared fields ColorMap, ColorCount and TopMostColors on every call, replacing the previous
 * results. Analys calls it twice: first for the top 10 colours, which set ColorList and BackColor,
 * then for up to 256 colours, from which ForeColor is picked, so BackColor must be settled before
 * the second pass. GetImageColor reads only ColorList, so Analys has to run before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace ColorTest
{
	/// <summary>
	/// 色解析クラス
	/// </summary>
	public class PointColorAnalysis
	{
		/// <summary>
		/// Keyed by the ARGB int of a pixel colour after optional coarsening, mapping to that
		/// colour; rebuilt by every ColorAnalysis call.
		/// </summary>
		public Dictionary<int, Color> ColorMap;
		/// <summary>
		/// Pixel count per key of ColorMap; the ranking of TopMostColors is made from these counts.
		/// </summary>
		public Dictionary<int, int> ColorCount;
		/// <summary>
		/// Most frequent colours, most frequent first, with at most as many entries as the count
		/// passed to ColorAnalysis.
		/// </summary>
		public List<Color> TopMostColors;
		public Color BackColor;
		public Color ForeColor;
		/// <summary>
		/// 画像に採用された色を記録する
		/// </summary>
		public List<Color> ColorList;

		/// <summary>
		/// 画像解析を行う
		/// </summary>
		/// <param name="target"></param>
		public void Analys(Bitmap target)
		{
			//画像に採用された色を去り行う変数。
			ColorList = new List<Color>();
			//ざっくりの場合
			ColorAnalysis(target, 10, true);
			// ColorList keeps only the 10 colours of this coarse pass; the later 256-colour pass
			// replaces TopMostColors but leaves this list as it is.
			ColorList.AddRange(this.TopMostColors);
			// Needs at least one pixel, because a zero-size bitmap leaves TopMostColors empty and
			// this index throws.
			BackColor = this.TopMostColors[0];
			// A greyish top colour is replaced by a more saturated one. Each candidate must beat
			// the current BackColor, so saturation only rises, and the scan stops once it passes
			// 0.3. For example, saturations 0.1, 0.2 and 0.5 give 0.2 and then 0.5, where the scan
			// stops.
			if (BackColor.GetSaturation() < 0.3)
			{
				foreach (Color col in this.TopMostColors)
				{
					//一番多く採用された色より彩度が高い色を背景色に充てる。
					if (BackColor.GetSaturation() < col.GetSaturation())
					{
						BackColor = col;
						if (BackColor.GetSaturation() > 0.3)
						{
							break;
						}
					}
				}
			}

			//細かい場合
			ColorAnalysis(target, 256, true);
			// The second pass still coarsens colours but ranks up to 256 of them, and BackColor
			// itself can be among them at distance 0.
			Color tempColor = BackColor;
			double colorDistance = 0;
			double sabunR = 0;
			double sabunG = 0;
			double sabunB = 0;
			double kyori;
			// Picks the colour farthest from BackColor by Euclidean RGB distance. The strict
			// comparison lets the earliest of equal maxima win, and if every distance is 0,
			// tempColor stays BackColor.
			foreach (Color col in this.TopMostColors)
			{
				sabunR = col.R - BackColor.R;
				sabunG = col.G - BackColor.G;
				sabunB = col.B - BackColor.B;
				kyori = Math.Sqrt(sabunR * sabunR + sabunG * sabunG + sabunB * sabunB);
				if (kyori > colorDistance)
				{
					tempColor = col;
					colorDistance = kyori;
				}

			}
			this.ForeColor = tempColor;
			// The distance is recomputed for the chosen colour. Below 10, out of about 441 from
			// black to white, it counts as no contrast, and black or white is used depending on
			// BackColor's brightness.
			sabunR = ForeColor.R - BackColor.R;
			sabunG = ForeColor.G - BackColor.G;
			sabunB = ForeColor.B - BackColor.B;
			kyori = Math.Sqrt(sabunR * sabunR + sabunG * sabunG + sabunB * sabunB);
			if (kyori < 10)
			{
				if (BackColor.GetBrightness() > 0.4)
				{
					ForeColor = Color.Black;
				}
				else
				{
					ForeColor = Color.White;
				}
			}

			//背景と文字色のコントラストが似ている場合は、
			//背景が白に近ければ文字色は黒に、
			//背景が黒に近ければ文字色は白に近くする。
			if (Math.Abs(BackColor.GetBrightness() - ForeColor.GetBrightness()) < 0.2)
			{
				if (BackColor.GetBrightness() > 0.4)
				{
					ForeColor = Color.Black;
				}
				else
				{
					ForeColor = Color.White;
				}
			}
		}

		/// <summary>
		/// 採用された色の中から、明るさと彩度と色相の偏りが最も強い色を取得する
		/// </summary>
		/// <returns>選ばれた色</returns>
		public Color GetImageColor()
		{
			// Hue 0, meaning red or achromatic, is left out of both the sum and the divisor; with
			// no other colour the average is NaN.
			var avg = 0f;
			int hueCount = 0;
			foreach (Color col in this.ColorList)
			{
				if (col.GetHue() != 0)
				{
					avg += col.GetHue();
					hueCount++;
				}
			}
			avg = avg / hueCount;
			Console.WriteLine("平均HUE:{0:0.00}", avg);

			Color TopColor = Color.Black;
			// Black has brightness and saturation 0, so TopPower starts at 0. A colour is chosen
			// only with a strictly positive score; otherwise Black is returned.
			double TopPower = TopColor.GetBrightness() * 1.5 + TopColor.GetSaturation();
			foreach (Color col in this.ColorList)
			{
				Console.WriteLine("{0}, HUE:{1:0.00}", col, col.GetHue());
				// 平均の色相から離れているほどブーストする
				double hueBoost = Math.Abs(col.GetHue() - avg) / 200;
				// When avg is NaN, every hue in ColorList is 0, so this reset also keeps NaN out
				// of every score.
				if (col.GetHue() == 0)
				{
					hueBoost = 0;
				}
				// Score example: brightness 0.5, saturation 0.4 and hue 240 against an average of
				// 120 give 0.75 + 0.4 + 0.6 = 1.75.
				var power = col.GetBrightness() * 1.5 + col.GetSaturation() + hueBoost;
				if (TopPower < power)
				{
					TopColor = col;
					TopPower = power;
				}
				Console.Write("{0:0}, ", power);
			}
			return TopColor;
		}

		/// <summary>
		/// 色解析を行い、インスタンス変数に解析結果を格納する
		/// </summary>
		/// <param name="bitmap"></param>
		/// <param name="mostColorCount"></param>
		/// <param name="toLowPalet"></param>
		public void ColorAnalysis(Bitmap bitmap, int mostColorCount, Boolean toLowPalet)
		{
			// BitmapPlus is opened for the pixel loop and closed after the ranking; the three
			// result fields are replaced, not appended to.
			BitmapPlus bmap = new BitmapPlus(bitmap);
			bmap.BeginAccess();
			this.ColorMap = new Dictionary<int, Color>();
			this.ColorCount = new Dictionary<int, int>();
			this.TopMostColors = new List<Color>();
			for (int i = 0; i <= bmap.Source.Width - 1; i++)
			{
				for (int j = 0; j <= bmap.Source.Height - 1; j++)
				{
					var col = bmap.GetPixel(i, j);
					if (toLowPalet)
					{
						//色を間引く（たくさんある似た色をグループ化する）
						int r = col.R & 171;
						// Each channel is ANDed with the same mask, which clears some bits so that
						// nearby values merge: 255 and 251 both give 171. The rebuilt colour is
						// opaque, so the source alpha is dropped.
						int g = col.G & 171;
						int b = col.B & 171;
						col = Color.FromArgb(r, g, b);
					}
					//色をargbで格納する前側を取捨する。
					int key = col.ToArgb();

					//初期色リストに存在しないキーの場合は、
					//keyをキーにcolをそのまま相として色リストにADDする。
					//存在していればそのキーの出現回数を加算する
					if (!this.ColorMap.ContainsKey(key))
					{
						this.ColorMap.Add(key, col);
						this.ColorCount.Add(key, 1);
					}
					else
					{
						this.ColorCount[key] = this.ColorCount[key] + 1;
					}
				}
			}
			//出現回数の多い順に並べる。
			var OrderedList = from c in this.ColorCount
							  orderby c.Value descending
							  select c;

			var retList = OrderedList.ToDictionary(x => x.Key, x => x.Value);

			// Take reads the first mostColorCount entries of retList; with fewer distinct colours,
			// TopMostColors is simply shorter.
			foreach (var color in retList.Take(mostColorCount))
			{
				// The key is the full ARGB int, so FromArgb rebuilds the colour including alpha.
				var col = Color.FromArgb(color.Key);
				this.TopMostColors.Add(col);
			}
			bmap.EndAccess();
		}
	}
}
