namespace WindowsApplication1
{
    partial class AddDialog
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
            this.label1 = new System.Windows.Forms.Label();
            this.urlbox = new System.Windows.Forms.TextBox();
            this.userid = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.passwd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.authtype = new System.Windows.Forms.ComboBox();
            this.docrypto = new System.Windows.Forms.CheckBox();
            this.cryptoPasswd = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.sitename = new System.Windows.Forms.TextBox();
            this.linkLocalFolder = new System.Windows.Forms.CheckBox();
            this.localFolder = new System.Windows.Forms.TextBox();
            this.siteaddRef = new System.Windows.Forms.Button();
            this.ignoreServerCert = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "URL(&U):";
            // 
            // urlbox
            // 
            this.urlbox.Location = new System.Drawing.Point(85, 41);
            this.urlbox.MaxLength = 1000;
            this.urlbox.Name = "urlbox";
            this.urlbox.Size = new System.Drawing.Size(335, 19);
            this.urlbox.TabIndex = 3;
            // 
            // userid
            // 
            this.userid.Location = new System.Drawing.Point(85, 68);
            this.userid.MaxLength = 1000;
            this.userid.Name = "userid";
            this.userid.Size = new System.Drawing.Size(197, 19);
            this.userid.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "ユーザーID(I):";
            // 
            // passwd
            // 
            this.passwd.Location = new System.Drawing.Point(85, 95);
            this.passwd.MaxLength = 1000;
            this.passwd.Name = "passwd";
            this.passwd.PasswordChar = '*';
            this.passwd.Size = new System.Drawing.Size(197, 19);
            this.passwd.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "パスワード(&P):";
            // 
            // ok
            // 
            this.ok.Location = new System.Drawing.Point(274, 286);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 17;
            this.ok.Text = "OK";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(353, 286);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 18;
            this.cancel.Text = "キャンセル";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 125);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "認証方式(&T):";
            // 
            // authtype
            // 
            this.authtype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.authtype.FormattingEnabled = true;
            this.authtype.Items.AddRange(new object[] {
            "Basic",
            "Digest",
            "Kerberos"});
            this.authtype.Location = new System.Drawing.Point(85, 122);
            this.authtype.Name = "authtype";
            this.authtype.Size = new System.Drawing.Size(83, 20);
            this.authtype.TabIndex = 9;
            // 
            // docrypto
            // 
            this.docrypto.AutoSize = true;
            this.docrypto.Location = new System.Drawing.Point(15, 158);
            this.docrypto.Name = "docrypto";
            this.docrypto.Size = new System.Drawing.Size(137, 16);
            this.docrypto.TabIndex = 10;
            this.docrypto.Text = "暗号化して保存する(&C)";
            this.docrypto.UseVisualStyleBackColor = true;
            this.docrypto.Click += new System.EventHandler(this.docrypto_Click);
            // 
            // cryptoPasswd
            // 
            this.cryptoPasswd.Location = new System.Drawing.Point(126, 179);
            this.cryptoPasswd.MaxLength = 1000;
            this.cryptoPasswd.Name = "cryptoPasswd";
            this.cryptoPasswd.PasswordChar = '*';
            this.cryptoPasswd.Size = new System.Drawing.Size(294, 19);
            this.cryptoPasswd.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(31, 181);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(93, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "暗号パスワード(&S):";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "サイト名(&N):";
            // 
            // sitename
            // 
            this.sitename.Location = new System.Drawing.Point(85, 14);
            this.sitename.MaxLength = 80;
            this.sitename.Name = "sitename";
            this.sitename.Size = new System.Drawing.Size(335, 19);
            this.sitename.TabIndex = 1;
            // 
            // linkLocalFolder
            // 
            this.linkLocalFolder.AutoSize = true;
            this.linkLocalFolder.Location = new System.Drawing.Point(15, 232);
            this.linkLocalFolder.Name = "linkLocalFolder";
            this.linkLocalFolder.Size = new System.Drawing.Size(202, 16);
            this.linkLocalFolder.TabIndex = 14;
            this.linkLocalFolder.Text = "次のローカルフォルダを連動して開く(&L)";
            this.linkLocalFolder.UseVisualStyleBackColor = true;
            // 
            // localFolder
            // 
            this.localFolder.Location = new System.Drawing.Point(32, 254);
            this.localFolder.MaxLength = 80;
            this.localFolder.Name = "localFolder";
            this.localFolder.Size = new System.Drawing.Size(317, 19);
            this.localFolder.TabIndex = 15;
            // 
            // siteaddRef
            // 
            this.siteaddRef.Location = new System.Drawing.Point(353, 252);
            this.siteaddRef.Name = "siteaddRef";
            this.siteaddRef.Size = new System.Drawing.Size(75, 23);
            this.siteaddRef.TabIndex = 16;
            this.siteaddRef.Text = "参照(&B)";
            this.siteaddRef.UseVisualStyleBackColor = true;
            this.siteaddRef.Click += new System.EventHandler(this.siteaddRef_Click);
            // 
            // ignoreServerCert
            // 
            this.ignoreServerCert.AutoSize = true;
            this.ignoreServerCert.Location = new System.Drawing.Point(15, 207);
            this.ignoreServerCert.Name = "ignoreServerCert";
            this.ignoreServerCert.Size = new System.Drawing.Size(185, 16);
            this.ignoreServerCert.TabIndex = 13;
            this.ignoreServerCert.Text = "サーバー証明書をチェックしない(&G)";
            this.ignoreServerCert.UseVisualStyleBackColor = true;
            // 
            // AddDialog
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(437, 320);
            this.Controls.Add(this.ignoreServerCert);
            this.Controls.Add(this.siteaddRef);
            this.Controls.Add(this.localFolder);
            this.Controls.Add(this.linkLocalFolder);
            this.Controls.Add(this.sitename);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cryptoPasswd);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.docrypto);
            this.Controls.Add(this.authtype);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.passwd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.userid);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.urlbox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "サイトの新規作成";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Closed_AddDialog);
            this.Load += new System.EventHandler(this.Load_AddDialog);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox urlbox;
        private System.Windows.Forms.TextBox userid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox passwd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox authtype;
        private System.Windows.Forms.CheckBox docrypto;
        private System.Windows.Forms.TextBox cryptoPasswd;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox sitename;
        private System.Windows.Forms.CheckBox linkLocalFolder;
        private System.Windows.Forms.TextBox localFolder;
        private System.Windows.Forms.Button siteaddRef;
        private System.Windows.Forms.CheckBox ignoreServerCert;

        public string m_sitename;
        public string m_url;
        public string m_userid;
        public string m_passwd;
        public string m_authtype;
        public string m_bCrypto;
        public string m_cryptoPasswd;
        public string m_linklocalfolder;
        public string m_localfolder;
        public string[] m_othersitename;
        public bool m_bAdd;
        bool m_passwdChanged;
        bool m_cryptpasswdChanged;
        public string m_ignoreServerCert;
    }
}
