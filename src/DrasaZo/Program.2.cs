/*
 * Drives the back-number downloader. The user picks a programme title, the search fetches its file
 * URLs and dates, and the checked list pages through the resulting titles ten rows at a time. The
 * download button turns the ticked rows into ten slots. downLoad and the completion handler then
 * fetch one file at a time from the bottom slot upward, tagging each MP3 and moving it into the
 * chosen folder. The flags srch_enable, scrl_enable, dwld_enable and stop_enable gate the buttons
 * between idle, listed and downloading states, and each path that ends a run turns search and
 * scrolling back on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.Drawing;

namespace DrasaZo
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Every title, code, file name and tag lookup below goes through this table.
        /// </summary>
        private NameTable nameTable = new NameTable();
        /// <summary>
        /// The executable name without its extension, used as the caption of the message boxes.
        /// </summary>
        private string Title = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

        //====  List variables  ====

        private List<string> ttlList = new List<string>();
        /// <summary>
        /// urlList, dayList and ttlList are filled together by the search, so one index names the
        /// same file in all three.
        /// </summary>
        private List<string> urlList = new List<string>();
        private List<string> dayList = new List<string>();

        /// <summary>
        /// idName and pcstText carry over between downloaded files; the album text is reset only
        /// when the programme id changes.
        /// </summary>
        string idName;
        string titlText = "", pcstText = "", yearText = "";
        string dwldFolder = "", phonetic;

        /// <summary>
        /// The last combo index, used to tell which way a blank entry should be skipped.
        /// </summary>
        int prev_index;
        /// <summary>
        /// The index in ttlList of the first title on the current page. Titles are numbered
        /// backwards, ttlList[i] being number Count - i.
        /// </summary>
        int slct_top;

        /// <summary>
        /// Guards the search against re-entry while Application.DoEvents pumps messages.
        /// </summary>
        bool in_execution = false;
        bool rst_dwldFolder = false;

        /// <summary>
        /// These four flags gate the search, scroll, download and stop buttons; each handler
        /// returns early while its flag is off.
        /// </summary>
        bool srch_enable = true;
        bool scrl_enable = false;
        bool dwld_enable = false;
        bool stop_enable = false;

        /// <summary>
        /// Ten slots, one per list row; an empty string marks a row that is not to be fetched.
        /// </summary>
        List<string> dl_urlList = new List<string>();
        List<string> dl_fnmList = new List<string>();
        List<string> dl_dayList = new List<string>();

        /// <summary>
        /// The row slot of the file in flight. It starts at 9 so downLoad has a valid index on the
        /// first run.
        /// </summary>
        int dl_idx = 9;
        /// <summary>
        /// Created by downLoad when null and set to null after each successfully fetched file, so
        /// the next file gets a new client.
        /// </summary>
        private System.Net.WebClient downloadClient;

        //====  Initializer  ====

        public MainForm()
        {
            InitializeComponent();
        }

        //====  Form_Load  ====

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Loads the saved folder; MainForm_Shown checks whether it still exists.
            dwldFolder = Properties.Settings.Default.DWLDFolder;
            Properties.Settings.Default.Save();

            // Fills the combo in table order; entries with empty text are stepped over by
            // SelectedIndexChanged.
            for (int idx = 0; idx < nameTable.Count; idx++)
            {
                comboBox.Items.Add(nameTable.GetTitle_byNum(idx));
            }

            toolTip.SetToolTip(comboBox, "バックナンバーの番組名を選択します。");
            toolTip.SetToolTip(this.srchButton, "バックナンバーのファイルを検索します。");
            toolTip.SetToolTip(this.dwldButton, "ファイルの保存先を変更できます。");
            toolTip.SetToolTip(this.dwButton, "バックナンバーのリストを進めます。");
            toolTip.SetToolTip(this.upButton, "バックナンバーのリストを戻します。");
        }

        //====  Form_Closed  ====

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the folder, including one chosen in the dialog during this session.
            Properties.Settings.Default.DWLDFolder = dwldFolder;
            Properties.Settings.Default.Save();
        }

        //====  Fprm Shown  ====

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The combo sits on top of richTextBox1, so its item height follows that box's height.
            comboBox.ItemHeight = richTextBox1.Height - 10;
            
            // Holding Shift while the window appears forces the folder dialog even if the saved
            // folder exists.
            if (ModifierKeys == Keys.Shift) rst_dwldFolder = true;
            if (!Directory.Exists(dwldFolder) || rst_dwldFolder) dwldFolderDialog();
        }

        //====  Download Folder  ====

        private void dwldFolderDialog()
        {
            // The suggested start folder is My Music, replaced by an iTunes auto-add folder when
            // one exists; the second path wins when both exist.
            string _dwldFlder = Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic);
            string itunesAuto1 = _dwldFlder + @"\iTunes\iTunes Music\iTunes に自動的に追加";
            string itunesAuto2 = _dwldFlder + @"\iTunes\iTunes Media\iTunes に自動的に追加";

            if (Directory.Exists(itunesAuto1)) _dwldFlder = itunesAuto1;
            if (Directory.Exists(itunesAuto2)) _dwldFlder = itunesAuto2;

            // The reset flag is cleared before the dialog opens, so one Shift start forces only
            // one dialog.
            if (!Directory.Exists(dwldFolder) || rst_dwldFolder)
            {
                rst_dwldFolder = false;
                folderBrowserDialog.Description = "MP3ファイルのダウンロードフォルダを選択してください。\n" + "「iTunesMedia」の下に有る「iTunesに自動的に追加」を推奨します。";
                folderBrowserDialog.SelectedPath = _dwldFlder;

                // The queued keystrokes are processed once the dialog's message loop runs, moving
                // focus two stops inside the dialog.
                System.Windows.Forms.SendKeys.Send("{TAB}{TAB}");

                // Cancelling closes the main window, even when only the Shift reset opened the
                // dialog.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK) 
                    dwldFolder = folderBrowserDialog.SelectedPath;
                else Close();
            }
        }

        //====  Combobox Draw  ====

        private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            float _xOffset = 0f;
            StringFormat _sf = new StringFormat();

            // Index -1 is drawn when there is no item to paint, so nothing is drawn then.
            if (e.Index == -1) return;
            e.DrawBackground();
            ComboBox cb = (ComboBox)sender;
            string itemText = ((e.Index > -1) ? cb.Items[e.Index].ToString() : cb.Text);
            
            // Two leading spaces indent the text from the box edge.
            itemText = "  " + itemText;
            Font font = new Font(cb.Font.FontFamily, cb.Font.Size, cb.Font.Style);
            
            Brush brush = new SolidBrush(e.ForeColor);
            
            // Centres the text vertically: for example, an 18-pixel row and 12-pixel text give a
            // 3-pixel top offset.
            float _top = (e.Bounds.Height - e.Graphics.MeasureString(itemText, font).Height) / 2;
            
            // The ComboBoxEdit state marks drawing of the closed box's face, where the title is
            // centred. With Center alignment the x coordinate is the text's midpoint, hence the
            // half-width offset.
            if (e.State.ToString().Contains("ComboBoxEdit"))
            {
                _sf.Alignment = StringAlignment.Center;

                _xOffset = e.Bounds.Width / 2;
            }
            else _sf.Alignment = StringAlignment.Near;

            e.Graphics.DrawString(itemText, font, brush, e.Bounds.X + _xOffset, e.Bounds.Y + _top, _sf);
            e.DrawFocusRectangle();

            // Font, brush and format are created on every call and released here.
            font.Dispose();
            brush.Dispose();
            _sf.Dispose();
        }
        //====  combobox Selectchanged  ====

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty entry cannot stay selected: the index moves one more step in the direction
            // of travel, so going from 3 onto a blank 4 lands on 5. Setting SelectedIndex raises
            // this handler again, which records prev_index.
            if (comboBox.Text == "")
                comboBox.SelectedIndex += (comboBox.SelectedIndex > prev_index ? 1 : (-1));

            prev_index = comboBox.SelectedIndex;

            // A running download keeps its rows, which its completion handler still works on.
            if (!srch_enable) return;
            // Changing the programme invalidates the listed rows, so the list and counter are
            // cleared and download stays off until the next search.
            checkedListBox.Items.Clear();
            numTextBox.Text = "";
            dwld_enable = false;
        }

        //====  combobox Dropdown  ====

        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            // Moves focus to the search button so the next key press acts on it.
            srchButton.Select();
        }

        //====  search button  ====

        private void srchButton_Click(object sender, EventArgs e)
        {
            if (in_execution) return;
            if (!srch_enable) return;
            in_execution = true;

            // in_execution is already set, so this early return has to clear it again.
            if (comboBox.Text == "")
            {
                in_execution = false;
                return;
            }

            numTextBox.Text = "";
            // Lets the cleared counter repaint before the search runs on the UI thread.
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            //====  FileSearch functiom  ====

            string code = nameTable.GetCode_byTitle(comboBox.Text);

            // Old results are dropped first, so the three lists restart empty and in step.
            checkedListBox.Items.Clear();
            dwld_enable = false;
            urlList.Clear();
            dayList.Clear();
            ttlList.Clear();

            //====  URL search  ====

            URL_Scan URLScan = new URL_Scan();

            // Each key is a file URL and each value its date text, copied into urlList and dayList
            // at matching indexes.
            Dictionary<string, string> bnURL_List = URLScan.getUrlList(code);

            foreach (KeyValuePair<string, string> pair in bnURL_List)
            {
                urlList.Add(pair.Key);
                dayList.Add(pair.Value);
            }

            urlList.ForEach

            (delegate(string url)
                {
                    // The volume is the file name after the programme code, without .mp3. For
                    // ".../abc01.mp3" and code "abc", the start is LastIndexOf + 3 + 1, which
                    // points at "01".
                    string volText = url.Substring(url.LastIndexOf("/") + code.Length + 1).Replace(".mp3", "");
                    string title = nameTable.GetTitle_byCode(code, volText);

                    ttlList.Add(title);
                }
            );

            //====  Scroll File_List  ====

            slct_top = 0;

            // The first page holds the remainder when the count is not a multiple of ten; later
            // pages hold ten each.
            int _res = ttlList.Count % 10;

            int idx;

            if (ttlList.Count > 0)
            {
                if (_res == 0)
                {
                    // A count that is a multiple of ten fills the first page with ttlList[0] to
                    // [9], numbered Count-9 to Count.
                    for (idx = 0; idx < 10; idx++)
                    {
                        checkedListBox.Items.Add(ttlList[idx]);
                        
                        checkedListBox.SetItemChecked(idx, true);
                    }

                    numTextBox.Text = (ttlList.Count - 9).ToString() + " - " + ttlList.Count.ToString();
                }
                else
                {
                    // Otherwise blank unchecked rows pad the top. For 23 titles _res is 3, giving
                    // 7 blanks and ttlList[0..2] checked in rows 7 to 9, shown as "21 - 23".
                    for (idx = 0; idx < 10 - _res; idx++) 
                    {
                        checkedListBox.Items.Add(" ");
                        
                        checkedListBox.SetItemChecked(idx, false);
                    }

                    for (idx = 0; idx < _res; idx++)
                    {
                        checkedListBox.Items.Add(ttlList[idx]);
                    
                        checkedListBox.SetItemChecked(10 - _res + idx, true);
                    }

                    // The range shown is Count+1-_res to Count; the prefix is skipped when _res is
                    // 1, leaving a single number.
                    numTextBox.Text = ttlList.Count.ToString();
                    if (1 - _res != 0) 
                        numTextBox.Text = (ttlList.Count + 1 - _res).ToString() + " - " + numTextBox.Text;
                }

                // The mask height follows the unchecked row count, so it covers the blank padding
                // rows.
                checkBox_mask();
                dwldButton.Select();

                // Scrolling and download stay off when the search returned nothing.
                dwld_enable = true;
                scrl_enable = true;

                toolTip.SetToolTip(this.dwldButton, "バックナンバーのファイルをダウンロードします。");
            }
            in_execution = false;
            Cursor.Current = Cursors.Default;
        }

        //====  Down Button  ====

        private void dwButton_Click(object sender, EventArgs e)
        {
            dwScroll_Operation();
        }

        private void dwButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Holding the button starts the 300 ms repeat; the Click raised on release also steps
            // once.
            dwTimer.Start();
        }

        private void dwButton_MouseUp(object sender, MouseEventArgs e)
        {
            dwTimer.Stop();
        }

        private void dwTimer_Tick(object sender, EventArgs e)
        {
            dwScroll_Operation();
        }

        private void dwScroll_Operation()
        {
            if (!scrl_enable) return;

            // Stops once the last page is shown. With 23 titles slct_top goes 0, 3, 13, and 13 >
            // 12 ends it.
            if (slct_top > ttlList.Count - 11) return;

            checkedListBox.Items.Clear();

            // Leaving the first page skips only its _res titles, so later pages stay aligned to
            // full tens.
            if (ttlList.Count % 10 == 0)
                slct_top += 10;
            else
                slct_top += (slct_top == 0) ? ttlList.Count % 10 : 10;

            // For 23 titles at slct_top 3, this shows "11-20".
            numTextBox.Text = ((ttlList.Count - slct_top) - 9).ToString() + "-" + (ttlList.Count - slct_top).ToString();
            
            // Pages after the first always hold ten titles, all checked.
            for (int idx = 0; idx < 10; idx++)
            {
                checkedListBox.Items.Add(ttlList[slct_top + idx]);

                checkedListBox.SetItemChecked(idx, true);
            }

            checkBox_mask();
            dwld_enable = true;
        }

        //====  Up Scroll  ====

        private void upButton_Click(object sender, EventArgs e)
        {
            upScroll_Operation();
        }

        private void upButton_MouseDown(object sender, MouseEventArgs e)
        {
            upTimer.Start();
        }

        private void upButton_MouseUp(object sender, MouseEventArgs e)
        {
            upTimer.Stop();
        }

        private void upTimer_Tick(object sender, EventArgs e)
        {
            upScroll_Operation();
        }

        private void upScroll_Operation()
        {
            if (!scrl_enable) return;

            // slct_top 0 means the first page is already shown.
            if (slct_top == 0) return;

            checkedListBox.Items.Clear();

            // _dec is the number of titles the target page holds: 10, or the remainder when
            // stepping back to a short first page, so slct_top 3 gives 3.
            int _dec = (slct_top < 10) ? slct_top % 10 : 10;

            slct_top -= 10;

            // A negative result means the step went back past the short first page. That page is
            // rebuilt as the search built it, showing "21-23" with 7 blank rows for 23 titles.
            if (slct_top < 0)
            {
                slct_top = 0;
                numTextBox.Text = (ttlList.Count - _dec + 1).ToString() + "-" + ttlList.Count.ToString();
            }
            else numTextBox.Text = ((ttlList.Count - slct_top) - 9).ToString() + "-" + (ttlList.Count - slct_top - 10 + _dec).ToString();

            // Blank unchecked padding rows come first, as in the search.
            if (_dec < 10)
            {
                for (int idx = 0; idx < 10 - _dec; idx++)
                {
                    checkedListBox.Items.Add(" ");

                    checkedListBox.SetItemChecked(idx, false);
                }
            }

            for (int idx = 0; idx < _dec; idx++)
            {
                checkedListBox.Items.Add(ttlList[slct_top + idx]);

                checkedListBox.SetItemChecked(10 - _dec + idx, true);
            }

            checkBox_mask();

            scrl_enable = true;
            dwld_enable = true;
        }

        //=====  check_box mask  ====

        private void checkBox_mask()
        {
             // Pins the white panel to the list's top-left corner, with a height of ItemHeight
             // times the unchecked rows. It is recomputed only here, so ticking rows does not
             // resize it.
             mask.Top = checkedListBox.Top;
             mask.Left = checkedListBox.Left;
             mask.Height = checkedListBox.ItemHeight * (10 - checkedListBox.CheckedItems.Count);
        }

        private void dwldButton_Click(object sender, EventArgs e)
        {
            // Each run turns off download, scroll and search until a completion path turns them
            // back on.
            if (!dwld_enable) return;
            dwld_enable = false;
            scrl_enable = false;
            srch_enable = false;

            // Files land in a CSTemp folder under the system temp path, which is emptied at the
            // start of each run; finished files are moved out of it.
            string tempDir = Path.GetTempPath() + "CSTemp\\";
            // code and head come from urlList[0] alone and serve for every slot.
            string code = nameTable.GetCode_byURL(urlList[0]);
            string head = nameTable.GetHead_byCode(code);

            if (Directory.Exists(tempDir)) Directory.Delete(tempDir, true);
            Directory.CreateDirectory(tempDir);

            dl_urlList.Clear();
            dl_fnmList.Clear();
            dl_dayList.Clear();

            // Builds one slot per row. A ticked row maps to the first ttlList entry with the same
            // text, giving the full URL (head plus path), the temp file name and the date.
            for (int idx = 0; idx <= 9; idx++)
            {
                if (checkedListBox.GetItemChecked(idx))
                {
                    for (int j = 0; j < ttlList.Count; j++)
                    {
                        if (checkedListBox.Items[idx].ToString() == ttlList[j])
                        {
                            dl_urlList.Add(head + urlList[j]);
                            dl_fnmList.Add(tempDir + nameTable.GetFileName_byURL(urlList[j]));
                            dl_dayList.Add(dayList[j]);

                            break;
                        }
                    }
                }
                else
                {
                    // Unticked rows keep their position with empty strings, so the slot index
                    // equals the row index.
                    dl_urlList.Add("");
                    dl_fnmList.Add("");
                    dl_dayList.Add("");
                }
            }

            downLoad();
        }

        //====  Stop Button  ====

        private void stopButton_Click(object sender, EventArgs e)
        {
            // stop_enable is on only while a run is active.
            if (!stop_enable) return;

            if (downloadClient != null)
            {
                // The cancellation arrives in DownloadFileCompleted with Cancelled set, which
                // turns the other buttons back on.
                downloadClient.CancelAsync();
                scrl_enable = true;

                // Removes the highlight that downLoad put on the row in flight.
                checkedListBox.SetSelected(dl_idx, false);
                Cursor.Current = Cursors.Default;
            }
        }

        private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // While a download runs, ticking a row leaves the button off until the run ends.
            if (!stop_enable) dwld_enable = true;
        }

        //====  Download Operation  ====

        private void downLoad()
        {
            // Marks a run as active: stop now works, and ItemCheck stops re-enabling download.
            stop_enable = true;

            progressBar1.Maximum = 100;

            // Handlers are attached only when a client is created, so a reused client is not
            // subscribed twice.
            if (downloadClient == null)
            {
                downloadClient = new System.Net.WebClient();

                downloadClient.DownloadProgressChanged += downloadClient_DownloadProgressChanged;
                downloadClient.DownloadFileCompleted += downloadClient_DownloadFileCompleted;
            }

            // Picks the bottom-most ticked slot first, working upward toward row 0.
            for (int idx = 9; idx >= 0; idx--)
            {
                if (dl_urlList[idx] != "") 
                { 
                    dl_idx = idx;
                    
                    break;
                }
            }

            // If no slot is set, dl_idx keeps its old value, which is 9 before the first run, and
            // the empty check ends the run here.
            if (dl_urlList[dl_idx] == "") 
            { 
                stop_enable = false;

                srch_enable = true;
                scrl_enable = true;
                dwld_enable = true;
                
                return;
            }

            Uri webUri = new Uri(dl_urlList[dl_idx]);

            // Highlights the row being fetched.
            checkedListBox.SetSelected(dl_idx, true);

            // Returns at once; progress and completion come back through the two handlers.
            downloadClient.DownloadFileAsync(webUri, dl_fnmList[dl_idx]);
        }

        //====  DownLoad Progress  ====

        private void downloadClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, matching the Maximum set in downLoad.
            progressBar1.Value = e.ProgressPercentage;
        }

        //==== DownLoad File completed  ====

        private void downloadClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A cancelled run ends here with its rows still ticked, so pressing download again
            // fetches them anew.
            if (e.Cancelled)
            {
                progressBar1.Value = 0;
                MessageBox.Show("キャンセルされました。", Title);
                stop_enable = false;

                srch_enable = true;
                scrl_enable = true;
                dwld_enable = true;

                return;
            }

            if (e.Error != null)
            {
                progressBar1.Value = 0;
                // A server error ends the whole run. The failed row is unticked while the
                // remaining rows stay ticked, and the error message serves as the box caption.
                MessageBox.Show("番組のファイルがサーバー上に見つかりません。", e.Error.Message);
                stop_enable = false;

                srch_enable = true;
                scrl_enable = true;
                dwld_enable = true;

                checkedListBox.SetItemChecked(dl_idx, false);

                return;
            }

            // downLoad will create a new client for the next file.
            downloadClient = null;

            // MP3 files are tagged and renamed by title; other files are moved under their own
            // name.
            if (Path.GetExtension(dl_fnmList[dl_idx]).ToLower() == ".mp3")
            {
                // tagText_Operation fills titlText, pcstText, yearText and phonetic, which
                // convert_Operation then writes into the tag.
                if (!tagText_Operation(dl_fnmList[dl_idx]))
                {
                    stop_enable = false;

                    srch_enable = true;
                    scrl_enable = true;
                    dwld_enable = true;

                    progressBar1.Value = 0;

                    return;
                }

                if (!convert_Operation(dl_fnmList[dl_idx], dl_dayList[dl_idx], dwldFolder))
                {
                    stop_enable = false;

                    srch_enable = true;
                    scrl_enable = true;
                    dwld_enable = true;

                    progressBar1.Value = 0;

                    return;
                }
            }
            else
            {
                string fileName = Path.GetFileName(dl_fnmList[dl_idx]);

                try
                {
                    // Any file of the same name already in the folder is replaced.
                    if (File.Exists(dwldFolder + "\\" + fileName))
                        File.Delete(dwldFolder + "\\" + fileName);
                    File.Move(dl_fnmList[dl_idx], dwldFolder + "\\" + fileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    stop_enable = false;

                    srch_enable = true;
                    scrl_enable = true;
                    dwld_enable = true;

                    progressBar1.Value = 0;

                    return;
                }
            }

            // Unticking the finished row drives the run: the CheckedItems count below decides
            // whether it continues. ItemCheck leaves download off here because stop_enable is
            // still on.
            checkedListBox.SetItemChecked(dl_idx, false);
            progressBar1.Value = 0;

            // With no ticked rows left the run ends, and download stays off until a row is ticked
            // again.
            if (checkedListBox.CheckedItems.Count == 0)
            {
                stop_enable = false;

                srch_enable = true;
                scrl_enable = true;
                dwld_enable = true;

                Cursor.Current = Cursors.Default;

                dwld_enable = false;
                checkedListBox.SetSelected(dl_idx, false);
                MessageBox.Show("ダウンロードが完了しました。", Title, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return;
            }

            // Clears the finished slot so the search below finds the next one up.
            checkedListBox.SetItemChecked(dl_idx, false);
            dl_urlList[dl_idx] = "";
            dl_fnmList[dl_idx] = "";
            dl_dayList[dl_idx] = "";

            downloadClient = null;

            for (int idx = 9; idx >= 0; idx--)
            {
                if (dl_urlList[idx] != "")
                {
                    dl_idx = idx;
                    
                    break;
                }
            }

            // A row ticked during the run has no slot; with none left downLoad() ends the run.
            downLoad();
        }

        //====  DownLoaded file Changes  ====

        private bool tagText_Operation(string path)
        {
            if (Path.GetExtension(path).ToLower() != ".mp3")
            {
                MessageBox.Show("ファイル形式がMP3ではありません。", Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

            string _fileName = Path.GetFileNameWithoutExtension(path).ToLower();

            // Splits a lowercased name shaped like "abc_yyyy_abc01": the id is "abc", and the
            // volume starts at 3*2+6 = 12, giving "01".
            string idText = _fileName.Remove(_fileName.IndexOf("_"));

            string volText = _fileName.Substring(idText.Length * 2 + 6);

            // Only the reset of pcstText depends on the if; idName is updated on every call.
            if (idText != idName) pcstText = ""; idName = idText;

            titlText = nameTable.GetTitle_byCode(idText, volText);
  
            // The album text is the title up to the first full-width space. A title without one
            // keeps the previous file's value for the same id, or stays empty after an id change.
            if (titlText.IndexOf("　") >= 0) pcstText = titlText.Remove(titlText.IndexOf("　"));

            // yearText is the four characters right after the first underscore.
            yearText = _fileName.Substring(_fileName.IndexOf("_") + 1, 4);

            phonetic = nameTable.GetPhonetic_byCode(idText);

            // The empty-title check comes after the other fields are set, so a failure still
            // leaves them changed.
            if (titlText == "")
            {
                MessageBox.Show("ファイル名に対応するタイトルが有りません。", Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

            return true;
        }

        //====  DownloadFiles Converter  ====

        private bool convert_Operation(string fName, string dayStr, string outDir)
        {
            // This code keeps the file name's case, unlike idText, which was lowercased.
            string code = Path.GetFileName(fName).Remove(Path.GetFileName(fName).IndexOf("_"));
            // GetFileNameWithoutExtension drops anything from the last dot on, plus any path part,
            // so neither reaches the tag title or the output name.
            string titlStr = Path.GetFileNameWithoutExtension(titlText);

            // A dayStr in yy.mm.dd form becomes 20yy-mm-ddT00:00:00Z.
            string dateStr = "20" + dayStr.Replace(".", "-") + "T00:00:00Z";

            ID3.ID3Tags clsTag = new ID3.ID3Tags(fName);

            clsTag.TitleName = titlStr;

            // The artist is filled only when the file has none; the album is always set to
            // pcstText.
            if (clsTag.ArtistName == "") clsTag.ArtistName = "DalnoMex Scramble";
            if (clsTag.AlbumName != pcstText) clsTag.AlbumName = pcstText;

            // With a reading available, the sort title swaps the album part of the title for that
            // reading, and the album sorts by it.
            if (phonetic != "") clsTag.TitleSort = titlStr.Replace(pcstText, phonetic);
            if (phonetic != "") clsTag.AlbumSort = phonetic;

            clsTag.GenreName = "Podcast";
            clsTag.DateTime = dateStr;
            clsTag.YearCode = yearText;
            clsTag.Podcast = true;

            clsTag.IdString = nameTable.GetID_byCode(code, yearText, titlText);
            clsTag.UrlString = nameTable.GetURL_byCode(idName);

            // Art is added only when the file has none, taken from ArtWork\<code>.jpg beside the
            // executable.
            if (!clsTag.HasPicture)
            {
                string imgDir = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "ArtWork");
                string imgFile = Path.Combine(imgDir, code + ".jpg");

                if (File.Exists(imgFile))
                {
                    clsTag.PictImage = Image.FromFile(imgFile);
                    clsTag.SetPicture = true;
                }
            }

            // Tags are written to the temp file before it is moved, so the moved file carries
            // them.
            clsTag.WriteTag();

            try
            {
                // The output file is named after the title and replaces any file already there; a
                // failed move shows the message and stops the run.
                if (File.Exists(outDir + "\\" + titlStr + Path.GetExtension(fName)))
                    File.Delete(outDir + "\\" + titlStr + Path.GetExtension(fName));
                File.Move(fName, outDir + "\\" + titlStr + Path.GetExtension(fName));
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
            return true;
        }

        //====  HelpButton  ====

        private void MainForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Cancelled so the form leaves help mode once the file is opened.
            e.Cancel = true;

            try
            {
                // Opens the PDF named after the product in the startup folder with its associated
                // program; any failure shows a message instead.
                System.Diagnostics.Process.Start(Application.StartupPath + "\\" + Application.ProductName + ".pdf");
            }
            catch
            {
                MessageBox.Show("Acrobatファイルが開けません。", Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
