/*
 * Checks how a search lays out the episode list and how the arrow buttons page through it, using
 * 23 episodes placed on the local site. Pages hold ten rows, newest first, and the counter shows
 * the range of episode numbers on the page.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DrasaZo.Tests
{
    public class SearchTests
    {
        static string Title(int number)
        {
            // Expected list text for an episode number; for example, 7 gives Vol.0007.
            return "食い倒れ万歳！　Vol." + number.ToString("0000") + ".mp3";
        }

        static MainForm Search(Site site)
        {
            for (int i = 1; i <= 23; i++) site.Add("2014", "kdb" + i.ToString("0000") + ".mp3", Helpers.Audio(16));
            MainForm form = Helpers.ShowForm(site.Folder);

            form.Get<Button>("srchButton").PerformClick();
            // A search before any programme is chosen lists nothing.
            Assert.Empty(form.Get<CheckedListBox>("checkedListBox").Items);

            form.Get<ComboBox>("comboBox").SelectedIndex = 4;
            form.Get<Button>("srchButton").PerformClick();
            return form;
        }

        [Fact]
        public void SearchShowsThePartialFirstPagePaddedAtTheTop()
        {
            using (Site site = new Site())
            using (MainForm form = Search(site))
            {
                CheckedListBox list = form.Get<CheckedListBox>("checkedListBox");

                // 23 episodes leave 3 on the newest page. Seven blank rows pad the top so those
                // three fill rows 7 to 9, and only they are ticked.
                Assert.Equal(Enumerable.Repeat(" ", 7).Concat(new[] { Title(23), Title(22), Title(21) }), list.Items.Cast<string>());
                Assert.Equal(new[] { 7, 8, 9 }, list.CheckedIndices.Cast<int>());
                Assert.Equal("21 - 23", form.Get<TextBox>("numTextBox").Text);
            }
        }

        [Fact]
        public void ArrowsPageTenTitlesAtATime()
        {
            using (Site site = new Site())
            using (MainForm form = Search(site))
            {
                CheckedListBox list = form.Get<CheckedListBox>("checkedListBox");
                TextBox counter = form.Get<TextBox>("numTextBox");
                Button down = form.Get<Button>("dwButton"), up = form.Get<Button>("upButton");

                // Down moves to older episodes, each page newest first; down on the oldest page
                // stays put.
                down.PerformClick();
                Assert.Equal("11-20", counter.Text);
                Assert.Equal(Enumerable.Range(11, 10).Reverse().Select(Title), list.Items.Cast<string>());
                down.PerformClick();
                Assert.Equal("1-10", counter.Text);
                Assert.Equal(Title(1), list.Items[9]);
                down.PerformClick();
                Assert.Equal("1-10", counter.Text);

                up.PerformClick();
                Assert.Equal("11-20", counter.Text);
                // Going back up, every episode row is ticked again and the blank rows are not.
                Assert.Equal(10, list.CheckedItems.Count);
                up.PerformClick();
                Assert.Equal("21-23", counter.Text);
                Assert.Equal(new[] { Title(23), Title(22), Title(21) }, list.CheckedItems.Cast<string>());
            }
        }
    }
}
