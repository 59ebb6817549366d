namespace Restore
{
    partial class frmversiondetail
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
        /// 
        public System.Windows.Forms.ListView lstremote;
        public System.Windows.Forms.ColumnHeader modcol;
        public System.Windows.Forms.ColumnHeader fsizecol;
        public System.Windows.Forms.ColumnHeader fvercol;

        private System.Collections.Generic.List<KellermanSoftware.NetFtpLibrary.FTPFileInfo> files;
        private bool sortAscending = false;
        private static System.Collections.Generic.List<Restore.myftpversiondetails> vspartsdetails = new System.Collections.Generic.List<Restore.myftpversiondetails>();
        private static string selectedfile = "";
        private static string selectedfilemodified = "";
        private static string selectedfilesize = "";
        private string ftpstartingdirectory = "";
        public bool triggerdownload=false;
        public KellermanSoftware.NetFtpLibrary.FTP _ftp;
        private System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmversiondetail));
            this.btndelete = new System.Windows.Forms.Button();
            this.btnrestore = new System.Windows.Forms.Button();
            this.btnclose = new System.Windows.Forms.Button();
            this.listRemote = new System.Windows.Forms.ListView();
            this.FileName = new System.Windows.Forms.ColumnHeader();
            this.FileSize = new System.Windows.Forms.ColumnHeader();
            this.Modified = new System.Windows.Forms.ColumnHeader();
            this.Version = new System.Windows.Forms.ColumnHeader();
            this.hiddendata = new System.Windows.Forms.ColumnHeader();
            this.ListImageList = new System.Windows.Forms.ImageList(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btndelete
            // 
            this.btndelete.Location = new System.Drawing.Point(590, 78);
            this.btndelete.Name = "btndelete";
            this.btndelete.Size = new System.Drawing.Size(75, 40);
            this.btndelete.TabIndex = 30;
            this.btndelete.Text = "&Delete";
            this.btndelete.UseVisualStyleBackColor = true;
            this.btndelete.Click += new System.EventHandler(this.btndelete_Click);
            // 
            // btnrestore
            // 
            this.btnrestore.Location = new System.Drawing.Point(591, 32);
            this.btnrestore.Name = "btnrestore";
            this.btnrestore.Size = new System.Drawing.Size(75, 40);
            this.btnrestore.TabIndex = 29;
            this.btnrestore.Text = "&Restore";
            this.btnrestore.UseVisualStyleBackColor = true;
            this.btnrestore.Click += new System.EventHandler(this.btnrestore_Click);
            // 
            // btnclose
            // 
            this.btnclose.Location = new System.Drawing.Point(590, 152);
            this.btnclose.Name = "btnclose";
            this.btnclose.Size = new System.Drawing.Size(75, 40);
            this.btnclose.TabIndex = 32;
            this.btnclose.Text = "&Close";
            this.btnclose.UseVisualStyleBackColor = true;
            this.btnclose.Click += new System.EventHandler(this.btnclose_Click);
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
            this.Version,
            this.hiddendata});
            this.listRemote.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.listRemote.Location = new System.Drawing.Point(12, 32);
            this.listRemote.MultiSelect = false;
            this.listRemote.Name = "listRemote";
            this.listRemote.ShowGroups = false;
            this.listRemote.Size = new System.Drawing.Size(572, 218);
            this.listRemote.SmallImageList = this.ListImageList;
            this.listRemote.TabIndex = 33;
            this.listRemote.UseCompatibleStateImageBehavior = false;
            this.listRemote.View = System.Windows.Forms.View.Details;
            this.listRemote.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listRemote_ColumnClick);
            // 
            // FileName
            // 
            this.FileName.Text = "Name";
            this.FileName.Width = 204;
            // 
            // FileSize
            // 
            this.FileSize.Text = "Size";
            this.FileSize.Width = 105;
            // 
            // Modified
            // 
            this.Modified.Text = "Modified";
            this.Modified.Width = 141;
            // 
            // Version
            // 
            this.Version.Text = "Version";
            this.Version.Width = 116;
            // 
            // hiddendata
            // 
            this.hiddendata.Text = "vdat";
            this.hiddendata.Width = 2;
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
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Restore.Properties.Resources.ajax_loader_nomsg;
            this.pictureBox1.Location = new System.Drawing.Point(221, 122);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(70, 50);
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // frmversiondetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 262);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.listRemote);
            this.Controls.Add(this.btnclose);
            this.Controls.Add(this.btndelete);
            this.Controls.Add(this.btnrestore);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmversiondetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Version Details";
            this.Load += new System.EventHandler(this.frmversiondetail_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btndelete;
        private System.Windows.Forms.Button btnrestore;
        private System.Windows.Forms.Button btnclose;
        private System.Windows.Forms.ListView listRemote;
        private System.Windows.Forms.ColumnHeader FileName;
        private System.Windows.Forms.ColumnHeader FileSize;
        private System.Windows.Forms.ColumnHeader Modified;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ImageList ListImageList;
        private System.Windows.Forms.ColumnHeader Version;
        private System.Windows.Forms.ColumnHeader hiddendata;
        private System.Windows.Forms.PictureBox pictureBox1;
        public string triggerdownloadFile = "";
        public string triggerdownloadversion = "";
    }
}
