/*
 * Shows whether the design program rescaled the design, with its front preview and, when there are
 * two previews, its back preview, both read from Client_ThumbPath. Next hides this form and opens
 * ListOrderInfo, while closing it sends the cancel message and ends the application.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WinApp
{
    /// <summary>
    /// Wizard step after the design program has fitted the design to the chosen paper: shows its
    /// preview images and whether the design was rescaled, and leads to the order summary.
    /// </summary>
    public class ConfirmPaperScale : System.Windows.Forms.Form
    {
        public ConfirmPaperScale()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            label_Scale = new System.Windows.Forms.Label();
            pictureBox_Front = new System.Windows.Forms.PictureBox();
            pictureBox_Back = new System.Windows.Forms.PictureBox();
            btn_Next = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(pictureBox_Front)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox_Back)).BeginInit();
            SuspendLayout();
            // 
            // label_Scale
            // 
            label_Scale.Location = new System.Drawing.Point(20, 20);
            label_Scale.Name = "label_Scale";
            label_Scale.Size = new System.Drawing.Size(560, 20);
            label_Scale.TabIndex = 0;
            // 
            // pictureBox_Front
            // 
            pictureBox_Front.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pictureBox_Front.Location = new System.Drawing.Point(20, 50);
            pictureBox_Front.Name = "pictureBox_Front";
            pictureBox_Front.Size = new System.Drawing.Size(275, 340);
            pictureBox_Front.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox_Front.TabIndex = 1;
            pictureBox_Front.TabStop = false;
            // 
            // pictureBox_Back
            // 
            pictureBox_Back.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pictureBox_Back.Location = new System.Drawing.Point(305, 50);
            pictureBox_Back.Name = "pictureBox_Back";
            pictureBox_Back.Size = new System.Drawing.Size(275, 340);
            pictureBox_Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox_Back.TabIndex = 2;
            pictureBox_Back.TabStop = false;
            // 
            // btn_Next
            // 
            btn_Next.Location = new System.Drawing.Point(493, 406);
            btn_Next.Name = "btn_Next";
            btn_Next.Size = new System.Drawing.Size(88, 28);
            btn_Next.TabIndex = 3;
            btn_Next.Text = "下一步";
            btn_Next.UseVisualStyleBackColor = true;
            btn_Next.Click += new System.EventHandler(this.btn_Next_Click);
            // 
            // ConfirmPaperScale
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(607, 466);
            Controls.Add(label_Scale);
            Controls.Add(pictureBox_Front);
            Controls.Add(pictureBox_Back);
            Controls.Add(btn_Next);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfirmPaperScale";
            Text = "確認設定結果";
            Load += new System.EventHandler(this.ConfirmPaperScale_Load);
            FormClosing += new FormClosingEventHandler(this.ConfirmPaperScale_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(pictureBox_Front)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox_Back)).EndInit();
            ResumeLayout(false);
        }
        #endregion

        private Label label_Scale;
        private PictureBox pictureBox_Front;
        private PictureBox pictureBox_Back;
        private Button btn_Next;

        private void ConfirmPaperScale_Load(object sender, EventArgs e)
        {
            if (ClientData.Client_IfScale == 1)
            {
                label_Scale.Text = "您的設計已依所選紙張大小縮放，請確認預覽圖。";
            }
            else
            {
                label_Scale.Text = "您的設計符合所選紙張大小，未經縮放。";
            }
            // The front preview is always loaded, so a missing WebThumb-1.png makes the load
            // handler throw.
            pictureBox_Front.Image = LoadThumb("\\WebThumb-1.png");
            pictureBox_Back.Visible = ClientData.Client_ThumbCount == 2;
            if (pictureBox_Back.Visible)
            {
                pictureBox_Back.Image = LoadThumb("\\WebThumb-2.png");
            }
        }

        // 預覽圖由設計程式產生於 Client_ThumbPath
        private Image LoadThumb(string name)
        {
            // Reading the bytes first means the file is not held open while the image is shown.
            // The MemoryStream has to stay alive with the Image, so it is not disposed.
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(ClientData.Client_ThumbPath + name)));
        }

        private void btn_Next_Click(object sender, EventArgs e)
        {
            // Hide rather than Close, so FormClosing does not send a cancel when moving forward.
            Hide();
            ListOrderInfo frm = new ListOrderInfo();
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Show();
        }

        private void ConfirmPaperScale_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClientData.SendMSG(ClientData.WebPrint_Client_Cancel, 0, 0, "Cancel", 0);  //send cancel msg to WebPrint.
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();  // Mono raises this again from Application.Exit
        }
    }
}
