namespace WindowsApplication1
{
    partial class OnTrial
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
            this.ontrialwbr = new System.Windows.Forms.WebBrowser();
            this.ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ontrialwbr
            // 
            this.ontrialwbr.Dock = System.Windows.Forms.DockStyle.Top;
            this.ontrialwbr.Location = new System.Drawing.Point(0, 0);
            this.ontrialwbr.MinimumSize = new System.Drawing.Size(20, 20);
            this.ontrialwbr.Name = "ontrialwbr";
            this.ontrialwbr.ScrollBarsEnabled = false;
            this.ontrialwbr.Size = new System.Drawing.Size(593, 427);
            this.ontrialwbr.TabIndex = 0;
            this.ontrialwbr.Url = new System.Uri("http://www.vendor.example/upperdav/ontrial.html", System.UriKind.Absolute);
            // 
            // ok
            // 
            this.ok.Location = new System.Drawing.Point(259, 437);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 1;
            this.ok.Text = "閉じる";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // OnTrial
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(593, 468);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.ontrialwbr);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OnTrial";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UpperDAV On Trial";
            this.Load += new System.EventHandler(this.OnTrail_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser ontrialwbr;
        private System.Windows.Forms.Button ok;
    }
}
