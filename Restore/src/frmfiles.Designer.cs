namespace Restore
{
    partial class frmfiles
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmfiles));
            this.label1 = new System.Windows.Forms.Label();
            this.listRemote = new System.Windows.Forms.ListView();
            this.FileName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.FileSize = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Modified = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Versions = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ListImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnrestore = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtrestorelocal = new System.Windows.Forms.TextBox();
            this.btnselrestorelocal = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbversions = new System.Windows.Forms.ComboBox();
            this.btndelete = new System.Windows.Forms.Button();
            this.cmboRemotePath = new System.Windows.Forms.ComboBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnexit = new System.Windows.Forms.Button();
            this.btntest = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.chkpausebackups = new System.Windows.Forms.CheckBox();
            this.pictureVersions = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnurestore = new System.Windows.Forms.ToolStripMenuItem();
            this.currentVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuviewversions = new System.Windows.Forms.ToolStripMenuItem();
            this.lblloading = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureVersions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(22, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(518, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Browse to choose the file you would like to restore from the list below then choos" +
    "e restore";
            // 
            // listRemote
            // 
            this.listRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listRemote.AutoArrange = false;
            this.listRemote.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FileName,
            this.FileSize,
            this.Modified,
            this.Versions});
            this.listRemote.Location = new System.Drawing.Point(25, 78);
            this.listRemote.Name = "listRemote";
            this.listRemote.ShowGroups = false;
            this.listRemote.Size = new System.Drawing.Size(692, 321);
            this.listRemote.TabIndex = 19;
            this.listRemote.UseCompatibleStateImageBehavior = false;
            this.listRemote.View = System.Windows.Forms.View.Details;
            this.listRemote.SelectedIndexChanged += new System.EventHandler(this.listRemote_SelectedIndexChanged);
            this.listRemote.DoubleClick += new System.EventHandler(this.listRemote_DoubleClick);
            this.listRemote.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listRemote_MouseClick);
            // 
            // FileName
            // 
            this.FileName.Text = "Name";
            this.FileName.Width = 356;
            // 
            // FileSize
            // 
            this.FileSize.Text = "Size";
            this.FileSize.Width = 137;
            // 
            // Modified
            // 
            this.Modified.Text = "Modified";
            this.Modified.Width = 92;
            // 
            // Versions
            // 
            this.Versions.Text = "Versions";
            // 
            // ListImageList
            // 
            this.ListImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ListImageList.ImageStream")));
            this.ListImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.ListImageList.Images.SetKeyName(0, "folder");
            this.ListImageList.Images.SetKeyName(1, "up");
            this.ListImageList.Images.SetKeyName(2, "word.ico");
            this.ListImageList.Images.SetKeyName(3, "excel.ico");
            this.ListImageList.Images.SetKeyName(4, "other.ico");
            this.ListImageList.Images.SetKeyName(5, "pdf.ico");
            this.ListImageList.Images.SetKeyName(6, "computer.ico");
            // 
            // btnrestore
            // 
            this.btnrestore.Location = new System.Drawing.Point(744, 78);
            this.btnrestore.Name = "btnrestore";
            this.btnrestore.Size = new System.Drawing.Size(75, 40);
            this.btnrestore.TabIndex = 20;
            this.btnrestore.Text = "&Restore";
            this.btnrestore.UseVisualStyleBackColor = true;
            this.btnrestore.Click += new System.EventHandler(this.btnrestore_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(22, 431);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Restore Files to:";
            // 
            // txtrestorelocal
            // 
            this.txtrestorelocal.Location = new System.Drawing.Point(25, 451);
            this.txtrestorelocal.Name = "txtrestorelocal";
            this.txtrestorelocal.Size = new System.Drawing.Size(591, 20);
            this.txtrestorelocal.TabIndex = 23;
            // 
            // btnselrestorelocal
            // 
            this.btnselrestorelocal.Location = new System.Drawing.Point(631, 450);
            this.btnselrestorelocal.Name = "btnselrestorelocal";
            this.btnselrestorelocal.Size = new System.Drawing.Size(75, 20);
            this.btnselrestorelocal.TabIndex = 24;
            this.btnselrestorelocal.Text = "&Browse";
            this.btnselrestorelocal.UseVisualStyleBackColor = true;
            this.btnselrestorelocal.Click += new System.EventHandler(this.btnselrestorelocal_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(22, 484);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "Restore:";
            // 
            // cmbversions
            // 
            this.cmbversions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbversions.FormattingEnabled = true;
            this.cmbversions.Location = new System.Drawing.Point(83, 481);
            this.cmbversions.Name = "cmbversions";
            this.cmbversions.Size = new System.Drawing.Size(176, 21);
            this.cmbversions.TabIndex = 26;
            this.cmbversions.SelectedIndexChanged += new System.EventHandler(this.cmbversions_SelectedIndexChanged);
            // 
            // btndelete
            // 
            this.btndelete.Location = new System.Drawing.Point(743, 124);
            this.btndelete.Name = "btndelete";
            this.btndelete.Size = new System.Drawing.Size(75, 40);
            this.btndelete.TabIndex = 28;
            this.btndelete.Text = "&Delete";
            this.btndelete.UseVisualStyleBackColor = true;
            this.btndelete.Click += new System.EventHandler(this.btndelete_Click);
            // 
            // cmboRemotePath
            // 
            this.cmboRemotePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmboRemotePath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboRemotePath.FormattingEnabled = true;
            this.cmboRemotePath.Location = new System.Drawing.Point(289, 481);
            this.cmboRemotePath.Name = "cmboRemotePath";
            this.cmboRemotePath.Size = new System.Drawing.Size(428, 21);
            this.cmboRemotePath.TabIndex = 29;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btnexit
            // 
            this.btnexit.Location = new System.Drawing.Point(744, 205);
            this.btnexit.Name = "btnexit";
            this.btnexit.Size = new System.Drawing.Size(75, 40);
            this.btnexit.TabIndex = 30;
            this.btnexit.Text = "E&xit";
            this.btnexit.UseVisualStyleBackColor = true;
            this.btnexit.Click += new System.EventHandler(this.btnexit_Click);
            // 
            // btntest
            // 
            this.btntest.Location = new System.Drawing.Point(743, 450);
            this.btntest.Name = "btntest";
            this.btntest.Size = new System.Drawing.Size(42, 31);
            this.btntest.TabIndex = 31;
            this.btntest.Text = "Test";
            this.btntest.UseVisualStyleBackColor = true;
            this.btntest.Visible = false;
            this.btntest.Click += new System.EventHandler(this.btntest_Click);
            // 
            // chkpausebackups
            // 
            this.chkpausebackups.Location = new System.Drawing.Point(25, 405);
            this.chkpausebackups.Name = "chkpausebackups";
            this.chkpausebackups.Size = new System.Drawing.Size(277, 23);
            this.chkpausebackups.TabIndex = 33;
            this.chkpausebackups.Text = "Pause Backups During Restore (recommended)";
            this.chkpausebackups.UseVisualStyleBackColor = true;
            // 
            // pictureVersions
            // 
            this.pictureVersions.Image = global::Restore.Properties.Resources.question;
            this.pictureVersions.Location = new System.Drawing.Point(264, 482);
            this.pictureVersions.Name = "pictureVersions";
            this.pictureVersions.Size = new System.Drawing.Size(22, 19);
            this.pictureVersions.TabIndex = 34;
            this.pictureVersions.TabStop = false;
            this.pictureVersions.Click += new System.EventHandler(this.pictureVersions_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(744, 304);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(59, 45);
            this.pictureBox2.TabIndex = 32;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Restore.Properties.Resources.LOGO_250_restore;
            this.pictureBox1.Location = new System.Drawing.Point(21, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(281, 50);
            this.pictureBox1.TabIndex = 27;
            this.pictureBox1.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnurestore,
            this.mnuviewversions});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(161, 48);
            // 
            // mnurestore
            // 
            this.mnurestore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.currentVersionToolStripMenuItem});
            this.mnurestore.Name = "mnurestore";
            this.mnurestore.Size = new System.Drawing.Size(160, 22);
            this.mnurestore.Text = "Restore";
            // 
            // currentVersionToolStripMenuItem
            // 
            this.currentVersionToolStripMenuItem.Name = "currentVersionToolStripMenuItem";
            this.currentVersionToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.currentVersionToolStripMenuItem.Text = "Most Recent Version";
            this.currentVersionToolStripMenuItem.Click += new System.EventHandler(this.versionSubmenuClick);
            // 
            // mnuviewversions
            // 
            this.mnuviewversions.Name = "mnuviewversions";
            this.mnuviewversions.Size = new System.Drawing.Size(160, 22);
            this.mnuviewversions.Text = "Version Details...";
            this.mnuviewversions.Click += new System.EventHandler(this.mnuviewversions_Click);
            // 
            // lblloading
            // 
            this.lblloading.AutoSize = true;
            this.lblloading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblloading.ForeColor = System.Drawing.Color.Maroon;
            this.lblloading.Location = new System.Drawing.Point(267, 219);
            this.lblloading.Name = "lblloading";
            this.lblloading.Size = new System.Drawing.Size(76, 16);
            this.lblloading.TabIndex = 35;
            this.lblloading.Text = "Loading...";
            this.lblloading.Visible = false;
            // 
            // frmfiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 508);
            this.Controls.Add(this.lblloading);
            this.Controls.Add(this.pictureVersions);
            this.Controls.Add(this.chkpausebackups);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.btntest);
            this.Controls.Add(this.btnexit);
            this.Controls.Add(this.cmboRemotePath);
            this.Controls.Add(this.btndelete);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cmbversions);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnselrestorelocal);
            this.Controls.Add(this.txtrestorelocal);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnrestore);
            this.Controls.Add(this.listRemote);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmfiles";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmfiles_FormClosing);
            this.Load += new System.EventHandler(this.frmfiles_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureVersions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listRemote;
        private System.Windows.Forms.ColumnHeader FileName;
        private System.Windows.Forms.ColumnHeader FileSize;
        private System.Windows.Forms.ColumnHeader Modified;
        private System.Windows.Forms.Button btnrestore;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtrestorelocal;
        private System.Windows.Forms.Button btnselrestorelocal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbversions;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btndelete;
        private System.Windows.Forms.ComboBox cmboRemotePath;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ImageList ListImageList;
        private System.Windows.Forms.ColumnHeader Versions;
        private System.Windows.Forms.Button btnexit;
        private System.Windows.Forms.Button btntest;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.CheckBox chkpausebackups;
        private System.Windows.Forms.PictureBox pictureVersions;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnurestore;
        private System.Windows.Forms.ToolStripMenuItem mnuviewversions;
        private System.Windows.Forms.ToolStripMenuItem currentVersionToolStripMenuItem;
        private System.Windows.Forms.Label lblloading;

    }
}
