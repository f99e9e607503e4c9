namespace CyteTia
{
    partial class Update
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.CancelCheckNewVer = new System.Windows.Forms.Button();
            this.Label_CheckVer = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CancelCheckNewVer
            // 
            this.CancelCheckNewVer.Location = new System.Drawing.Point(87, 73);
            this.CancelCheckNewVer.Name = "CancelCheckNewVer";
            this.CancelCheckNewVer.Size = new System.Drawing.Size(102, 23);
            this.CancelCheckNewVer.TabIndex = 1;
            this.CancelCheckNewVer.Text = "取消檢查更新";
            this.CancelCheckNewVer.UseVisualStyleBackColor = true;
            this.CancelCheckNewVer.Click += new System.EventHandler(this.CancelCheckNewVer_Click);
            // 
            // Label_CheckVer
            // 
            this.Label_CheckVer.AutoSize = true;
            this.Label_CheckVer.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label_CheckVer.Location = new System.Drawing.Point(24, 36);
            this.Label_CheckVer.Name = "Label_CheckVer";
            this.Label_CheckVer.Size = new System.Drawing.Size(252, 14);
            this.Label_CheckVer.TabIndex = 2;
            this.Label_CheckVer.Text = "正在檢查服務器是否有更新文件... ...";
            // 
            // Update
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(292, 118);
            this.Controls.Add(this.Label_CheckVer);
            this.Controls.Add(this.CancelCheckNewVer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Update";
            this.Text = "Update";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Update_Load);
            this.Shown += new System.EventHandler(this.Update_Shown);
            this.Activated += new System.EventHandler(this.Update_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button CancelCheckNewVer;
        private System.Windows.Forms.Label Label_CheckVer;

    }
}
