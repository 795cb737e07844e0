/*
 * Drives the main form end to end against a local site that serves episode files placed in a
 * temporary folder, then checks what lands in the download folder. Each test picks the programme
 * at combo index 4, searches, and clicks download. The shared dialog closer shuts any dialog that
 * opens, and the returned caption tells which way the run ended. The tests cover how fetched files
 * are named and tagged, a file missing on the server, ticks and searches made during a run, a
 * download on an emptied list, and stopping a run.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ID3;
using Xunit;

namespace DrasaZo.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// Caption expected on the dialog that ends a run, whether it finishes or is stopped.
        /// </summary>
        static readonly string Title = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

        [Fact]
        public void CheckedEpisodesAreTaggedAndFiledInTheDownloadFolder()
        {
            string dwldFolder = Helpers.NewFolder();
            // The artwork folder sits beside the executable. A picture named after the programme
            // code is put there so the downloaded file gets one, and the folder is removed once
            // the form has closed.
            string artWork = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ArtWork");
            Directory.CreateDirectory(artWork);
            new Bitmap(4, 4).Save(Path.Combine(artWork, "kdb.jpg"), ImageFormat.Jpeg);
            byte[] audio = Helpers.Audio(3000);

            using (Site site = new Site())
            {
                // The site's copy is dated noon on 5 March 2014; the tag checked below expects
                // that day at midnight UTC.
                File.SetLastWriteTimeUtc(site.Add("2014", "kdb0123.mp3", audio), new DateTime(2014, 3, 5, 12, 0, 0));
                string tagged = site.Add("2014", "kdb0124.mp3", Helpers.Audio(2000));
                // The second episode already carries an artist, which must survive the download.
                ID3Tags artist = new ID3Tags(tagged) { ArtistName = "Someone" };
                artist.WriteTag();

                using (MainForm form = Helpers.ShowForm(dwldFolder))
                {
                    form.Get<ComboBox>("comboBox").SelectedIndex = 4;
                    form.Get<Button>("srchButton").PerformClick();
                    // A finished run shows a dialog captioned with the program name and unticks
                    // every row it fetched.
                    Assert.Equal(Title, Helpers.CloseNextDialog(form.Get<Button>("dwldButton").PerformClick));
                    Assert.Empty(form.Get<CheckedListBox>("checkedListBox").CheckedItems);
                }
            }
            Directory.Delete(artWork, true);

            // Each file is named after the programme title plus the four-digit number taken from
            // the episode's file name.
            Assert.Equal(new[] { "食い倒れ万歳！　Vol.0123.mp3", "食い倒れ万歳！　Vol.0124.mp3" },
                Directory.GetFiles(dwldFolder).Select(Path.GetFileName).OrderBy(f => f));
            string file = Path.Combine(dwldFolder, "食い倒れ万歳！　Vol.0123.mp3");
            ID3Tags tag = new ID3Tags(file);
            Assert.Equal("食い倒れ万歳！　Vol.0123", tag.TitleName);
            Assert.Equal("DalnoMex Scramble", tag.ArtistName);
            Assert.Equal("食い倒れ万歳！", tag.AlbumName);
            Assert.Equal("くいだおればんざい！　Vol.0123", tag.TitleSort);
            Assert.Equal("くいだおればんざい！", tag.AlbumSort);
            Assert.Equal("Podcast", tag.GenreName);
            Assert.Equal("2014-03-05T00:00:00Z", tag.DateTime);
            Assert.Equal("2014", tag.YearCode);
            Assert.True(tag.Podcast);
            // The tag records the episode's own address and the feed's address.
            Assert.Equal("http://www.beltarix.jp/progdata/kdb/2014/kdb0123.mp3", tag.IdString);
            Assert.Equal("http://beltarix.jp/rss/kdb.xml", tag.UrlString);
            Assert.True(tag.HasPicture);
            byte[] bytes = File.ReadAllBytes(file);
            // The tag goes in front, so the last 3000 bytes must be the audio exactly as served.
            Assert.Equal(audio, bytes.Skip(bytes.Length - audio.Length));

            // The existing artist is kept, not replaced by the programme's.
            Assert.Equal("Someone", new ID3Tags(Path.Combine(dwldFolder, "食い倒れ万歳！　Vol.0124.mp3")).ArtistName);
        }

        [Fact]
        public void EpisodeMissingOnTheServerIsReportedAndUnchecked()
        {
            string dwldFolder = Helpers.NewFolder();
            using (Site site = new Site())
            {
                site.Add("2014", "kdb0123.mp3", Helpers.Audio(100));
                using (MainForm form = Helpers.ShowForm(dwldFolder))
                {
                    form.Get<ComboBox>("comboBox").SelectedIndex = 4;
                    form.Get<Button>("srchButton").PerformClick();
                    // The file is removed after the search, so the list still offers it but the
                    // server answers 404.
                    File.Delete(Path.Combine(site.Folder, "progdata", "kdb", "2014", "kdb0123.mp3"));
                    // The failure shows up in the dialog text, and the failed row is unticked as
                    // well.
                    Assert.Contains("404", Helpers.CloseNextDialog(form.Get<Button>("dwldButton").PerformClick));
                    Assert.Empty(form.Get<CheckedListBox>("checkedListBox").CheckedItems);
                }
            }
            // No partial file is left behind.
            Assert.Empty(Directory.GetFiles(dwldFolder));
        }

        [Fact]
        public void TicksAndSearchesDuringADownloadLeaveItsRunAlone()
        {
            string dwldFolder = Helpers.NewFolder();
            using (Site site = new Site())
            {
                for (int i = 1; i <= 3; i++) site.Add("2014", "kdb000" + i + ".mp3", Helpers.Audio(100 + i));
                using (MainForm form = Helpers.ShowForm(dwldFolder))
                {
                    ComboBox comboBox = form.Get<ComboBox>("comboBox");
                    CheckedListBox list = form.Get<CheckedListBox>("checkedListBox");
                    Button dwldButton = form.Get<Button>("dwldButton");
                    comboBox.SelectedIndex = 4;
                    form.Get<Button>("srchButton").PerformClick();
                    // With three episodes, rows 7 to 9 hold them newest first; unticking row 7
                    // leaves rows 8 and 9 for the run.
                    list.SetItemChecked(7, false);

                    dwldButton.PerformClick();
                    // While the run is going, row 7 is ticked again, download is clicked a second
                    // time and another programme is searched.
                    list.SetItemChecked(7, true);
                    dwldButton.PerformClick();
                    comboBox.SelectedIndex = 5;
                    form.Get<Button>("srchButton").PerformClick();
                    // Pump messages until both files land, up to 30 seconds.
                    for (DateTime until = DateTime.Now.AddSeconds(30); Directory.GetFiles(dwldFolder).Length < 2 && DateTime.Now < until; )
                        Application.DoEvents();
                    // Only the row ticked mid-run stays ticked: the two fetched rows were unticked
                    // and the mid-run search did not replace the list.
                    Assert.Equal(new[] { 7 }, list.CheckedIndices.Cast<int>());

                    // The row ticked during the run is left to the next download.
                    Assert.Equal(Title, Helpers.CloseNextDialog(dwldButton.PerformClick));
                    // With the run over, the search for programme 5 takes effect; the site holds
                    // episodes only under kdb, so the list comes back empty.
                    form.Get<Button>("srchButton").PerformClick();
                    Assert.Empty(list.Items);
                }
            }
            // The second download fetched row 7, making three files.
            Assert.Equal(3, Directory.GetFiles(dwldFolder).Length);
        }

        [Fact]
        public void DownloadDoesNothingOnceTheListIsCleared()
        {
            using (Site site = new Site())
            {
                site.Add("2014", "kdb0001.mp3", Helpers.Audio(100));
                using (MainForm form = Helpers.ShowForm(Helpers.NewFolder()))
                {
                    ComboBox comboBox = form.Get<ComboBox>("comboBox");
                    Button srchButton = form.Get<Button>("srchButton"), dwldButton = form.Get<Button>("dwldButton");
                    comboBox.SelectedIndex = 4;
                    srchButton.PerformClick();
                    comboBox.SelectedIndex = 5;
                    // The download is clicked right after changing the programme, before any new
                    // search.
                    dwldButton.PerformClick();

                    comboBox.SelectedIndex = 4;
                    srchButton.PerformClick();
                    // With the episode folder gone, the next search lists nothing, and a download
                    // click on the empty list must go through quietly.
                    Directory.Delete(Path.Combine(site.Folder, "progdata"), true);
                    srchButton.PerformClick();
                    dwldButton.PerformClick();
                    Assert.Empty(form.Get<CheckedListBox>("checkedListBox").Items);
                }
            }
        }

        [Fact]
        public void StopCancelsTheRunningDownload()
        {
            string dwldFolder = Helpers.NewFolder();
            using (Site site = new Site())
            {
                // The file is 50,000,000 bytes, so the run is still going when stop is clicked.
                site.Add("2014", "kdb0123.mp3", Helpers.Audio(50000000));
                using (MainForm form = Helpers.ShowForm(dwldFolder))
                {
                    form.Get<ComboBox>("comboBox").SelectedIndex = 4;
                    form.Get<Button>("srchButton").PerformClick();

                    Assert.Equal(Title, Helpers.CloseNextDialog(() =>
                    {
                        form.Get<Button>("dwldButton").PerformClick();
                        form.Get<Button>("stopButton").PerformClick();
                    }));
                    // The lone episode at row 9 stays ticked after a stop.
                    Assert.Equal(new[] { 9 }, form.Get<CheckedListBox>("checkedListBox").CheckedIndices.Cast<int>());
                }
            }
            // The stopped download leaves no file behind.
            Assert.Empty(Directory.GetFiles(dwldFolder));
        }
    }
}
