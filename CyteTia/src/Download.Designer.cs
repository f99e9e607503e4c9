using System;
using System.IO;
using System.Threading;
using System.Net;

namespace CyteTia
{
    partial class Download
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.UpdateProgressBar = new System.Windows.Forms.ProgressBar();
            this.CancelDownload = new System.Windows.Forms.Button();
            this.DoUpdate = new System.Windows.Forms.Button();
            this.WorkInfo = new System.Windows.Forms.Label();
            this.CancelUpdate = new System.Windows.Forms.Button();
            this.PercentOfDownload = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // UpdateProgressBar
            // 
            this.UpdateProgressBar.Location = new System.Drawing.Point(14, 13);
            this.UpdateProgressBar.Name = "UpdateProgressBar";
            this.UpdateProgressBar.Size = new System.Drawing.Size(285, 23);
            this.UpdateProgressBar.TabIndex = 0;
            // 
            // CancelDownload
            // 
            this.CancelDownload.Location = new System.Drawing.Point(9, 94);
            this.CancelDownload.Name = "CancelDownload";
            this.CancelDownload.Size = new System.Drawing.Size(100, 23);
            this.CancelDownload.TabIndex = 1;
            this.CancelDownload.UseVisualStyleBackColor = true;
            this.CancelDownload.Click += new System.EventHandler(this.CancelDownload_Click);
            // 
            // DoUpdate
            // 
            this.DoUpdate.Location = new System.Drawing.Point(118, 94);
            this.DoUpdate.Name = "DoUpdate";
            this.DoUpdate.Size = new System.Drawing.Size(100, 23);
            this.DoUpdate.TabIndex = 2;
            this.DoUpdate.Click += new System.EventHandler(this.DoUpdate_Click);
            // 
            // WorkInfo
            // 
            this.WorkInfo.Location = new System.Drawing.Point(26, 47);
            this.WorkInfo.Name = "WorkInfo";
            this.WorkInfo.Size = new System.Drawing.Size(273, 37);
            this.WorkInfo.TabIndex = 1;
            this.WorkInfo.Click += new System.EventHandler(this.WorkInfo_Click);
            // 
            // CancelUpdate
            // 
            this.CancelUpdate.Location = new System.Drawing.Point(228, 94);
            this.CancelUpdate.Name = "CancelUpdate";
            this.CancelUpdate.Size = new System.Drawing.Size(100, 23);
            this.CancelUpdate.TabIndex = 0;
            this.CancelUpdate.Click += new System.EventHandler(this.CancelUpdate_Click);
            // 
            // PercentOfDownload
            // 
            this.PercentOfDownload.AutoSize = true;
            this.PercentOfDownload.Location = new System.Drawing.Point(300, 18);
            this.PercentOfDownload.Name = "PercentOfDownload";
            this.PercentOfDownload.Size = new System.Drawing.Size(0, 12);
            this.PercentOfDownload.TabIndex = 3;
            // 
            // Download
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(339, 122);
            this.Controls.Add(this.PercentOfDownload);
            this.Controls.Add(this.CancelUpdate);
            this.Controls.Add(this.WorkInfo);
            this.Controls.Add(this.DoUpdate);
            this.Controls.Add(this.CancelDownload);
            this.Controls.Add(this.UpdateProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Download";
            this.Text = "Download";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Download_Load);
            this.Shown += new System.EventHandler(this.Download_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Download_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // 根据更新目录中已下载文件的总大小刷新进度条
        private void UpdateProgressBarUI()
        {
            try
            {
                long downloadedLength = 0;
                do
                {
                    downloadedLength = 0;
                    DirectoryInfo updateDir = new DirectoryInfo(MyUpdateFolder);
                    FileInfo[] files = updateDir.GetFiles();
                    foreach (FileInfo file in files)
                    {
                        downloadedLength += file.Length;
                    }
                    // The controls are set on their own thread: under Mono, drawing them from
                    // this thread corrupts the window system's state.
                    Invoke((System.Windows.Forms.MethodInvoker)delegate
                    {
                        if (downloadedLength < Program.TotalLength)
                        {
                            UpdateProgressBar.Value = (int)(downloadedLength * 1000L / Program.TotalLength);
                        }
                        else
                        {
                            downloadedLength = Program.TotalLength;
                            UpdateProgressBar.Value = 1000;
                        }

                        int percent = (int)(downloadedLength * 100L / Program.TotalLength);
                        PercentOfDownload.Text = percent.ToString() + "%";
                    });
                } while (downloadedLength < Program.TotalLength);
            }
            catch (Exception)
            {
                bAlive = false;
            }
        }

        private System.Windows.Forms.ProgressBar UpdateProgressBar;
        private System.Windows.Forms.Button CancelDownload;
        private System.Windows.Forms.Button DoUpdate;
        private System.Windows.Forms.Label WorkInfo;
        private System.Windows.Forms.Button CancelUpdate;
        private System.Windows.Forms.Label PercentOfDownload;

        private ThreadStart UpdateTS;
        private ThreadStart UpdateUI;
        private Thread oThread;
        private Thread pBarThread;
        private string RestartAppPath;
        private WebClient MyClient;
        private StateOfDownLoad stateOfDownLoad;
        private bool IsExecute;
        private bool bCancel;
    }
}
