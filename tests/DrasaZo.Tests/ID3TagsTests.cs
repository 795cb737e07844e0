/*
 * Writes an ID3 tag into a tagless file with random audio and reads it back; repeated writes must
 * not grow the file. A hand-built tag checks that accented text is read correctly.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using ID3;
using Xunit;

namespace DrasaZo.Tests
{
    public class ID3TagsTests
    {
        // v2.3, the version given to a file without a tag, is written and read by the download job's test.
        [Theory]
        [InlineData("v2.2")]
        [InlineData("v2.4")]
        public void TagWrittenIntoAFileReadsBackTheSame(string version)
        {
            string file = Path.Combine(Helpers.NewFolder(), "kdb_2014_kdb0001.mp3");
            byte[] audio = Helpers.Audio(3000);
            File.WriteAllBytes(file, audio);

            // The file has no tag yet, so the version set here is the one the written tag gets, as
            // the read-back check confirms.
            ID3Tags tag = new ID3Tags(file) { NoTagVersion = version };
            tag.TitleName = "食い倒れ万歳！　Vol.0001";
            tag.IdString = "http://www.beltarix.jp/progdata/kdb/2014/kdb0001.mp3";
            tag.YearCode = "2014";
            tag.Podcast = true;
            Bitmap red = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
            tag.PictImage = red;
            tag.PictType = "JPG";
            tag.SetPicture = true;
            Assert.True(tag.WriteTag());
            // Length after the first write; every later write must keep it.
            long length = new FileInfo(file).Length;

            // Written again, by this instance or by one that read the tag and its picture, the
            // tag replaces the one before.
            Assert.True(tag.WriteTag());
            ID3Tags again = new ID3Tags(file);
            Assert.True(again.WriteTag());
            Assert.True(again.WriteTag());
            Assert.Equal(length, new FileInfo(file).Length);

            ID3Tags read = new ID3Tags(file);
            Assert.Equal(version, read.TagVersion);
            Assert.Equal("食い倒れ万歳！　Vol.0001", read.TitleName);
            Assert.Equal("http://www.beltarix.jp/progdata/kdb/2014/kdb0001.mp3", read.IdString);
            Assert.Equal("2014", read.YearCode);
            Assert.True(read.Podcast);
            Assert.True(read.HasPicture);
            Color corner = ((Bitmap)read.PictImage).GetPixel(15, 15);
            // The corner pixel is checked loosely because the picture is stored as JPEG.
            Assert.True(corner.R > 200 && corner.G < 60, corner.ToString());

            byte[] bytes = File.ReadAllBytes(file);
            // The audio stays intact at the end of the file.
            Assert.Equal(audio, bytes.Skip(bytes.Length - audio.Length));
        }

        [Fact]
        public void TextFrameInLatin1KeepsItsAccentedLetters()
        {
            string file = Path.Combine(Helpers.NewFolder(), "kdb_2014_kdb0001.mp3");
            // A hand-built tag with one title frame, followed by ten zero bytes and then audio.
            byte[] tag = { 0x49, 0x44, 0x33, 3, 0, 0, 0, 0, 0, 25, 0x54, 0x49, 0x54, 0x32, 0, 0, 0, 5, 0, 0, 0, 0x43, 0x61, 0x66, 0xE9 };
            File.WriteAllBytes(file, tag.Concat(new byte[10]).Concat(Helpers.Audio(100)).ToArray());

            Assert.Equal("Café", new ID3Tags(file).TitleName);
        }
    }
}
