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

            ID3Tags tag = new ID3Tags(file) { NoTagVersion = version };
            tag.TitleName = "食い倒れ万歳！　Vol.0001";
            tag.IdString = "http://www.beltarix.jp/progdata/kdb/2014/kdb0001.mp3";
            tag.YearCode = "2014";
            tag.Podcast = true;
            tag.PictImage = new Bitmap(8, 8);
            tag.SetPicture = true;
            Assert.True(tag.WriteTag());

            ID3Tags read = new ID3Tags(file);
            Assert.Equal(version, read.TagVersion);
            Assert.Equal("食い倒れ万歳！　Vol.0001", read.TitleName);
            Assert.Equal("http://www.beltarix.jp/progdata/kdb/2014/kdb0001.mp3", read.IdString);
            Assert.Equal("2014", read.YearCode);
            Assert.True(read.Podcast);
            Assert.True(read.HasPicture);
            Assert.Equal(8, read.PictImage.Width);

            byte[] bytes = File.ReadAllBytes(file);
            Assert.Equal(audio, bytes.Skip(bytes.Length - audio.Length));
        }
    }
}
