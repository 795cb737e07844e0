/*
 * Declares the designer half of the main window. InitializeComponent builds and places the title
 * combo box, the scroll and search buttons, the checked file list with its covering mask panel,
 * the progress bar, and the download and stop buttons. It also hooks their events to handlers in
 * the other half and binds the window position to the saved Location setting.
 */
using System;

namespace DrasaZo
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components registered in the container, here the tooltip and the two timers,
            // are disposed here; base.Dispose releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.upTimer = new System.Windows.Forms.Timer(this.components);
            this.dwTimer = new System.Windows.Forms.Timer(this.components);
            this.checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.dwldButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.stopButton = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.srchButton = new System.Windows.Forms.Button();
            this.upButton = new System.Windows.Forms.Button();
            this.dwButton = new System.Windows.Forms.Button();
            this.richTextBox3 = new System.Windows.Forms.RichTextBox();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.numTextBox = new System.Windows.Forms.TextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.mask = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // upTimer
            // 
            this.upTimer.Interval = 300;
            this.upTimer.Tick += new System.EventHandler(this.upTimer_Tick);
            // 
            // dwTimer
            // 
            this.dwTimer.Interval = 300;
            this.dwTimer.Tick += new System.EventHandler(this.dwTimer_Tick);
            // 
            // checkedListBox
            // 
            this.checkedListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListBox.CheckOnClick = true;
            this.checkedListBox.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkedListBox.FormattingEnabled = true;
            this.checkedListBox.IntegralHeight = false;
            this.checkedListBox.Location = new System.Drawing.Point(20, 151);
            this.checkedListBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.checkedListBox.Name = "checkedListBox";
            this.checkedListBox.Size = new System.Drawing.Size(297, 140);
            this.checkedListBox.TabIndex = 109;
            this.checkedListBox.TabStop = false;
            this.checkedListBox.ThreeDCheckBoxes = true;
            this.checkedListBox.UseCompatibleTextRendering = true;
            this.checkedListBox.UseTabStops = false;
            this.checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox_ItemCheck);
            // 
            // dwldButton
            // 
            this.dwldButton.BackColor = System.Drawing.Color.Transparent;
            this.dwldButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.dwldButton.ForeColor = System.Drawing.Color.Red;
            this.dwldButton.Location = new System.Drawing.Point(97, 308);
            this.dwldButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dwldButton.Name = "dwldButton";
            this.dwldButton.Size = new System.Drawing.Size(140, 27);
            this.dwldButton.TabIndex = 4;
            this.dwldButton.Text = "ダウンロード";
            this.dwldButton.UseVisualStyleBackColor = false;
            this.dwldButton.Click += new System.EventHandler(this.dwldButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.Location = new System.Drawing.Point(15, 127);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 12);
            this.label6.TabIndex = 108;
            this.label6.Text = "番組ファイル名";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new System.Drawing.Point(257, 315);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 12);
            this.label5.TabIndex = 112;
            this.label5.Text = "中止";
            // 
            // stopButton
            // 
            this.stopButton.BackColor = System.Drawing.Color.Red;
            this.stopButton.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.stopButton.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.stopButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.stopButton.Location = new System.Drawing.Point(290, 310);
            this.stopButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(20, 20);
            this.stopButton.TabIndex = 5;
            this.stopButton.TabStop = false;
            this.stopButton.Text = "×";
            this.stopButton.UseVisualStyleBackColor = false;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar1.Location = new System.Drawing.Point(18, 101);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(300, 15);
            this.progressBar1.TabIndex = 116;
            // 
            // srchButton
            // 
            this.srchButton.BackColor = System.Drawing.Color.Transparent;
            this.srchButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.srchButton.ForeColor = System.Drawing.Color.Blue;
            this.srchButton.Location = new System.Drawing.Point(97, 63);
            this.srchButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.srchButton.Name = "srchButton";
            this.srchButton.Size = new System.Drawing.Size(140, 27);
            this.srchButton.TabIndex = 1;
            this.srchButton.Text = "ファイルの検索";
            this.srchButton.UseVisualStyleBackColor = false;
            this.srchButton.Click += new System.EventHandler(this.srchButton_Click);
            // 
            // upButton
            // 
            this.upButton.BackColor = System.Drawing.Color.Transparent;
            this.upButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.upButton.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.upButton.Location = new System.Drawing.Point(17, 65);
            this.upButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(55, 22);
            this.upButton.TabIndex = 3;
            this.upButton.Text = "▲";
            this.upButton.UseVisualStyleBackColor = false;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            this.upButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.upButton_MouseDown);
            this.upButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.upButton_MouseUp);
            // 
            // dwButton
            // 
            this.dwButton.BackColor = System.Drawing.Color.Transparent;
            this.dwButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.dwButton.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.dwButton.Location = new System.Drawing.Point(263, 65);
            this.dwButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dwButton.Name = "dwButton";
            this.dwButton.Size = new System.Drawing.Size(55, 22);
            this.dwButton.TabIndex = 2;
            this.dwButton.Tag = "";
            this.dwButton.Text = "▼";
            this.dwButton.UseVisualStyleBackColor = false;
            this.dwButton.Click += new System.EventHandler(this.dwButton_Click);
            this.dwButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dwButton_MouseDown);
            this.dwButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dwButton_MouseUp);
            // 
            // richTextBox3
            // 
            this.richTextBox3.Location = new System.Drawing.Point(16, 311);
            this.richTextBox3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.richTextBox3.Multiline = false;
            this.richTextBox3.Name = "richTextBox3";
            this.richTextBox3.Size = new System.Drawing.Size(62, 23);
            this.richTextBox3.TabIndex = 113;
            this.richTextBox3.TabStop = false;
            this.richTextBox3.Text = "";
            // 
            // richTextBox2
            // 
            this.richTextBox2.Location = new System.Drawing.Point(16, 145);
            this.richTextBox2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.Size = new System.Drawing.Size(304, 150);
            this.richTextBox2.TabIndex = 110;
            this.richTextBox2.TabStop = false;
            this.richTextBox2.Text = "";
            // 
            // numTextBox
            // 
            this.numTextBox.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.numTextBox.Location = new System.Drawing.Point(18, 313);
            this.numTextBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.numTextBox.Name = "numTextBox";
            this.numTextBox.Size = new System.Drawing.Size(58, 19);
            this.numTextBox.TabIndex = 6;
            this.numTextBox.TabStop = false;
            this.numTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBox1.Location = new System.Drawing.Point(16, 29);
            this.richTextBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(304, 28);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(15, 10);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 12);
            this.label4.TabIndex = 122;
            this.label4.Text = "番組タイトル";
            // 
            // comboBox
            // 
            this.comboBox.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox.CausesValidation = false;
            this.comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBox.DropDownHeight = 254;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBox.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.comboBox.FormattingEnabled = true;
            this.comboBox.IntegralHeight = false;
            this.comboBox.ItemHeight = 18;
            this.comboBox.Location = new System.Drawing.Point(18, 31);
            this.comboBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(300, 24);
            this.comboBox.TabIndex = 1;
            this.comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox_DrawItem);
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            this.comboBox.DropDownClosed += new System.EventHandler(this.comboBox_DropDownClosed);
            // 
            // mask
            // 
            this.mask.BackColor = System.Drawing.Color.White;
            this.mask.Location = new System.Drawing.Point(18, 149);
            this.mask.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.mask.Name = "mask";
            this.mask.Size = new System.Drawing.Size(20, 20);
            this.mask.TabIndex = 123;
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(214)))));
            this.ClientSize = new System.Drawing.Size(336, 348);
            this.Controls.Add(this.mask);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.numTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.dwldButton);
            this.Controls.Add(this.richTextBox3);
            this.Controls.Add(this.comboBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.dwButton);
            this.Controls.Add(this.checkedListBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.srchButton);
            this.Controls.Add(this.richTextBox2);
            this.Controls.Add(this.richTextBox1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::DrasaZo.Properties.Settings.Default, "Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = global::DrasaZo.Properties.Settings.Default.Location;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "BeltaRix BackNumberTool";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MainForm_HelpButtonClicked);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        /// <summary>
        /// Fires every 300 ms while the up button is held down, repeating the upward page step.
        /// </summary>
        private System.Windows.Forms.Timer upTimer;
        /// <summary>
        /// The same repeat for the down button.
        /// </summary>
        private System.Windows.Forms.Timer dwTimer;
        private System.Windows.Forms.TextBox numTextBox;
        private System.Windows.Forms.RichTextBox richTextBox2;
        private System.Windows.Forms.RichTextBox richTextBox3;
        private System.Windows.Forms.Button dwButton;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button dwldButton;
        /// <summary>
        /// CheckOnClick makes one click toggle a row; a toggle re-enables the download button
        /// through ItemCheck while no download runs.
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBox;
        private System.Windows.Forms.Button srchButton;
        private System.Windows.Forms.Button upButton;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBox;
        /// <summary>
        /// A white panel laid over the top rows of the checked list, hiding the check boxes of the
        /// blank filler rows.
        /// </summary>
        private System.Windows.Forms.Panel mask;
    }
}
