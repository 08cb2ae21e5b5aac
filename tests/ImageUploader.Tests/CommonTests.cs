using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ColorTest;
using Common;
using twitter_text;
using Xunit;

namespace ImageUploader.Tests
{
    public class CommonTests
    {
        [Fact]
        public void JsonParsesAndSerializesNestedValues()
        {
            var list = Json.ParseTwitterJson("{\"a\":\"x\\/y\",\"n\":12,\"o\":{\"b\":true},\"l\":[1,2]}");

            Assert.Equal("x/y", list["a"].Value);
            Assert.Equal(JsonItemType.String, list["a"].Type);
            Assert.Equal("12", list["n"].Value);
            Assert.Equal(JsonItemType.Numeric, list["n"].Type);
            Assert.Equal(JsonItemType.Object, list["o"].Type);
            Assert.Equal("true", ((JsonList)list["o"].Value)["b"].Value);
            Assert.Equal(2, ((JsonList)list["l"].Value).Count);
            Assert.Equal("{\"a\":\"x\\/y\",\"n\":12,\"o\":{\"b\":true},\"l\":[1,2]}", Json.Serialize(list));
            foreach (var json in new[] { "{\"n\":42,\"tags\":[\"a\",\"b\"],\"obj\":{\"k\":\"v\",\"m\":1}}", "[\"x\",\"y\"]" })
                Assert.Equal(json, Json.Serialize(Json.ParseTwitterJson(json)));
            Assert.Empty(Json.ParseTwitterJson("[]"));
        }

        [Fact]
        public void JsonReadsSpacedMixedAndEscapedValuesAndWritesEscapesBack()
        {
            var spaced = Json.ParseTwitterJson("{ \"a\" : \"x\" ,\n \"n\" : 1 , \"o\" : { \"k\" : [ ] } , \"e\" : { } }");
            Assert.Equal("x", spaced["a"].Value);
            Assert.Equal("1", spaced["n"].Value);
            Assert.Empty((JsonList)((JsonList)spaced["o"].Value)["k"].Value);
            Assert.Empty((JsonList)spaced["e"].Value);
            Assert.Empty(Json.ParseTwitterJson("[ ]"));

            Assert.Equal("[{\"a\":1},2,\"s\",3]", Json.Serialize(Json.ParseTwitterJson("[{\"a\":1},2,\"s\",3]")));

            var escaped = Json.ParseTwitterJson("[\"1\\n2\\t\\u3042\",\"C:\\\\Users\\\\a\"]");
            Assert.Equal("1\n2\t\u3042", escaped[0].Value);
            Assert.Equal("C:\\Users\\a", escaped[1].Value);
            var written = Json.Serialize(escaped);
            Assert.DoesNotContain("\n", written);
            Assert.Equal(new[] { "1\n2\t\u3042", "C:\\Users\\a" }, Json.ParseTwitterJson(written).Select(i => (string)i.Value));
        }

        [Fact]
        public void ExtractorFindsMentionsAndUrls()
        {
            var text = "@alice hi @bob_2, mail@example.com @toolongname_toolongname see http://example.com/a?b=1. and (https://t.co/x)";

            Assert.Equal(new List<string> { "alice", "bob_2" }, extractor.extractMentionedScreennames(text));
            Assert.Equal(new List<string> { "http://example.com/a?b=1", "https://t.co/x" }, extractor.extractURLs(text));
            Assert.Null(extractor.extractURLs(null));
        }

        static Bitmap TwoColours(Color main, Color other)
        {
            var bitmap = new Bitmap(40, 40);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(main);
                g.FillRectangle(new SolidBrush(other), 0, 0, 10, 10);
            }
            return bitmap;
        }

        [Fact]
        public void ColorAnalysisTakesTheCommonColourAsBackAndTheFarthestAsFore()
        {
            var analysis = new PointColorAnalysis();
            var image = TwoColours(Color.Blue, Color.White);
            // Black is nearer the blue back than white is, though farther from white.
            using (var g = Graphics.FromImage(image))
                g.FillRectangle(Brushes.Black, 30, 30, 5, 5);
            analysis.Analys(image);

            Assert.Equal(Color.FromArgb(0, 0, 171).ToArgb(), analysis.BackColor.ToArgb());
            Assert.Equal(Color.FromArgb(171, 171, 171).ToArgb(), analysis.ForeColor.ToArgb());
            Assert.Equal(Color.FromArgb(0, 0, 171).ToArgb(), analysis.GetImageColor().ToArgb());
        }

        [Fact]
        public void ColorAnalysisPrefersASaturatedBackOverGrey()
        {
            var analysis = new PointColorAnalysis();
            analysis.Analys(TwoColours(Color.White, Color.Red));

            Assert.Equal(Color.FromArgb(171, 0, 0).ToArgb(), analysis.BackColor.ToArgb());
        }
    }
}
