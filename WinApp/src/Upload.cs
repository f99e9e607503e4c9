/*
 * Runs the last step of a print order. When the form loads, a background thread reads the package
 * file and its front preview image (and the back one, if present) into memory. It sends them in
 * one AddShop web-service call while a second thread loops the progress bar. The outcome is
 * reported with a message box, a finish message through ClientData.SendMSG and an application
 * exit. The cancel and back buttons pause both threads while the user confirms, then abort them
 * and delete the package. Canceled, LocalUpload and ThreadStatus tell the upload thread's catch
 * block and the button handlers how the threads ended or whether they exist. A chunked upload path
 * and two form-encoded POST helpers build their URLs from the web service address.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Net;
using WinApp.WebServer;
using WinApp.UploadService;
using System.Xml;

namespace WinApp
{
    /// <summary>
    /// Fixed-size dialog with no control box. It is left through its buttons, the upload thread's
    /// exit calls or a close, and every close path goes through Upload_FormClosing.
    /// </summary>
    public class Upload : System.Windows.Forms.Form
    {
        //Create Web Service instance
        private WebPrintService MyWebService = new WebPrintService();
        /// <summary>
        /// Client that CallAddShop uses for the single AddShop call. Its timeout and redirect
        /// settings are set there, just before the call.
        /// </summary>
        private WebPrinting TWservice = new WebPrinting();
        /// <summary>
        /// Credential sent with AddShop. CallAddShop and SleepUpload fill in its name and encoded
        /// password before use, so it is only complete once one of them has run.
        /// </summary>
        private APcredential credential = new APcredential();
        /// <summary>
        /// Base address from the web service proxy. The two POST helpers append a method name to
        /// it, for example base + "/GetOrderDetail".
        /// </summary>
        private string WebServiceURL;
        //判斷線程是否還在工作，還是死掉
        private int ThreadStatus = 1; 
        //errorCode = 0，未知的异常
        //errorCode = 1，无此帐号
        //errorCode = 2，密码错误
        //errorCode = 3，帐号未启动
        //errorCode = 4，密码错误，帐号未启动
        //errorCode = 5，数据库timeout
        //errorCode = 6，印刷产品代码错误
        //errorCode = 7，印刷产品子代码错误
        //errorCode = 8，产品类别代码错误
        //errorCode = 9，产品代码错误
        //errorCode = 10，未上传印刷之档案
        //errorCode = 11，印刷档名未填入
        //errorCode = 12，AP认证不合法
        //errorCode = 13，未上传印刷预览之图档
        //errorCode = 99，其他--> result = errorCode
        public enum ErrorCode
        {
            /// <summary>
            /// CallAddShop casts the server's error code to this enum and shows ToString() to the
            /// user. A defined value shows its name; an undefined one such as 14 shows the digits
            /// "14".
            /// </summary>
            無此帳號 = 1,
            密碼錯誤 = 2,
            帳號未啟動 = 3,
            密碼錯誤及帳號未啟動 = 4,
            資料庫timeout = 5,
            印刷產品代碼錯誤 = 6,
            印刷產品子代碼錯誤 = 7,
            產品類別代碼錯誤 = 8,
            產品代碼錯誤 = 9,
            未上傳印刷之檔案 = 10,
            印刷檔名未填入 = 11,
            AP認證不合法 = 12,
            未上傳印刷預覽之檔案 = 13,
            其他 = 99
        }

        /// <summary>
        /// These order fields are copied from ClientData once, in the constructor, so later changes
        /// to ClientData are not seen by this form.
        /// </summary>
        private string MyUserID;
        private string MyConsignee = "";
        private string str_Tel = "";
        private string str_Fare = "0";
        private string FullAddress = "";
        private string MyPaperKinds = "";
        private string MyPaperSize = "";
        private string MyPaperTexture = "";
        private string MyPaperCount = "";
        private string MySubTotal = "0";
        private string MyTotal = "";
        private string MyDoublePrint = "";

        /// <summary>
        /// Set from ClientData in the constructor. In the code shown it is only read as a candidate
        /// argument for DoPOSTHttpRequest.
        /// </summary>
        private string MySN;
        /// <summary>
        /// Value returned by AddShop; CallAddShop treats any non-zero value as a completed upload.
        /// </summary>
        private int CarNO = 0;
        /// <summary>
        /// Set to 1 before a user-confirmed abort so the catch block in CallAddShop skips its
        /// network-failure message; reset to 0 when the user backs out of the dialog.
        /// </summary>
        private int Canceled = 0;
        private int Paused = 0;
        /// <summary>
        /// Becomes 1 only in SleepUpload, which never starts ProcessBarThread. The button handlers
        /// check it before touching that thread.
        /// </summary>
        private int LocalUpload = 0;//默认没有使用本地上传

        //UploadThread
        private ThreadStart UploadTS;//保存线程指针
        /// <summary>
        /// Created and started in Upload_Load, so it is non-null for every button handler.
        /// </summary>
        private Thread UploadThread;//线程

        //ProcessBarThread
        private ThreadStart ProcessBarTS;//保存线程指针
        /// <summary>
        /// Created inside CallAddShop only after the three files have been read, so it can still be
        /// null when a button is clicked early; the handlers check for that.
        /// </summary>
        private Thread ProcessBarThread;//线程

        public Upload()
        {
            //
            // Required for Windows Form Designer support
            //
            MyUserID = ClientData.Client_UID;
            // The constructor snapshots the order details before InitializeComponent runs; no
            // control is touched here.
            MyConsignee = ClientData.Client_Consignee;
            str_Tel = ClientData.Client_Tel;
            str_Fare = ClientData.Client_Fare;
            FullAddress = ClientData.Client_FullAddress;
            MyPaperKinds = ClientData.Client_PaperKinds;
            MyPaperSize = ClientData.Client_PaperSize;
            MyPaperTexture = ClientData.Client_PaperTexture;
            MyPaperCount = ClientData.Client_PaperCount;
            MySubTotal = ClientData.Client_Subtotal;
            MyTotal = ClientData.Client_TOTAL;
            MySN = ClientData.Client_SN;
            MyDoublePrint = ClientData.Client_DoublePrint;
            // Read from the proxy's Url so the POST helpers target the same server as the SOAP
            // calls.
            WebServiceURL = MyWebService.Url;

            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true; the base form then
            // cleans up its own handle either way.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(
                Upload));
            label_Notice = new System.Windows.Forms.Label();
            UploadProgressBar = new System.Windows.Forms.ProgressBar();
            btn_CancelUpload = new System.Windows.Forms.Button();
            btn_BacktoOrderList = new System.Windows.Forms.Button();
            textBox1 = new System.Windows.Forms.TextBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            pictureBox8 = new System.Windows.Forms.PictureBox();
            pictureBox7 = new System.Windows.Forms.PictureBox();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            label1 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label_Success = new System.Windows.Forms.Label();
            btn_PayLater = new System.Windows.Forms.Button();
            btn_PayNow = new System.Windows.Forms.Button();
            label_Info = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox4)).
                BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).
                BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox8)).
                BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).
                BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).
                BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).
                BeginInit();
            SuspendLayout();
            // 
            // label_Notice
            // 
            label_Notice.AutoSize = true;
            label_Notice.BackColor = System.Drawing.Color.Transparent;
            label_Notice.Font = new System.Drawing.Font("PMingLiU", 9.75F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label_Notice.ForeColor = System.Drawing.SystemColors.ControlText;
            label_Notice.Location = new System.Drawing.Point(202, 83);
            label_Notice.Name = "label_Notice";
            label_Notice.Size = new System.Drawing.Size(119, 13);
            label_Notice.TabIndex = 0;
            label_Notice.Text = "上傳中，請稍候... ...";
            // 
            // UploadProgressBar
            // 
            UploadProgressBar.BackColor = System.Drawing.SystemColors.Control;
            UploadProgressBar.Location = new System.Drawing.Point(178, 116);
            UploadProgressBar.Maximum = 1000;
            UploadProgressBar.Name = "UploadProgressBar";
            UploadProgressBar.Size = new System.Drawing.Size(397, 32);
            UploadProgressBar.Step = 100;
            UploadProgressBar.TabIndex = 1;
            // 
            // btn_CancelUpload
            // 
            btn_CancelUpload.Font = new System.Drawing.Font("PMingLiU", 9.75F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            btn_CancelUpload.Location = new System.Drawing.Point(475, 163);
            btn_CancelUpload.Name = "btn_CancelUpload";
            btn_CancelUpload.Size = new System.Drawing.Size(84, 28);
            btn_CancelUpload.TabIndex = 2;
            btn_CancelUpload.Text = "取消上傳";
            btn_CancelUpload.UseVisualStyleBackColor = true;
            btn_CancelUpload.Click += 
                new System.EventHandler(this.btn_CancelUpload_Click);
            // 
            // btn_BacktoOrderList
            // 
            btn_BacktoOrderList.Font = new System.Drawing.Font("PMingLiU", 9.75F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            btn_BacktoOrderList.Location = new System.Drawing.Point(487, 406);
            btn_BacktoOrderList.Name = "btn_BacktoOrderList";
            btn_BacktoOrderList.Size = new System.Drawing.Size(88, 28);
            btn_BacktoOrderList.TabIndex = 3;
            btn_BacktoOrderList.Text = "上一步";
            btn_BacktoOrderList.UseVisualStyleBackColor = true;
            btn_BacktoOrderList.Click += 
                new System.EventHandler(this.btn_BacktoOrderList_Click);
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(475, 86);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(100, 23);
            textBox1.TabIndex = 7;
            // 
            // groupBox1
            // 
            groupBox1.BackColor = System.Drawing.Color.Transparent;
            groupBox1.Controls.Add(pictureBox4);
            groupBox1.Controls.Add(pictureBox1);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(pictureBox8);
            groupBox1.Controls.Add(pictureBox7);
            groupBox1.Controls.Add(pictureBox3);
            groupBox1.Controls.Add(pictureBox2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Location = new System.Drawing.Point(-1, -8);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(141, 478);
            groupBox1.TabIndex = 18;
            groupBox1.TabStop = false;
            // 
            // pictureBox4
            // 
            pictureBox4.BackgroundImage = 
                WinApp.Properties.Resources.tick;
            pictureBox4.Location = new System.Drawing.Point(11, 167);
            pictureBox4.Name = "pictureBox4";
            pictureBox4.Size = new System.Drawing.Size(13, 13);
            pictureBox4.TabIndex = 17;
            pictureBox4.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImage = 
                WinApp.Properties.Resources.tick;
            pictureBox1.Location = new System.Drawing.Point(11, 125);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(13, 13);
            pictureBox1.TabIndex = 16;
            pictureBox1.TabStop = false;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("PMingLiU", 9F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label5.ForeColor = System.Drawing.SystemColors.ControlText;
            label5.Location = new System.Drawing.Point(32, 167);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(53, 12);
            label5.TabIndex = 15;
            label5.Text = "預覽效果";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("PMingLiU", 9F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label4.ForeColor = System.Drawing.SystemColors.ControlText;
            label4.Location = new System.Drawing.Point(32, 127);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(77, 12);
            label4.TabIndex = 14;
            label4.Text = "確認設定結果";
            // 
            // pictureBox8
            // 
            pictureBox8.BackgroundImage = 
                WinApp.Properties.Resources.tick;
            pictureBox8.Location = new System.Drawing.Point(11, 247);
            pictureBox8.Name = "pictureBox8";
            pictureBox8.Size = new System.Drawing.Size(13, 13);
            pictureBox8.TabIndex = 13;
            pictureBox8.TabStop = false;
            // 
            // pictureBox7
            // 
            pictureBox7.BackgroundImage = 
                WinApp.Properties.Resources.tick;
            pictureBox7.Location = new System.Drawing.Point(11, 207);
            pictureBox7.Name = "pictureBox7";
            pictureBox7.Size = new System.Drawing.Size(13, 13);
            pictureBox7.TabIndex = 12;
            pictureBox7.TabStop = false;
            // 
            // pictureBox3
            // 
            pictureBox3.BackgroundImage = 
                WinApp.Properties.Resources.tick;
            pictureBox3.Location = new System.Drawing.Point(11, 80);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(13, 13);
            pictureBox3.TabIndex = 8;
            pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.BackgroundImage = 
                WinApp.Properties.Resources.tick;
            pictureBox2.Location = new System.Drawing.Point(11, 37);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(13, 13);
            pictureBox2.TabIndex = 7;
            pictureBox2.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("PMingLiU", 9F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label1.ForeColor = System.Drawing.Color.FromArgb(172, 172, 172);
            label1.Location = new System.Drawing.Point(33, 247);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(29, 12);
            label1.TabIndex = 6;
            label1.Text = "完成";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("PMingLiU", 9F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label7.ForeColor = System.Drawing.Color.Black;
            label7.Location = new System.Drawing.Point(33, 207);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(89, 12);
            label7.TabIndex = 5;
            label7.Text = "確認訂購與上傳";
            // 
            // label3
            // 
            label3.Font = new System.Drawing.Font("PMingLiU", 9F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label3.ForeColor = System.Drawing.Color.Black;
            label3.Location = new System.Drawing.Point(30, 77);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(76, 35);
            label3.TabIndex = 1;
            label3.Text = "選擇紙張與印刷資訊";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("PMingLiU", 9F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label2.ForeColor = System.Drawing.Color.Black;
            label2.Location = new System.Drawing.Point(30, 37);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(101, 12);
            label2.TabIndex = 0;
            label2.Text = "登入線上印刷服務";
            // 
            // label_Success
            // 
            label_Success.AutoSize = true;
            label_Success.BackColor = System.Drawing.Color.Transparent;
            label_Success.Font = new System.Drawing.Font("PMingLiU", 9.75F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            label_Success.ForeColor = System.Drawing.Color.Black;
            label_Success.Location = new System.Drawing.Point(340, 83);
            label_Success.Name = "label_Success";
            label_Success.Size = new System.Drawing.Size(59, 13);
            label_Success.TabIndex = 19;
            label_Success.Text = "上傳完成";
            // 
            // btn_PayLater
            // 
            btn_PayLater.Font = new System.Drawing.Font("PMingLiU", 9.75F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            btn_PayLater.Location = new System.Drawing.Point(487, 323);
            btn_PayLater.Name = "btn_PayLater";
            btn_PayLater.Size = new System.Drawing.Size(88, 28);
            btn_PayLater.TabIndex = 20;
            btn_PayLater.Text = "稍後結帳";
            btn_PayLater.UseVisualStyleBackColor = true;
            btn_PayLater.Click += 
                new System.EventHandler(this.btn_PayLater_Click);
            // 
            // btn_PayNow
            // 
            btn_PayNow.Font = new System.Drawing.Font("PMingLiU", 9.75F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
            btn_PayNow.Location = new System.Drawing.Point(487, 357);
            btn_PayNow.Name = "btn_PayNow";
            btn_PayNow.Size = new System.Drawing.Size(88, 28);
            btn_PayNow.TabIndex = 21;
            btn_PayNow.Text = "立即結帳";
            btn_PayNow.UseVisualStyleBackColor = true;
            btn_PayNow.Click += 
                new System.EventHandler(this.btn_PayNow_Click);
            // 
            // label_Info
            // 
            label_Info.BackColor = System.Drawing.Color.Transparent;
            label_Info.Font = new System.Drawing.Font("PMingLiU", 9.75F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            label_Info.Location = new System.Drawing.Point(194, 207);
            label_Info.Name = "label_Info";
            label_Info.Size = new System.Drawing.Size(360, 40);
            label_Info.TabIndex = 22;
            label_Info.Text = 
                "上傳完畢，如果還有其他作品要送印,請按“稍後結帳”，如果已完成所有送印資料，請按“立即結帳”至我的印刷清單查看購買資訊并結帳。";
            // 
            // Upload
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackgroundImage = 
                WinApp.Properties.Resources.PM8_bg;
            ClientSize = new System.Drawing.Size(609, 468);
            ControlBox = false;
            Controls.Add(label_Info);
            Controls.Add(btn_PayNow);
            Controls.Add(btn_PayLater);
            Controls.Add(label_Success);
            Controls.Add(groupBox1);
            Controls.Add(textBox1);
            Controls.Add(btn_BacktoOrderList);
            Controls.Add(btn_CancelUpload);
            Controls.Add(UploadProgressBar);
            Controls.Add(label_Notice);
            Font = new System.Drawing.Font("PMingLiU", 10F, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Upload";
            Text = "確認訂購與上傳";
            Load += new System.EventHandler(this.Upload_Load);
            Activated += 
                new System.EventHandler(this.Upload_Activated);
            FormClosing += 
                new FormClosingEventHandler(this.Upload_FormClosing);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox4)).
                EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).
                EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox8)).
                EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).
                EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).
                EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).
                EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        /// <summary>
        /// Never assigned in this form, so Dispose finds it null and skips it.
        /// </summary>
        private IContainer components;

        private Label label_Notice;
        private ProgressBar UploadProgressBar;
        private Button btn_CancelUpload;
        private Button btn_BacktoOrderList;
        /// <summary>
        /// Hidden in Upload_Load and given no text anywhere shown.
        /// </summary>
        private TextBox textBox1;
        
        private GroupBox groupBox1;
        private PictureBox pictureBox8;
        private PictureBox pictureBox7;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private Label label1;
        private Label label7;
        private Label label3;
        private Label label2;
        private Label label_Success;
        private Button btn_PayLater;
        private Button btn_PayNow;
        private Label label_Info;
        private Label label5;
        private Label label4;
        private PictureBox pictureBox4;
        private PictureBox pictureBox1;

        /// <summary>
        /// Success widgets start hidden, and the upload starts on its own thread so the form stays
        /// responsive during the long AddShop call.
        /// </summary>
        private void Upload_Load(object sender, System.EventArgs e)
        {
            pictureBox8.Visible = false;
            label_Notice.Visible = true;
            label_Success.Visible = false;
            label_Info.Visible = false;
            btn_PayLater.Visible = false;
            btn_PayNow.Visible = false;
            textBox1.Hide();
            // CallAddShop, not SleepUpload, is the thread body, so the one-shot AddShop path is
            // the one used on load.
            UploadTS = new ThreadStart(CallAddShop);
            UploadThread = new Thread(UploadTS);
            UploadThread.Start();
        }

        // 按上一步按鈕
        private void btn_BacktoOrderList_Click(
            object sender, System.EventArgs e)
        {
            // ThreadStatus is 0 only after a SleepUpload failure branch; the thread is then
            // finishing on its own and is aborted without the suspend and confirm steps.
            if (ThreadStatus == 0)
            {
                UploadThread.Abort(); //線程已經死掉，不用再恢復，直接抹殺線程呢
                System.GC.Collect();
                System.Threading.Thread.Sleep(400);
                System.GC.Collect();
                File.Delete(ClientData.Client_PackagePath); //刪除打包檔
                // The form is hidden rather than closed, so Upload_FormClosing does not run and no
                // Cancel message is sent on this path.
                Hide(); //本窗體隱藏
                ListOrderInfo frm = new ListOrderInfo();
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.Show(); //切換至前窗體
            }
            else
            {
                // Both threads are frozen while the confirmation dialog is open, so neither the
                // upload thread nor the progress bar advances behind it.
                if (LocalUpload == 0 && ProcessBarThread != null)
                {
                    ProcessBarThread.Suspend(); //掛起進度條線程
                }
                UploadThread.Suspend(); //掛起上傳線程
                Paused = 1;

                if (MessageBox.Show(
                    "確定要取消上傳嗎？", 
                    "取消上傳", 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Question, 
                    MessageBoxDefaultButton.Button2) 
                    == DialogResult.OK)
                {
                    // Canceled must be 1 before Abort, because the abort lands in CallAddShop's
                    // catch block, which shows a network error only when Canceled is 0.
                    Paused = 1;
                    Canceled = 1;
                    // Resume comes before Abort because aborting a suspended thread raises
                    // ThreadStateException in the caller instead of stopping it.
                    UploadThread.Resume(); //恢復上傳線程
                    UploadThread.Abort(); //抹殺線程
                    if (LocalUpload == 0 && ProcessBarThread != null)
                    {
                        ProcessBarThread.Resume(); //恢復進度條線程
                        ProcessBarThread.Abort(); //抹殺線程
                    }
                    GC.Collect();
                    Thread.Sleep(400);
                    GC.Collect();
                    File.Delete(ClientData.Client_PackagePath); //刪除打包檔
                    Hide();
                    ListOrderInfo frm = new ListOrderInfo();
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.Show(); //切換至前窗體
                }
                else
                {
                    // On Cancel, both flags are cleared and the threads continue exactly where
                    // they were suspended.
                    Canceled = 0;
                    Paused = 0;
                    UploadThread.Resume(); //恢復上傳線程
                    if (LocalUpload == 0 && ProcessBarThread != null)
                    {
                        ProcessBarThread.Resume(); //恢復進度條線程
                    }
                }
            }

        }

        // 按"取消上傳"按鈕
        private void btn_CancelUpload_Click(object sender, System.EventArgs e)
        {
            // Same early path as the back button, but it ends the whole process instead of
            // returning to the order list.
            if (ThreadStatus == 0)
            {
                UploadThread.Abort(); //線程已經死掉，不用再恢復，直接抹殺線程呢
                MessageBox.Show("上傳不成功，程序結束", "WinApp");
                System.GC.Collect();
                System.Threading.Thread.Sleep(400);
                System.GC.Collect();
                File.Delete(ClientData.Client_PackagePath); //刪除打包檔
                // The Cancel message is sent by hand because killing the process skips
                // Upload_FormClosing and every other handler.
                ClientData.SendMSG(
                    ClientData.WebPrint_Client_Cancel, 0, 0, "", 0);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else
            {
                // The order of suspension differs from the back button (upload thread first), but
                // both threads are paused before the dialog either way.
                UploadThread.Suspend(); //掛起上傳線程
                if (LocalUpload == 0 && ProcessBarThread != null)
                {
                    ProcessBarThread.Suspend(); //掛起進度條線程
                }
                Paused = 1;

                if (MessageBox.Show(
                    "確定要取消上傳嗎？", 
                    "取消上傳", 
                    MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Question, 
                    MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    Canceled = 1;
                    Paused = 1;
                    UploadThread.Resume(); //恢復上傳線程
                    UploadThread.Abort(); //抹殺線程
                    if ( LocalUpload == 0 && ProcessBarThread != null)
                    {
                        ProcessBarThread.Resume(); //恢復進度條線程
                        ProcessBarThread.Abort(); //抹殺線程
                    }
                    // This is set on the UI thread after ProcessBarThread was aborted, so no later
                    // tick overwrites the zero.
                    UploadProgressBar.Value = 0;
                    MessageBox.Show("用戶取消上傳，程序結束", "WinApp");
                    System.GC.Collect();
                    System.Threading.Thread.Sleep(400);
                    System.GC.Collect();
                    File.Delete(ClientData.Client_PackagePath); //刪除打包檔
                    ClientData.SendMSG(
                        ClientData.WebPrint_Client_Cancel, 0, 0, "", 0);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    Canceled = 0;
                    Paused = 0;
                    UploadThread.Resume(); //恢復上傳線程
                    if (LocalUpload == 0 && ProcessBarThread != null)
                    {
                        ProcessBarThread.Resume(); //恢復進度條線程
                    }
                }
            }
        }

        private void CallAddShop()
        {
            // Passed by ref to AddShop, which may set it to an ErrorCode value; it stays 0 if the
            // server reports none.
            int errorCode = 0;
            // int.Parse throws on a missing or non-numeric ClientData value. That happens before
            // the try block, so such a failure is not caught in this method.
            int PID = int.Parse(ClientData.PID);
            int PDID = int.Parse(ClientData.PDID);
            int PtypeID = int.Parse(ClientData.PtypeID);
            string PtypeName = ClientData.PtypeName;
            string PzipFileName = ClientData.PzipFileName;
            int alpha = 0;

            credential.ApName = "PrintMagic";
            credential.ApPassword = ClientData.AESEncoder("PrintMagic");
            credential.SerialNumber = "";

            string PackagePath; // 打包檔路徑
            string ImageFrontPath; // 正面預覽圖路徑
            string ImageBackPath; // 背面預覽圖路徑

            PackagePath = ClientData.Client_PackagePath;
            // The previews are expected as WebThumb-1.png (front, required) and WebThumb-2.png
            // (back, optional) in the thumbnail folder.
            ImageFrontPath = ClientData.Client_ThumbPath + "\\WebThumb-1.png";
            ImageBackPath = ClientData.Client_ThumbPath + "\\WebThumb-2.png";

            FileInfo fileInfo = new FileInfo(PackagePath);
            int fileSize = System.Convert.ToInt32(fileInfo.Length);
            // The limit is 100 * 1024 * 1024 = 104,857,600 bytes; a 104,857,601-byte package is
            // rejected. Kill ends the process at once, so nothing after this runs for oversize
            // files.
            if (fileSize > 100 * 1024 * 1024)
            {
                MessageBox.Show(
                    "檔案大小超過限制，只能上傳不大於100MB的檔案. 建議您縮小原始的影像檔尺寸後再上傳.\n\r\n\r如需要相關協助，請 Email 到 contactus@printservice.example 或撥打客服專線 02-0000-0000 ", 
                    "WinApp");
                ClientData.SendMSG(
                    ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            // The whole package is held in memory, because AddShop takes the bytes in a single
            // call rather than in chunks.
            FileStream fs =
                new FileStream(PackagePath, FileMode.Open, FileAccess.Read, 
                FileShare.ReadWrite);
            byte[] byPackage = new byte[System.Convert.ToInt32(fs.Length)];
            fs.Read(byPackage, 0, System.Convert.ToInt32(fs.Length));
            fs.Close();

            FileStream fs_thumb =
                new FileStream(ImageFrontPath, FileMode.Open, FileAccess.Read, 
                FileShare.ReadWrite);
            byte[] byfront = new byte[System.Convert.ToInt32(fs_thumb.Length)];
            fs_thumb.Read(
                byfront, 0, System.Convert.ToInt32(fs_thumb.Length));
            fs_thumb.Close();

            // Without a back preview an empty array is sent, not null.
            byte[] byback = new byte[0];
            if (System.IO.File.Exists(ImageBackPath))
            {
                // Thumb2 預覽背面圖，如果存在。
                FileStream fs_thumb2 =
                    new FileStream(ImageBackPath, FileMode.Open, 
                    FileAccess.Read, FileShare.ReadWrite);
                byback = new byte[System.Convert.ToInt32(fs_thumb2.Length)];
                fs_thumb2.Read(
                    byback, 0, System.Convert.ToInt32(fs_thumb2.Length));
                fs_thumb2.Close();
            }

            // 3,600,000 ms is one hour, the longest the single AddShop request may take before the
            // proxy gives up.
            const int TIMEOUTMS = 3600000;
            TWservice.AllowAutoRedirect = true;
            TWservice.Timeout = TIMEOUTMS;
            
            try
            {
                // The progress thread starts only now, just before the blocking call. Its bar only
                // loops and shows no real progress.
                ProcessBarTS = new ThreadStart(RunProcessBar);
                ProcessBarThread = new Thread(ProcessBarTS);
                ProcessBarThread.Start();
                CarNO = TWservice.AddShop(
                        credential,
                        ClientData.Client_UID,
                        ClientData.Client_Password,
                        PtypeName,
                        PID,
                        PDID,
                        PtypeID,
                        alpha,
                        byPackage,
                        byfront,
                        byback,
                        PzipFileName,
                        ref errorCode);
                // CarNO若不為0則上傳完成
                if (CarNO != 0)
                {
                    // The bar thread is stopped before the final Invoke so its next tick cannot
                    // reset the bar from 1000 back to a lower value.
                    ProcessBarThread.Abort(); //抹殺線程
                    // This is the upload thread: the form's controls are set on the form's thread.
                    Invoke((MethodInvoker)delegate
                    {
                        UploadProgressBar.Value = 1000;
                        pictureBox8.Visible = true;
                        label_Success.Visible = true;
                        label_Notice.Visible = false;
                        label1.ForeColor = Color.Black;
                        btn_CancelUpload.Visible = false;
                        btn_BacktoOrderList.Visible = false;
                    });
                    // This message box and Application.Exit run on the upload thread itself; only
                    // the control changes above go through Invoke.
                    MessageBox.Show(
                        "預覽圖將於兩個小時內產生, 完成後寄發 Email , 請於收到通知後至「我的印刷清單」檢視與付費.", "WinApp");

                    ClientData.SendMSG(
                        ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                    Application.Exit();
                }
                else
                {
                    // The bar is frozen while the error box is open, then resumed only so it can
                    // be aborted.
                    ProcessBarThread.Suspend(); //掛起進度條線程
                    if (errorCode != 0) // 回覆錯誤訊息
                    {
                        // Example: errorCode 2 shows the name of ErrorCode value 2, while
                        // errorCode 14 has no enum entry and shows "14".
                        string ErrorString = ((ErrorCode)errorCode).ToString();
                        MessageBox.Show(ErrorString);
                    }
                    else
                    {
                        MessageBox.Show("未知的異常", "WinApp");
                    }
                    ProcessBarThread.Resume(); //恢復進度條線程
                    ProcessBarThread.Abort(); //抹殺線程
                    ClientData.SendMSG(
                        ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                    Application.Exit();
                }
            }
            catch (Exception exc)
            {
                // A user cancel sets Canceled to 1 before calling Abort, so the resulting
                // ThreadAbortException ends up here silently; any other exception is reported as a
                // connection failure.
                if (Canceled == 0)///若使用者沒有點擊取消按鈕
                {
                    ProcessBarThread.Suspend(); //掛起進度條線程
                    MessageBox.Show("上傳失敗，連接服務器失敗，請檢查網絡連接", "WinApp");
                    ProcessBarThread.Resume(); //恢復進度條線程
                    ProcessBarThread.Abort(); //抹殺線程
                    ClientData.SendMSG(
                        ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                    Application.Exit();
                }
            }
        }


        /// <summary>
        /// Loops until aborted, adding 100 every 300 ms. Traced from 0: it reaches 900 after nine
        /// steps, about 2.7 s, then jumps straight back to 0, so it never reaches the 1000 used to
        /// mark success.
        /// </summary>
        private void RunProcessBar()
        {
            while (true) // 讓進度條循環跑
            {
                // UploadProgressBar.Value is read from this worker thread without Invoke; only the
                // write goes through SetTextMessage.
                if (UploadProgressBar.Value < 900) // 進度條跑九成
                {
                    System.Threading.Thread.Sleep(300);
                    SetTextMessage(UploadProgressBar.Value + 100); // set on the form's thread
                }
                else
                {
                    SetTextMessage(0);
                }
            }
        }

        /// <summary>
        /// Uploads the package in chunks through DoUpload instead of AddShop and maps each result
        /// code to a message. A result not matched below (for example 2) shows nothing and does not
        /// exit.
        /// </summary>
        private void SleepUpload()
        {
            // Marks this path so the button handlers do not suspend or abort ProcessBarThread,
            // which this path never starts.
            LocalUpload = 1;

            credential.ApName = "PrintMagic";
            credential.ApPassword = ClientData.AESEncoder("PrintMagic");

            int result = DoUpload(ClientData.Client_PackagePath);
            if (result == -1)
            {
                MessageBox.Show("文件不存在");
                // ThreadStatus = 0 tells the button handlers to skip the suspend and confirm steps
                // for a thread that is already ending.
                ThreadStatus = 0; //表示線程死翹翹了
                ClientData.SendMSG(
                    ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                Application.Exit();
            }
            else if (result == 500)
            {
                MessageBox.Show("文件大小超過限制，只能上傳不大於100MB的文件");
                ThreadStatus = 0; //表示線程死翹翹了
                ClientData.SendMSG(
                    ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                Application.Exit();
            }
            else if (result == 0)
            {
                MessageBox.Show("上傳失敗");
                ThreadStatus = 0; //表示線程死翹翹了
                ClientData.SendMSG(
                    ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                Application.Exit();
            }
            else if (result == 404)
            {
                MessageBox.Show("上傳失敗，連接服務器失敗，請檢查網絡連接");
                ThreadStatus = 0; //表示線程死翹翹了
                ClientData.SendMSG(
                    ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
                Application.Exit();
            }
            else if (result == 1)
            {
                // These controls are set directly, without Invoke, so this branch expects to run
                // on the form's thread.
                UploadProgressBar.Value = 1000;
                pictureBox8.Visible = true;
                label_Success.Visible = true;
                label_Notice.Visible = false;
                label1.ForeColor = Color.Black;
                btn_CancelUpload.Visible = false;
                btn_BacktoOrderList.Visible = false;
                // The package file name is passed as both the first and the last field; the
                // thumbnail count becomes the document number.
                DoPOSTSend(ClientData.PzipFileName, 
                    ClientData.Client_ThumbCount.ToString(),
                    ClientData.PzipFileName);
                // Pauses half a second between sending the POST and signalling finish and exiting.
                System.Threading.Thread.Sleep(500);
                ClientData.SendMSG(ClientData.WebPrint_Client_Finish, 0, 0, "",
                    0);
                Application.Exit();
            }
        }

        /// <summary>
        /// Delegate
        /// </summary>
        /// <param name="ipos"></param>
        private delegate void SetPos(int ipos);

        /// <summary>
        /// Values below 1000 are marshalled to the UI thread if needed, and exactly 1000 shows the
        /// success state. Anything above 1000 is ignored.
        /// </summary>
        private void SetTextMessage(int ipos)
        {
            if (ipos < 1000)
            {
                if (this.InvokeRequired) //跨线程
                {
                    SetPos setpos = new SetPos(SetTextMessage);
                    this.Invoke(setpos, new object[] { ipos });
                }
                else
                {
                    UploadProgressBar.Value = ipos;
                }
            }
            else if (ipos == 1000)
            {
                // This branch does not check InvokeRequired, so a caller passing 1000 must already
                // be on the form's thread.
                UploadProgressBar.Value = 1000;
                btn_CancelUpload.Enabled = false;
                btn_BacktoOrderList.Enabled = false;
                pictureBox8.Visible = true;
                label1.ForeColor = Color.Black;
                label_Notice.Visible = false;
                label_Success.Visible = true;
            }
        }

        /// <summary>
        /// Returns -1 if the file is missing, 500 if it exceeds the same 100 MB limit as
        /// CallAddShop, and 404 if any chunk call throws. Otherwise it returns the server's result
        /// for the last chunk sent. An empty file sends nothing and returns -1.
        /// </summary>
        private int DoUpload(string file_path)
        {
            int iResult = -1;
            // 文件是否存在
            if (!File.Exists(file_path)) // 判斷文件是否存在（要與本地端連接必備的條件）
            {
                return iResult; // 返回iResult ==-1表明不存在
            }

            bool continueLoop = true;
            // Chunks are 262,144 bytes, that is 256 KB.
            const int BUFFER_SIZE = 262144;
            FileInfo fileInfo = new FileInfo(file_path);
            int fileSize = (int)fileInfo.Length;
            byte[] fileBuffer = new byte[BUFFER_SIZE];

            //讀取文件
            FileStream fileStream =
                new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.Read);
            bool bFirstWrite = true;

            // The size check comes after the stream is opened, so the stream is closed before
            // returning 500.
            if (fileSize > 100 * 1024 * 1024)
            {
                fileStream.Close();
                return 500;
            }

            // Ceiling division. Example: 600,000 bytes gives 600,000 / 262,144 = 2 with remainder
            // 75,712, so 3 chunks.
            int intPackageCount = 1; //封包總數
            if (fileSize <= BUFFER_SIZE)
            {
                intPackageCount = 1;
            }
            else
            {
                intPackageCount = fileSize / BUFFER_SIZE; //整數商
                int imod = fileSize % BUFFER_SIZE; //餘數

                if (imod > 0)
                {
                    intPackageCount = intPackageCount + 1;
                }
            }
            // Integer step per chunk. With 3 chunks it is 333, so the bar goes 333, 666, 999 and
            // reaches 1000 only in SleepUpload's success branch.
            int InPos = (1000 / intPackageCount);

            while (continueLoop)
            {
                int iRead = Convert.ToInt32(fileStream.Length) - (int)fileStream.Position;

                if (iRead < BUFFER_SIZE)
                {
                    // A fresh, shorter buffer for the last chunk makes the array sent exactly as
                    // long as the data left. Full chunks reuse the 256 KB buffer.
                    fileBuffer = new byte[iRead];
                    //從文件流中讀取出文件數組，存到 fileBuffer 中去
                    iRead = fileStream.Read(fileBuffer, 0, iRead);
                }
                else
                {
                    iRead = fileStream.Read(fileBuffer, 0, BUFFER_SIZE);
                }

                // Reached after the last chunk is sent, or at once for an empty file.
                if (iRead <= 0) // 表明文件讀取結束，需要退出
                {
                    continueLoop = false;
                    break;
                }

                try
                {
                    //上傳到服務器 (上傳後handle就在服務器中了)
                    iResult =
                        MyWebService.UploadFile(
                        ClientData.PzipFileName, 
                        fileBuffer, 
                        System.IO.Path.GetFileName(
                        file_path), bFirstWrite);

                    // The progress bar is written directly here, so this method expects to run on
                    // the form's thread.
                    UploadProgressBar.Value = InPos;
                    InPos = InPos + (1000 / intPackageCount);
                    // Only the first chunk is sent with bFirstWrite true; every later call passes
                    // false for the same file name.
                    bFirstWrite = false;
                }
                catch(Exception exceptionx)
                {
                    iResult = 404;
                    break; // a missing chunk leaves the file incomplete, whatever follows
                }
            }
            //關闭文件
            fileStream.Close();
            bFirstWrite = false;
            return iResult; // 返回文件上傳狀態
        }

        /// <summary>
        /// Asks the server to process the user's upload and shows a message for each known result
        /// code; any other code is ignored. A local proxy instance is used, shadowing the field.
        /// </summary>
        private void CallRunAppFromServer()
        {
            //Create Web Service instance
            WebPrintService MyWebService = new WebPrintService();

            int iResult = MyWebService.RunServerApplication(
                ClientData.Client_UID);
            switch (iResult) 
            {
                case -1:
                    MessageBox.Show("服務端PMagic啟動失敗");
                    break;
                case -2:
                    MessageBox.Show("服務端Illustrator啟動失敗啟動失敗");
                    break;
                case -3:
                    MessageBox.Show("轉換PI檔失敗");
                    break;
                case -4:
                    MessageBox.Show("生成PDF/AI失敗");
                    break;
                case 0:
                    MessageBox.Show("服務器異常");
                    break;
                case 1:
                    MessageBox.Show("服務端處理成功");
                    // Only on result 1 does it start iexplore.exe on the service's site.
                    System.Diagnostics.Process.Start(
                        "iexplore.exe", "http://print.example");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Posts the thirteen order fields as a form-encoded body to the GetOrderDetail endpoint
        /// and returns the inner XML of the response's root element as a string.
        /// </summary>
        private string DoPOSTHttpRequest(string userID, string consignee, string paperKinds,
            string paperSize, string paperTexture, string paperCount, string address, string tel,
            string subtotal, string fare, string total, string sn, 
            string doublePrint) 
        {
            //設定Http
            string URL = WebServiceURL + "/" + "GetOrderDetail";

            //Create Web Request
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(URL);
            myReq.Method = "POST";
            myReq.ContentType = "application/x-www-form-urlencoded";

            string Parameter_User_ID = System.Web.HttpUtility.UrlEncode("User_ID");
            string Parameter_Consignee = System.Web.HttpUtility.UrlEncode
                ("Consignee");
            string Parameter_PaperKinds = System.Web.HttpUtility.UrlEncode
                ("PaperKinds");
            string Parameter_PaperSize = System.Web.HttpUtility.UrlEncode
                ("PaperSize");
            string Parameter_PaperTexture = System.Web.HttpUtility.UrlEncode
                ("PaperTexture");
            string Parameter_PaperCount = System.Web.HttpUtility.UrlEncode
                ("PaperCount");
            string Parameter_Address = System.Web.HttpUtility.UrlEncode
                ("Address");
            string Parameter_Tel = System.Web.HttpUtility.UrlEncode("Tel");
            string Parameter_Subtotal = System.Web.HttpUtility.UrlEncode
                ("Subtotal");
            string Parameter_Fare = System.Web.HttpUtility.UrlEncode("Fare");
            string Parameter_Total = System.Web.HttpUtility.UrlEncode("Total");
            string Parameter_SN = System.Web.HttpUtility.UrlEncode("SN");
            string Parameter_DoublePrint = System.Web.HttpUtility.UrlEncode
                ("DoublePrint");

            // Each pair is name=value&, with the value URL-encoded; for example userID "a b"
            // becomes "User_ID=a+b&". The last pair, DoublePrint, has no trailing &.
            Parameter_User_ID = Parameter_User_ID + "=" +
                System.Web.HttpUtility.UrlEncode(userID) + "&";
            Parameter_Consignee = Parameter_Consignee + "=" +
                System.Web.HttpUtility.UrlEncode(consignee) + "&";
            Parameter_PaperKinds = Parameter_PaperKinds + "=" +
                System.Web.HttpUtility.UrlEncode(paperKinds) + "&";
            Parameter_PaperSize = Parameter_PaperSize + "=" +
                System.Web.HttpUtility.UrlEncode(paperSize) + "&";
            Parameter_PaperTexture = Parameter_PaperTexture + "=" +
                System.Web.HttpUtility.UrlEncode(paperTexture) + "&";
            Parameter_PaperCount = Parameter_PaperCount + "=" +
                System.Web.HttpUtility.UrlEncode(paperCount) + "&";
            Parameter_Address = Parameter_Address + "=" +
                System.Web.HttpUtility.UrlEncode(address) + "&";
            Parameter_Tel = Parameter_Tel + "=" +
                System.Web.HttpUtility.UrlEncode(tel) + "&";
            Parameter_Subtotal = Parameter_Subtotal + "=" +
                System.Web.HttpUtility.UrlEncode(subtotal) + "&";
            Parameter_Fare = Parameter_Fare + "=" +
                System.Web.HttpUtility.UrlEncode(fare) + "&";
            Parameter_Total = Parameter_Total + "=" +
                System.Web.HttpUtility.UrlEncode(total) + "&";
            Parameter_SN = Parameter_SN + "=" +
                System.Web.HttpUtility.UrlEncode(sn) + "&";
            Parameter_DoublePrint = Parameter_DoublePrint + "=" +
                System.Web.HttpUtility.UrlEncode(doublePrint);

            string strSendValue = Parameter_User_ID + Parameter_Consignee + 
                Parameter_PaperKinds + Parameter_PaperSize + 
                Parameter_PaperTexture + Parameter_PaperCount + 
                Parameter_Address + 
                Parameter_Tel + Parameter_Subtotal + Parameter_Fare + 
                Parameter_Total + Parameter_SN + Parameter_DoublePrint;

            // ContentLength is the UTF-8 byte count, not the string length, so non-ASCII values
            // such as Chinese addresses are counted correctly.
            byte[] sendBytes = System.Text.Encoding.UTF8.GetBytes(strSendValue);
            myReq.ContentLength = sendBytes.Length;

            Stream outStream = myReq.GetRequestStream();
            outStream.Write(sendBytes, 0, sendBytes.Length);
            outStream.Close();

            //Response
            HttpWebResponse res = (HttpWebResponse)myReq.GetResponse();
            XmlTextReader Reader = new XmlTextReader(res.GetResponseStream());
            // With no resolver, external entities or DTDs referenced by the response are not
            // fetched.
            Reader.XmlResolver = null;
            Reader.MoveToContent();

            string strResult = Reader.ReadInnerXml();
            Reader.Close();

            return strResult;
        }


        /// <summary>
        /// Posts MyUID, DocNum and PiFileName form-encoded to the SendToListener endpoint. It
        /// writes the body and closes the stream but never reads a response.
        /// </summary>
        private void DoPOSTSend(string myUID, string docNum, string piFileName)
        {
            //設定Http
            string URL = WebServiceURL + "/" + "SendToListener";

            //Create Web Request
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(URL); 
            myReq.Method = "POST";
            myReq.ContentType = "application/x-www-form-urlencoded";

            string Parameter_MyUID = System.Web.HttpUtility.UrlEncode("MyUID");
            string Parameter_DocNum = System.Web.HttpUtility.UrlEncode("DocNum");
            string Parameter_PiFileName = System.Web.HttpUtility.UrlEncode
                ("PiFileName");

            Parameter_MyUID = Parameter_MyUID + "=" +
                System.Web.HttpUtility.UrlEncode(myUID) + "&";
            Parameter_DocNum = Parameter_DocNum + "=" +
                System.Web.HttpUtility.UrlEncode(docNum) + "&";
            Parameter_PiFileName = Parameter_PiFileName + "=" +
                System.Web.HttpUtility.UrlEncode(piFileName);

            string strSendValue = Parameter_MyUID + Parameter_DocNum + 
                Parameter_PiFileName;

            byte[] sendBytes = System.Text.Encoding.UTF8.GetBytes(strSendValue);
            myReq.ContentLength = sendBytes.Length;

            Stream outStream = myReq.GetRequestStream();
            outStream.Write(sendBytes, 0, sendBytes.Length);
            outStream.Close();
        }

        /// <summary>
        /// Runs on every activation, not just the first, and passes the window title with the
        /// message.
        /// </summary>
        private void Upload_Activated(object sender, System.EventArgs e)
        {
            ClientData.SendMSG(ClientData.WebPrint_ClientActivePMagic, 
                0, 0, Text, 0);
        }

        /// <summary>
        /// Finish is sent before exiting; Application.Exit then raises FormClosing, which sends a
        /// Cancel message as well.
        /// </summary>
        private void btn_PayLater_Click(object sender, System.EventArgs e)
        {
            ClientData.SendMSG(ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
            Application.Exit();
        }

        /// <summary>
        /// Opens the site in iexplore.exe before the same finish-and-exit sequence as paying later.
        /// </summary>
        private void btn_PayNow_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start(
                "iexplore.exe", "http://print.example");
            ClientData.SendMSG(ClientData.WebPrint_Client_Finish, 0, 0, "", 0);
            Application.Exit();
        }

        private void Upload_FormClosing(object sender, 
            System.Windows.Forms.FormClosingEventArgs e)
        {
            // Sent on every close, including the ones raised by Application.Exit after a Finish
            // message. Closing by any other means then exits the whole application.
            ClientData.SendMSG(ClientData.WebPrint_Client_Cancel, 0, 0, "Cancel", 0);
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();  // Mono raises this again from Application.Exit
        }

    } // End of Class "Upload"
}// End of Namespace "WinApp"
