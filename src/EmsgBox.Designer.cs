namespace WindowsApplication1
{
    partial class EmsgBox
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
            this.msg = new System.Windows.Forms.Label();
            this.yes = new System.Windows.Forms.Button();
            this.all = new System.Windows.Forms.Button();
            this.no = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // msg
            // 
            this.msg.Location = new System.Drawing.Point(12, 20);
            this.msg.Name = "msg";
            this.msg.Size = new System.Drawing.Size(387, 30);
            this.msg.TabIndex = 0;
            this.msg.Text = "label";
            // 
            // yes
            // 
            this.yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yes.Location = new System.Drawing.Point(10, 62);
            this.yes.Name = "yes";
            this.yes.Size = new System.Drawing.Size(98, 23);
            this.yes.TabIndex = 1;
            this.yes.Text = "はい(&Y)";
            this.yes.UseVisualStyleBackColor = true;
            // 
            // all
            // 
            this.all.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.all.Location = new System.Drawing.Point(108, 62);
            this.all.Name = "all";
            this.all.Size = new System.Drawing.Size(98, 23);
            this.all.TabIndex = 2;
            this.all.Text = "すべて上書き(&A)";
            this.all.UseVisualStyleBackColor = true;
            // 
            // no
            // 
            this.no.DialogResult = System.Windows.Forms.DialogResult.No;
            this.no.Location = new System.Drawing.Point(206, 62);
            this.no.Name = "no";
            this.no.Size = new System.Drawing.Size(98, 23);
            this.no.TabIndex = 3;
            this.no.Text = "いいえ(&N)";
            this.no.UseVisualStyleBackColor = true;
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(304, 62);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(98, 23);
            this.cancel.TabIndex = 4;
            this.cancel.Text = "キャンセル";
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // EmsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(411, 96);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.no);
            this.Controls.Add(this.all);
            this.Controls.Add(this.yes);
            this.Controls.Add(this.msg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmsgBox";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "上書きの確認";
            this.Load += new System.EventHandler(this.EmsgBox_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label msg;
        private System.Windows.Forms.Button yes;
        private System.Windows.Forms.Button all;
        private System.Windows.Forms.Button no;
        private System.Windows.Forms.Button cancel;
        public string m_msg;
    }
}
