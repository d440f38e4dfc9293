namespace WindowsApplication1
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.sitelist = new System.Windows.Forms.ComboBox();
            this.siteadd = new System.Windows.Forms.Button();
            this.sitemodify = new System.Windows.Forms.Button();
            this.connect = new System.Windows.Forms.Button();
            this.localup = new System.Windows.Forms.Button();
            this.localpath = new System.Windows.Forms.Label();
            this.remoteup = new System.Windows.Forms.Button();
            this.remotepath = new System.Windows.Forms.Label();
            this.localview = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.remoteview = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.upload = new System.Windows.Forms.Button();
            this.download = new System.Windows.Forms.Button();
            this.containSubfolder = new System.Windows.Forms.CheckBox();
            this.cancel = new System.Windows.Forms.Button();
            this.newname = new System.Windows.Forms.TextBox();
            this.makedir = new System.Windows.Forms.Button();
            this.rename = new System.Windows.Forms.Button();
            this.delete = new System.Windows.Forms.Button();
            this.status = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // sitelist
            // 
            this.sitelist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sitelist.FormattingEnabled = true;
            this.sitelist.Location = new System.Drawing.Point(12, 13);
            this.sitelist.Name = "sitelist";
            this.sitelist.Size = new System.Drawing.Size(200, 20);
            this.sitelist.TabIndex = 0;
            // 
            // siteadd
            // 
            this.siteadd.Location = new System.Drawing.Point(218, 11);
            this.siteadd.Name = "siteadd";
            this.siteadd.Size = new System.Drawing.Size(90, 23);
            this.siteadd.TabIndex = 1;
            this.siteadd.Text = "サイト追加";
            this.siteadd.UseVisualStyleBackColor = true;
            this.siteadd.Click += new System.EventHandler(this.siteadd_Click);
            // 
            // sitemodify
            // 
            this.sitemodify.Location = new System.Drawing.Point(314, 11);
            this.sitemodify.Name = "sitemodify";
            this.sitemodify.Size = new System.Drawing.Size(90, 23);
            this.sitemodify.TabIndex = 2;
            this.sitemodify.Text = "サイト変更";
            this.sitemodify.UseVisualStyleBackColor = true;
            this.sitemodify.Click += new System.EventHandler(this.sitemodify_Click);
            // 
            // connect
            // 
            this.connect.Location = new System.Drawing.Point(410, 11);
            this.connect.Name = "connect";
            this.connect.Size = new System.Drawing.Size(90, 23);
            this.connect.TabIndex = 3;
            this.connect.Text = "接続";
            this.connect.UseVisualStyleBackColor = true;
            this.connect.Click += new System.EventHandler(this.connect_Click);
            // 
            // localup
            // 
            this.localup.Location = new System.Drawing.Point(12, 42);
            this.localup.Name = "localup";
            this.localup.Size = new System.Drawing.Size(50, 23);
            this.localup.TabIndex = 4;
            this.localup.Text = "上へ";
            this.localup.UseVisualStyleBackColor = true;
            this.localup.Click += new System.EventHandler(this.localup_Click);
            // 
            // localpath
            // 
            this.localpath.AutoEllipsis = true;
            this.localpath.Location = new System.Drawing.Point(68, 47);
            this.localpath.Name = "localpath";
            this.localpath.Size = new System.Drawing.Size(424, 12);
            this.localpath.TabIndex = 5;
            // 
            // remoteup
            // 
            this.remoteup.Location = new System.Drawing.Point(500, 42);
            this.remoteup.Name = "remoteup";
            this.remoteup.Size = new System.Drawing.Size(50, 23);
            this.remoteup.TabIndex = 6;
            this.remoteup.Text = "上へ";
            this.remoteup.UseVisualStyleBackColor = true;
            this.remoteup.Click += new System.EventHandler(this.remoteup_Click);
            // 
            // remotepath
            // 
            this.remotepath.AutoEllipsis = true;
            this.remotepath.Location = new System.Drawing.Point(556, 47);
            this.remotepath.Name = "remotepath";
            this.remotepath.Size = new System.Drawing.Size(424, 12);
            this.remotepath.TabIndex = 7;
            // 
            // localview
            // 
            this.localview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.localview.FullRowSelect = true;
            this.localview.HideSelection = false;
            this.localview.Location = new System.Drawing.Point(12, 71);
            this.localview.Name = "localview";
            this.localview.Size = new System.Drawing.Size(480, 400);
            this.localview.TabIndex = 8;
            this.localview.UseCompatibleStateImageBehavior = false;
            this.localview.View = System.Windows.Forms.View.Details;
            this.localview.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listview_ColumnClick);
            this.localview.DoubleClick += new System.EventHandler(this.localview_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名前";
            this.columnHeader1.Width = 180;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "更新日時";
            this.columnHeader2.Width = 120;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "サイズ";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "種類";
            this.columnHeader4.Width = 70;
            // 
            // remoteview
            // 
            this.remoteview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8});
            this.remoteview.FullRowSelect = true;
            this.remoteview.HideSelection = false;
            this.remoteview.Location = new System.Drawing.Point(500, 71);
            this.remoteview.Name = "remoteview";
            this.remoteview.Size = new System.Drawing.Size(480, 400);
            this.remoteview.TabIndex = 9;
            this.remoteview.UseCompatibleStateImageBehavior = false;
            this.remoteview.View = System.Windows.Forms.View.Details;
            this.remoteview.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listview_ColumnClick);
            this.remoteview.DoubleClick += new System.EventHandler(this.remoteview_DoubleClick);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "名前";
            this.columnHeader5.Width = 180;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "更新日時";
            this.columnHeader6.Width = 120;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "サイズ";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader7.Width = 80;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "種類";
            this.columnHeader8.Width = 70;
            // 
            // upload
            // 
            this.upload.Location = new System.Drawing.Point(12, 480);
            this.upload.Name = "upload";
            this.upload.Size = new System.Drawing.Size(90, 23);
            this.upload.TabIndex = 10;
            this.upload.Text = "アップロード";
            this.upload.UseVisualStyleBackColor = true;
            this.upload.Click += new System.EventHandler(this.upload_Click);
            // 
            // download
            // 
            this.download.Location = new System.Drawing.Point(108, 480);
            this.download.Name = "download";
            this.download.Size = new System.Drawing.Size(90, 23);
            this.download.TabIndex = 11;
            this.download.Text = "ダウンロード";
            this.download.UseVisualStyleBackColor = true;
            this.download.Click += new System.EventHandler(this.download_Click);
            // 
            // containSubfolder
            // 
            this.containSubfolder.AutoSize = true;
            this.containSubfolder.Location = new System.Drawing.Point(206, 484);
            this.containSubfolder.Name = "containSubfolder";
            this.containSubfolder.Size = new System.Drawing.Size(120, 16);
            this.containSubfolder.TabIndex = 12;
            this.containSubfolder.Text = "サブフォルダを含む";
            this.containSubfolder.UseVisualStyleBackColor = true;
            // 
            // cancel
            // 
            this.cancel.Enabled = false;
            this.cancel.Location = new System.Drawing.Point(402, 480);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(90, 23);
            this.cancel.TabIndex = 13;
            this.cancel.Text = "中止";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // newname
            // 
            this.newname.Location = new System.Drawing.Point(500, 482);
            this.newname.MaxLength = 1000;
            this.newname.Name = "newname";
            this.newname.Size = new System.Drawing.Size(204, 19);
            this.newname.TabIndex = 14;
            // 
            // makedir
            // 
            this.makedir.Location = new System.Drawing.Point(710, 480);
            this.makedir.Name = "makedir";
            this.makedir.Size = new System.Drawing.Size(90, 23);
            this.makedir.TabIndex = 15;
            this.makedir.Text = "新規フォルダ";
            this.makedir.UseVisualStyleBackColor = true;
            this.makedir.Click += new System.EventHandler(this.makedir_Click);
            // 
            // rename
            // 
            this.rename.Location = new System.Drawing.Point(806, 480);
            this.rename.Name = "rename";
            this.rename.Size = new System.Drawing.Size(90, 23);
            this.rename.TabIndex = 16;
            this.rename.Text = "名前の変更";
            this.rename.UseVisualStyleBackColor = true;
            this.rename.Click += new System.EventHandler(this.rename_Click);
            // 
            // delete
            // 
            this.delete.Location = new System.Drawing.Point(902, 480);
            this.delete.Name = "delete";
            this.delete.Size = new System.Drawing.Size(78, 23);
            this.delete.TabIndex = 17;
            this.delete.Text = "削除";
            this.delete.UseVisualStyleBackColor = true;
            this.delete.Click += new System.EventHandler(this.delete_Click);
            // 
            // status
            // 
            this.status.AutoEllipsis = true;
            this.status.Location = new System.Drawing.Point(12, 512);
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(968, 12);
            this.status.TabIndex = 18;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 535);
            this.Controls.Add(this.status);
            this.Controls.Add(this.delete);
            this.Controls.Add(this.rename);
            this.Controls.Add(this.makedir);
            this.Controls.Add(this.newname);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.containSubfolder);
            this.Controls.Add(this.download);
            this.Controls.Add(this.upload);
            this.Controls.Add(this.remoteview);
            this.Controls.Add(this.localview);
            this.Controls.Add(this.remotepath);
            this.Controls.Add(this.remoteup);
            this.Controls.Add(this.localpath);
            this.Controls.Add(this.localup);
            this.Controls.Add(this.connect);
            this.Controls.Add(this.sitemodify);
            this.Controls.Add(this.siteadd);
            this.Controls.Add(this.sitelist);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "UpperDAV";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox sitelist;
        private System.Windows.Forms.Button siteadd;
        private System.Windows.Forms.Button sitemodify;
        private System.Windows.Forms.Button connect;
        private System.Windows.Forms.Button localup;
        private System.Windows.Forms.Label localpath;
        private System.Windows.Forms.Button remoteup;
        private System.Windows.Forms.Label remotepath;
        private System.Windows.Forms.ListView localview;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ListView remoteview;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.Button upload;
        private System.Windows.Forms.Button download;
        private System.Windows.Forms.CheckBox containSubfolder;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.TextBox newname;
        private System.Windows.Forms.Button makedir;
        private System.Windows.Forms.Button rename;
        private System.Windows.Forms.Button delete;
        private System.Windows.Forms.Label status;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
