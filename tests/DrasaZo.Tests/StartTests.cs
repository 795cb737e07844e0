/*
 * Checks start-up: the programme choices offered, the folder setting written back on close, and
 * the outcome when the saved folder is missing.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrasaZo.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormListsTheEightProgrammesAndSavesTheFolderOnClose()
        {
            string folder = Helpers.NewFolder();
            MainForm form = Helpers.ShowForm(folder);

            NameTable nameTable = new NameTable();
            Assert.Equal(Enumerable.Range(0, 8).Select(nameTable.GetTitle_byNum), form.Get<ComboBox>("comboBox").Items.Cast<string>());

            // The setting is blanked and saved first, so the reload can only find the folder if
            // closing the form saved it.
            Properties.Settings.Default.DWLDFolder = "";
            Properties.Settings.Default.Save();
            form.Close();
            Properties.Settings.Default.Reload();
            Assert.Equal(folder, Properties.Settings.Default.DWLDFolder);
        }

        [Fact]
        public void MissingFolderIsAskedForAndCancelClosesTheProgram()
        {
            Properties.Settings.Default.DWLDFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            MainForm form = new MainForm();

            // The dialog raised for the missing folder is closed unanswered, and the form ends up
            // disposed.
            Assert.NotNull(Helpers.CloseNextDialog(form.Show));
            Assert.True(form.IsDisposed);
        }
    }
}
